/*
 * Shows one selection list on a mobile form and acts on it, with the integer choice passed to the
 * constructor deciding the mode. Choice 0 lists communities with media counts, choice 6 lists mail
 * actions, and choices 1 to 4 capture, record or pick a media file and then let the user tick
 * share targets. Selection_Load routes choice to a show method that fills listSelection, and
 * menuSubmit_Click routes on choice again to act on the focused or ticked items. Each item's Tag
 * carries what the later step parses: "Email", "Phone", a "True"/"False" required flag, or a
 * tab-joined community string. recordedFileName, set by the capture methods, and the contact
 * values, set through the picker flow in listSelection_ItemCheck and menuBack_Click, are read
 * later by doShareOperation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MivoVex.Class;
using System.Collections;
using System.IO;
using DalviVel;
using Microsoft.WindowsMobile.Forms;

namespace MivoVex.UI
{
	public class Selection : System.Windows.Forms.Form
	{
        
        /// <summary>
        /// Path of the captured, recorded or picked file. It stays empty until a capture method
        /// succeeds, and doShareOperation copies from it.
        /// </summary>
        string recordedFileName = "";
        /// <summary>
        /// Picks the branch in showAlbumList. Only "Fotos", "Videos" and "Audios" load data; any
        /// other value leaves the list empty, so the form shows "No items found" and closes.
        /// </summary>
        public string albumChoice = "";
        /// <summary>
        /// When non-empty, the capture methods list only this community instead of all targets. It
        /// must hold the triple-tab separator used by showShareCommunity.
        /// </summary>
        public string shareCommunityName = "";
        /// <summary>
        /// Created only to reach its imageIconList, which most list builders set as
        /// listSelection.SmallImageList.
        /// </summary>
        Home objHome = new Home(false);
        /// <summary>
        /// Detail form IDs gathered by showAlbumList in the same order as their thumbnails.
        /// objSlideMenu_Click hands this list to SlideShow.
        /// </summary>
        ArrayList objSlideShowList = new ArrayList();
        /// <summary>
        /// Contact value taken from the picker when the Email item is ticked, and cleared when it
        /// is unticked. doShareOperation passes it to SetNorvoniaMail.
        /// </summary>
        string selectionEmailvalue = "";
        /// <summary>
        /// Phone value taken from the picker when the Phone item is ticked, and cleared when it is
        /// unticked.
        /// </summary>
        string selectionNumberValue = "";
        /// <summary>
        /// Key of the picker that is open. menuBack_Click uses it to decide whether the returned
        /// value is an email or a number.
        /// </summary>
        string selectedKey = "";
        /// <summary>
        /// Activated while a capture or recording dialog is up, and released on both the normal
        /// path and the exception path.
        /// </summary>
        Backlight objBackLight = new Backlight();

		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private MenuItem menuBack;
		private MenuItem menuSubmit;
		private ListView listSelection;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Label lblTargets;
        /// <summary>
        /// Album thumbnails. In showAlbumList, item i uses ImageIndex i, so image i must belong to
        /// album entry i.
        /// </summary>
        public ImageList imageList;
        /// <summary>
        /// Mode of the form: 0 communities, 1 video, 2 photo, 3 audio, 4 picked file, 6 mail. Load,
        /// key handling and submit all switch on it.
        /// </summary>
        int choice;
        /// <summary>
        /// Picker currently on screen. It is valid only between ShowPicker and the OK branch of
        /// menuBack_Click, which disposes it.
        /// </summary>
        ContactPicker objPicker;
        /// <summary>
        /// Index of the item whose check last changed. Focus returns to it after the picker closes.
        /// </summary>
        int checkedIndex;

		/// <summary>
		/// choice is stored before InitializeComponent, so it is already set when the Load event
		/// reads it.
		/// </summary>
		public Selection(int _choice)
		{
            choice = _choice;
			InitializeComponent();
		}

        /// <summary>
        /// Fills the list with share communities. Each entry is "name\t\t\tformID": the name is
        /// shown and the whole string goes into Tag. A non-empty choice docks the list to fill the
        /// form, while the share flows pass "" so the list stays below the name box. When there are
        /// no communities, the method shows a message and closes the form.
        /// </summary>
        private void showCommunityList(string choice, bool showStatus)
        {
            ArrayList list;
            NorvoniaHandleShare objshare = new NorvoniaHandleShare();
            list = objshare.getShareCommunityList(); 
            int count = list.Count;
            string communityName;
            NorvoniaHandleDynamicPages objDynamicPage = new NorvoniaHandleDynamicPages();
            ArrayList tempList;
            // Starts empty and is set only when showStatus is true, so share flows show bare names
            // with no count suffix.
            string messageToDisplay="";
            string ControlID="";
            if (count != 0)
            {
                for (int i = 0; i < count; i++)
                {
                    communityName = list[i].ToString();
                    if (showStatus)
                    {
                        // The name is everything before the last triple tab, and the form ID is
                        // everything after it; the +3 skips the three tab characters. For example,
                        // "Friends\t\t\t1234" gives "Friends" and "1234".
                        objDynamicPage.CommunityServiceOrChannelName = communityName.Substring(0,communityName.LastIndexOf("\t\t\t"));
                        string formID = communityName.Substring(communityName.LastIndexOf("\t\t\t") + 3);

                        // The four lookups read LogFile.xml under parent "200000" with control
                        // types "4", "1", "3" and "2". They build a suffix such as " (3 V, 0 B, 1
                        // A, 2 P)", made of the count of entries returned for each control.
                        ControlID =objDynamicPage.GetCommunityControlID(formID, "4");
                        tempList = objDynamicPage.getControlData("LogFile.xml", formID, ControlID, "200000");
                        messageToDisplay = " (" + tempList.Count.ToString() + " V,";

                        ControlID = objDynamicPage.GetCommunityControlID(formID, "1");
                        tempList = objDynamicPage.getControlData("LogFile.xml", formID, ControlID, "200000");
                        messageToDisplay = messageToDisplay + " " + tempList.Count.ToString() + " B,";

                        ControlID = objDynamicPage.GetCommunityControlID(formID, "3");
                        tempList = objDynamicPage.getControlData("LogFile.xml", formID, ControlID, "200000");
                        messageToDisplay = messageToDisplay + " " + tempList.Count.ToString() + " A,";

                        ControlID = objDynamicPage.GetCommunityControlID(formID, "2");
                        tempList = objDynamicPage.getControlData("LogFile.xml", formID, ControlID, "200000");
                        messageToDisplay = messageToDisplay + " " + tempList.Count.ToString() + " P)";
                    }

                    // The shown text cuts at the first triple tab while the form ID above cuts at
                    // the last. With a single separator both give the same split.
                    ListViewItem item = new ListViewItem(communityName.Substring(0, communityName.IndexOf("\t\t\t")) + messageToDisplay);
                    item.Tag = communityName;
                    // A community whose name is exactly "Private" starts ticked.
                    if (communityName.Substring(0, communityName.IndexOf("\t\t\t")) == "Private")
                    {
                        item.Checked = true;
                    }
                    listSelection.SmallImageList = objHome.imageIconList;
                    item.ImageIndex = 1;
                    listSelection.Items.Add(item);
                }
                // Index 0 exists here because this branch runs only when count is non-zero.
                listSelection.Items[0].Focused = true;
                listSelection.Items[0].Selected = true;

                // Choice 0 passes "0", so its list fills the form. Share flows pass "" and keep
                // the position set by doShareViewChanges.
                if (choice != "")
                {
                    Point point = new Point(0, 0);
                    listSelection.Location = point;
                    listSelection.Dock = DockStyle.Fill;
                }
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("Downloading communities.", "NORVONIA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// Lists three fixed mail actions tagged "Service". menuSubmit_Click matches on the item
        /// Text, so these strings must stay identical to the ones it compares against. Focus starts
        /// on "Send mail" at index 1.
        /// </summary>
        private void showVMailList()
        {
            string[] values = new string[] { "Add mail address", "Send mail", "Read mail" };
            int[] imgIndex = new int[] { 14, 15, 16 };
            for (int i = 0; i < 3; i++)
            {
                ListViewItem item = new ListViewItem(values[i]);
                item.Tag ="Service";
                listSelection.SmallImageList = objHome.imageIconList;
                item.ImageIndex = imgIndex[i];
                listSelection.Items.Add(item);
                
            }
            listSelection.Items[1].Focused = true;
            listSelection.Items[1].Selected = true;
            Point point = new Point(0, 0);
            listSelection.Location = point;
            listSelection.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Adds the single preset community, already ticked and highlighted. Its label is the text
        /// before the first triple tab, and the full string goes into Tag for writeToOutgoing.
        /// </summary>
        public void showShareCommunity()
        {
            ListViewItem item = new ListViewItem(shareCommunityName.Substring(0, shareCommunityName.IndexOf("\t\t\t")));
            item.Tag = shareCommunityName;
            item.Checked = true;
            listSelection.SmallImageList = objHome.imageIconList;
            item.ImageIndex = 1;
            item.BackColor = Color.GreenYellow;
            listSelection.Items.Add(item);

            listSelection.Items[0].Focused = true;
            listSelection.Items[0].Selected = true;
        }

        /// <summary>
        /// Offers the three album kinds as fixed entries tagged "Community", each with its own icon
        /// from the home icon list.
        /// </summary>
        private void showAlbum()
        {
            string[] values = new string[]{"Fotos","Videos","Audios"};
            int[] imgIndex = new int[]{2,6,13};
            for (int i = 0; i < 3; i++)
            {
                ListViewItem item = new ListViewItem(values[i]);
                item.Tag ="Community";
                listSelection.SmallImageList = objHome.imageIconList;
                item.ImageIndex = imgIndex[i];
                listSelection.Items.Add(item);
            }
            listSelection.Items[0].Focused = true;
            listSelection.Items[0].Selected = true;
            Point point = new Point(0, 0);
            listSelection.Location = point;
            listSelection.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Offers four media kinds. Every entry carries the same detailFormID in its Tag.
        /// </summary>
        private void showMediaTypes(string detailFormID)
        {
            string[] values = new string[] { "Fotos", "Videos", "Audios", "Blogs" };
            int[] imgIndex = new int[]{2,6,13,12};
            for (int i = 0; i < 4; i++)
            {
                ListViewItem item = new ListViewItem(values[i]);
                item.Tag =detailFormID;
                listSelection.SmallImageList = objHome.imageIconList;
                item.ImageIndex = imgIndex[i];
                listSelection.Items.Add(item);
            }
            listSelection.Items[0].Focused = true;
            listSelection.Items[0].Selected = true;
            Point point = new Point(0, 0);
            listSelection.Location = point;
            listSelection.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Loads album entries of the form "title&amp;&amp;&amp;&amp;detailFormID". The title is
        /// shown and the ID goes into Tag. Photos and videos get per-item thumbnails in imageList,
        /// and audio entries share icon 13. Without entries, the method shows a message and closes
        /// the form.
        /// </summary>
        private void showAlbumList()
        {
            NorvoniaHandleDynamicPages objHandleDynamicPage = new NorvoniaHandleDynamicPages();
            ArrayList list = new ArrayList();
            int index = 0;
 
            if (albumChoice == "Fotos")
            {
                objSlideShowList.Clear();
                NorvoniaFilehandler objfileHandler = new NorvoniaFilehandler();
                list = objHandleDynamicPage.getAlbumData("LogFile.xml", "2");
                if (list.Count > 0)
                {
                    // Enables the second item under the submit menu once at least one photo
                    // exists.
                    menuSubmit.MenuItems[1].Enabled = true;
                }
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string albumItem = list[i].ToString();
                        // The ID is everything after "&&&&"; the +4 skips the marker. For example,
                        // "Beach&&&&abc" gives "abc".
                        string detailFormID = albumItem.Substring(albumItem.IndexOf("&&&&") + 4);
                        objSlideShowList.Add(detailFormID);
                        // The thumbnail is added in the same loop order as the ID, which keeps
                        // image i matched to entry i.
                        imageList.Images.Add(objfileHandler.ScaleImage(detailFormID));
                    }
                }
                listSelection.SmallImageList = imageList;
            }
            else if (albumChoice == "Videos")
            {
                list = objHandleDynamicPage.getAlbumData("LogFile.xml", "4");
                NorvoniaFilehandler objfileHandler = new NorvoniaFilehandler();
                Home objhome = new Home(false);
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        string albumItem = list[i].ToString();
                        string detailFormID = albumItem.Substring(albumItem.IndexOf("&&&&") + 4);
                        // The thumbnail file is named after the text after the last "=" in the ID.
                        // For example, an ID ending "id=57" looks for storageFolderName +
                        // "57.png".
                        string filePath = objfileHandler.storageFolderName + detailFormID.Substring(detailFormID.LastIndexOf("=") + 1) + ".png";
                        if (File.Exists(filePath))
                        {
                            imageList.Images.Add(new Bitmap(filePath));
                        }
                        else
                        {
                            // A missing thumbnail falls back to a copy of icon 6, so every entry
                            // still adds one image and the indices stay aligned.
                            imageList.Images.Add(new Bitmap(objhome.imageIconList.Images[6]));
                        }
                        objSlideShowList.Add(detailFormID);
                    }
                }
                listSelection.SmallImageList = imageList;
            }
            else if (albumChoice == "Audios")
            {
                list = objHandleDynamicPage.getAlbumData("LogFile.xml", "3");
                index = 13;
            }
            // Clears old items before the shared fill loop below, which serves all three album
            // kinds.
            listSelection.Items.Clear();
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    string albumItem = list[i].ToString();
                    string detailFormID = albumItem.Substring(albumItem.IndexOf("&&&&") + 4);
                    albumItem = albumItem.Substring(0, albumItem.IndexOf("&&&&"));
                    ListViewItem item = new ListViewItem(albumItem);
                    item.Tag = detailFormID;
                    if (albumChoice == "Fotos" || albumChoice == "Videos")
                    {
                        // Uses the i-th image added above. This assumes imageList held no images
                        // before this call.
                        item.ImageIndex = i;
                    }
                    else
                    {
                        listSelection.SmallImageList = objHome.imageIconList;
                        item.ImageIndex = index;
                    }
                    listSelection.Items.Add(item);
                }
                listSelection.Items[0].Focused = true;
                listSelection.Items[0].Selected = true;
                Point point = new Point(0, 0);
                listSelection.Location = point;
                listSelection.Dock = DockStyle.Fill;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                MessageBox.Show("No items found", "NORVONIA Message", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// Adds the Email and Phone targets and hooks ItemCheck, so ticking either one opens the
        /// contact picker. Only the capture flows call this, so the picker is never wired for
        /// choice 0, 4 or 6.
        /// </summary>
        private void showEmailSMS()
        {
            ListViewItem item = new ListViewItem("Email address(s)(separated by comma)");
            item.Tag = "Email";
            listSelection.SmallImageList = objHome.imageIconList;
            item.ImageIndex = 10;
            item.BackColor = Color.AliceBlue;
            listSelection.Items.Add(item);

            ListViewItem item1 = new ListViewItem("Phone numbers(with country code)");
            item1.Tag = "Phone";
            item1.ImageIndex = 10;
            listSelection.Items.Add(item1);
            item1.BackColor = Color.AliceBlue;
            listSelection.ItemCheck +=new ItemCheckEventHandler(listSelection_ItemCheck);

            listSelection.Items[0].Focused = true;
            listSelection.Items[0].Selected = true;
        }

        /// <summary>
        /// Adds services or channels from TemplateFile.xml under "100000". Control "300000" reads
        /// all channel data, and any other control reads services filtered by type. Each Tag holds
        /// the "Required" text, which doShareOperation reads as "True" or "False" to choose between
        /// the detail page and a direct service share. The method returns true when any rows came
        /// back, even if the VMail filter hid them all.
        /// </summary>
        private bool showServiceOrChannelList(string controlID, int imageListIndex,string type)
        {
            ArrayList list;
            NorvoniaHandleDynamicPages objHandleDynamicPage = new NorvoniaHandleDynamicPages();
            if (controlID == "300000")
            {
                list = objHandleDynamicPage.getControlData("TemplateFile.xml", "100000", controlID, "");
            }
            else
            {
                list = objHandleDynamicPage.getSpecificServices("TemplateFile.xml", "100000", controlID, type);
            }
            int count = list.Count;
            if (count != 0)
            {
                for (int i = 0; i < count; i++)
                {
                    Hashtable item = (Hashtable)list[i];
                    string name = item["ServiceName"].ToString();
                    string isRequired = item["Required"].ToString();
                    // Rebuilds "left---mid---right" as left + addSpaces() + right, dropping the
                    // middle. For example, "Blog---x---42" becomes "Blog", then the spaces, then
                    // "42". showDetailPage and DoServiceShare split on those spaces to recover the
                    // ID.
                    name = name.Substring(0, name.IndexOf("---")) + addSpaces() + name.Substring(name.LastIndexOf("---") + 3);
                    // The test runs on the rebuilt name, so a name starting with "VMail" is
                    // dropped from the share targets.
                    if ( !name.StartsWith("VMail"))
                    {
                        ListViewItem listitem = new ListViewItem(name);
                        listitem.Tag = isRequired;
                        listSelection.SmallImageList = objHome.imageIconList;
                        listitem.ImageIndex = imageListIndex;
                        listitem.BackColor = Color.Orange;
                        listSelection.Items.Add(listitem);
                    }
                }
                return true;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // An empty result shows a message only for the channel list; an empty service list
                // returns false silently.
                if (controlID == "300000")
                {
                    MessageBox.Show("No channels subscribed.", "NORVONIA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                return false;
            }
        }

        /// <summary>
        /// Records a video, then builds the target list. It lists either the preset community, or
        /// video services (icon 3), Email/Phone and all communities in that order, which is the
        /// order doShareOperation later walks. If the dialog is cancelled, the form closes. Any
        /// exception releases the backlight and is otherwise ignored.
        /// </summary>
        private void showVideoShare()
        {
            try
            {
                objBackLight.Activate();
                CameraCaptureDialog captureDlg = new CameraCaptureDialog();
                captureDlg.Owner = this;
                // A null default name lets the capture dialog pick its own file name.
                captureDlg.DefaultFileName = null;
                captureDlg.Title = "Record a video and share";
                captureDlg.Mode = CameraCaptureMode.VideoWithAudio;
                if (captureDlg.ShowDialog() == DialogResult.OK && captureDlg.FileName.Length > 0)
                {
                    recordedFileName = captureDlg.FileName;
                    captureDlg.Dispose();
                    if (shareCommunityName != "")
                    {
                        showShareCommunity();
                        lblTargets.Text = "Community name:";
                    }
                    else
                    {
                        showServiceOrChannelList("400000", 3,"Video");
                        showEmailSMS();
                        showCommunityList("",false);
                    }
                    doShareViewChanges();
                }
                else
                {
                    captureDlg.Dispose();
                    this.Close();
                }
                objBackLight.Release();
            }
            catch (Exception ex)
            {
                objBackLight.Release();
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Same flow as showVideoShare for a still photo, with services of type "Image" and icon 4.
        /// </summary>
        private void showPhotoShare()
        {
            try
            {
                objBackLight.Activate();
                CameraCaptureDialog captureDlg = new CameraCaptureDialog();
                captureDlg.Owner = this;
                captureDlg.DefaultFileName = "Image.jpg";
                captureDlg.Title = "Take a photo and share";
                captureDlg.Mode = CameraCaptureMode.Still;
                if (captureDlg.ShowDialog() == DialogResult.OK && captureDlg.FileName.Length > 0)
                {
                    recordedFileName = captureDlg.FileName;
                    captureDlg.Dispose();
                    if (shareCommunityName != "")
                    {
                        showShareCommunity();
                        lblTargets.Text = "Community name:";
                    }
                    else
                    {
                        showServiceOrChannelList("400000", 4,"Image");
                        showEmailSMS();
                        showCommunityList("",false);
                    }
                    doShareViewChanges();
                }
                else
                {
                    captureDlg.Dispose();
                    this.Close();
                }
                objBackLight.Release();
            }
            catch (Exception ex)
            {
                objBackLight.Release();
                string s = ex.Message;
            }
        }

        /// <summary>
        /// Same flow for an audio recording, with services of type "Music" and icon 5. An empty
        /// recordedFileName from the dialog means nothing was recorded. Unlike the camera methods,
        /// the form then stays open with an empty list.
        /// </summary>
        private void showAudioShare()
        {
            try
            {
                objBackLight.Activate();
                AudioRecording _audioRecord = new AudioRecording();
                _audioRecord.ShowDialog();
                if (_audioRecord.recordedFileName != "")
                {
                    recordedFileName = _audioRecord.recordedFileName;
                    if (shareCommunityName != "")
                    {
                        showShareCommunity();
                        lblTargets.Text = "Community name:";
                    }
                    else
                    {
                        showServiceOrChannelList("400000", 5,"Music");
                        showEmailSMS();
                        showCommunityList("", false);
                    }
                    doShareViewChanges();
                }
                _audioRecord.Dispose();
                objBackLight.Release();
            }
            catch (Exception ex)
            {
                objBackLight.Release();
                string s = ex.Message;
            }
            
        }

        /// <summary>
        /// Lets the user pick an existing media file with the camera turned off, and offers only
        /// communities as targets. Cancelling leaves the form open with an empty list.
        /// menuSubmit_Click later derives the share type from the file's extension.
        /// </summary>
        private void showMediaShare()
        {
            SelectPictureDialog dlg = new SelectPictureDialog();
            dlg.Owner = this;
            dlg.Title = "Select the file to share";
            dlg.CameraAccess = false;
            dlg.Filter = "All Files(*.BMP;*.JPG;*.GIF;*.PNG;*.MID;*.WAV;*.MP3;*.AMR;*.WMA;*.WMV;*.DAT;*.MPEG;*.3GP;*.3GPP;*.3G2)|*.BMP;*.JPG;*.GIF;*.PNG;*.MID;*.WAV;*.MP3;*.AMR;*.WMA;*.WMV;*.DAT;*.MPEG;*.3GP;*.3GPP;*.3G2";
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.FileName.Length > 0)
                {
                    recordedFileName = dlg.FileName;
                    showCommunityList("", false);
                    doShareViewChanges();
                }
            }
        }

        /// <summary>
        /// Switches the form into share layout. It shows the name box and target label, relabels
        /// the right menu to "Submit", and turns on checkboxes so targets can be ticked.
        /// </summary>
        private void doShareViewChanges()
        {
            lblName.Visible = true;
            txtFileName.Visible = true;
            txtFileName.Focus();
            lblTargets.Visible = true;
            menuSubmit.Text = "Submit";
            // Puts the list 23 pixels below the label's top. For example, the label at Y 42 puts
            // the list at Y 65.
            Point point = new Point(0, lblTargets.Location.Y + 23);
            listSelection.Location = point;
            listSelection.CheckBoxes = true;
        }

        /// <summary>
        /// Sends the file to every ticked target in three passes over listSelection.Items. Pass one
        /// copies the file once into the outgoing folder. Pass two decides isAggregate, and pass
        /// three dispatches each target by its Tag. It returns true when all passes finish.
        /// </summary>
        private bool doShareOperation(string shareType)
        {
            try
            {
                // Stays empty when no item is ticked; then no copy is made and pass three
                // dispatches nothing.
                string fileName = "";
                foreach (ListViewItem item in listSelection.Items)
                {
                    if (item.Checked)
                    {
                        NorvoniaHandleShare objHandleShare = new NorvoniaHandleShare();
                        NorvoniaFilehandler objfilehandler = new NorvoniaFilehandler();
                        // The outgoing name is the folder path + a timestamp + the source file's
                        // extension.
                        string fileNameWithPath = objfilehandler.GetOutGoingFolderPath() + objHandleShare.getTimeStamp() + objHandleShare.getFileExtension(recordedFileName);
                        fileName = fileNameWithPath;
                        // Copy overwrites any existing file of the same name. A capture of the
                        // program's own is deleted only after the copy succeeds; a file the user
                        // picked (choice 4) stays where it was. A failed delete is swallowed, so
                        // the share still goes ahead with the copy in place.
                        File.Copy(recordedFileName, fileNameWithPath, true);
                        try
                        {
                            if (choice != 4)
                            {
                                File.Delete(recordedFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            string s = ex.Message;
                        }
                        break;
                    }
                }
                // Pass two. Email and Phone together count as one service, each "True"/"False"
                // item counts one, and any community sets countDDP to 1. isAggregate becomes true
                // for two or more services, or for one service plus a community. For example,
                // Email + Phone + one community gives countService 1 and countDDP 1, so it is
                // true. A community alone leaves it false.
                int fileNameCount = 0;
                bool isMultidestination = false;
                bool isAggregate = false;
                bool isMailShared = false;
                int countDDP = 0;
                int countService = 0;
                bool emailIDPhoneSelected = false;
                foreach (ListViewItem item in listSelection.Items)
                {
                    if (item.Checked)
                    {
                        switch (item.Tag.ToString())
                        {
                            case "Email":
                            case "Phone":
                                if (!emailIDPhoneSelected)
                                {
                                    countService++;
                                    emailIDPhoneSelected = true;
                                }
                                break;
                            case "True":
                            case "False":
                                countService++;
                                break;
                            default:
                                countDDP = 1;
                                break;
                        }
                        if (countService > 1)
                        {
                            isAggregate = true;
                        }
                        if ((countService == 1) && (countDDP == 1))
                        {
                            isAggregate = true;
                        }
                    }
                }

                // Pass three. isMultidestination is false for the first dispatched target and true
                // from the second on. isAggregate reaches only the first service-type dispatch and
                // is then reset, while community dispatches do not reset it.
                foreach (ListViewItem item in listSelection.Items)
                {
                    if (item.Checked)
                    {
                        if (fileNameCount > 0)
                        {
                            isMultidestination = true;
                        }
                        switch (item.Tag.ToString())
                        {
                            case "Email":
                            case "Phone":
                                // One mail call carries both the email and phone values, so
                                // ticking both sends a single request.
                                if (!isMailShared)
                                {
                                    NorvoniaHandleShare objHandleShare = new NorvoniaHandleShare();
                                    objHandleShare.SetNorvoniaMail(selectionEmailvalue, selectionNumberValue, fileName, isMultidestination, shareType,isAggregate);
                                    fileNameCount++;
                                    isMailShared = true;
                                }
                                isAggregate = false;
                                break;
                            case "True":
                                showDetailPage(item.Text, fileName, shareType, isAggregate, isMultidestination);
                                fileNameCount++;
                                isAggregate = false;
                                break;
                            case "False":
                                DoServiceShare(item.Text, fileName, shareType, isAggregate, isMultidestination);
                                fileNameCount++;
                                isAggregate = false;
                                break;
                            default:
                                writeToOutgoing(item.Tag.ToString(), fileName, shareType, isMultidestination);
                                fileNameCount++;
                                break;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception aborts the remaining targets, is reported and returns false. The
                // file copy and the dispatches already made are not undone.
                string s = ex.Message;
                MessageBox.Show("Your request not processed. Try again after some time", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the detail form for a required service with the share details attached.
        /// Convert.ToInt32 needs the text after the spaces to be numeric.
        /// </summary>
        private void showDetailPage(string detailFormID, string fileName, string shareType,bool isAggregate,bool isMultidestination)
        {
            // Service and channel labels are "name" + addSpaces() + "ID", built in
            // showServiceOrChannelList. Everything from the last run of those spaces is removed
            // to get the name, and the text after it is the form ID. The space string must match
            // exactly, or LastIndexOf returns -1 and Remove throws.
            int iBegin = detailFormID.LastIndexOf(addSpaces());
            int iCount = detailFormID.Substring(detailFormID.LastIndexOf(addSpaces())).Length;
            string CommunityServiceOrChannelName = detailFormID.Remove(iBegin, iCount);
            detailFormID = detailFormID.Substring(detailFormID.LastIndexOf(addSpaces()) + addSpaces().Length);
            string parentID = "";
            // Choice 0 uses parent "200000", and every share choice uses "400000".
            if (choice == 0)
            {
                parentID = "200000";
            }
            else 
            {
                parentID = "400000";
            }
            CommunitiesChannelsServicesDetails newDetail = new CommunitiesChannelsServicesDetails(this);
            newDetail.formID = Convert.ToInt32(detailFormID);
            newDetail.currentFormID = Convert.ToInt32(detailFormID);
            newDetail.parentFormID = Convert.ToInt32(parentID);
            newDetail.CommunityServiceOrChannelName = CommunityServiceOrChannelName;
            newDetail.shareFileName = fileName;
            newDetail.isAggregate = isAggregate;
            newDetail.isMultidestination = isMultidestination;
            newDetail.shareType = shareType; 
            // Shown modally, so doShareOperation continues to the next target only after this
            // dialog closes.
            newDetail.ShowDialog();
        }

        /// <summary>
        /// Opens the focused item's Tag through ProcessStart. For inbox items that Tag is the
        /// DataPath set in showInboxContents. A missing focused item throws.
        /// </summary>
        private void showDownloadedData()
        {
            ListViewItem item = listSelection.FocusedItem;
            NorvoniaFilehandler objHandle = new NorvoniaFilehandler();
            objHandle.ProcessStart(item.Tag.ToString());
        }

        /// <summary>
        /// Opens the detail page for the focused item's label with no file or share settings
        /// attached.
        /// </summary>
        private void showDetailPage()
        {
            ListViewItem item = listSelection.FocusedItem;
            showDetailPage(item.Text,"","",false,false);
        }

        /// <summary>
        /// The first argument becomes both formID and currentFormID, and the second becomes the
        /// parent. The mail "Send mail" action calls this with fixed IDs.
        /// </summary>
        private void showDetailPage(string ControlID, string FormID, string CommunityServiceOrChannelName)
        {
            CommunitiesChannelsServicesDetails newDetail = new CommunitiesChannelsServicesDetails(this);
            newDetail.currentFormID = Convert.ToInt32(ControlID);
            newDetail.formID = Convert.ToInt32(ControlID);
            newDetail.parentFormID = Convert.ToInt32(FormID);
            newDetail.CommunityServiceOrChannelName = CommunityServiceOrChannelName;
            newDetail.ShowDialog();
        }

        /// <summary>
        /// A fixed run of spaces used as the separator between a service name and its ID.
        /// showServiceOrChannelList builds labels with it, and the parsers split on it, so all of
        /// them must use this same string.
        /// </summary>
        string addSpaces()
        {
            return "                                                       ";
        }

        /// <summary>
        /// Queues an upload for one community. formID is taken after the last triple tab of the
        /// Tag, the control ID is looked up from formID and shareType, and the typed name from
        /// txtFileName is stored with it. The share engine is then started.
        /// </summary>
        private void writeToOutgoing(string selctedItemName,string fileName,string shareType,bool isAggregate)
        {
            string formID;
            string ControlID;
            string communityServiceChannelName;
            NorvoniaHandleShare objhandleShare = new NorvoniaHandleShare();
            NorvoniaHandleDynamicPages objHandleDynamicPages = new NorvoniaHandleDynamicPages();
            NorvoniaFilehandler objHandle = new NorvoniaFilehandler();
            formID = selctedItemName.Substring(selctedItemName.LastIndexOf("\t\t\t") + 3);
            ControlID = objhandleShare.getControlID(formID, shareType);
            communityServiceChannelName = selctedItemName.Substring(0, selctedItemName.LastIndexOf("\t\t\t"));
            objhandleShare.appendUploadDataDetails(formID, ControlID, communityServiceChannelName, fileName, txtFileName.Text, isAggregate);
            objHandle.StartVShareEngine();
        }

        /// <summary>
        /// Shares directly to a non-required service. It splits the label on addSpaces() like
        /// showDetailPage, records the share with SetServiceShare, then starts the share engine.
        /// </summary>
        private void DoServiceShare(string selctedItemName, string fileName, string shareType, bool isAggregate,bool isMultidestination)
        {
            string formID = "";
            int iBegin = selctedItemName.LastIndexOf(addSpaces());
            int iCount = selctedItemName.Substring(selctedItemName.LastIndexOf(addSpaces())).Length;
            string CommunityServiceOrChannelName = selctedItemName.Remove(iBegin, iCount);
            formID = selctedItemName.Substring(selctedItemName.LastIndexOf(addSpaces()) + addSpaces().Length);

            NorvoniaHandleShare objhandleShare = new NorvoniaHandleShare();
            objhandleShare.SetServiceShare(formID, fileName,isAggregate,shareType,isMultidestination);
            NorvoniaFilehandler objHandle = new NorvoniaFilehandler();
            objHandle.StartVShareEngine();
        }

        /// <summary>
        /// Closes the form once the confirmation returns OK, which is the result of its only
        /// button.
        /// </summary>
        private void showMessage()
        {
            if (DialogResult.OK == MessageBox.Show("Data submitted", "NORVONIA", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1))
            {
                this.Close();
            }
        }

        /// <summary>
        /// Lists inbox items as "DataName --&gt; TargetName", walking from the last entry returned
        /// to the first so that entry appears on top. The item's "Type" sets its back colour and
        /// "SubType" its icon; other values leave the defaults. Tag holds DataPath for
        /// showDownloadedData. With no items, the method shows a message and closes the form.
        /// </summary>
        private void showInboxContents()
        {
            ArrayList list;
            NorvoniaHandleDynamicPages objDynamicPage = new NorvoniaHandleDynamicPages();
            list = objDynamicPage.getInboxItems();
            int count = list.Count;
            Hashtable item;
            if(count !=0)
            {
                for (int i = count-1; i >= 0; i--)
                {
                    item = (Hashtable)list[i];
                    ListViewItem listItem = new ListViewItem(item["DataName"].ToString() + " --> " + item["TargetName"].ToString());
                    listItem.Tag = item["DataPath"].ToString();
                    listSelection.SmallImageList = objHome.imageIconList;

                    switch (item["Type"].ToString())
                    {
                        case "1":
                            listItem.BackColor = Color.Orange;
                            break;
                        case "2":
                            listItem.BackColor = Color.Green;
                            break;
                        case "3":
                            listItem.BackColor = Color.Yellow;
                            break;
                        default:
                            break;
                    }

                    switch (item["SubType"].ToString())
                    {
                        case "1":
                            listItem.ImageIndex = 12;
                            break;
                        case "2":
                            listItem.ImageIndex = 4;
                            break;
                        case "3":
                            listItem.ImageIndex = 5;
                            break;
                        case "4":
                            listItem.ImageIndex = 3;
                            break;
                        case "5":
                            listItem.ImageIndex = 6;
                            break;
                        default:
                            break;
                    }
                    listSelection.Items.Add(listItem);
                }
                listSelection.Items[0].Focused = true;
                listSelection.Items[0].Selected = true;
            }
            else
            {
                MessageBox.Show("No downloads reported.", "NORVONIA", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                this.Close();
            }
        }

        /// <summary>
        /// Docks a contact picker at the bottom of the form (Y = form height - picker height). It
        /// switches the left menu into "OK" mode and disables Submit, so the choice must be
        /// confirmed through menuBack_Click first.
        /// </summary>
        private void ShowPicker(string _captionText, string _selectionKey)
        {
            objPicker = new ContactPicker(_captionText,_selectionKey);
            Point point = new Point(0, this.Height- objPicker.Height);
            objPicker.Location = point;
            this.Controls.Add(objPicker);
            objPicker.BringToFront();
            objPicker.Show();
            objPicker.Focus();
            selectedKey = _selectionKey;
            menuBack.Text = "OK";
            menuSubmit.Enabled = false;
        }

		/// <summary>
		/// Runs the show method for the current choice. Choice 5 and unknown values leave the list
		/// empty. Exceptions only reset the cursor.
		/// </summary>
		private void Selection_Load(object sender, System.EventArgs e)
		{

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                switch (choice)
                {
                    case 0:
                        showCommunityList("0",true);
                        menuSubmit.Text = "Show";
                        break;
                    case 1:
                        showVideoShare();
                        break;
                    case 2:
                        showPhotoShare();
                        break;
                    case 3:
                        showAudioShare();
                        break;
                    case 4:
                        showMediaShare();
                        break;
                    case 6:
                        showVMailList();
                        break;
                    default:
                        break;
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
		}

        /// <summary>
        /// Starts a slide show over the IDs gathered by showAlbumList. Errors are caught and
        /// ignored.
        /// </summary>
        private void objSlideMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
                SlideShow slideShow = new SlideShow(objSlideShowList, 0, 0, 0);
                slideShow.Show();
            }
            catch (Exception ex)
            {

            }
        }

        private void objMenuItem_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview is on, so this sees keys before the list does. In choice 0, Return opens the
        /// same Groups view as the Show menu.
        /// </summary>
        private void Selection_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (choice)
                {

                    case 0:
                        if (e.KeyCode == System.Windows.Forms.Keys.Return)
                        {
                            ListViewItem item = listSelection.FocusedItem;
                            string formName = item.Tag.ToString().Substring(0, item.Tag.ToString().LastIndexOf("\t\t\t"));
                            string formID = item.Tag.ToString().Substring(item.Tag.ToString().LastIndexOf("\t\t\t") + 3);

                            Groups newGroup = new Groups(this);
                            newGroup.ParentFormID = "200000";
                            newGroup.DetailFormID = formID;
                            newGroup.CommunityName = formName;
                            // Takes the count suffix from its last "(". For example, "Friends (3
                            // V, 0 B, 1 A, 2 P)" gives "(3 V, 0 B, 1 A, 2 P)". Choice 0 always
                            // builds counts, so the "(" is present.
                            newGroup.mediaCountString = item.Text.Substring(item.Text.LastIndexOf("("));
                            newGroup.FlowLevel = 0;
                            newGroup.Show();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Has two modes. In "OK" mode, it stores the picker's value as email or phone according to
        /// selectedKey, disposes the picker, refocuses the item that opened it, and restores
        /// "Back". In "Back" mode it closes the form.
        /// </summary>
        private void menuBack_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (menuBack.Text == "OK")
                {
                    menuSubmit.Enabled = true;
                    if (selectedKey == "contactemail")
                    {
                        selectionEmailvalue = objPicker.GetSelectionValue();
                    }
                    else
                    {
                        selectionNumberValue = objPicker.GetSelectionValue();
                    }
                    objPicker.Dispose();
                    listSelection.Focus();
                    listSelection.Items[checkedIndex].Focused = true;
                    menuBack.Text = "Back";
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Pressing Up on the first item or Down on the last moves focus to the name box, so the
        /// user can reach it from the list. A missing focused item throws and is ignored.
        /// </summary>
        private void listSelection_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Up)
                {
                    if (listSelection.FocusedItem.Index == 0)
                    {
                        txtFileName.Focus();
                    }
                }
                if (e.KeyCode == Keys.Down)
                {
                    if (listSelection.Items.Count - 1 == listSelection.FocusedItem.Index)
                    {
                        txtFileName.Focus();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// NewValue is the state about to be applied. Ticking Email or Phone opens the matching
        /// picker; unticking clears the stored value and re-enables Submit. Other tags do nothing.
        /// </summary>
        private void listSelection_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                string sType = System.Convert.ToString(listSelection.Items[e.Index].Tag);
                checkedIndex = e.Index;
                switch (sType)
                {
                    case "Email":
                        if (e.NewValue == CheckState.Checked)
                        {
                            ShowPicker("Select email address", "contactemail");
                            break;
                        }
                        menuSubmit.Enabled = true;
                        selectionEmailvalue = "";
                        break;
                    case "Phone":
                        if (e.NewValue == CheckState.Checked)
                        {
                            ShowPicker("Select phone number", "contactphnum");
                            break;
                        }
                        else
                        {
                            menuSubmit.Enabled = true;
                            selectionNumberValue = "";
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Acts on the current choice. Choice 0 opens Groups for the focused community, choices 1
        /// to 4 share the file and close the form when that succeeds, and choice 6 runs the focused
        /// mail action. Exceptions reset the cursor and leave the form open.
        /// </summary>
        private void menuSubmit_Click(object sender, System.EventArgs e)
        {
            try
            {
                bool isShared = false;
                switch (choice)
                {
                    case 0:
                        // The same parsing as Selection_KeyDown: Tag "name\t\t\tformID" splits at
                        // the last triple tab.
                        ListViewItem item = listSelection.FocusedItem;

                        string formName = item.Tag.ToString().Substring(0, item.Tag.ToString().LastIndexOf("\t\t\t"));
                        string formID = item.Tag.ToString().Substring(item.Tag.ToString().LastIndexOf("\t\t\t") + 3);

                        Groups newGroup = new Groups(this);
                        newGroup.ParentFormID = "200000";
                        newGroup.DetailFormID = formID;
                        newGroup.CommunityName = formName;
                        newGroup.mediaCountString = item.Text.Substring(item.Text.LastIndexOf("("));
                        newGroup.FlowLevel = 0;
                        newGroup.Show();
                        break;
                    case 1:
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        // showMessage runs and closes the form only after doShareOperation
                        // succeeded; after a failure the form stays open.
                        isShared = doShareOperation("4");
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        if (isShared)
                        {
                            showMessage();
                        }
                        break;
                    case 2:
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        isShared = doShareOperation("2");
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        if (isShared)
                        {
                            showMessage();
                        }
                        break;
                    case 3:
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        isShared = doShareOperation("3");
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        if (isShared)
                        {
                            showMessage();
                        }
                        break;
                    case 4:
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        NorvoniaHandleShare objHandleShare = new NorvoniaHandleShare();
                        // Files picked in choice 4 are sorted into share types by extension: "2"
                        // for images, "3" for audio and "4" for video. These match the types
                        // passed for choices 2, 3 and 1. An unlisted extension shares nothing, and
                        // "Data submitted" is not shown.
                        switch (objHandleShare.getFileExtension(recordedFileName).ToUpper())
                        {
                            case ".BMP":
                            case ".JPG":
                            case ".GIF":
                            case ".PNG":
                                isShared = doShareOperation("2");
                                break;
                            case ".MID":
                            case ".WAV":
                            case ".MP3":
                            case ".AMR":
                            case ".WMA":
                                isShared = doShareOperation("3");
                                break;
                            case ".WMV":
                            case ".DAT":
                            case ".MPEG":
                            case ".MP4":
                            case ".3GP":
                            case ".3GPP":
                            case ".3G2":
                                isShared = doShareOperation("4");
                                break;
                            default:
                                break;
                        }
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                        if (isShared)
                        {
                            showMessage();
                        }
                        break;
                    case 6:
                        // Any text other than "Send mail" or "Read mail" falls through to the
                        // add-address page.
                        ListViewItem vMailitem = listSelection.FocusedItem;
                        if (vMailitem.Text == "Send mail")
                        {
                            // "Send mail" opens the detail form with fixed IDs and the name
                            // "VMail".
                            showDetailPage("490125", "400000","VMail");
                        }
                        else if (vMailitem.Text == "Read mail")
                        {
                            NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
                            WAPBrowser _newBrowser = new WAPBrowser();
                            // Builds the page address with the device's cell number from
                            // GetCellNumber as the query value, then shows the browser modally.
                            _newBrowser.UrlString = "http://www.norvonia.example/wap/ReadAndSynchMail.aspx?CellNumber=" + objFileHandler.GetCellNumber();
                            _newBrowser.ShowDialog();
                        }
                        else
                        {
                            NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
                            WAPBrowser _newBrowser = new WAPBrowser();
                            _newBrowser.UrlString = "http://www.norvonia.example/wap/AddEmailIDs.aspx?CellNumber=" + objFileHandler.GetCellNumber();
                            _newBrowser.ShowDialog();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuSubmit = new System.Windows.Forms.MenuItem();
            this.listSelection = new System.Windows.Forms.ListView();
            this.lblName = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblTargets = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuBack);
            this.mainMenu1.MenuItems.Add(this.menuSubmit);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Back";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuSubmit
            // 
            this.menuSubmit.Text = "Submit";
            this.menuSubmit.Click += new System.EventHandler(this.menuSubmit_Click);
            // 
            // listSelection
            // 
            this.listSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listSelection.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.listSelection.FullRowSelect = true;
            this.listSelection.Location = new System.Drawing.Point(0, 60);
            this.listSelection.Name = "listSelection";
            this.listSelection.Size = new System.Drawing.Size(176, 120);
            this.listSelection.TabIndex = 0;
            this.listSelection.View = System.Windows.Forms.View.List;
            this.listSelection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listSelection_KeyDown);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(176, 14);
            this.lblName.Text = "Name";
            this.lblName.Visible = false;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(0, 17);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(176, 22);
            this.txtFileName.TabIndex = 0;
            this.txtFileName.Visible = false;
            // 
            // lblTargets
            // 
            this.lblTargets.Location = new System.Drawing.Point(0, 42);
            this.lblTargets.Name = "lblTargets";
            this.lblTargets.Size = new System.Drawing.Size(176, 15);
            this.lblTargets.Text = "Select Targets to share";
            this.lblTargets.Visible = false;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // Selection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.lblTargets);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.listSelection);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Selection";
            this.Text = "NORVONIA";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Selection_KeyDown);
            this.Load += new System.EventHandler(this.Selection_Load);
            this.ResumeLayout(false);

        }
		#endregion
        
        /// <summary>
        /// Disposes the component container when one exists and the call comes from code, then lets
        /// the base Form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    
    }
}
