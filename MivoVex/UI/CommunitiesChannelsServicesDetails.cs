/*
 * Builds a data-driven Windows Mobile form at run time and sends what the user enters back as
 * service XML. drawControlsAndBindData reads the control descriptions for formID, parentFormID and
 * currentFormID and adds a header (a toolbar panel or a HeaderBar). It creates each control at a
 * computed point, fills it from LogFile.xml, and hands the set to a LayoutManager. Button clicks,
 * list changes and the refresh menus call hyderateServiceTemplate, which copies control texts, the
 * input list and inputHash into a copy of the service template. The result is either posted at
 * once, after which the form is redrawn, or queued for upload. Before each redraw the callers
 * clear Controls, outPutArrayList and the dynamic pages' inputArrayList, because drawing appends
 * to outPutArrayList again.
 */
namespace MivoVex.UI
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Xml;
    using System.Windows.Forms;
    using System.Drawing;
    using Microsoft.WindowsMobile.Forms;
    using DalviVel;
    using WeltaRen;
    using NorvoniaWidgets;

    /// <summary>
    /// Form that shows one service, channel or community form. The caller sets the public ID fields
    /// before ShowDialog, and its Load handler does the drawing. Nested forms are created with a
    /// reference to a parent form and shown modally on top of it.
    /// </summary>
    public class CommunitiesChannelsServicesDetails : Form
    {
        private IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuDetail;
        private MenuItem menuHelp;
        private MenuItem menuBack;
        private MenuItem menuExit;
        private TextBox blogDisplay;
        private MenuItem menuSubscribe;
        private MenuItem menuShareWidget;
        private MenuItem menuRefreshService;
        private MenuItem menuRefreshControl;
        /// <summary>
        /// The three IDs select the template and the saved data. When formID equals currentFormID
        /// the service's main form is shown; otherwise currentFormID names one of its OtherForms
        /// entries, and hyderateServiceTemplate and GetSyncData switch to the dynamic pages'
        /// activeFormNode.
        /// </summary>
        public int formID;
        public int currentFormID;
        public int parentFormID;
        private Form parentForm;
        /// <summary>
        /// Copied to objNorvoniaHandleDynamicPages.selectedContact before each text box reads its
        /// data. ViewContact sets it to the chosen list entry on the form it opens.
        /// </summary>
        public string selectedContactValue = "";
        /// <summary>
        /// When true, a capture button that takes over a shared file is disabled, and file inputs
        /// are sent as one chunk with Aggregate="True" instead of the count from getTotalChunk.
        /// </summary>
        public bool isAggregate;
        /// <summary>
        /// When true, hyderateServiceTemplate puts Multidestination="true" on the root of the
        /// output XML.
        /// </summary>
        public bool isMultidestination;
        public string CommunityServiceOrChannelName = "";
        /// <summary>
        /// One Hashtable per template control, in template order. During drawing, ImageBox entries
        /// without a following NextImage entry are rewritten to Logo and OtherForms entries are
        /// removed. ManageLayout and getControlName read the list in that state.
        /// </summary>
        private ArrayList objArrayList = new ArrayList();
        private NorvoniaHandleDynamicPages objNorvoniaHandleDynamicPages = new NorvoniaHandleDynamicPages();
        private NorvoniaHandleShare objNorvoniaHandleShare = new NorvoniaHandleShare();
        private NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
        /// <summary>
        /// Image file paths for the slideshow, as returned by getControlData for the last ImageBox
        /// drawn. PreviousImage, NextImage and SlideShow use this list.
        /// </summary>
        private ArrayList objCommChanSerArrayList = new ArrayList();
        /// <summary>
        /// Values keyed by input id or ipid, mostly file paths from captures or from shareFileName.
        /// In hyderateServiceTemplate an entry here replaces the text found for an input with the
        /// same ipid.
        /// </summary>
        private Hashtable inputHash = new Hashtable();
        /// <summary>
        /// One past the list index of the image on screen. drawPictureBox shows entry 0, so it
        /// starts at 1. Next shows [currentImageIndex] and adds one; Previous shows
        /// [currentImageIndex - 2].
        /// </summary>
        private int currentImageIndex = 1;
        /// <summary>
        /// A {ControlType, id} Hashtable for every control that produces output, in drawing order.
        /// hyderateServiceTemplate, SavePersistData and menuDetail_Popup walk it.
        /// </summary>
        private ArrayList outPutArrayList = new ArrayList();
        public XmlNode serviceFormNode;
        /// <summary>
        /// A file handed in by the caller together with shareType. drawButton gives it to the first
        /// capture button of the matching kind ("4" video, "3" audio, "2" photo) and then empties
        /// it, so only one button takes it.
        /// </summary>
        public string shareFileName = "";
        public string shareType = "";
        /// <summary>
        /// List box texts saved by SavePersistData just before a redraw, consumed from the head by
        /// drawListBox.
        /// </summary>
        private ArrayList persistList = new ArrayList();
        /// <summary>
        /// Controls created in the current drawing pass. ManageLayout replaces the list with the
        /// one LayoutManager returns, and only those are added to the form.
        /// </summary>
        private ArrayList objControlList = new ArrayList();
        /// <summary>
        /// Numeric id of the last ImageBox drawn. NextImage uses it to reload the image list, and
        /// it is passed to SlideShow. Convert.ToInt32 throws if the id is not numeric.
        /// </summary>
        private int slideShowID;
        /// <summary>
        /// Set when the header reports OtherForms entries; ManageLayout reads it to choose the top
        /// margin.
        /// </summary>
        private bool IsMultiForm;

        /// <summary>
        /// The parent form is kept so that ViewContact can open its form with the same parent
        /// instead of this one.
        /// </summary>
        public CommunitiesChannelsServicesDetails(Form parentForm)
        {
            this.parentForm = parentForm;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Back sits on the left soft key and "Menu" opens the popup. The two
        /// refresh items start disabled, and menuDetail_Popup decides each time whether to enable
        /// them. blogDisplay stays hidden until a BlogDisplay button shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.menuBack = new MenuItem();
            this.menuDetail = new MenuItem();
            this.menuSubscribe = new MenuItem();
            this.menuShareWidget = new MenuItem();
            this.menuRefreshService = new MenuItem();
            this.menuRefreshControl = new MenuItem();
            this.menuHelp = new MenuItem();
            this.menuExit = new MenuItem();
            this.blogDisplay = new TextBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuBack);
            this.mainMenu1.MenuItems.Add(this.menuDetail);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Back";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuDetail
            // 
            this.menuDetail.MenuItems.Add(this.menuSubscribe);
            this.menuDetail.MenuItems.Add(this.menuShareWidget);
            this.menuDetail.MenuItems.Add(this.menuRefreshService);
            this.menuDetail.MenuItems.Add(this.menuRefreshControl);
            this.menuDetail.MenuItems.Add(this.menuHelp);
            this.menuDetail.MenuItems.Add(this.menuExit);
            this.menuDetail.Text = "Menu";
            this.menuDetail.Popup += new System.EventHandler(this.menuDetail_Popup);
            // 
            // menuSubscribe
            // 
            this.menuSubscribe.Text = "Subscribe";
            this.menuSubscribe.Click += new System.EventHandler(this.menuSubscribe_Click);
            // 
            // menuShareWidget
            // 
            this.menuShareWidget.Text = "Share widget";
            this.menuShareWidget.Click += new System.EventHandler(this.menuShareWidget_Click);
            // 
            // menuRefreshService
            // 
            this.menuRefreshService.Enabled = false;
            this.menuRefreshService.Text = "Refresh service";
            this.menuRefreshService.Click += new System.EventHandler(this.menuRefreshService_Click);
            // 
            // menuRefreshControl
            // 
            this.menuRefreshControl.Enabled = false;
            this.menuRefreshControl.Text = "Refresh control";
            this.menuRefreshControl.Click += new System.EventHandler(this.menuRefreshControl_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Text = "Help";
            // 
            // menuExit
            // 
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // blogDisplay
            // 
            this.blogDisplay.Location = new Point(2, -79);
            this.blogDisplay.Multiline = true;
            this.blogDisplay.Name = "blogDisplay";
            this.blogDisplay.Size = new Size(165, 338);
            this.blogDisplay.TabIndex = 0;
            this.blogDisplay.Visible = false;
            // 
            // CommunitiesChannelsServicesDetails
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(169, 180);
            this.Controls.Add(this.blogDisplay);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "CommunitiesChannelsServicesDetails";
            this.Text = "NORVONIA";
            this.Load += new System.EventHandler(this.CommunitiesChannelsServicesDetails_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates every template control for the current IDs and adds them to the form. Callers
        /// must first clear Controls, outPutArrayList and inputArrayList, because this appends to
        /// all of them. Positions start at y 25, or 45 under a multi-form header, and move down per
        /// control type, as traced below.
        /// </summary>
        private void drawControlsAndBindData()
        {
            // Each entry is a Hashtable keyed by template attribute names such as controlType,
            // handler, id, name, innerXml and tiedtoInput.
            objArrayList = objNorvoniaHandleDynamicPages.getCommunityControlValues("TemplateFile.xml", formID, parentFormID, currentFormID);
            int countAttribute = objArrayList.Count;
            int xPoint = 5;
            int yPoint = 25;
            objControlList.Clear();
            // ShowHeaderNew adds the header to Controls as a side effect, so it comes before every
            // body control that ManageLayout adds later.
            if (ShowHeaderNew())
            {
                IsMultiForm = true;
                yPoint = 45;
            }
            
            Hashtable tempHashTable;

            // countAttribute and i are adjusted inside the loop when an OtherForms entry is
            // removed, so the bound is re-read on every pass.
            for (int i = 0; i < countAttribute; i++)
            {
                tempHashTable = (Hashtable)objArrayList[i];
                string controlType = "";
                string name = "";
                string handler = "";
                string id = "";
                string autoPostBack = "False";
                string tiedtoInput = "";
                string autopost = "";

                // Several keys write to the same local: innerXml and name both set name; id,
                // tiedtoInput and the ContactChoice lookup all set id. Hashtable enumeration order
                // is not insertion order, so when two such keys are present, the one enumerated
                // last decides.
                foreach (DictionaryEntry tempEntry in tempHashTable)
                {
                    switch (tempEntry.Key.ToString())
                    {
                        case "controlType":
                            controlType = tempEntry.Value.ToString();
                            break;

                        case "innerXml":
                            name = tempEntry.Value.ToString();
                            break;

                        case "AutoPostBack":
                            autoPostBack = tempEntry.Value.ToString();
                            break;

                        case "AutoPost":
                            autopost = tempEntry.Value.ToString();
                            break;

                        case "name":
                            name = tempEntry.Value.ToString();
                            break;

                        case "handler":
                            handler = tempEntry.Value.ToString();
                            // A ContactChoice button borrows from the entry before it. If that
                            // entry has "enum", its tiedtoInput becomes the button id and its enum
                            // is appended to the handler. For example, enum "contactemail" with
                            // tiedtoInput "12" gives handler "ContactChoicecontactemail", and
                            // drawButton later appends the id. A ContactChoice entry at index 0
                            // would read index -1 and throw.
                            if (handler == "ContactChoice")
                            {
                                // When the previous entry has "enum" it must also have
                                // "tiedtoInput"; otherwise the indexer returns null and ToString
                                // throws.
                                Hashtable tempHashTable1 = (Hashtable)objArrayList[i - 1];
                                if (tempHashTable1.ContainsKey("enum"))
                                {
                                    id = tempHashTable1["tiedtoInput"].ToString();
                                    handler += tempHashTable1["enum"].ToString();
                                }
                            }
                            break;

                        case "id":
                            id = tempEntry.Value.ToString();
                            break;

                        // A non-empty tiedtoInput marks a text box that only feeds another input,
                        // so drawTextBox leaves it out of outPutArrayList.
                        case "tiedtoInput":
                            id = tempEntry.Value.ToString();
                            if (tempEntry.Key.ToString() == "tiedtoInput")
                            {
                                tiedtoInput = tempEntry.Value.ToString();
                            }
                            break;
                    }
                }

                //check for CommandButton on the clcause
                if (controlType == "CommandButton")
                {
                    xPoint = 60;
                    if (name == "...")
                    {
                        xPoint = this.Width - 30;
                        yPoint -= 22;
                    }
                }
                //check for ImageBox on the clause
                else if (controlType == "ImageBox")
                {
                    Hashtable tempHashTable1 = new Hashtable();
                    // For the last entry an empty Hashtable stands in for the next one, so
                    // ContainsValue is false and the image becomes a Logo.
                    if (i + 1 < countAttribute)
                    {
                        tempHashTable1 = (Hashtable)objArrayList[i + 1];
                    }
                    if (tempHashTable1.ContainsValue("NextImage"))
                    {
                        xPoint = 60;
                        yPoint -= 62;
                    }
                    else
                    {
                        controlType = "Logo";
                        tempHashTable["controlType"] = "Logo";
                        objArrayList[i] = tempHashTable;
                        xPoint = 5;
                    }
                }
                else
                {
                    xPoint = 5;
                }

                // Slideshow placement. For PreviousImage, ImageBox, NextImage starting at y0:
                // Previous is drawn at (5, y0+45) and y becomes y0+71. The ImageBox moves up 62
                // and is drawn at (60, y0+9), and y becomes y0+35. Next adds 10 and is drawn at
                // (135, y0+45). After the step and the extra 10 below, the next control starts at
                // y0+81.
                if (handler == "PreviousImage")
                {
                    xPoint = 5;
                    yPoint += 45;
                }
                else if (handler == "NextImage")
                {
                    xPoint = 135;
                    yPoint += 10;
                }

                Point pointInfo = new Point(xPoint, yPoint);
                initControls(controlType, name, handler, id, pointInfo, autoPostBack, tiedtoInput, autopost);
                //location for next item on the clause
                if (controlType == "TextBox")
                {
                    yPoint += 22;
                }
                else
                    if (controlType == "Logo")
                {
                    yPoint += 42;
                }
                else
                {
                    yPoint += 26;
                }

                // After the Next arrow the row moves 10 further down and x returns to the left
                // margin.
                if (handler == "NextImage")
                {
                    xPoint = 5;
                    yPoint += 10;
                }
                // OtherForms entries draw nothing in initControls. They are removed so that
                // objArrayList, which ManageLayout and getControlName read afterwards, holds no
                // such entry. i is stepped back so that the entry moving into this slot is not
                // skipped.
                if (controlType == "OtherForms")
                {
                    objArrayList.RemoveAt(i);
                    i = i - 1;
                    countAttribute = countAttribute - 1;
                }
            }
            ManageLayout();
            // The blog view is a control of the designer's: a redraw that cleared the controls
            // adds it again.
            this.Controls.Add(this.blogDisplay);
        }

        /// <summary>
        /// Hands the template attributes and the created controls to LayoutManager and adds only
        /// the controls it returns to the form, in the order returned.
        /// </summary>
        private void ManageLayout()
        {
            LayoutManager layoutManager = new LayoutManager();
            layoutManager.FormHeight = this.Height;
            layoutManager.FormWidth = this.Width;
            if (IsMultiForm)
                layoutManager.FormTopMargin = 50;
            else
                layoutManager.FormTopMargin = 50;
            layoutManager.ServiceAttributes = objArrayList;
            layoutManager.ServiceControlArray = objControlList;
            // objControlList now holds LayoutManager's result, and Controls gets exactly those
            // controls.
            objControlList = layoutManager.CreateLayout();
            for (int i = 0; i < objControlList.Count; i++)
            {
                Controls.Add((Control)objControlList[i]);
            }
        }

        /// <summary>
        /// Draws the header and returns true only when the service node has a non-empty OtherForms
        /// element. With a Toolbar element it builds a black 50-pixel panel of icon links itself;
        /// otherwise ShowHeader adds a HeaderBar.
        /// </summary>
        private bool ShowHeaderNew()
        {
            bool retVal = false;
            XmlNode clonedServiceNode = null;
            // For formID 550000 the whole core service node is searched; for any other form it is
            // the third child of the core service node.
            if (formID != 550000)
                clonedServiceNode = objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true);
            else
                clonedServiceNode = objNorvoniaHandleDynamicPages.coreServiceNode.CloneNode(true);
            if (clonedServiceNode.SelectSingleNode("Toolbar") != null)
            {
                // Icon images come from the log file. For each toolbar item, the MyResourceData
                // FormID/ControlID entry whose id equals the item's ResourceID gives, in
                // NorvoniaData/PayLoad/Data, a path that is loaded as a Bitmap.
                XmlDocument logDom = objFileHandler.GetLogFileDom();
                XmlNode dirMyResourceData = logDom.DocumentElement.SelectSingleNode("MyResourceData");
                // Declared outside the loop, so an item with no matching log entry reuses the
                // previous item's icon path.
                string iconStatus = "";
                string resourceID = "";
                string formID = "";
                // startPoint gains 50 before each icon and 1 after it. Icons therefore land at x
                // 3, 54, 105 and so on, 3 pixels from the top.
                int startPoint = -47;
                int yPoint = 3;
                // The panel is named "Panel" so that later searches, which look into children of
                // any control with that name, also reach the header links.
                Panel pnlheader = new Panel();
                pnlheader.Name = "Panel";
                pnlheader.Width = this.Width;
                pnlheader.BackColor = Color.Black;
                pnlheader.Height = 50;
                Point point = new Point(0, 0);
                pnlheader.Location = point;

                foreach (XmlNode getControlNode in clonedServiceNode.SelectSingleNode("Toolbar").ChildNodes)
                {
                    resourceID = getControlNode.Attributes["ResourceID"].Value;
                    formID = getControlNode.FirstChild.Attributes["Formid"].Value;
                    foreach (XmlNode childNode in dirMyResourceData.SelectNodes("FormID/ControlID"))
                    {
                        if (childNode.Attributes["id"].Value == resourceID)
                        {
                            iconStatus = childNode.SelectSingleNode("NorvoniaData/PayLoad/Data").InnerText;
                            break;
                        }
                    }
                    startPoint = startPoint + 50;

                    // Each toolbar item is a 45x45 picture with a 50x50 LinkLabel placed 3 pixels
                    // up and left, behind it. The label takes focus and turns white, framing the
                    // icon, and turns black again when focus leaves. Both carry the target form id
                    // in Tag and share the click handler.
                    PictureBox objIconLink = new PictureBox();
                    objIconLink.Name = resourceID;
                    objIconLink.Image = new Bitmap(iconStatus);
                    objIconLink.SizeMode = PictureBoxSizeMode.StretchImage;
                    objIconLink.Tag = formID;
                    objIconLink.Height = 45;
                    objIconLink.Width = 45;
                    point = new Point(startPoint, yPoint);
                    objIconLink.Location = point;
                    objIconLink.BringToFront();
                    objIconLink.Click += new EventHandler(objIconLink_Click);

                    LinkLabel txtLink = new LinkLabel();
                    txtLink.Name = resourceID;
                    txtLink.Text = " ";
                    txtLink.Height = 50;
                    txtLink.Width = 50;
                    txtLink.Tag = formID;
                    point = new Point(startPoint - 3, yPoint - 3);
                    txtLink.Location = point;
                    txtLink.SendToBack();
                    txtLink.GotFocus += new EventHandler(objIconLink_GotFocus);
                    txtLink.LostFocus += new EventHandler(objIconLink_LostFocus);
                    txtLink.Click += new EventHandler(objIconLink_Click);

                    pnlheader.Controls.Add(objIconLink);
                    pnlheader.Controls.Add(txtLink);

                    objIconLink.Update();
                    objIconLink.Show();
                    startPoint++;
                }
                // The toolbar panel is added whether or not OtherForms exists; only the return
                // value depends on it.
                if (clonedServiceNode.SelectSingleNode("OtherForms") != null)
                {
                    if (clonedServiceNode.SelectSingleNode("OtherForms").ChildNodes.Count > 0)
                    {
                        retVal = true;
                    }
                }
                this.Controls.Add(pnlheader);
            }
            else
            {
                retVal = ShowHeader();
            }
            return retVal;
        }

        /// <summary>
        /// Navigates by the form id in the sender's Tag. It serves toolbar icons, header links and
        /// FormHandler buttons, whose Tag drawButton sets to the id. Clicking the form already
        /// shown does nothing. Clicking the service's own formID or 100000 closes this form, so the
        /// form beneath it shows again. Any other id opens a nested form. A non-numeric Tag makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void objIconLink_Click(object sender, EventArgs e)
        {
            int createdServiceFormID = Convert.ToInt32(((Control)sender).Tag);
            if (currentFormID != createdServiceFormID)
            {
                if (createdServiceFormID == formID)
                {
                    this.Close();
                }
                else
                    if (createdServiceFormID == 100000)
                {
                    this.Close();
                }
                else
                {
                    this.OpenServiceForm(createdServiceFormID);
                }
            }
        }

        private void objIconLink_LostFocus(object sender, EventArgs e)
        {
            LinkLabel tempLinkLabel = (LinkLabel)sender;
            tempLinkLabel.BackColor = Color.Black;
        }

        private void objIconLink_GotFocus(object sender, EventArgs e)
        {
            LinkLabel tempLinkLabel = (LinkLabel)sender;
            tempLinkLabel.BackColor = Color.White;
        }

        /// <summary>
        /// The nested form keeps formID, parentFormID and the display name and shows clickedFormID
        /// as its current form. ShowDialog blocks here until that form is closed.
        /// </summary>
        private void OpenServiceForm(int clickedFormID)
        {
            CommunitiesChannelsServicesDetails newDetail = new CommunitiesChannelsServicesDetails(this);
            newDetail.formID = Convert.ToInt32(formID);
            newDetail.currentFormID = Convert.ToInt32(clickedFormID);
            newDetail.parentFormID = Convert.ToInt32(parentFormID);
            newDetail.CommunityServiceOrChannelName = CommunityServiceOrChannelName;
            newDetail.ShowDialog();
        }

        /// <summary>
        /// Adds a HeaderBar across the full width and returns true when the service has OtherForms
        /// entries. The form tip comes from the main node when currentFormID is the main form, and
        /// an OtherForms child whose id equals currentFormID overrides it.
        /// </summary>
        bool ShowHeader()
        {
            bool retVal = false;
            HeaderBar headerBar = new HeaderBar();
            Point point = new Point(0, 0);
            headerBar.Location = point;

            headerBar.ServiceName = CommunityServiceOrChannelName;
            headerBar.CurrentFormID = currentFormID.ToString();
            headerBar.ServiceID = formID.ToString();
            headerBar.ParentFormID = parentFormID.ToString();
            headerBar.ParentForm = this;
            // Always the third child of the core service node, unlike ShowHeaderNew, which uses
            // the whole node for formID 550000.
            XmlNode clonedServiceNode = objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true);
            if (currentFormID.ToString() == clonedServiceNode.Attributes["id"].Value)
            {
                if (clonedServiceNode.Attributes["Tip"] != null)
                {
                    headerBar.FormTip = clonedServiceNode.Attributes["Tip"].Value;
                }
            }
            if (clonedServiceNode.SelectSingleNode("OtherForms") != null)
            {
                if (clonedServiceNode.SelectSingleNode("OtherForms").ChildNodes.Count > 0)
                {
                    retVal = true;
                    // This local list shadows the formID field within the block. It pairs with
                    // linkname by index, starting with the main form as "Home".
                    ArrayList formID = new ArrayList();
                    formID.Add(clonedServiceNode.Attributes["id"].Value);
                    ArrayList linkname = new ArrayList();
                    linkname.Add("Home");
                    // One header link per CommandButton whose Handler text is FormHandler. The
                    // button's InnerText includes that handler text, which is removed to leave the
                    // label. For example, main id "A" and buttons to "B" and "C" give FormIDArray
                    // [A, B, C] and LinkNameArray [Home, labelB, labelC].
                    foreach (XmlNode childNode in clonedServiceNode.SelectNodes("CommandButton"))
                    {
                        if (childNode.SelectSingleNode("Handler").InnerText == "FormHandler")
                        {
                            formID.Add(childNode.SelectSingleNode("Handler").Attributes["Formid"].Value);
                            linkname.Add(childNode.InnerText.Replace("FormHandler", ""));
                        }
                    }
                    foreach (XmlNode childNode in clonedServiceNode.SelectSingleNode("OtherForms").ChildNodes)
                    {
                        if (childNode.Attributes["Tip"] != null)
                        {
                            if (currentFormID.ToString() == childNode.Attributes["id"].Value)
                            {
                                headerBar.FormTip = childNode.Attributes["Tip"].Value;
                            }
                        }
                    }
                    headerBar.FormIDArray = formID;
                    headerBar.LinkNameArray = linkname;
                }
            }
            headerBar.Width = this.Width;
            headerBar.Show();
            headerBar.BringToFront();
            headerBar.Focus();
            this.Controls.Add(headerBar);
            return retVal;
        }

        /// <summary>
        /// Creates one control per template entry and appends it to objControlList. Unknown types,
        /// including OtherForms, create nothing.
        /// </summary>
        private void initControls(string controlType, string name, String handler, String id, Point controlPoint, string autoPostBack, string tiedtoInput, string autopost)
        {

            switch (controlType)
            {
                case "Panel":
                    objControlList.Add(drawPanel());
                    break;

                case "Label":
                    objControlList.Add(drawLabel(name, controlPoint));
                    break;

                case "ListBox":
                    objControlList.Add(drawListBox(name, controlPoint, id, autopost));
                    break;

                case "CommandButton":
                    Control createdButton = drawButton(name, handler, controlPoint, id, autoPostBack);
                    if (createdButton != null)
                    {
                        objControlList.Add(createdButton);
                    }
                    break;

                case "TextBox":
                    objControlList.Add(drawTextBox(name, controlPoint, id, tiedtoInput));
                    break;

                case "ImageBox":
                    objControlList.Add(drawPictureBox(name, controlPoint, id));
                    break;
                case "Logo":
                    objControlList.Add(drawLogo(name, controlPoint, id));
                    break;
            }
        }


        private Control drawPanel()
        {
            Panel createdControl = new Panel();
            return createdControl;
        }

        /// <summary>
        /// Labels span the form width minus 10 and use the text as both Name and Text.
        /// </summary>
        private Control drawLabel(string name, Point pointInfo)
        {
            Label createdControl = new Label();
            createdControl.Name = name;
            createdControl.Text = name;
            createdControl.Size = new Size(this.Width - 10, 24);
            createdControl.ForeColor = Color.Black;
            createdControl.Location = pointInfo;
            return createdControl;
        }

        /// <summary>
        /// List boxes become ComboBoxes named by id, with a "Select" placeholder at index 0, so
        /// data item k sits at index k + 1. Each one is registered in outPutArrayList and takes one
        /// entry of persistList.
        /// </summary>
        private Control drawListBox(string name, Point pointInfo, string id, string autopost)
        {
            ComboBox createdComboLstControl = new ComboBox();
            string selectedValue = "";
            bool isPersited = false;
            addOutPutArrayList("ListBox", id);
            createdComboLstControl.Items.Add("Select");
            // persistList holds the values saved by SavePersistData in output order, one per list
            // box: each list box takes the head entry, "Select" when it was left at the
            // placeholder, which keeps the placeholder selected.
            string persistedValue = "Select";
            if (persistList.Count > 0)
            {
                persistedValue = persistList[0].ToString();
                persistList.RemoveAt(0);
            }
            // For example, saved value "B" with data [A, B, C] gives items [Select, A, B, C] and
            // selects index 2. When the saved value is not in the data, no SelectedIndex is
            // assigned.
            ArrayList arrOutputList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), id, parentFormID.ToString());
            int arrOutLstCnt = arrOutputList.Count;
            if (arrOutLstCnt != 0)
            {
                for (int iLstcnt = 0; iLstcnt < arrOutLstCnt; iLstcnt++)
                {
                    selectedValue = arrOutputList[iLstcnt].ToString();
                    // For formID 490058 a trailing "\t\t\t550000" is removed from each item before
                    // it is shown and compared.
                    if (formID == 490058)
                    {
                        selectedValue = selectedValue.Replace("\t\t\t" + "550000", "");
                    }
                    createdComboLstControl.Items.Add(selectedValue);
                    // The item that equals the list box's saved value is selected.
                    if (!isPersited)
                    {
                        if (persistedValue != "Select")
                        {
                            if (selectedValue == persistedValue)
                            {
                                isPersited = true;
                                createdComboLstControl.SelectedIndex = iLstcnt + 1;
                            }
                        }
                        else
                        {
                            createdComboLstControl.SelectedIndex = 0;
                        }
                    }
                }
            }
            else
            {
                createdComboLstControl.SelectedIndex = 0;
            }
            createdComboLstControl.Name = id;
            createdComboLstControl.Size = new Size(this.Width - 10, 24);
            createdComboLstControl.Location = pointInfo;
            // The change handler is attached only after the initial selection is made, so building
            // the list triggers no postback. Forms with formID 490058 and list boxes whose
            // autopost is exactly "false" get no handler.
            if (formID != 490058)
            {
                if (autopost != "false")
                {
                    createdComboLstControl.SelectedIndexChanged += new System.EventHandler(this.ListBox_ItemChanged);
                }
            }
            return createdComboLstControl;
        }

        /// <summary>
        /// Text boxes are named by id so that hyderateServiceTemplate, ContactChoice and
        /// ClearInputs can find them. Only untied boxes are registered as output.
        /// </summary>
        private Control drawTextBox(string name, Point pointInfo, string id, string tiedtoInput)
        {
            TextBox createdControl = new TextBox();
            createdControl.Name = id;
            createdControl.Text = "";
            createdControl.Multiline = true;
            createdControl.Size = new Size(this.Width - 40, 17);
            createdControl.Location = pointInfo;
            if (tiedtoInput == "")
            {
                addOutPutArrayList("TextBox", id);
            }
            ArrayList arrOutputList;
            // The selected contact is handed over before the read, so getControlData can use it
            // for this box.
            objNorvoniaHandleDynamicPages.selectedContact = selectedContactValue;
            arrOutputList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), id, parentFormID.ToString());
            int arrOutLstCnt = arrOutputList.Count;
            // Each value overwrites the previous one, so the box ends up showing the last entry.
            // For example, [a, b] shows "b".
            if (arrOutLstCnt != 0)
            {
                for (int iLstcnt = 0; iLstcnt < arrOutLstCnt; iLstcnt++)
                {
                    createdControl.Text = arrOutputList[iLstcnt].ToString();
                }
            }
            return createdControl;
        }

        /// <summary>
        /// Builds an ImageButton for a template button. The handler picks the images, and the
        /// returned button carries the handler, sometimes with the id appended, in Name.
        /// objLinkLabel_Click later parses the Name to decide what a click does.
        /// </summary>
        private Control drawButton(string name, string handler, Point pointInfo, string id, string autoPostBack)
        {
            // Template text can carry line breaks and padding; both are removed before the text is
            // used as a caption.
            name = name.Replace("\r\n", "").Trim();
            ImageButton objButton;
            switch (handler)
            {
                case "PreviousImage":
                    objButton = new ImageButton("back_blue_left_small", "back_grey_left_small", " ");
                    break;

                case "NextImage":
                    objButton = new ImageButton("back_blue_right_small", "back_grey_right_small", " ");
                    break;

                case "RecordVideo":
                case "RecordAudio":
                case "TakePhoto":
                case "WebServiceCall":
                case "FormHandler":
                    objButton = new ImageButton("buttonmaccolored", "buttonmac", name);
                    break;

                default:
                    if (handler.StartsWith("ContactChoice"))
                    {
                        objButton = new ImageButton("buttonchoiceover", "buttonchoiceleave", " ");
                    }
                    else
                    {
                        objButton = new ImageButton("buttonmaccolored", "buttonmac", name);
                    }
                    break;
            }

            objButton.Text = name;
            // FormHandler buttons store the target form id for objIconLink_Click. All others store
            // the AutoPostBack text, which WebServiceCall compares with "True".
            if (handler == "FormHandler")
            {
                objButton.Tag = id;
            }
            else
            {
                objButton.Tag = autoPostBack;
            }

            // The id is appended so that the click handler can recover it. For example,
            // "TakePhoto" with id "12" becomes Name "TakePhoto12", and the handler strips
            // "TakePhoto" to get "12".
            if (handler == "RecordVideo" || handler == "RecordAudio" || handler == "TakePhoto" || handler == "Preview" || handler.StartsWith("ContactChoice"))
            {
                handler = handler + id;
            }

            // A shared file from the caller is stored in inputHash under the first capture button
            // whose kind matches shareType. shareFileName is then emptied so that later buttons
            // skip this block. In aggregate mode that button is disabled.
            if (shareFileName != "")
            {
                if (handler.StartsWith("RecordVideo"))
                {
                    if (shareType == "4")
                    {
                        addToInputHash(id, shareFileName);
                        shareFileName = "";
                        if (isAggregate)
                        {
                            objButton.Enabled = false;
                        }
                    }
                }
                else if (handler.StartsWith("RecordAudio"))
                {
                    if (shareType == "3")
                    {
                        addToInputHash(id, shareFileName);
                        shareFileName = "";
                        if (isAggregate)
                        {
                            objButton.Enabled = false;
                        }
                    }
                }
                else if (handler.StartsWith("TakePhoto"))
                {
                    if (shareType == "2")
                    {
                        addToInputHash(id, shareFileName);
                        shareFileName = "";
                        if (isAggregate)
                        {
                            objButton.Enabled = false;
                        }
                    }
                }
            }

            objButton.Name = handler;
            objButton.Height = 20;

            // Arrow buttons are 40 wide, contact choice buttons 20x20, and all others 100 wide;
            // all are 20 high.
            if (handler == "PreviousImage" || handler == "NextImage")
            {
                objButton.Width = 40;
            }
            else if (handler.StartsWith("ContactChoice"))
            {
                objButton.Width = 20;
                objButton.Height = 20;
            }
            else
            {
                objButton.Width = 100;
            }
            objButton.Location = pointInfo;
            // FormHandler buttons navigate like toolbar icons; every other button goes through
            // objLinkLabel_Click.
            if (handler == "FormHandler")
            {
                objButton.ButtonClicked += new ImageButton.ButtonClickedHandler(objIconLink_Click);
            }
            else
            {
                objButton.ButtonClicked += new ImageButton.ButtonClickedHandler(objLinkLabel_Click);
            }

            return objButton;
        }

        /// <summary>
        /// Draws a slideshow cell as a 70x60 picture with a LinkLabel behind it, offset by one
        /// pixel. Both open the slideshow, and the label changes colour on focus. It registers
        /// output and reads the image list the same way drawPictureBox does.
        /// </summary>
        private Control drawPictureBoxOld(string name, Point pointInfo, string id)
        {
            LinkLabel createdControlLink = new LinkLabel();
            createdControlLink.Name = id;
            createdControlLink.Text = "ImageBox";
            createdControlLink.ForeColor = Color.White;
            createdControlLink.Location = new Point(pointInfo.X - 1, pointInfo.Y - 1);
            createdControlLink.Height = 62;
            createdControlLink.Width = 72;
            createdControlLink.Click += new System.EventHandler(this.objLinkLabelImage_Click);
            createdControlLink.GotFocus += new System.EventHandler(this.objLinkLabelImage_GotFocus);
            createdControlLink.LostFocus += new System.EventHandler(this.objLinkLabelImage_LostFocus);
            addOutPutArrayList("ImageBox", id);
            slideShowID = Convert.ToInt32(id);
            PictureBox createdControl = new PictureBox();
            createdControl.SizeMode = PictureBoxSizeMode.StretchImage;
            objCommChanSerArrayList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), id, parentFormID.ToString());
            int picCommChanCnt = objCommChanSerArrayList.Count;
            if (picCommChanCnt != 0)
            {
                string lastPicFile = objCommChanSerArrayList[0].ToString();
                Bitmap org_bm = new Bitmap(lastPicFile);
                // Integer ratios against a 70x60 cell; a zero ratio (image smaller than the cell)
                // becomes 1, so small images keep their size.
                int widthRatio = org_bm.Width / 70;
                int heightRatio = org_bm.Height / 60;
                if (widthRatio.ToString() == "0")
                {
                    widthRatio = 1;
                }
                if (heightRatio.ToString() == "0")
                {
                    heightRatio = 1;
                }
                Bitmap new_bm = new Bitmap(org_bm.Width / widthRatio, org_bm.Height / heightRatio);
                Graphics graphics = Graphics.FromImage(new_bm);
                Rectangle rect = new Rectangle(0, 0, (org_bm.Width / widthRatio), (org_bm.Height / heightRatio));
                Rectangle rect1 = new Rectangle(0, 0, (org_bm.Width), (org_bm.Height));
                graphics.DrawImage(org_bm, rect, rect1, GraphicsUnit.Pixel);
                graphics.Dispose();
                org_bm.Dispose();
                createdControl.Image = new Bitmap(new_bm);
                new_bm.Dispose();
            }

            createdControl.Name = id;
            createdControl.Height = 60;
            createdControl.Width = 70;
            createdControl.Location = pointInfo;
            createdControl.Click += new System.EventHandler(this.objLinkLabelImage_Click);

            return createdControl;
        }

        /// <summary>
        /// Slideshow cell. It registers output, remembers the id for reloads, and shows the first
        /// image path from the log scaled down. With no data the ImageBox gets a null image. Both
        /// click events open the full slideshow.
        /// </summary>
        private Control drawPictureBox(string name, Point pointInfo, string id)
        {
            addOutPutArrayList("ImageBox", id);
            slideShowID = Convert.ToInt32(id);
            objCommChanSerArrayList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), id, parentFormID.ToString());
            int picCommChanCnt = objCommChanSerArrayList.Count;
            ImageBox createdControl;
            if (picCommChanCnt != 0)
            {
                string lastPicFile = objCommChanSerArrayList[0].ToString();
                Bitmap org_bm = new Bitmap(lastPicFile);
                // Width and height are divided separately. For example, 640x480 gives ratios 9 and
                // 8 and a 71x60 bitmap, while a 50x40 image gives ratios of 0, raised to 1, and
                // stays 50x40.
                int widthRatio = org_bm.Width / 70;
                int heightRatio = org_bm.Height / 60;
                if (widthRatio.ToString() == "0")
                {
                    widthRatio = 1;
                }
                if (heightRatio.ToString() == "0")
                {
                    heightRatio = 1;
                }
                Bitmap new_bm = new Bitmap(org_bm.Width / widthRatio, org_bm.Height / heightRatio);
                Graphics graphics = Graphics.FromImage(new_bm);
                Rectangle rect = new Rectangle(0, 0, (org_bm.Width / widthRatio), (org_bm.Height / heightRatio));
                Rectangle rect1 = new Rectangle(0, 0, (org_bm.Width), (org_bm.Height));
                graphics.DrawImage(org_bm, rect, rect1, GraphicsUnit.Pixel);
                graphics.Dispose();
                org_bm.Dispose();
                createdControl = new ImageBox(new_bm);
                createdControl.Name = id;
                createdControl.ImageBoxClicked += new ImageBox. ImageBoxClickedHandler(objLinkLabelImage_Click);
                createdControl.Click += new System.EventHandler(this.objLinkLabelImage_Click);
            }
            else
            {
                createdControl = new ImageBox(null);
                createdControl.Name = id;
                createdControl.ImageBoxClicked +=new ImageBox.ImageBoxClickedHandler( objLinkLabelImage_Click);
                createdControl.Click += new System.EventHandler(this.objLinkLabelImage_Click);
            }

            return createdControl;
        }

        /// <summary>
        /// Logo images are registered as "ImageBox" outputs. They are shown in a BestFitPictureBox
        /// that is left out of tab order, so focus moves past them.
        /// </summary>
        private Control drawLogo(string name, Point pointInfo, string id)
        {
            addOutPutArrayList("ImageBox", id);
            BestFitPictureBox createdControl = new BestFitPictureBox();
            createdControl.TabStop = false;
            ArrayList arrOutputList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), id, parentFormID.ToString());
            int arrOutLstCnt = arrOutputList.Count;
            if (arrOutLstCnt != 0)
            {
                string lastPicFile = arrOutputList[0].ToString();

                createdControl.Photo = new Bitmap(lastPicFile);
                SizeF proportionalSize = new SizeF(85 ,60 );
                createdControl.Scale(proportionalSize);

            }
            createdControl.Name = id;
            createdControl.Location = pointInfo;
            return createdControl;
        }

        /// <summary>
        /// The fixed run of spaces used as a separator in playable list items; the file path is
        /// whatever follows the last such run.
        /// </summary>
        private string addSpaces()
        {
            string space = "                                                       ";
            return space;
        }

        /// <summary>
        /// Returns the id of a control near the first objArrayList entry whose handler equals the
        /// given one. With findFlow 1 the search starts at the entry before it, otherwise at the
        /// entry after it, and walks back to the nearest entry with an id. For example, with
        /// [PreviousImage, ImageBox id 7, NextImage], both arrows resolve to "7".
        /// </summary>
        private string getControlName(int arrayCount, string handler, int findFlow)
        {
            int foundArrayCount = 0;
            string retControlName = "";
			bool break2 = false;
            Hashtable tempHashTable;
            // Only the raw template handler is compared. Button names with an appended id, such as
            // "TakePhoto12", match nothing and give "", and objLinkLabel_Click lets those through
            // with exHandler instead.
            for (int outArrCount = 0; outArrCount < arrayCount; outArrCount++)
            {
                if (break2)
                {
                    break;
                }
                tempHashTable = (Hashtable)objArrayList[outArrCount];
                foreach (DictionaryEntry tempHashTabEntry in tempHashTable)
                {
                    if (tempHashTabEntry.Key.ToString() == "handler")
                    {
                        if (handler == tempHashTabEntry.Value.ToString())
                        {
                            if (findFlow == 1)
                            {
                                foundArrayCount = outArrCount - 1;
                            }
                            else
                            {
                                foundArrayCount = outArrCount + 1;
                            }
                            break2 = true;
                            break;
                        }
                    }
                }
            }
            // The backward walk stops before index 0, so index 0 is never examined, and a start
            // index of 0 returns "".
            if (foundArrayCount != 0)
            {
                for (int outArrCount = foundArrayCount; outArrCount > 0; outArrCount--)
                {
                    tempHashTable = (Hashtable)objArrayList[outArrCount];
                    if (tempHashTable.ContainsKey("id"))
                    {
                        retControlName = tempHashTable["id"].ToString();
                        break;
                    }
                }
            }
            return retControlName;
        }

        /// <summary>
        /// Entries are appended in drawing order. SavePersistData and drawListBox depend on that
        /// order to pair saved texts with list boxes.
        /// </summary>
        private void addOutPutArrayList(string name, string id)
        {
            Hashtable arrayItem = new Hashtable();
            arrayItem.Add("ControlType", name);
            arrayItem.Add("id", id);
            outPutArrayList.Add(arrayItem);
        }

        /// <summary>
        /// Returns the Async attribute of ProviderWebService, looked up directly or under Panel;
        /// callers post synchronously when it is "0". The node must have one of the two, or the
        /// attribute read throws.
        /// </summary>
        private string getSynchronousFlag(XmlNode serviceNode)
        {
            XmlNode dataNode = serviceNode.SelectSingleNode("ProviderWebService");

            if (dataNode == null)
            {
                dataNode = serviceNode.SelectSingleNode("Panel/ProviderWebService");
            }
            return dataNode.Attributes["Async"].Value;
        }

        /// <summary>
        /// Only the exact text "false" disables caching. A null node, a missing attribute or any
        /// other value, such as "False", gives true.
        /// </summary>
        private bool getCacheDataFlag(XmlNode serviceNode)
        {
            if (serviceNode != null)
            {
                if (serviceNode.Attributes["CacheData"] != null)
                {
                    if (serviceNode.Attributes["CacheData"].Value == "false")
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Turns the form's current state into a service XML node. It picks the template, strips it
        /// to its root, and appends one filled element per output control. Input elements follow,
        /// then the OtherForms structure. With isControlRefresh, only the focused control's element
        /// and the ProviderWebService inputs are included.
        /// </summary>
        XmlNode hyderateServiceTemplate(bool isControlRefresh)
        {
            // Two clones are taken so that serviceNode can be emptied into a bare root while
            // templateServiceNode keeps the child elements that getOutPutNodeXml fills in.
            XmlNode serviceNode = objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true);
            XmlNode templateServiceNode = objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true);
            if (serviceNode.SelectSingleNode("OtherForms") != null)
            {
                if (serviceNode.SelectSingleNode("OtherForms").ChildNodes.Count > 0)
                {
                    // When a sub-form of a multi-form service is shown, the active form node is
                    // used instead and marked Active="true".
                    if (formID != currentFormID)
                    {
                        serviceNode = objNorvoniaHandleDynamicPages.activeFormNode.CloneNode(true);
                        templateServiceNode = objNorvoniaHandleDynamicPages.activeFormNode.CloneNode(true);
                        XmlDocument xmlDom = new XmlDocument();
                        ((XmlElement)serviceNode)
                            .SetAttributeNode(objNorvoniaHandleShare.CreateAttribute(xmlDom, "Active", "true"));
                    }
                }
            }

            XmlNodeList nodeList = serviceNode.ChildNodes;
            if (nodeList.Count > 0)
            {
                // ChildNodes is a live list, so children are removed from the end; removing by a
                // rising index would skip every other node as the list shrinks.
                for (int childCnt = nodeList.Count; childCnt >= 1; childCnt--)
                {
                    serviceNode.RemoveChild(nodeList[childCnt - 1]);
                }
            }

            // The bare root is loaded into its own document so that everything imported later
            // belongs to outXmlDoc.
            XmlDocument outXmlDoc = new XmlDocument();
            outXmlDoc.LoadXml(serviceNode.OuterXml);

            // The Multidestination attribute is created with a different XmlDocument than
            // outXmlDoc; this relies on NorvoniaHandleShare.CreateAttribute producing a node that
            // SetAttributeNode accepts.
            if (isMultidestination)
            {
                XmlDocument outXmlDoc1 = new XmlDocument();
                outXmlDoc.DocumentElement.SetAttributeNode(objNorvoniaHandleShare.CreateAttribute(outXmlDoc1, "Multidestination", "true"));
            }

            string instance = "";
            string outputdata = "";
            string instanceName = "";
            for (int outArrCount = 0; outArrCount <= outPutArrayList.Count - 1; outArrCount++)
            {
                // Each output control is matched by name among top-level controls and the children
                // of controls named "Panel", and its trimmed text becomes the element's content.
                // When no control has the id, the values from the previous output entry are kept.
                if (!isControlRefresh)
                {
                    Hashtable tempHashTable = (Hashtable)outPutArrayList[outArrCount];
                    foreach (Control getControl in this.Controls)
                    {
                        if (getControl.Name != "" && getControl.Name != "Panel")
                        {
                            if (tempHashTable["id"].ToString() == getControl.Name)
                            {
                                instanceName = getControl.Name;
                                instance = getControl.Text.Trim();
                                break;
                            }
                        }
                        else if (getControl.Name == "Panel")
                        {
                            foreach (Control getpnlControl in getControl.Controls)
                            {
                                if (tempHashTable["id"].ToString() == getpnlControl.Name)
                                {
                                    instanceName = getpnlControl.Name;
                                    instance = getpnlControl.Text.Trim();
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For a control refresh, the first focused top-level control supplies the name
                    // and untrimmed text. A control inside a Panel is not found here, because the
                    // Panel itself is not focused.
                    foreach (Control getControl in this.Controls)
                    {
                        if (getControl.Focused)
                        {
                            instanceName = getControl.Name;
                            instance = getControl.Text;
                            break;
                        }
                    }
                }

                // getOutPutNodeXml returns "" when no template element has the control's id;
                // LoadXml("") then throws an XmlException.
                outputdata = getOutPutNodeXml(templateServiceNode, instance, instanceName);
                XmlDocument outXmlDoc1 = new XmlDocument();
                outXmlDoc1.LoadXml(outputdata);
                XmlNode outXmlNode = outXmlDoc.ImportNode(outXmlDoc1.FirstChild, true);
                outXmlDoc.DocumentElement.AppendChild(outXmlNode);
                // In refresh mode only one element is appended, however many outputs exist.
                if (isControlRefresh)
                {
                    break;
                }
            }
			
			// Each input Hashtable becomes one element. controlType gives the tag name, URL gives
			// the content directly, and every other key becomes an attribute. A "name" key also
			// takes its content from a control whose name ends the value. For example,
			// {controlType "Input", ipid "5", name "f12"} with control "12" showing "hi" gives
			// <Input ipid="5" name="f12" >hi</Input>, with attributes in enumeration order.
			var inputArrayList = objNorvoniaHandleDynamicPages.inputArrayList;
			for (int inpCnt = 0; inpCnt <= inputArrayList.Count - 1; inpCnt++)
			{
				Hashtable inpHashTable = (Hashtable)(inputArrayList[inpCnt]);
				string inpValue = "";
				string controlTag = "";
				string inputValue = "";
				string IPID = "";
				string outputTag = "";
				bool breakLoop = false;
				
				// A control refresh sends only inputs that have some value equal to
				// "ProviderWebService".
				if (isControlRefresh && !inpHashTable.ContainsValue("ProviderWebService"))
				{
					breakLoop = true;
				}
				if (!breakLoop)
				{
					foreach (DictionaryEntry dicEntry in inpHashTable)
					{
						// outputTag is set only on the controlType pass. On that pass the final
						// else runs, which puts the opening tag in front of whatever has been
						// gathered so far, whatever position controlType has in the enumeration.
						if (dicEntry.Key.ToString() == "controlType")
						{
							outputTag = "<" + dicEntry.Value.ToString() + " ";
							controlTag = dicEntry.Value.ToString();
						}
						else
						{
							outputTag = "";
						}

						if (dicEntry.Key.ToString() == "URL")
						{
							inputValue = dicEntry.Value.ToString();
						}
						else if (dicEntry.Key.ToString() != "controlType")
						{
							inpValue = inpValue + dicEntry.Key.ToString() + "=\"" + dicEntry.Value.ToString() + "\" ";
							if (dicEntry.Key.ToString() == "name")
							{
								// Matching is by suffix, and the first match in Controls order
								// wins. For example, a name value "form_12" matches a control
								// named "12", and also one named "2" if that comes first. Controls
								// with an empty Name are skipped at top level.
								for (int inpACnt = 0; inpACnt < Controls.Count; inpACnt++)
								{
									if (Controls[inpACnt].Name != "")
									{
										if (Controls[inpACnt].Name == "Panel")
										{
											foreach (Control controlEntry in Controls[inpACnt].Controls)
											{
												if (dicEntry.Value.ToString().EndsWith(controlEntry.Name))
												{
													inputValue = controlEntry.Text;
													break;
												}
											}
										}
										else if (dicEntry.Value.ToString().EndsWith(Controls[inpACnt].Name))
										{
											inputValue = Controls[inpACnt].Text;
											break;
										}
									}
								}
							}
						}
						else
						{
							inpValue = outputTag + inpValue;
						}

						// The value gathered so far is stored under the ipid only when it is
						// non-empty. It therefore depends on whether name or URL came earlier in
						// the enumeration.
						if (dicEntry.Key.ToString() == "ipid")
						{
							IPID = dicEntry.Value.ToString();
							if (inputValue != "")
							{
								addToInputHash(IPID, inputValue);
							}
						}
					}
					// A value stored under this ipid, for example a captured file path placed
					// there by a button with the same id, replaces the text found above.
					if (inputHash.ContainsKey(IPID))
					{
						inputValue = inputHash[IPID].ToString();
					}
					// Only files under the storage folder's Norvonia_OutputFiles directory get
					// chunk attributes; FileName is the path with that prefix removed, e.g.
					// "<store>Norvonia_OutputFiles\\a.jpg" gives "a.jpg".
					if (inputValue.StartsWith(objFileHandler.storageFolderName + "Norvonia_OutputFiles\\"))
					{
						// A file input is sent as one chunk in aggregate mode; otherwise
						// getTotalChunk supplies the count. CurrentChunk is always 1 here.
						NorvoniaHandleShare handleShare = new NorvoniaHandleShare();
						if (isAggregate)
						{
							inpValue = inpValue + " TotalChunk=\"1\" CurrentChunk=\"1\" FileName=\"" + inputValue.Replace(objFileHandler.storageFolderName + "Norvonia_OutputFiles\\", "") + "\" Aggregate=\"True\"";
						}
						else
						{
							inpValue = inpValue + " TotalChunk=\"" + handleShare.getTotalChunk(inputValue) + "\" CurrentChunk=\"1\" FileName=\"" + inputValue.Replace(objFileHandler.storageFolderName + "Norvonia_OutputFiles\\", "") + "\"";
						}
					}
					// The element is closed with controlTag; if the input had no controlType entry
					// the tag is empty and LoadXml throws. The text is escaped so that it is sent as
					// typed.
					inpValue = inpValue + " >" + System.Security.SecurityElement.Escape(inputValue) + "</" + controlTag + ">";
					XmlDocument inpXmlDoc = new XmlDocument();
					inpXmlDoc.LoadXml(inpValue);
					XmlNode inpXmlNode = outXmlDoc.ImportNode(inpXmlDoc.FirstChild, true);
					outXmlDoc.DocumentElement.AppendChild(inpXmlNode);
				}
			}
			
			// A blank copy of the main template decides how OtherForms are sent.
			XmlNode templateNode = objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true);
			templateNode = objNorvoniaHandleShare.GetBlankServiceSchema(templateNode);
			
			if (templateNode.SelectSingleNode("OtherForms") != null && templateNode.SelectSingleNode("OtherForms").ChildNodes.Count > 0)
			{
				// On the main form, an empty <OtherForms> is appended with a blank schema for each
				// sub-form. On a sub-form, the whole blank main template is returned with only the
				// current sub-form's entry replaced by the built output.
				if (formID == currentFormID)
				{
					XmlDocument tempOutXmlDoc = new XmlDocument();
					tempOutXmlDoc.LoadXml("<OtherForms></OtherForms>");
					XmlNode outXmlNode = outXmlDoc.ImportNode(tempOutXmlDoc.FirstChild, true);
					outXmlDoc.DocumentElement.AppendChild(outXmlNode);
					foreach (XmlNode subChildNode in templateNode.SelectSingleNode("OtherForms").ChildNodes)
					{
						XmlNode otherFormOutBlock = outXmlDoc.ImportNode(objNorvoniaHandleShare.GetBlankServiceSchema(subChildNode), true);
						outXmlDoc.DocumentElement.SelectSingleNode("OtherForms").AppendChild(otherFormOutBlock);
					}
				}
				else
				{
					foreach (XmlNode subChildNode in templateNode.SelectSingleNode("OtherForms").ChildNodes)
					{
						if (subChildNode.Attributes["id"].Value == currentFormID.ToString())
						{
							XmlNode otherFormOutBlock = templateNode.OwnerDocument.ImportNode(outXmlDoc.FirstChild, true);
							templateNode.SelectSingleNode("OtherForms").ReplaceChild(otherFormOutBlock, subChildNode);
						}
					}
					// outXmlDoc is reloaded from the template, so the root returned below is the
					// main service root and not the sub-form's.
					outXmlDoc.LoadXml(templateNode.OuterXml);
				}
			}
            // The document was loaded without a declaration, so FirstChild is the root element.
            serviceNode = outXmlDoc.FirstChild;
            return serviceNode;
        }

        /// <summary>
        /// Finds the template element whose id equals ControlID, sets its text to outputData, and
        /// returns its OuterXml. It adds selected="true" when the control with that name has focus.
        /// It writes into the node passed in, and returns "" when no element matches.
        /// </summary>
        public string getOutPutNodeXml(XmlNode serviceNode, string outputData, string ControlID)
        {
            string xmlData = "";
            bool breakLoop = false;
            bool breakLoop1 = false;
            // Direct children are checked by their id attribute. A child named Panel is searched
            // through its TextBox, ListBox and ImageBox elements, in that order.
            for (int childCnt = 0; childCnt < serviceNode.ChildNodes.Count; childCnt++)
            {
                if (serviceNode.ChildNodes[childCnt].Name == "Panel")
                {
                    XmlNode refNode = null;
                    foreach (XmlNode childNode in serviceNode.SelectNodes("Panel/TextBox"))
                    {
                        if (childNode.Attributes.GetNamedItem("id") != null)
                        {
                            if (childNode.Attributes["id"].Value == ControlID)
                            {
                                childNode.InnerText = outputData;
                                xmlData = childNode.OuterXml;
                                refNode = childNode;
                                breakLoop1 = true;
                            }
                        }
                    }
                    // Once a TextBox or ListBox has matched, the later searches and the outer loop
                    // stop; an ImageBox match does not set the flag, so the outer loop continues.
                    foreach (XmlNode childNode in serviceNode.SelectNodes("Panel/ListBox"))
                    {
                        if (breakLoop1)
                        {
                            break;
                        }
                        if (childNode.Attributes["id"].Value == ControlID)
                        {
                            childNode.InnerText = outputData;
                            xmlData = childNode.OuterXml;
                            refNode = childNode;
                            breakLoop1 = true;
                        }
                    }
                    foreach (XmlNode childNode in serviceNode.SelectNodes("Panel/ImageBox"))
                    {
                        if (breakLoop1)
                        {
                            break;
                        }
                        if (childNode.Attributes["id"].Value == ControlID)
                        {
                            childNode.InnerText = outputData;
                            xmlData = childNode.OuterXml;
                            refNode = childNode;
                        }
                    }
                    foreach (Control pnlChildren in this.Controls)
                    {
                        // A fresh Control is never focused, so controls that are not Panels and
                        // have no focused child fail the check below.
                        Control subChildren = new Control();
                        if (pnlChildren.Name == "Panel")
                        {
                            foreach (Control subControls in pnlChildren.Controls)
                            {
                                if (subControls.Focused)
                                {
                                    subChildren = subControls;
                                }
                            }
                        }
                        else
                        {
                            subChildren = pnlChildren;
                        }

                        if (subChildren.Focused)
                        {
                            if (subChildren.Name == ControlID)
                            {
                                XmlDocument xmlDom = new XmlDocument();
                                ((XmlElement)refNode)
                                    .SetAttributeNode(objNorvoniaHandleShare.CreateAttribute(xmlDom, "selected", "true"));
                                xmlData = refNode.OuterXml;
                                break;
                            }
                        }
                    }
                    if (breakLoop1)
                    {
                        break;
                    }
                }
                else
                {
                    // Scans the child's attributes for an id equal to ControlID; the first
                    // matching child is filled and ends the search.
                    for (int attrCnt = 0; attrCnt <= serviceNode.ChildNodes[childCnt].Attributes.Count - 1; attrCnt++)
                    {
                        if (serviceNode.ChildNodes[childCnt].Attributes[attrCnt].Name == "id")
                        {
                            if (serviceNode.ChildNodes[childCnt].Attributes[attrCnt].Value == ControlID)
                            {
                                breakLoop = true;
                                break;
                            }
                        }
                    }
                    if (breakLoop)
                    {
                        serviceNode.ChildNodes[childCnt].InnerText = outputData;
                        xmlData = serviceNode.ChildNodes[childCnt].OuterXml;
                        foreach (Control getControl in this.Controls)
                        {
                            if (getControl.Focused)
                            {
                                if (getControl.Name == ControlID)
                                {
                                    XmlDocument xmlDom = new XmlDocument();
                                    ((XmlElement)serviceNode.ChildNodes[childCnt])
                                        .SetAttributeNode(objNorvoniaHandleShare.CreateAttribute(xmlDom, "selected", "true"));
                                    xmlData = serviceNode.ChildNodes[childCnt].OuterXml;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            return xmlData;
        }

        /// <summary>
        /// Overwrites any earlier value under the same key.
        /// </summary>
        private void addToInputHash(string key, string Data)
        {
            inputHash[key] = Data;
        }

        /// <summary>
        /// Empties every control whose type name is exactly TextBox, top-level or inside a Panel.
        /// ComboBox selections are left as they are. inputHash is cleared so that captured or
        /// shared files are not sent again.
        /// </summary>
        private void ClearInputs()
        {
            foreach (Control currentControl in this.Controls)
            {
                Type type = currentControl.GetType();
                string strType = type.Name;
                if (strType == "Panel")
                {
                    foreach (Control panelControl in currentControl.Controls)
                    {
                        Type type1 = panelControl.GetType();
                        string strType1 = type1.Name;
                        if (strType1 == "TextBox")
                        {
                            TextBox t = (TextBox)panelControl;
                            t.Text = "";
                        }
                    }
                }
                else if (strType == "TextBox")
                {
                    TextBox t = (TextBox)currentControl;
                    t.Text = "";
                }
            }
            inputHash.Clear();
        }

        /// <summary>
        /// Runs once on load. For the main form it posts a blank schema synchronously when Async is
        /// "0". For a sub-form it posts the current values when the active form has
        /// AutoPost="true". autopost is read only for sub-forms, so the two cases never both apply.
        /// After a post the form is redrawn and any returned message shown.
        /// </summary>
        private void GetSyncData(XmlNode syncServiceNode)
        {
            string syncNode = "";
            string autopost = "";
            if (formID == currentFormID)
            {
                syncNode = getSynchronousFlag(syncServiceNode);
            }
            else
            {
                XmlNode presentServiceNode = objNorvoniaHandleDynamicPages.activeFormNode.CloneNode(true);
                if (presentServiceNode.Attributes["AutoPost"] != null)
                {
                    autopost = presentServiceNode.Attributes["AutoPost"].Value;
                }
                else
                {
                    autopost = "false";
                }
            }

            if (syncNode == "0" || autopost == "true")
            {
                string rtnMsg = "";
                if (syncNode == "0")
                {
                    syncServiceNode = objNorvoniaHandleShare.GetBlankServiceSchema(syncServiceNode);
                }
                if (autopost == "true")
                {
                    syncServiceNode = hyderateServiceTemplate(false);
                }

                // The cache flag is taken from the node actually posted, which may be the hydrated
                // one.
                objNorvoniaHandleShare.cacheDataFlag = getCacheDataFlag(syncServiceNode);
                rtnMsg = objNorvoniaHandleShare.DoSynchronousPostBack(syncServiceNode);
                // The redraw is not preceded by SavePersistData, so list boxes take whatever
                // persistList still holds from an earlier save.
                this.Controls.Clear();
                outPutArrayList.Clear();
                objNorvoniaHandleDynamicPages.inputArrayList.Clear();
                drawControlsAndBindData();
                if (rtnMsg != "")
                {
                    MessageBox.Show(rtnMsg, "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                      MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Records each registered list box's Text in outPutArrayList order, searching top-level
        /// controls and Panel children. A box left at the placeholder is saved as "Select".
        /// </summary>
        private void SavePersistData()
        {
            persistList.Clear();
            for (int iout = 0; iout < outPutArrayList.Count; iout++)
            {
                Hashtable tempItem = (Hashtable)outPutArrayList[iout];
                if (tempItem["ControlType"].ToString() == "ListBox")
                {
                    foreach (Control childControl in this.Controls)
                    {
                        if (childControl.Name == "Panel")
                        {
                            foreach (Control subControl in childControl.Controls)
                            {
                                if (subControl.Name == tempItem["id"].ToString())
                                {
                                    persistList.Add(subControl.Text);
                                }
                            }
                        }
                        else
                        {
                            if (childControl.Name == tempItem["id"].ToString())
                            {
                                persistList.Add(childControl.Text);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load order matters. For forms other than 550000 and 490058, cached data is deleted first
        /// when CacheData is "false", then the form is drawn, and then GetSyncData may post and
        /// redraw. Any exception shows the reason and closes the form once OK is pressed.
        /// </summary>
        private void CommunitiesChannelsServicesDetails_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.SuspendLayout();
                this.BackColor = Color.Black;

                if (formID != 550000 && formID != 490058)
                {
                    if (!getCacheDataFlag(objNorvoniaHandleDynamicPages.getServiceNode(formID).ChildNodes[2]))
                    {
                        objNorvoniaHandleShare.DoServiceDataDelete(currentFormID);
                    }
                }
                objNorvoniaHandleDynamicPages.CommunityServiceOrChannelName = CommunityServiceOrChannelName;
                drawControlsAndBindData();


                if (formID != 550000 && formID != 490058)
                {
                    GetSyncData(objNorvoniaHandleDynamicPages.coreServiceNode.ChildNodes[2].CloneNode(true));
                }
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                if (DialogResult.OK == MessageBox.Show("Error while loading form. Reason:" + ex.Message,
              "Status", MessageBoxButtons.OK,
              MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1))
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Handles every non-navigation button. It strips the button Name back to a handler keyword
        /// and an id, finds the related control through getControlName, and runs the matching
        /// action. Errors are shown in a message, and both menus are re-enabled, because
        /// WebServiceCall disables them while it works.
        /// </summary>
        private void objLinkLabel_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ImageButton linkLabel = (ImageButton)sender;
                Hashtable tempHashTable = new Hashtable();
                string lbltext = linkLabel.Name;
                string ltext = linkLabel.Text;
                string dataID = "";
                int arrayCount = objArrayList.Count;
                // findFlow 0 makes PreviousImage look at the entry after it in the template, where
                // the slideshow ImageBox sits.
                int findFlow = 1;
                if (lbltext == "PreviousImage")
                {
                    findFlow = 0;
                }
                dataID = getControlName(arrayCount, lbltext, findFlow);
                bool exHandler = false;
                // For these prefixes exHandler admits the first control examined, so the action
                // runs even though dataID is empty; the control found is not used by these cases.
                if (lbltext.StartsWith("WebServiceCall") || lbltext.StartsWith("RecordVideo") || lbltext.StartsWith("RecordAudio") || lbltext.StartsWith("TakePhoto") || lbltext.StartsWith("Preview") || lbltext.StartsWith("ContactChoice"))
                {
                    exHandler = true;
                }
                // Matching uses dataID.IndexOf(name) >= 0. A name contained in dataID matches, so
                // dataID "12" also matches a control named "2". An empty Name gives IndexOf 0, so
                // it matches any dataID.
                Control createdControl = new Control();
                foreach (Control getControl in this.Controls)
                {
                    if (getControl.Name == "Panel")
                    {
                        foreach (Control pnlChildControls in getControl.Controls)
                        {
                            if (dataID.IndexOf(pnlChildControls.Name) >= 0 || exHandler)
                            {
                                createdControl = pnlChildControls;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (dataID.IndexOf(getControl.Name) >= 0 || exHandler)
                        {
                            createdControl = getControl;
                            break;
                        }
                    }
                }

                if (dataID.IndexOf(createdControl.Name) >= 0 || exHandler)
                {
                    string contactEnum = "";
                    string lboxId = "";
                    // Recovers the appended id. "TakePhoto12" gives contactEnum "12" and lbltext
                    // "TakePhoto". For "ContactChoicecontactemail12", contactEnum is "12", lboxId
                    // is "contactemail", and lbltext is "ContactChoice".
                    if (lbltext.StartsWith("RecordVideo") || lbltext.StartsWith("RecordAudio") || lbltext.StartsWith("TakePhoto") || lbltext.StartsWith("Preview") || lbltext.StartsWith("ContactChoice"))
                    {
                        contactEnum = lbltext.Replace("RecordVideo", "");
                        contactEnum = contactEnum.Replace("RecordAudio", "");
                        contactEnum = contactEnum.Replace("TakePhoto", "");
                        contactEnum = contactEnum.Replace("Preview", "");
                        if (lbltext.StartsWith("ContactChoice"))
                        {
                            contactEnum = contactEnum.Replace("ContactChoice", "");
                            contactEnum = contactEnum.Replace("contactemail", "");
                            contactEnum = contactEnum.Replace("contactphnum", "");
                            lboxId = lbltext.Replace("ContactChoice", "");
                            lboxId = lboxId.Replace(contactEnum, "");
                            lbltext = lbltext.Replace(lboxId + contactEnum, "");
                        }
                        else
                        {
                            lbltext = lbltext.Replace(contactEnum, "");
                        }
                    }

                    // A button with no handler, and so an empty Name, whose text is "View" opens
                    // the selected contact.
                    if (lbltext == "" && contactEnum == "" && ltext == "View")
                    {
                        lbltext = "ViewContact";
                    }
                    // Names that reach no case, such as those containing PlayAudio, PlayVideo or
                    // PlayHTML, fall through to the check after the switch.
                    switch (lbltext)
                    {
                        case "ContactChoice":
                            XmlDocument inputXml = objNorvoniaHandleDynamicPages.loadXmlFile("ContactListData.xml");
                            string xmlTag = "";
                            string lblStr = "";
                            // Any lboxId other than the two known ones leaves xmlTag empty, so no
                            // contact qualifies and the selection form opens empty.
                            switch (lboxId)
                            {
                                case "contactemail":
                                    xmlTag = "EmailID";
                                    lblStr = "Choose email address";
                                    break;

                                case "contactphnum":
                                    xmlTag = "MobileNo";
                                    lblStr = "Choose cell number";
                                    break;
                            }
                            // thisTagValue maps a display name to the email address or number;
                            // only contacts with both a Name child and the wanted tag are listed.
                            XmlNodeList inputXmlNode = inputXml.DocumentElement.SelectNodes("contact");
                            Hashtable thisTagValue = new Hashtable();
                            foreach (XmlNode childXmlNode in inputXmlNode)
                            {
                                XmlNodeList tempXmlNode = childXmlNode.ChildNodes;
                                bool isNameTag = false;
                                bool tagPresent = false;
                                foreach (XmlNode subXmlNode in tempXmlNode)
                                {
                                    if (subXmlNode.Name == "Name")
                                    {
                                        isNameTag = true;
                                    }
                                    if (subXmlNode.Name == xmlTag)
                                    {
                                        tagPresent = true;
                                    }
                                }
                                if (isNameTag)
                                {
                                    if (tagPresent)
                                    {
                                        // A second contact of the same name is listed with its
                                        // value after the name; contacts lacking Name or the
                                        // wanted tag are left out.
                                        string name = childXmlNode.SelectSingleNode("Name").InnerText;
                                        thisTagValue[thisTagValue.ContainsKey(name) ? name + " (" + childXmlNode.SelectSingleNode(xmlTag).InnerText + ")" : name] = childXmlNode.SelectSingleNode(xmlTag).InnerText;
                                    }
                                }

                            }
                            SelectionForm sltform = new SelectionForm(thisTagValue, lblStr);
                            if (sltform.ShowDialog() == DialogResult.OK)
                            {
                                string sltFormTxt = sltform.selectedItemText;
                                if (sltFormTxt != "")
                                {
                                    // The choice is appended, comma-separated, to the control
                                    // named by the button's id, the text box the choice is tied
                                    // to. For example, "a@x" followed by "b@x" gives "a@x,b@x".
                                    foreach (Control getControl in this.Controls)
                                    {
                                        if (getControl.Name == contactEnum)
                                        {
                                            if (getControl.Text != "")
                                                getControl.Text = getControl.Text + "," + sltFormTxt;
                                            else
                                                getControl.Text = sltFormTxt;
                                        }
                                        else if (getControl.Name == "Panel")
                                        {
                                            foreach (Control subGetControl in getControl.Controls)
                                            {
                                                if (subGetControl.Name == contactEnum)
                                                {
                                                    if (subGetControl.Text != "")
                                                        subGetControl.Text = subGetControl.Text + "," + sltFormTxt;
                                                    else
                                                        subGetControl.Text = sltFormTxt;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case "ViewContact":
                            // The related control must be a ComboBox. Its text names the contact,
                            // and the contact opens in a new form with IDs 550000, 550000 and
                            // 200000, owned by this form's parent.
                            ComboBox listbox = (ComboBox)createdControl;
                            string selectedValue = listbox.Text;
                            CommunitiesChannelsServicesDetails tempForm = new CommunitiesChannelsServicesDetails(this.parentForm);
                            tempForm.selectedContactValue = selectedValue;
                            tempForm.CommunityServiceOrChannelName = selectedValue;
                            tempForm.currentFormID = 550000;
                            tempForm.formID = 550000;
                            tempForm.parentFormID = 200000;
                            tempForm.ShowDialog();
                            break;

                        case "BlogDisplay":
                            // Shows the selected list item in the hidden multiline box and brings
                            // it to the front; Back hides it again before it would close the form.
                            ComboBox lstBoxBlogDisplay = (ComboBox)createdControl;
                            if (lstBoxBlogDisplay.Items.Count > 0)
                            {
                                blogDisplay.Text = lstBoxBlogDisplay.SelectedItem.ToString();
                                blogDisplay.BringToFront();
                                blogDisplay.Visible = true;
                            }
                            break;

                        case "PreviousImage":
                            // Steps back one image and wraps to the end. With three images and
                            // entry 0 showing (currentImageIndex 1), picBoxIndex is -1, so it
                            // becomes 2 and currentImageIndex becomes 3. An empty list gives -1
                            // and nothing changes.
                            int picBoxIndex = currentImageIndex - 2;

                            if (picBoxIndex < 0)
                            {
                                picBoxIndex = objCommChanSerArrayList.Count - 1;
                            }
                            if (picBoxIndex >= 0)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                // The slideshow ImageBox is expected to hold a BestFitPictureBox
                                // as its first child; the scaled image replaces that child's
                                // photo.
                                BestFitPictureBox pictureBox = (BestFitPictureBox)createdControl.Controls[0];
                                string lastPicFile = objCommChanSerArrayList[picBoxIndex].ToString();
                                Bitmap org_bm = new Bitmap(lastPicFile);
                                int widthRatio = org_bm.Width / 70;
                                int heightRatio = org_bm.Height / 60;
                                if (widthRatio.ToString() == "0")
                                {
                                    widthRatio = 1;
                                }
                                if (heightRatio.ToString() == "0")
                                {
                                    heightRatio = 1;
                                }
                                Bitmap new_bm = new Bitmap(org_bm.Width / widthRatio, org_bm.Height / heightRatio);

                                Graphics graphics = Graphics.FromImage(new_bm);
                                Rectangle rect = new Rectangle(0, 0, (org_bm.Width / widthRatio), (org_bm.Height / heightRatio));
                                Rectangle rect1 = new Rectangle(0, 0, (org_bm.Width), (org_bm.Height));
                                graphics.DrawImage(org_bm, rect, rect1, GraphicsUnit.Pixel);
                                graphics.Dispose();
                                org_bm.Dispose();

                                pictureBox.Photo = new Bitmap(new_bm);
                                new_bm.Dispose();
                                currentImageIndex = picBoxIndex + 1;
                                Cursor.Current = Cursors.Default;

                            }
                            break;

                        case "NextImage":
                            // At the end of the list the data is reloaded, in case new images have
                            // arrived, before moving on to the first new one; a reload error is
                            // ignored and the old list kept.
                            if (objCommChanSerArrayList.Count == currentImageIndex)
                            {
                                try
                                {
                                    objCommChanSerArrayList = objNorvoniaHandleDynamicPages.getControlData("LogFile.xml", currentFormID.ToString(), slideShowID.ToString(), parentFormID.ToString());
                                }
                                catch (Exception)
                                {

                                }
                            }
                            // If the reload brings nothing new, the count still equals
                            // currentImageIndex and the view stays on the last image; Next does
                            // not wrap as Previous does.
                            if (objCommChanSerArrayList.Count > currentImageIndex)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                BestFitPictureBox pictureBox = (BestFitPictureBox)createdControl.Controls[0];
                                string lastPicFile = objCommChanSerArrayList[currentImageIndex].ToString();
                                Bitmap org_bm = new Bitmap(lastPicFile);
                                int widthRatio = org_bm.Width / 70;
                                int heightRatio = org_bm.Height / 60;
                                if (widthRatio.ToString() == "0")
                                {
                                    widthRatio = 1;
                                }
                                if (heightRatio.ToString() == "0")
                                {
                                    heightRatio = 1;
                                }
                                Bitmap new_bm = new Bitmap(org_bm.Width / widthRatio, org_bm.Height / heightRatio);
                                Graphics graphics = Graphics.FromImage(new_bm);
                                Rectangle rect = new Rectangle(0, 0, (org_bm.Width / widthRatio), (org_bm.Height / heightRatio));
                                Rectangle rect1 = new Rectangle(0, 0, (org_bm.Width), (org_bm.Height));
                                graphics.DrawImage(org_bm, rect, rect1, GraphicsUnit.Pixel);
                                graphics.Dispose();
                                org_bm.Dispose();
                                pictureBox.Photo = new Bitmap(new_bm);
                                new_bm.Dispose();
                                currentImageIndex = currentImageIndex + 1;
                                Cursor.Current = Cursors.Default;
                            }
                            break;

                        case "RecordVideo":
                            // A recorded video is copied into the Norvonia_OutputFiles folder
                            // under a time-stamped name with its own extension. A failure to
                            // delete the original is ignored. inputHash is cleared, so only this
                            // capture is held, under the button's id.
                            CameraCaptureDialog dialog = new CameraCaptureDialog();
                            dialog.Owner = this;
                            dialog.DefaultFileName = null;
                            dialog.Title = "Record a video and share";
                            dialog.Mode = CameraCaptureMode.VideoWithAudio;
                            Cursor.Current = Cursors.Default;
                            if (DialogResult.OK == dialog.ShowDialog() && (dialog.FileName.Length > 0))
                            {
                                string sourceFile = dialog.FileName;
                                dialog.Dispose();
                                string filename = objFileHandler.storageFolderName + "Norvonia_OutputFiles\\" + objNorvoniaHandleShare.getTimeStamp() + objNorvoniaHandleShare.getFileExtension(sourceFile);
                                File.Copy(sourceFile, filename, true);
                                try
                                {
                                    File.Delete(sourceFile);
                                }
                                catch (Exception)
                                { }
                                inputHash.Clear();
                                addToInputHash(contactEnum, filename);

                            }
                            else
                            {
                                dialog.Dispose();
                            }
                            break;

                        case "RecordAudio":
                            try
                            {

                                // Same flow as video, with the AudioRecording form. An empty
                                // recordedFileName means nothing was recorded, and errors are
                                // reported here instead of by the outer handler.
                                AudioRecording audioRecord = new AudioRecording();
                                audioRecord.ShowDialog();
                                if (audioRecord.recordedFileName != "")
                                {
                                    string filename = audioRecord.recordedFileName;
                                    filename = objFileHandler.storageFolderName + "Norvonia_OutputFiles\\" + objNorvoniaHandleShare.getTimeStamp() + objNorvoniaHandleShare.getFileExtension(filename);
                                    File.Copy(audioRecord.recordedFileName, filename, true);
                                    try
                                    {
                                        File.Delete(audioRecord.recordedFileName);
                                    }
                                    catch (Exception)
                                    { }
                                    inputHash.Clear();
                                    addToInputHash(contactEnum, filename);
                                }
                                audioRecord.Dispose();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Event error. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            }
                            break;

                        case "TakePhoto":
                            // Same flow as video for a still photo, with "Image.jpg" as the
                            // suggested name.
                            CameraCaptureDialog dialog1 = new CameraCaptureDialog();
                            dialog1.Owner = this;
                            dialog1.DefaultFileName = "Image.jpg";
                            dialog1.Title = "Take a phot and share";
                            dialog1.Mode = CameraCaptureMode.Still;
                            Cursor.Current = Cursors.Default;
                            if (DialogResult.OK == dialog1.ShowDialog() && (dialog1.FileName.Length > 0))
                            {
                                string sourceFile = dialog1.FileName;
                                dialog1.Dispose();
                                string filename = objFileHandler.storageFolderName + "Norvonia_OutputFiles\\" + objNorvoniaHandleShare.getTimeStamp() + objNorvoniaHandleShare.getFileExtension(sourceFile);
                                File.Copy(sourceFile, filename, true);
                                try
                                {
                                    File.Delete(sourceFile);
                                }
                                catch (Exception)
                                { }
                                inputHash.Clear();
                                addToInputHash(contactEnum, filename);
                            }
                            else
                            {
                                dialog1.Dispose();
                            }
                            break;

                        case "WebServiceCall":
                            // Both menus are disabled while the request runs. On success each
                            // branch enables them again, and on an exception the outer catch does.
                            menuBack.Enabled = false;
                            menuDetail.Enabled = false;
                            XmlNode wsServiceNode = hyderateServiceTemplate(false);
                            // The Tag holds the template's AutoPostBack text. "True" posts at
                            // once, saves list selections, and redraws. Anything else queues the
                            // XML with appendServiceUploadData, starts the upload engine, and
                            // leaves the form as it is.
                            string Asynchronous = linkLabel.Tag.ToString();
                            if (Asynchronous == "True")
                            {
                                string rtnMsg1 = "";
                                rtnMsg1 = objNorvoniaHandleShare.DoSynchronousPostBack(wsServiceNode);
                                SavePersistData();
                                this.Controls.Clear();
                                outPutArrayList.Clear();
                                objNorvoniaHandleDynamicPages.inputArrayList.Clear();
                                drawControlsAndBindData();
                                Cursor.Current = Cursors.Default;
                                if (rtnMsg1 != "")
                                {
                                    MessageBox.Show(rtnMsg1, "Status", MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                }
                                menuBack.Enabled = true;
                                menuDetail.Enabled = true;
                            }
                            else
                            {
                                objNorvoniaHandleShare.appendServiceUploadData(wsServiceNode);
                                objFileHandler.StartVShareEngine();
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show("Submitted", "Status", MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                                menuBack.Enabled = true;
                                menuDetail.Enabled = true;
                            }
                            break;
                        case "Preview":
                            // Opens the file captured or shared for this button's id, when there
                            // is one.
                            if (inputHash.ContainsKey(contactEnum))
                            {
                                NorvoniaFilehandler previewFile = new NorvoniaFilehandler();
                                Cursor.Current = Cursors.Default;
                                previewFile.ProcessStart(inputHash[contactEnum].ToString());
                            }
                            else
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show("Preview not available", "Preview", MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                            break;
                    }

                    // Playable list items hold a label and a path separated by the run of spaces
                    // from addSpaces. The path after the last run goes to WAPBrowser for PlayHTML,
                    // or to ProcessStart for audio and video.
                    if (lbltext.IndexOf("PlayAudio") >= 0 || lbltext.IndexOf("PlayVideo") >= 0 || lbltext.IndexOf("PlayHTML") >= 0)
                    {
                        ComboBox tempCombo = (ComboBox)createdControl;
                        string filePath = tempCombo.SelectedItem.ToString();
                        filePath = filePath.Substring(filePath.LastIndexOf(addSpaces()) + addSpaces().Length);
                        if (lbltext.IndexOf("PlayHTML") >= 0)
                        {
                            Cursor.Current = Cursors.Default;
                            WAPBrowser browse = new WAPBrowser();
                            browse.UrlString = filePath;
                            browse.ShowDialog();
                        }
                        else
                        {
                            try
                            {
                                NorvoniaFilehandler thisFile = new NorvoniaFilehandler();
                                thisFile.ProcessStart(filePath);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("This file cannot be played." + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                menuBack.Enabled = true;
                menuDetail.Enabled = true;
                MessageBox.Show("Event error. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            // Reached on every path, so the wait cursor never outlives the handler.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Back first closes the blog view if it is showing. Otherwise it deletes cached data under
        /// the same conditions as Load and closes the form.
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)
        {
            if (blogDisplay.Visible)
            {
                blogDisplay.Visible = false;
            }
            else
            {
                if (formID != 550000 && formID != 490058)
                {
                    if (!getCacheDataFlag(objNorvoniaHandleDynamicPages.getServiceNode(formID).ChildNodes[2]))
                    {
                        objNorvoniaHandleShare.DoServiceDataDelete(currentFormID);
                    }
                }
                this.Close();
            }
        }

        private void objLinkLabel_LostFocus(object sender, EventArgs e)
        {
            LinkLabel tempLabel = (LinkLabel)sender;
            tempLabel.BackColor = Color.SkyBlue;
        }

        private void objLinkLabel_GotFocus(object sender, EventArgs e)
        {
            LinkLabel tempLabel = (LinkLabel)sender;
            tempLabel.BackColor = Color.Blue;
        }

        /// <summary>
        /// Opens the full slideshow over the current image list for the remembered ImageBox.
        /// </summary>
        private void objLinkLabelImage_Click(object sender, EventArgs e)
        {
            SlideShow slideShow = new SlideShow(objCommChanSerArrayList, slideShowID, currentFormID, parentFormID);
            slideShow.ShowDialog();
        }

        private void objLinkLabelImage_GotFocus(object sender, EventArgs e)
        {
            LinkLabel tempLabel = (LinkLabel)sender;
            tempLabel.BackColor = Color.Blue;
        }

        private void objLinkLabelImage_LostFocus(object sender, EventArgs e)
        {
            LinkLabel tempLabel = (LinkLabel)sender;
            tempLabel.BackColor = Color.White;
        }

        private void menuSubscribe_Click(object sender, EventArgs e)
        {
            MivoVex.Class.NorvoniaHandleUI NorvoniaHandleUI = new MivoVex.Class.NorvoniaHandleUI();

            NorvoniaHandleUI.openSubscribeWap();
        }

        private void menuShareWidget_Click(object sender, EventArgs e)
        {
            MivoVex.Class.NorvoniaHandleUI NorvoniaHandleUI = new MivoVex.Class.NorvoniaHandleUI();

            // Under parentFormID 200000 the widget is shared by community name; otherwise by
            // formID.
            if (parentFormID == 200000)
            {
                NorvoniaHandleUI.openShareWidgetWap("Community", CommunityServiceOrChannelName);
            }
            else
            {
                NorvoniaHandleUI.openShareWidgetWap("ServiceOrChannel", formID.ToString());
            }
        }

        /// <summary>
        /// Refresh items are offered only when parentFormID is 400000. Refresh control is enabled
        /// only when the focused top-level control is a TextBox, a ComboBox or a control with text
        /// "ImageBox", and has the same id as a registered output. Focus inside a Panel does not
        /// count.
        /// </summary>
        private void menuDetail_Popup(object sender, EventArgs e)
        {
            if (parentFormID == 400000)
            {
                menuRefreshService.Enabled = true;
                menuRefreshControl.Enabled = false;
                foreach (Control createdControl in this.Controls)
                {
                    if (createdControl.Focused)
                    {
                        // GetType().ToString() gives the full type name, so EndsWith also matches
                        // types from other namespaces whose names end the same way.
                        if (createdControl.GetType().ToString().EndsWith("TextBox") || createdControl.GetType().ToString().EndsWith("ComboBox") || createdControl.Text == "ImageBox")
                        {
                            for (int cnt = 0; cnt <= outPutArrayList.Count - 1; cnt++)
                            {
                                Hashtable tempHashTable = (Hashtable)outPutArrayList[cnt];
                                if (createdControl.GetType().ToString().EndsWith("TextBox") || createdControl.GetType().ToString().EndsWith("ComboBox") || createdControl.Text == "ImageBox")
                                {
                                    if (tempHashTable.ContainsValue("TextBox") || tempHashTable.ContainsValue("ListBox") || tempHashTable.ContainsValue("ImageBox"))
                                    {
                                        if (tempHashTable["id"].ToString() == createdControl.Name)
                                        {
                                            menuRefreshControl.Enabled = true;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                menuRefreshService.Enabled = false;
                menuRefreshControl.Enabled = false;
            }
        }

        /// <summary>
        /// Sends every output. In synchronous mode ("0") it posts, saves list selections, redraws
        /// and shows any message. Otherwise it queues the XML and clears text boxes and inputHash
        /// without a redraw.
        /// </summary>
        private void menuRefreshService_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();
            XmlNode syncServiceNode = hyderateServiceTemplate(false);
            string syncNode = getSynchronousFlag(syncServiceNode);
            if (syncNode == "0")
            {
                string rtnMsg = "";
                objNorvoniaHandleShare.cacheDataFlag = getCacheDataFlag(syncServiceNode);
                rtnMsg = objNorvoniaHandleShare.DoSynchronousPostBack(syncServiceNode);
                SavePersistData();
                this.Controls.Clear();
                outPutArrayList.Clear();
                objNorvoniaHandleDynamicPages.inputArrayList.Clear();
                drawControlsAndBindData();
                // Focus goes to the first control after the redraw; the blog view is added after
                // the others.
                this.Controls[0].Focus();
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
                if (rtnMsg != "")
                {
                    MessageBox.Show(rtnMsg, "Status", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                objNorvoniaHandleShare.appendServiceUploadData(syncServiceNode);
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Service refreshed", "Status", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                ClearInputs();
            }
        }

        /// <summary>
        /// Runs when a list box selection changes. In synchronous mode it posts all outputs,
        /// redraws, and gives focus back to the new control with the sender's name. In asynchronous
        /// mode nothing is sent.
        /// </summary>
        private void ListBox_ItemChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();
            XmlNode syncServiceNode = hyderateServiceTemplate(false);
            string syncNode = getSynchronousFlag(syncServiceNode);
            if (syncNode == "0")
            {
                string rtnMsg = "";
                objNorvoniaHandleShare.cacheDataFlag = getCacheDataFlag(syncServiceNode);
                rtnMsg = objNorvoniaHandleShare.DoSynchronousPostBack(syncServiceNode);
                SavePersistData();
                this.Controls.Clear();
                outPutArrayList.Clear();
                objNorvoniaHandleDynamicPages.inputArrayList.Clear();
                drawControlsAndBindData();
                bool breakLoop = false;
                // The sender belongs to the controls that were just cleared, so its Name is used
                // to find the control that replaced it.
                foreach (Control getControls in this.Controls)
                {
                    if (breakLoop)
                    {
                        break;
                    }
                    if (getControls.Name == "Panel")
                    {
                        foreach (Control panelControl in getControls.Controls)
                        {
                            if (panelControl.Name == ((Control)sender).Name)
                            {
                                panelControl.Focus();
                                breakLoop = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (getControls.Name == ((Control)sender).Name)
                        {
                            getControls.Focus();
                            breakLoop = true;
                            break;
                        }
                    }
                }
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
                if (rtnMsg != "")
                {
                    MessageBox.Show(rtnMsg, "Status", MessageBoxButtons.OK,
                     MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                this.ResumeLayout();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sends only the focused control's element and the ProviderWebService inputs, with no
        /// redraw. Inputs are cleared on both the synchronous and queued paths.
        /// </summary>
        private void menuRefreshControl_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            XmlNode syncServiceNode = hyderateServiceTemplate(true);
            string syncNode = getSynchronousFlag(syncServiceNode);
            if (syncNode == "0")
            {
                string rtnMsg = "";
                objNorvoniaHandleShare.workerThreadDone = true;
                rtnMsg = objNorvoniaHandleShare.DoSynchronousPostBack(syncServiceNode);
                Cursor.Current = Cursors.Default;
                if (rtnMsg != "")
                {
                    MessageBox.Show(rtnMsg, "Status", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                ClearInputs();
            }
            else
            {
                objNorvoniaHandleShare.appendServiceUploadData(syncServiceNode);
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Control refreshed", "Status", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                ClearInputs();
            }
        }

        /// <summary>
        /// After a confirmation whose default answer is No, the Stop.txt flag file is created
        /// before the application exits.
        /// </summary>
        private void menuExit_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to exit NORVONIA!",
              "NORVONIA", MessageBoxButtons.YesNo,
              MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                NorvoniaFilehandler handleFile = new NorvoniaFilehandler();
                handleFile.ManageFlagFile("Stop.txt", "Create");
                Application.Exit();
            }
        }

        #region " Custom Classes "

        /// <summary>
        /// Delegate type taking a bool named IsDataLoaded.
        /// </summary>
        public delegate void UpdateUIDelegate(bool IsDataLoaded);

        #endregion " Custom Classes "
    }

}
