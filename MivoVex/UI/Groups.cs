/*
 * Drives a community's media screens, with one form class playing three roles chosen by FlowLevel:
 * a list of media kinds with counts, the items of one kind, or a hand-off to a capture dialog.
 * Moving between screens never reuses a form. A new Groups is built with the current form as its
 * parent, the context fields are copied onto it, and its Load handler closes that parent.
 * showMedia reads entries through the DalviVel page handler, and showCommunityData opens or
 * displays the chosen one. The flags isBlogDisplay and isBlogReply make Back hide a shown blog or
 * submit a typed reply instead of navigating.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace MivoVex.UI
{
    public partial class Groups : Form
    {
        /// <summary>
        /// Selects what Groups_Load builds: 0 is the media-kind list, 1 is the items of mediaType,
        /// and 2 is the capture dialog, after which the form drops back to 0. Callers set it before
        /// Show, because Load reads it.
        /// </summary>
        public int FlowLevel;
        /// <summary>
        /// The form that opened this one. Groups_Load calls Close on it at every level it handles,
        /// so only one screen stays open.
        /// </summary>
        private Form _parentForm;
        /// <summary>
        /// True while lblBlogDisplay shows a blog's full text; Back then hides the label instead of
        /// navigating.
        /// </summary>
        private bool isBlogDisplay;
        /// <summary>
        /// True while txtBlogReply is open, with Back relabelled Submit. menuBack_Click checks it
        /// ahead of isBlogDisplay.
        /// </summary>
        private bool isBlogReply;

        /// <summary>
        /// ParentFormID, DetailFormID and CommunityName are passed unchanged to every Groups this
        /// form creates and to the page handler calls in showMedia.
        /// </summary>
        public string ParentFormID = "";
        public string DetailFormID = "";
        public string CommunityName = "";
        /// <summary>
        /// Comma-separated counts for the first four media kinds. showMediaList strips brackets and
        /// letters from it in place, and the cleaned string is what gets handed on.
        /// </summary>
        public string mediaCountString = "";
        /// <summary>
        /// Last control ID fetched from GetCommunityControlID; menuBack_Click overwrites it with
        /// the blog control before submitting a reply.
        /// </summary>
        string controlID = "";
        /// <summary>
        /// Tag of the row chosen on the previous screen, such as "Fotos" at level 1 or "Record
        /// Audio" at level 2; showMedia and Groups_Load switch on it.
        /// </summary>
        string mediaType = "";

        /// <summary>
        /// Path part of every non-blog row that showMedia adds, in row order; the slide show
        /// receives the whole list.
        /// </summary>
        ArrayList SlideShowList = new ArrayList();
        /// <summary>
        /// Used only for its imageIconList, the shared icon strip that the fixed icon numbers in
        /// this class index into.
        /// </summary>
        Home objHome = new Home(false);
        string commMediaType = "";

        /// <summary>
        /// Stores the caller so Groups_Load can close it. The caller sets the context fields and
        /// FlowLevel afterwards, before Show.
        /// </summary>
        public Groups(Form ParentForm)
        {
            InitializeComponent();
            _parentForm = ParentForm;
        }

        /// <summary>
        /// Builds the level-0 list: four media kinds with their counts, then three action rows
        /// without counts. Each row's Tag holds the bare kind name, which menuShow_Click and
        /// Groups_KeyDown copy into the next form's mediaType.
        /// </summary>
        private void showMediaList()
        {
            
            // Removes the brackets and the letters V, A, B and P so only digits and commas remain;
            // "(V3,B1,A0,P5)" becomes "3,1,0,5". Pairing is by position, not by letter: the first
            // number labels Videos, the second Blogs, and so on.
            mediaCountString =
                mediaCountString.Replace("(", "").Replace("V", "").Replace("A", "").Replace("B", "").Replace("P", "")
                .Replace(")", "");                      

            string media = mediaCountString;
            // Needs at least four parts. With fewer, count[i] throws inside the loop, and
            // Groups_Load's catch ends the load with only the rows added so far.
            string[] count = media.Split(',');
            string[] mediaList = { "Videos", "Blogs", "Audios", "Fotos", "Share", "Invite", "Subscribe" };

            // Positions in objHome.imageIconList for each row, parallel to mediaList.
            int[] iconCount = { 6, 12, 13, 2, 10, 10, 10 };

            for (int i = 0; i < 7; i++)
            {
                string media_data = "";
                // Only the first four kinds have a count; Share, Invite and Subscribe are actions
                // and show just their name.
                if (i < 4)
                {
                    media_data = count[i] + " " + mediaList[i];
                }
                else
                {
                    media_data = mediaList[i];
                }

                ListViewItem item1 = new ListViewItem(media_data);

                item1.Tag = mediaList[i];

                listShare.SmallImageList = objHome.imageIconList;

                item1.ImageIndex = iconCount[i];

                // Add item1 to the ListView.
                listShare.Items.Add(item1);
            }

            // Selecting and focusing the first row lets Show or Return act at once, since both
            // read FocusedItem.
            listShare.Items[0].Focused = true;
            listShare.Items[0].Selected = true;
        }

        /// <summary>
        /// Fills the level-1 list for mediaType. Each media kind asks the page handler for its
        /// control ID under a fixed code and reads its entries from LogFile.xml; an entry is
        /// display text and a path joined by the addSpaces() separator. Share lists capture actions
        /// instead, while Invite and Subscribe open a browser dialog and then return to the kind
        /// list.
        /// </summary>
        private void showMedia()
        {
            DalviVel.NorvoniaHandleDynamicPages objHandleDynamicPages = new DalviVel.NorvoniaHandleDynamicPages();
            ArrayList mediaData = new ArrayList();
            objHandleDynamicPages.CommunityServiceOrChannelName = CommunityName;
            lblBlogDisplay.Visible = false;
            // Icon for plain rows. Audios and Blogs replace it with their own position in
            // imageIconList, while Fotos and Videos give each row its own thumbnail.
            int imageIndex = 9;
            switch (mediaType)
            {
                case "Fotos":
                    commMediaType = "Fotos";
                    // Code "2" selects the photo control; Videos, Audios and Blogs use "4", "3"
                    // and "1".
                    controlID = objHandleDynamicPages.GetCommunityControlID(DetailFormID, "2");
                    mediaData = objHandleDynamicPages.getControlData("LogFile.xml", DetailFormID, controlID, ParentFormID);
                    if (mediaData.Count > 0)
                    {
                        // The slide show is offered only for photos, and only when at least one
                        // entry exists.
                        menuSlideShow.Enabled = true;
                        for (int i = 0; i < mediaData.Count; i++)
                        {
                            string foto = mediaData[i].ToString();                            
                            // Everything after the first separator is the file path. Only the
                            // thumbnail is needed here; the row text is split out again in the
                            // loop below.
                            string title = foto.Substring(foto.IndexOf(objHandleDynamicPages.addSpaces()) + objHandleDynamicPages.addSpaces().Length);
                            // Thumbnails are added in the same order as mediaData, so image i
                            // belongs to row i. The row loop below relies on this when it sets
                            // ImageIndex = i.
                            // Read through memory, so that a phone path (\MivoVex\...) maps under Mono too.
                            imageList.Images.Add(new System.Drawing.Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(title))));
                        }
                    }

                    // Photo rows draw from the thumbnail list instead of the shared icons.
                    listShare.SmallImageList = imageList;

                    break;

                case "Videos":
                    commMediaType = "Videos";
                    controlID = objHandleDynamicPages.GetCommunityControlID(DetailFormID, "4");
                    mediaData = objHandleDynamicPages.getControlData("LogFile.xml", DetailFormID, controlID, ParentFormID);
                    break;

                case "Audios":
                    commMediaType = "Audios";
                    controlID = objHandleDynamicPages.GetCommunityControlID(DetailFormID, "3");
                    mediaData = objHandleDynamicPages.getControlData("LogFile.xml", DetailFormID, controlID, ParentFormID);
                    listShare.SmallImageList = objHome.imageIconList;
                    imageIndex = 13;

                    break;

                case "Blogs":
                    commMediaType = "Blogs";
                    controlID = objHandleDynamicPages.GetCommunityControlID(DetailFormID, "1");
                    mediaData = objHandleDynamicPages.getControlData("LogFile.xml", DetailFormID, controlID, ParentFormID);
                    if (mediaData.Count > 0)
                    {
                        menuBlogReply.Enabled = true;
                    }

                    listShare.SmallImageList = objHome.imageIconList;

                    imageIndex = 12;

                    break;

                case "Share":
                    showMediaShare();
                    // Sentinel entry. The row loop stops at it, so the four Share rows stay, and
                    // the count check below still sees data and selects the first row.
                    mediaData.Add("Share");
                    break;

                case "Invite":
                    WAPBrowser objWB2 = new WAPBrowser();
                    DalviVel.NorvoniaFilehandler objFileHandler = new DalviVel.NorvoniaFilehandler();
                    // The community name is escaped because it goes into a query string; the cell
                    // number from the file handler is appended as returned.
                    objWB2.UrlString = "http://www.norvonia.example/wap/InviteCommunity.aspx?Community=" + Uri.EscapeDataString(CommunityName) + "&CellNumber=" + objFileHandler.GetCellNumber();
                    // Modal, so the code below runs only after the browser closes.
                    objWB2.ShowDialog();
                    // Dummy makes the row loop stop and the code after it open a fresh kind list.
                    mediaData.Add("Dummy");
                    break;

                case "Subscribe":
                    WAPBrowser objWB = new WAPBrowser();
                    objWB.UrlString = "";
                    objWB.ShowDialog();
                    mediaData.Add("Dummy");
                    break;

                default:
                    break;
            }

            // Declared outside the loop so the check after it can see whether the loop stopped on
            // the Dummy sentinel.
            string strTemp = "";
            for (int i = 0; i < mediaData.Count; i++)
            {
                strTemp = mediaData[i].ToString();
                // Sentinels are the only entry for Share, Invite and Subscribe, so breaking here
                // adds no rows for them.
                if (strTemp == "Dummy" || strTemp == "Share")
                {
                    break;
                }

                string displayText = "";
                string imagePath = "";

                if (mediaType == "Blogs")
                {
                    // Blog rows show at most the first 20 characters; a 35-character post shows
                    // characters 0 to 19. The full text goes in Tag for showCommunityData.
                    if (strTemp.Length <= 20)
                    {
                        displayText = strTemp;
                    }
                    else
                    {
                        displayText = strTemp.Substring(0, 20);
                    }

                    ListViewItem item = new ListViewItem(displayText);
                    item.Tag = strTemp;
                    item.ImageIndex = imageIndex;

                    listShare.Items.Add(item);
                    // Blogs have no separator or path, so they skip the split and never enter
                    // SlideShowList.
                    continue;
                }
                
                // Splits at the first separator: the text before it is the row label, the text
                // after it is the path kept in Tag. An entry without the separator makes IndexOf
                // return -1, and Substring throws, which ends the load.
                displayText = strTemp.Substring(0, strTemp.IndexOf(objHandleDynamicPages.addSpaces()));
                imagePath = strTemp.Substring(strTemp.IndexOf(objHandleDynamicPages.addSpaces()) + objHandleDynamicPages.addSpaces().Length);
                // Every non-blog row adds its path, so Videos and Audios fill this list too, even
                // though only Fotos enables the slide show.
                SlideShowList.Add(imagePath);                

                ListViewItem item1 = new ListViewItem(displayText);
                item1.Tag = imagePath;

                if (mediaType == "Fotos")
                {
                    item1.ImageIndex = i;                    
                }
                else if (mediaType == "Videos")
                {
                    DalviVel.NorvoniaFilehandler objFileHandler = new DalviVel.NorvoniaFilehandler();
                    // The thumbnail is looked up in the storage folder under the path with the
                    // render-page prefix removed plus ".png"; a path ending in "ID=42" gives
                    // storageFolderName + "42.png".
                    string imageFile = objFileHandler.storageFolderName + imagePath.Replace("http://www.norvonia.example/norvonia30/RenderPhone.aspx?ID=", "") + ".png";
                    if (System.IO.File.Exists(imageFile))
                    {
                        imageList.Images.Add(new System.Drawing.Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes(imageFile))));
                    }
                    else
                    {
                        // When no cached thumbnail exists, a copy of shared icon 6 is added, so
                        // image i still matches row i.
                        imageList.Images.Add(new System.Drawing.Bitmap(objHome.imageIconList.Images[6]));
                    }
                    // Exactly one image is added per video row above, so index i lines up with the
                    // row.
                    item1.ImageIndex = i;
                   
                }
                else
                {
                    item1.ImageIndex = imageIndex;
                }

                 listShare.Items.Add(item1);
            }

            if (mediaType == "Videos")
            {
                // Every video row adds an image, so this is false only when there were no rows.
                if (imageList.Images.Count > 0)
                {
                    listShare.SmallImageList = imageList;
                }
            }
                
            // Invite and Subscribe end here. A new level-0 form is opened with this one as parent,
            // and its Load closes this form.
            if (strTemp == "Dummy")
            {
                Groups group = new Groups(this);
                group.CommunityName = CommunityName;
                group.ParentFormID = ParentFormID;
                group.DetailFormID = DetailFormID;
                group.mediaCountString = mediaCountString;
                group.FlowLevel = 0;
                group.Show();
                return;
            }

            // Share counts as data through its sentinel, so only an empty query reaches the
            // message.
            if (mediaData.Count > 0)
            {
                listShare.Items[0].Focused = true;
                listShare.Items[0].Selected = true;
            } 
            else                
            {
                // On OK the user is sent to a new kind list, which closes this form when it loads.
                if (DialogResult.OK == MessageBox.Show("Data not present"))
                {
                    Groups group = new Groups(this);
                    group.CommunityName = CommunityName;
                    group.ParentFormID = ParentFormID;
                    group.DetailFormID = DetailFormID;
                    group.mediaCountString = mediaCountString;
                    group.FlowLevel = 0;
                    group.Show();
                }
            }
        }

        /// <summary>
        /// Lists the four capture actions for the Share kind. Each Tag is the action's name, which
        /// menuShow_Click and Groups_KeyDown compare to choose capture, blog posting or display.
        /// </summary>
        private void showMediaShare()
        {
            string[] mediaList = { "Record Video", "Record Audio", "Click Photo", "Post a Blog" };
            // Positions in objHome.imageIconList, parallel to mediaList.
            int[] iconValue = { 3, 5, 4, 12 };

            for (int i = 0; i < 4; i++)
            {
                ListViewItem item1 = new ListViewItem(mediaList[i]);

                item1.Tag = mediaList[i];

                listShare.SmallImageList = objHome.imageIconList;

                item1.ImageIndex = iconValue[i];

                // Add item1 to the ListView.
                listShare.Items.Add(item1);
            }
            listShare.Items[0].Focused = true;
            listShare.Items[0].Selected = true;
        }

        /// <summary>
        /// Acts on the focused row's Tag. A local storage path or a site address is opened through
        /// the file handler; anything else is treated as blog text and shown full-screen in
        /// lblBlogDisplay. With no focused row, sel is null and the call throws to the caller's
        /// catch.
        /// </summary>
        private void showCommunityData()
        {
            // gets selected item
            ListViewItem sel = listShare.FocusedItem;
            DalviVel.NorvoniaFilehandler objFileHandler = new DalviVel.NorvoniaFilehandler();
            if (sel.Tag.ToString().StartsWith(objFileHandler.storageFolderName) || sel.Tag.ToString().StartsWith("http://www.norvonia.example/"))
            {
                objFileHandler.ProcessStart(sel.Tag.ToString());

                return;
            }

            // Setting the flag makes Back hide this label instead of leaving the screen.
            isBlogDisplay = true;
            lblBlogDisplay.Visible = true;
            lblBlogDisplay.Text = sel.Tag.ToString();
            lblBlogDisplay.BringToFront();
        }

        /// <summary>
        /// Builds the screen chosen by FlowLevel and then closes the parent, so the old screen goes
        /// only after the new one has content. Any exception is caught and dropped, leaving the
        /// form as far as it got.
        /// </summary>
        private void Groups_Load(object sender, EventArgs e)
        {
            try
            {
                if (FlowLevel == 0)
                {
                    showMediaList();
                    _parentForm.Close();
                }
                else if (FlowLevel == 1)
                {
                    showMedia();
                    _parentForm.Close();
                }
                else if (FlowLevel == 2)
                {
                    // Maps the capture action to the argument Selection takes; any other mediaType
                    // passes 0.
                    int whichMedia = 0;

                    switch (mediaType)
                    {
                        case "Record Video":
                            whichMedia = 1;
                            break;
                        case "Record Audio":
                            whichMedia = 3;
                            break;
                        case "Click Photo":
                            whichMedia = 2;
                            break;
                        default:
                            break;
                    }
                    Selection selection = new Selection(whichMedia);
                    // Community name and DetailFormID travel as one string joined by three tab
                    // characters.
                    selection.shareCommunityName = CommunityName + "\t\t\t" + DetailFormID;
                    // Modal: the form waits here until the capture dialog closes, then turns
                    // itself into the kind list.
                    selection.ShowDialog();

                    showMediaList();
                    // Dropping to level 0 makes Back and Show act as on the kind list from now on.
                    FlowLevel = 0;
                    _parentForm.Close();
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Back does one of three things. With no overlay it navigates, with a blog shown it hides
        /// it, and while a reply is open it acts as Submit and saves the reply.
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)
        {
            try
            {
                if (!isBlogDisplay && !isBlogReply)
                {
                    if (FlowLevel == 0)
                    {
                        // From the kind list, Back leaves the community screens for Selection(0)
                        // and closes this form itself.
                        Selection newHome = new Selection(0);
                        newHome.Show();
                        this.Close();
                    }
                    else if (FlowLevel == 1)
                    {
                        // From an item list, Back opens a fresh kind list; that form's Load closes
                        // this one.
                        Groups group = new Groups(this);
                        group.CommunityName = CommunityName;
                        group.ParentFormID = ParentFormID;
                        group.DetailFormID = DetailFormID;
                        group.mediaCountString = mediaCountString;
                        group.FlowLevel = 0;
                        group.Show();
                    }
                }
                else if (isBlogDisplay == true && isBlogReply == false)
                {
                    lblBlogDisplay.Text = "";
                    lblBlogDisplay.SendToBack();
                    lblBlogDisplay.Visible = false;
                    isBlogDisplay = false;
                }
                else
                {
                    // Reached whenever isBlogReply is set, whatever isBlogDisplay says.
                    try
                    {
                        DalviVel.NorvoniaHandleShare objBlog = new DalviVel.NorvoniaHandleShare();
                        DalviVel.NorvoniaHandleDynamicPages objHandleDynamicPages = new DalviVel.NorvoniaHandleDynamicPages();
                        // Replies go to the blog control, code "1", as in the Blogs case of
                        // showMedia.
                        controlID = objHandleDynamicPages.GetCommunityControlID(DetailFormID, "1");
                        // The reply is saved under a file name made from the handler's timestamp
                        // plus ".txt".
                        objBlog.appendUploadDataDetails(DetailFormID, controlID, CommunityName, txtBlogReply.Text, objBlog.getTimeStamp() + ".txt", false);
                    }
                    catch (Exception ex)
                    {
                        ex.Message.ToString();
                        MessageBox.Show("Your request not processed. Try again after some time", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    // The confirmation is shown only once the reply is saved; after a failure the
                    // reply stays in its box for another try.
                    if (DialogResult.OK == MessageBox.Show("Blog reply submited"))
                    {
                        // Clearing and hiding the box and restoring the Back label returns the
                        // screen to the item list.
                        txtBlogReply.Text = "";
                        txtBlogReply.SendToBack();
                        txtBlogReply.Visible = false;
                        isBlogReply = false;
                        menuBack.Text = "Back";
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Opens the focused row. On the kind list it creates a level-1 form for that kind; on an
        /// item list it starts a capture, opens the reply box for Post a Blog, or shows the entry.
        /// </summary>
        private void menuShow_Click(object sender, EventArgs e)
        {
            try
            {
                // gets selected item
                if (FlowLevel == 0)
                {
                    ListViewItem sel = listShare.FocusedItem;
                    mediaType = sel.Tag.ToString();

                    Groups group = new Groups(this);
                    group.CommunityName = CommunityName;
                    group.ParentFormID = ParentFormID;
                    group.DetailFormID = DetailFormID;
                    group.FlowLevel = 1;
                    group.mediaType = mediaType;
                    group.mediaCountString = mediaCountString;
                    group.Show();
                    _parentForm.Close();
                }
                else if (FlowLevel == 1)
                {
                    ListViewItem sel = listShare.FocusedItem;
                    mediaType = sel.Tag.ToString();
                    // These three names are the capture rows from showMediaShare; matching one
                    // opens a level-2 form that runs the capture dialog.
                    if (mediaType == "Record Video" || mediaType == "Record Audio" || mediaType == "Click Photo")
                    {
                        Groups group = new Groups(this);
                        group.CommunityName = CommunityName;
                        group.ParentFormID = ParentFormID;
                        group.DetailFormID = DetailFormID;
                        group.FlowLevel = 2;
                        group.mediaCountString = mediaCountString;
                        group.mediaType = mediaType;                        
                        group.Show();
                        _parentForm.Close();
                    }
                    else if (mediaType == "Post a Blog")
                    {
                        txtBlogReply.Visible = true;
                        txtBlogReply.Focus();
                        txtBlogReply.BringToFront();
                        menuBack.Text = "Submit";
                        isBlogReply = true;
                    }
                    else
                    {
                        showCommunityData();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Hands the paths gathered by showMedia to the slide show in row order; the menu is
        /// enabled only after photos were loaded.
        /// </summary>
        private void menuSlideShow_Click(object sender, EventArgs e)
        {
            try
            {
                SlideShow slideShow = new SlideShow(SlideShowList, 0, 0, 0);
                slideShow.ShowDialog();                
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Return does the same as the Show menu; the form has KeyPreview set, so it sees the key
        /// before the list does. In the level-0 branch the new form's Load closes this one.
        /// </summary>
        private void Groups_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    // gets selected item
                    if (FlowLevel == 0)
                    {
                        ListViewItem sel = listShare.FocusedItem;
                        mediaType = sel.Tag.ToString();

                        Groups group = new Groups(this);
                        group.CommunityName = CommunityName;
                        group.ParentFormID = ParentFormID;
                        group.DetailFormID = DetailFormID;
                        group.FlowLevel = 1;
                        group.mediaCountString = mediaCountString;
                        group.mediaType = mediaType;

                        group.Show();
                    }
                    else if (FlowLevel == 1)
                    {
                        ListViewItem sel = listShare.FocusedItem;
                        mediaType = sel.Tag.ToString();
                        if (mediaType == "Record Video" || mediaType == "Record Audio" || mediaType == "Click Photo")
                        {
                            Groups group = new Groups(this);
                            group.CommunityName = CommunityName;
                            group.ParentFormID = ParentFormID;
                            group.DetailFormID = DetailFormID;
                            group.FlowLevel = 2;
                            group.mediaCountString = mediaCountString;
                            group.mediaType = mediaType;
                            group.Show();
                            _parentForm.Close();
                        }
                        else if (mediaType == "Post a Blog")
                        {
                            txtBlogReply.Visible = true;
                            txtBlogReply.Focus();
                            txtBlogReply.BringToFront();
                            menuBack.Text = "Submit";
                            isBlogReply = true;
                        }
                        else
                        {
                            showCommunityData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// The default button is No, so an accidental confirm keeps the application running. On Yes
        /// the file handler creates Stop.txt before the whole application exits.
        /// </summary>
        private void menuExit_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to exit NORVONIA!", "NORVONIA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                DalviVel.NorvoniaFilehandler objFH = new DalviVel.NorvoniaFilehandler();
                objFH.ManageFlagFile("Stop.txt", "Create");
                Application.Exit();
            }
        }

        /// <summary>
        /// Opens the same reply box as Post a Blog; the menu is enabled only after blog entries
        /// were loaded. Submitting happens through Back, which is now labelled Submit.
        /// </summary>
        private void menuBlogReply_Click(object sender, EventArgs e)
        {
            txtBlogReply.Visible = true;
            txtBlogReply.Focus();
            txtBlogReply.BringToFront();
            menuBack.Text = "Submit";
            isBlogReply = true;
        }

    }
}
