/*
 * Lays out WinForms controls on a form split into three equal columns, guided by tag tables that
 * run parallel to the controls. CreateLayout first regroups the controls. Those before any Panel
 * stay standalone, and each Panel starts a fresh Panel that takes in the controls after it.
 * ParseTags splits the tags at Panel tags into groups in the same order and passes each group,
 * with its group number, to ProcessPanelList. That method places each panel child from its tag's
 * Placement and Align, then stacks the panel below earlier ones through _RunningHeight. FormWidth,
 * FormTopMargin and both lists must be set before CreateLayout is called.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace WeltaRen
{
    public class LayoutManager
    {
        #region Start C O N S T A N T S

        /// <summary>
        /// Mixed units. The *_Width members other than Logo are used as percentages of the form
        /// width, so Normal_Width 86 on a 240-pixel form gives 206. The *_Height members are pixel
        /// heights.
        /// </summary>
        enum ControlAttributes
        {
            Form_LeftMargin = 5,
            /// <summary>
            /// Height of a Label, TextBox or ListBox row. A NewLine tag that follows any of these
            /// three moves the row offset down by this amount.
            /// </summary>
            Normal_Height = 22,
            Normal_Width = 86,
            Button_Height = 20,
            Button_Width = 50,
            /// <summary>
            /// Placement 1 Left reads this as a percentage for a Logo, so 80 on a 240-pixel form
            /// gives 192. The Right-aligned Logo in column 1 is sized from the column width
            /// instead.
            /// </summary>
            Logo_Width = 80,
            Logo_Height = 30,
            /// <summary>
            /// Pixel height of an ImageBox in most cases. A centered ImageBox in column 2 is made
            /// as tall as the column is wide instead.
            /// </summary>
            Image_Height = 50,
            /// <summary>
            /// Read as 30 percent of the form width, which is 72 on a 240-pixel form. The
            /// Right-aligned cases subtract it from the column width to push an image toward the
            /// column's right edge.
            /// </summary>
            Image_Width = 30,
            /// <summary>
            /// The 2-pixel inset added to each child's x and top. Doubled, it is added to each
            /// panel's height, and tripled, it is added to the running stack height, which leaves a
            /// 2-pixel gap between panels.
            /// </summary>
            Spacing = 2
        }

        #endregion End C O N S T A N T S

        #region Start P R I V A T E V A R I A B L E S

        /// <summary>
        /// Input controls in display order, and each element must be a Control. ParseControls reads
        /// this list and re-parents the grouped controls under new panels. It must be set before
        /// CreateLayout, or reading its Count throws NullReferenceException.
        /// </summary>
        private ArrayList _ServiceControlArray;
        /// <summary>
        /// One Hashtable per tag, read through the keys controlType, Placement and Align. It lists
        /// the controls in their order, plus NewLine tags that have no control and Panel tags that
        /// mark where a group starts.
        /// </summary>
        private ArrayList _ServiceAttributes;
        /// <summary>
        /// Pixel width of the form. A third of it is the column width in ProcessPanelList, so 240
        /// gives columns starting at 0, 80 and 160.
        /// </summary>
        private int _FormWidth;
        private int _FormHeight;
        /// <summary>
        /// Added to the Top of every panel, so the whole stack of panels starts this far down the
        /// form.
        /// </summary>
        private int Form_TopMargin;
        /// <summary>
        /// Sum of param_Y + 6 over every panel laid out so far. The next panel's Top is placed just
        /// past it. CreateLayout never resets it.
        /// </summary>
        private int _RunningHeight;

        #endregion End P R I V A T E V A R I A B L E S

        #region Start P U B L I C V A R I A B L E S

        public ArrayList ServiceControlArray
        {
            get { return _ServiceControlArray; }
            set { _ServiceControlArray = value; }
        }
        /// <summary>
        /// Each element must be a Hashtable, or the casts in ParseTags and ProcessPanelList throw
        /// InvalidCastException.
        /// </summary>
        public ArrayList ServiceAttributes
        {
            get { return _ServiceAttributes; }
            set { _ServiceAttributes = value; }
        }
        /// <summary>
        /// Every x and width that ProcessPanelList computes comes from this value as it stands when
        /// CreateLayout runs, so it must be set before that call.
        /// </summary>
        public int FormWidth
        {
            get { return _FormWidth; }
            set { _FormWidth = value; }
        }
        public int FormHeight
        {
            get { return _FormHeight; }
            set { _FormHeight = value; }
        }
        /// <summary>
        /// Gets and Sets the Form's Top Margin
        /// </summary>
        public int FormTopMargin
        {
            get { return Form_TopMargin; }
            set { Form_TopMargin = value; }
        }
        #endregion End P U B L I C V A R I A B L E S

        #region Start F U N C T I O N S



        /// <summary>
        /// Runs the two passes in a fixed order. ParseTags reads _ProcessList by position, so
        /// ParseControls must fill it first. _ProcessList is never cleared, so a second call on the
        /// same instance appends new entries after those of the first call.
        /// </summary>
        public ArrayList CreateLayout()
        {
            // ProcessPanelList indexes _ProcessList by group number. If this pass makes fewer
            // entries than ParseTags counts groups, that index throws ArgumentOutOfRangeException.
            ParseControls();
            ParseTags();
            // The same list object is returned on every call, so the caller shares it with this
            // instance.
            return _ProcessList;

        }

        /// <summary>
        /// Holds the top-level layout entries in input order. Each entry is either a standalone
        /// control or a rebuilt Panel holding the controls that followed a Panel in
        /// ServiceControlArray. ParseTags finds an entry by the running count of tag groups, so the
        /// two lists must stay in step.
        /// </summary>
        private ArrayList _ProcessList = new ArrayList();

        #region ParseControls
        /// <summary>
        /// Cleanss Panels
        /// </summary>
        private void ParseControls()
        {

            // Count is read once. The loop never adds to or removes from this list; it only
            // changes the parent of the controls in it.
            int parseControlCount = _ServiceControlArray.Count;
            // The group being filled. It is null only before the first Panel. After that it is
            // replaced at each Panel but never cleared, so every later non-Panel control joins a
            // group.
            Panel ipanel = null;

            for (int i = 0; i < parseControlCount; i++)
            {

                // A non-Control element throws InvalidCastException here.
                Control childCtrl = (Control)_ServiceControlArray[i];
                System.Type childCtrlType = childCtrl.GetType();

                //Add the buffered panel to the _ProcessList
                if (ipanel != null)
                {
                    // Matching is by the short type name only, so a class derived from Panel does
                    // not start a group.
                    if (childCtrlType.Name == "Panel")
                    {
                        // The group that was being filled is closed before the new one is created,
                        // which keeps panels in their input order.
                        _ProcessList.Add(ipanel);
                        ipanel = null; //make the buffered panel null
                    }

                }

                // For example, inputs Label, Panel, TextBox, Button, Panel, Label give
                // _ProcessList entries Label, Panel{TextBox, Button} and Panel{Label}. Two Panels
                // in a row leave an empty panel between them.
                if (childCtrlType.Name == "Panel")
                {
                    // A fresh Panel stands in for the input panel. Only BackColor carries over,
                    // and its name is always "Panel".
                    ipanel = new Panel();
                    ipanel.BackColor = childCtrl.BackColor;
                    ipanel.Name = "Panel";
                }
                else if (ipanel != null)
                {
                    // Controls.Add makes the new panel the control's parent, which takes the
                    // control out of any container it was in before.
                    ipanel.Controls.Add(childCtrl);
                }
                else
                {
                    // A standalone control becomes its own entry. ProcessPanelList later walks its
                    // tag but leaves its bounds as they came in.
                    _ProcessList.Add(childCtrl);
                }
            }

            // Flushes the last open group, which has no following Panel to close it.
            if (ipanel != null)
            {
                //Add the buffered panel to the _ProcessList
                _ProcessList.Add(ipanel);
            }
        }
        #endregion

        #region Tag Stuff

        #region ParseTags
        /// <summary>
        /// Parse the tags
        /// </summary>
        private void ParseTags()
        {
            #region Click Count Calc
            // Groups tags the same way ParseControls groups controls, so group number clickCount
            // lines up with the _ProcessList index. For example, tags Label, Panel, TextBox,
            // Button, Panel, Label become groups 0 {Label}, 1 {TextBox, Button} and 2 {Label}.
            int n_ServiceAttributes = _ServiceAttributes.Count;
            // Number of the next group to lay out. It must equal the index of the matching
            // _ProcessList entry.
            int clickCount = 0;
            // Collects the tags that follow the current Panel tag. The Panel tag itself is not
            // stored, so its Placement and Align are never read.
            ArrayList PanelTagsList = null;
            // Becomes true at the first Panel tag and never resets. After that, every non-Panel
            // tag joins the current group.
            bool first = false;
            #endregion

            for (int i = 0; i < n_ServiceAttributes; i++)
            {
                // A tag without a controlType key converts to a string that matches no case, so it
                // is treated like any other non-Panel tag. A non-Hashtable element throws
                // InvalidCastException here.
                string ctrlType = (Convert.ToString(((Hashtable)_ServiceAttributes[i])["controlType"]));
                switch (ctrlType)
                {
                    case "Panel":
                        // Two Panel tags in a row send an empty list here. That yields a panel 4
                        // pixels tall, which matches the empty Panel that ParseControls makes for
                        // two Panels in a row.
                        if(first)
                        {                            
                            // Lays out the group built since the previous Panel tag before
                            // starting the next one.
                            ProcessPanelList(PanelTagsList, clickCount);                            
                            clickCount++;
                            PanelTagsList = null;
                        }

                        // A new list is made even for the first Panel tag, because each tag before
                        // it has already been laid out as its own one-item group.
                        PanelTagsList = new ArrayList();
                        first = true;
                        break;
                    default:
                        if (first)
                        {
                            // NewLine tags are added here too. ProcessPanelList needs them to move
                            // rows down and to map tags to child indexes.
                            PanelTagsList.Add(((Hashtable)_ServiceAttributes[i]));
                        }
                        else
                        {
                            // A tag before any Panel matches one standalone control, so it is
                            // processed at once as a one-item group.
                            PanelTagsList = new ArrayList();
                            PanelTagsList.Add(((Hashtable)_ServiceAttributes[i]));

                            ProcessPanelList(PanelTagsList, clickCount);
                            clickCount++;
                            PanelTagsList = null;
                        }
                        break;
                }

            }

            //Added to finish the last arraylist.
            if (PanelTagsList != null)
            {
                // Only a Panel group can still be open at this point, because standalone tags set
                // PanelTagsList back to null. A trailing Panel tag with nothing after it still
                // lays out its empty panel.
                ProcessPanelList(PanelTagsList, clickCount);
                clickCount++;
            }
        }
        #endregion

        #region ProcessPanelList
        /// <summary>
        /// Process the Panels. For each panel, align the controls in it.
        /// </summary>
        /// <param name="PanelTagsList"></param>
        /// <param name="processCount"></param>
        private void ProcessPanelList(ArrayList PanelTagsList, int processCount)
        {
            // Vertical offset of the current row inside the panel. Its final value also decides
            // the panel's height.
            int param_Y = 0;

            #region Parsing Variables
            int TagPanelSpacing = (int)ControlAttributes.Spacing;
            // Column width is a third of the form, rounded down. For example, 240 gives 80, and
            // 100 gives 33.
            int tempWidth = _FormWidth / 3;
            // Left edge of column 3. For example, 240 - 80 = 160.
            int rightAlign = _FormWidth - tempWidth ;
            // The form's right edge. Right-aligned controls in columns 2 and 3 are measured back
            // from it.
            int maxWidth = _FormWidth;
            #endregion

            #region Controlling Local Variables
            // The entry that this group lays out. It throws ArgumentOutOfRangeException if
            // ParseControls made fewer entries than ParseTags counts groups.
            Control ctrl = (Control)_ProcessList[processCount];
            System.Type ctrlType = ctrl.GetType();
            // Counts the NewLine tags seen so far. NewLine tags have no control, so tag i maps to
            // child control i - NewLine.
            int NewLine = 0;
            // The tags of the child controls so far: control c's tag is controlTags[c].
            ArrayList controlTags = new ArrayList();
            #endregion

            #region Start Processing ... Panels
            #region Processing Panel
            // One pass per tag, in order. Tags between two NewLines share the same param_Y and so
            // form one row, and each tag's Placement and Align choose where it sits in that row.
            for (int i = 0; i < PanelTagsList.Count; i++)
            {
                #region Processing Variables
                // These four are reset for each tag, so a tag whose Placement or Align matches no
                // case ends up with all four at zero.
                int param_X = 0;
                int param_Top = 0;
                int param_Height = 0;
                int param_Width = 0;
                #endregion

                // Only controlType is checked, so any Placement or Align on a NewLine tag is
                // ignored.
                if (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]) == "NewLine")
                {
                    // A NewLine tag only moves param_Y down by the height of the row just
                    // finished. It never touches a control.
                    NewLine++;

                    #region Get spacing left behind
                    // A NewLine as the first tag has no row above it, so nothing is added.
                    if (i == 0)
                    {
                        continue; //no need to get prev height for the first time along in that tag list
                    }

                    // The advance comes from the single tag just before the NewLine, not from the
                    // tallest control in the row. Label then ImageBox then NewLine adds 50, but
                    // ImageBox then Label adds 22. A NewLine right after another NewLine adds
                    // nothing.
                    switch (Convert.ToString(((Hashtable)PanelTagsList[i - 1])["controlType"]))
                    {
                        case "Label":
                            param_Y += (int)ControlAttributes.Normal_Height;
                            break;
                        case "TextBox":
                            param_Y += (int)ControlAttributes.Normal_Height;
                            break;
                        case "ListBox":
                            param_Y += (int)ControlAttributes.Normal_Height;
                            break;
                        case "Logo":
                            // A Logo row advances by tempWidth, not by Logo_Height, which matches
                            // the Right-aligned Logo height in column 1.
                            param_Y += tempWidth;
                            break;
                        case "ImageBox":
                            // This stays 50 even when the image was a centered column-2 ImageBox,
                            // which is made tempWidth tall, 80 on a 240-pixel form.
                            param_Y += (int)ControlAttributes.Image_Height;
                            break;
                        case "CommandButton":
                            param_Y += (int)ControlAttributes.Button_Height;
                            break;
                        default:
                            break;
                    }

                    #endregion

                    continue;
                }
                // Only control tags reach this point, so controlTags index c lines up with panel
                // child c.
                controlTags.Add(PanelTagsList[i]);

                // Standalone controls are not Panels, so their tags are walked but nothing is
                // positioned.
                if (ctrlType.Name == "Panel")
                {
                    //get the panel
                    Panel ipanel = (Panel)ctrl;

                    //Check if there is anything to be processed - eg. empty Panels might cause Exceptions as there is nothing to be worked on!!!                
                    if (ipanel.Controls.Count > 0)
                    {
                        #region Parsing
                        // Placement and Align are compared as strings, and any other value, or a
                        // missing key, falls through to zero bounds. Within each column, x is
                        // chosen per control type, so the starts given in the cases below are
                        // listed case by case.
                        switch (Convert.ToString(((Hashtable)PanelTagsList[i])["Placement"]))
                        {
                            // Placement "0" leaves the control at 0,0 with zero size, because the
                            // final assignment below still applies the zeroed parameters.
                            case "0":
                                break;

                            // Column 1. On a 240-pixel form, Left gives every type x 2 and top
                            // param_Y + 2. Widths are 206 for Label, TextBox and ListBox, 192 for
                            // Logo, 72 for ImageBox and 120 for CommandButton.
                            case "1":
                                switch (Convert.ToString(((Hashtable)PanelTagsList[i])["Align"]))
                                {
                                    // None leaves all four parameters at zero, so the child is set
                                    // to 0,0 with zero size. The same holds for None in columns 2
                                    // and 3.
                                    case "None":
                                        #region Default Processing
                                        break;
                                        #endregion
                                    case "Left":
                                        #region Align Left Processing
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "Logo":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Logo_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Logo_Width) / 100;
                                                    break;

                                                case "ImageBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Image_Width) / 100;
                                                    break;

                                                case "CommandButton":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Button_Width) / 100;
                                                    break;
                                                default:
                                                    break;

                                            }
                                            break;
                                        }
                                        #endregion
                                    // Gives the same bounds as Left, except that a Logo matches no
                                    // case here and gets zero size.
                                    case "Center":
                                        #region Align Center Processing
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ImageBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Image_Width) / 100;
                                                    break;

                                                case "CommandButton":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Button_Width) / 100;
                                                    break;
                                            }
                                            break;
                                        }
                                        #endregion
                                    // Fits the control inside column 1, with width tempWidth minus
                                    // x. On a 240-pixel form, Label, TextBox and ListBox get x 2
                                    // and width 78.
                                    case "Right":
                                        #region Align Right Processing
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;
                                                case "Logo":
                                                    param_X = TagPanelSpacing;
                                                    if (param_X < 0)
                                                        param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    // Logo height is 4/3 of the column width. For
                                                    // example, 80 + 26 = 106.
                                                    param_Height = tempWidth + (tempWidth / 3);
                                                    param_Width = tempWidth - TagPanelSpacing;
                                                    break;

                                                case "ImageBox":                                                  
                                                    // Pushes the image toward the right edge of column
                                                    // 1. For example, 80 - 72 - 4 = 4. If that is
                                                    // negative, x falls back to 4.
                                                    param_X = tempWidth - ((_FormWidth * (int)ControlAttributes.Image_Width) / 100) - 4;
                                                    if (param_X < 0)
                                                        param_X = TagPanelSpacing + 2;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "CommandButton":                                                    
                                                    // For example, 80 - 120 - 4 = -44, which falls back
                                                    // to x = 2 on a 240-pixel form.
                                                    param_X = tempWidth - ((_FormWidth * (int)ControlAttributes.Button_Width) / 100) - 4;
                                                    if (param_X < 0)
                                                        param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            ipanel.Controls[i - NewLine].Width = ( tempWidth - param_X );
                                            break;
                                        }
                                        #endregion
                                    default:
                                        #region default processing
                                        {
                                            break;
                                        }
                                        #endregion
                                }
                                break;
                            // Column 2 starts at tempWidth + 2, which is 82 on a 240-pixel form.
                            case "2":
                                switch (Convert.ToString(((Hashtable)PanelTagsList[i])["Align"]))
                                {
                                    case "None":
                                        #region Default
                                        break;
                                        #endregion
                                    // Label and TextBox span from 82 to 8 pixels short of the form
                                    // edge, for example 240 - 80 - 8 = 152. ListBox is 156 wide.
                                    // ImageBox and CommandButton take their percentage width less
                                    // 4, which is 68 and 116. A Logo gets zero size.
                                    case "Left":
                                        #region
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = _FormWidth - tempWidth - 8;
                                                    break;

                                                case "TextBox":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = _FormWidth - tempWidth - 8;
                                                    break;

                                                case "ListBox":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = _FormWidth - tempWidth - 4;
                                                    break;

                                                case "ImageBox":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Image_Width) / 100 - 4;
                                                    break;

                                                case "CommandButton":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Button_Width) / 100 - 4;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        }
                                        #endregion
                                    // Only an ImageBox starts in column 2 here. Label, TextBox,
                                    // ListBox and CommandButton start at x 2 with the same widths
                                    // as Left in column 1, and a Logo gets zero size.
                                    case "Center":
                                        #region
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ImageBox":
                                                    param_X = tempWidth + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    // A centered image in column 2 is a square one
                                                    // column wide. For example, 80 x 80.
                                                    param_Height = tempWidth;
                                                    param_Width = tempWidth;
                                                    break;

                                                case "CommandButton":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Button_Width) / 100;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        }
                                        #endregion
                                    case "Right":
                                        #region
                                        {
                                            // Pushes the control against the form's right edge
                                            // in the current row, keeping its current size.
                                            param_X = maxWidth - ipanel.Controls[i - NewLine].Width;
                                            param_Top = param_Y + TagPanelSpacing;
                                            // Height and width are read from the child as it came
                                            // in, because nothing earlier in this method has sized
                                            // it. For example, a child 100 pixels wide on a
                                            // 240-pixel form goes to x 140. This case applies to
                                            // every control type, Logo included.
                                            param_Height = ipanel.Controls[i - NewLine].Height;
                                            param_Width = ipanel.Controls[i - NewLine].Width;
                                            //Check for negative spacing so that controls don't overlap each other. Some controls
                                            //use the entire screen length and thus it's left align will overlap the other control.
                                            //Hence, the left align will be moved back to zero position.
                                            if(param_X < 0)
                                            {
                                                param_X = 0;
                                            }
                                            break;
                                        }
                                        #endregion
                                    default:
                                        #region default
                                        {
                                            break;
                                        }
                                        #endregion
                                }
                                break;
                            // Column 3 starts at rightAlign + 2, which is 162 on a 240-pixel form.
                            case "3":
                                switch (Convert.ToString(((Hashtable)PanelTagsList[i])["Align"]))
                                {
                                    case "None":
                                        #region
                                        break;
                                        #endregion
                                    // Label and CommandButton start at rightAlign + 2, which is
                                    // 162. TextBox, ListBox and ImageBox start at x 2 with the
                                    // same widths as Left in column 1. A Logo gets zero size.
                                    case "Left":
                                        #region
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = rightAlign + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ImageBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Image_Width) / 100;
                                                    break;

                                                case "CommandButton":
                                                    param_X = rightAlign + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Button_Width) / 100;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        }
                                        #endregion
                                    // Only a CommandButton starts in column 3 here, at 162 with
                                    // width 116 on a 240-pixel form. Label, TextBox, ListBox and
                                    // ImageBox start at x 2, and a Logo gets zero size.
                                    case "Center":
                                        #region
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;
                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Normal_Width) / 100;
                                                    break;
                                                case "ImageBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = (_FormWidth * (int)ControlAttributes.Image_Width) / 100;
                                                    break;
                                                case "CommandButton":
                                                    param_X = rightAlign + TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = ((_FormWidth * (int)ControlAttributes.Button_Width) / 100) -4;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        }
                                        #endregion
                                    // Label, TextBox and ListBox get the same bounds as column 1,
                                    // x 2 and width 78 on a 240-pixel form. ImageBox works out x
                                    // as in column 1, which is 4, but falls back to 0 instead. A
                                    // Logo gets zero size.
                                    case "Right":
                                        #region
                                        {
                                            switch (Convert.ToString(((Hashtable)PanelTagsList[i])["controlType"]))
                                            {
                                                case "Label":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "TextBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "ListBox":
                                                    param_X = TagPanelSpacing;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Normal_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "ImageBox":
                                                    param_X = tempWidth - ((_FormWidth * (int)ControlAttributes.Image_Width) / 100) - 4;
                                                    if (param_X < 0)
                                                        param_X = 0;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Image_Height;
                                                    param_Width = tempWidth - param_X;
                                                    break;

                                                case "CommandButton":
                                                    // Puts the button at the right edge of the form. For
                                                    // example, 240 - (120 + 4) = 116, with width 124. If
                                                    // the result is negative, x becomes 2.
                                                    param_X = maxWidth - (((_FormWidth * (int)ControlAttributes.Button_Width) / 100) + 4);
                                                    if (param_X < 0)
                                                        param_X = 2;
                                                    param_Top = param_Y + TagPanelSpacing;
                                                    param_Height = (int)ControlAttributes.Button_Height;
                                                    param_Width = maxWidth - param_X;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            ipanel.Controls[i - NewLine].Width = ( tempWidth - param_X );
                                            break;
                                        }
                                        #endregion
                                    default:
                                        #region
                                        {
                                            break;
                                        }
                                        #endregion
                                }
                                break;
                            default:
                                break;

                        }
                        #endregion

                        #region
                        // Applies the chosen bounds to child i - NewLine. Width is set last, so
                        // param_Width decides the final width.
                        Point childPoint = new Point(param_X, param_Top);
                        // The child index skips NewLine tags. For example, tags Label, NewLine,
                        // TextBox give the TextBox tag i 2 and child 1. If there are more control
                        // tags than children, the index throws ArgumentOutOfRangeException.
                        ipanel.Controls[i - NewLine].Location = childPoint;
                        ipanel.Controls[i - NewLine].Height = param_Height;
                        ipanel.Controls[i - NewLine].Width = param_Width;

                        #endregion

                    }//Only process the contents in the panel if there are controls to be processed

                    // After the last tag, param_Y is raised by the height of the last row so that
                    // it covers the whole content. A Logo or ImageBox just before the end uses the
                    // height of the control before the last one instead.
                    if (i == PanelTagsList.Count - 1)
                    {
                        if (i - NewLine > 0)
                        {
                            // Looks at the tag before the last one. If it is a Logo, that logo's
                            // height is added instead of the last child's. For example, a
                            // Right-aligned Logo, 106 tall, followed by a Label in the same row
                            // adds 106.
                            if (Convert.ToString(((Hashtable)controlTags[i - NewLine - 1])["controlType"]) == "Logo")
                            {
                                param_Y = param_Y + ipanel.Controls[i - NewLine - 1].Height;
                            }
                            else if (Convert.ToString(((Hashtable)controlTags[i - NewLine])["controlType"]) == "ImageBox")
                            {
                                param_Y = param_Y + ipanel.Controls[i - NewLine - 1].Height;
                            }
                            else
                            {
                                // Otherwise the last child's own height is added. For example, a
                                // CommandButton adds 20.
                                param_Y = param_Y + ipanel.Controls[i - NewLine].Height;

                                if (i - NewLine - 2 >= 0)
                                {
                                    // A Logo two or three controls back replaces param_Y with that
                                    // logo's height rather than adding to it.
                                    if (Convert.ToString(((Hashtable)controlTags[i - NewLine - 2])["controlType"]) == "Logo")
                                    {
                                        param_Y = ipanel.Controls[i - NewLine - 2].Height;
                                    }
                                }

                                // This is checked after the two-back case, so when both are Logos
                                // the Logo three back decides param_Y.
                                if (i - NewLine - 3 >= 0)
                                {
                                    if (Convert.ToString(((Hashtable)controlTags[i - NewLine - 3])["controlType"]) == "Logo")
                                    {
                                        param_Y = ipanel.Controls[i - NewLine - 3].Height;
                                    }
                                }
                            }
                        }
                        else //to Manage to the Calc of Height inside the Panel for only the Buttons
                        {
                            // Reached when the last tag maps to child 0, so the group has exactly
                            // one control tag, possibly after some NewLines. Its height is added.
                            param_Y = param_Y + ipanel.Controls[i - NewLine].Height;
                        }
                    }

                    // The same panel object is written back, so the change persists in
                    // _ProcessList.
                    _ProcessList[processCount] = ipanel; //Save the panel back into the ProcessList                        
                }
            }
            #endregion
            #region Finish Unprocessed... Panels
            // Stacks panels down the form. Top = margin + the heights of earlier panels + 2.
            // Height = param_Y + 4. _RunningHeight grows by param_Y + 6, leaving a 2-pixel gap.
            // For example, with margin 10 and param_Y 50 for both panels: the first panel is at
            // 12, 54 tall, and the second is at 10 + 56 + 2 = 68.
            if (ctrlType.Name == "Panel")
            {
                // Standalone entries skip this block, so they are never moved and never add to
                // _RunningHeight. The worked example below traces two 50-pixel panels through this
                // stacking.
                if (_RunningHeight == 0)
                {
                    ctrl.Left = TagPanelSpacing;
                    ctrl.Top = Form_TopMargin + TagPanelSpacing;

                }
                else
                {
                    ctrl.Left = TagPanelSpacing;
                    ctrl.Top = _RunningHeight + Form_TopMargin + TagPanelSpacing;
                }

                ctrl.Height = param_Y + TagPanelSpacing * 2;
                // Leaves a 2-pixel margin on each side of the form.
                ctrl.Width = _FormWidth - (TagPanelSpacing * 2);

                _RunningHeight = _RunningHeight + param_Y + (TagPanelSpacing * 3);

                //to Save the Parsed Panel to the ProcessList
                _ProcessList[processCount] = ctrl;
            }
            #endregion
            #endregion
        }//ProcessPanelList

        #endregion ProcessPanelList

        #endregion Tag Stuff

        #endregion End F U N C T I O N S
    }
}
