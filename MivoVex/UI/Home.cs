/*
 * Builds the NORVONIA home screen and handles its menus. The list always starts with seven
 * designer items, and showServiceIcons appends one item per service row returned by getControlData
 * for TemplateFile.xml. Each item's Tag is either a caption string (items 0–4) or that row's
 * Hashtable (items 5, 6 and appended items). Select, Return or activation goes through initiate:
 * items 0–4 open Selection and the rest open CommunitiesChannelsServicesDetails. Other menu items
 * start or stop the engine, write flag files, or wipe user data, and most then exit the
 * application.
 */
using System;
using System.Windows.Forms;
using WeltaRen;
using System.IO;

namespace MivoVex.UI
{
    public partial class Home : Form
    {
        Splash splashForm;
        bool isSplash = true;
        /// <summary>
        /// With a splash, the form stays disabled and the splash stays open until Home_Load enables
        /// the form and closes the splash. Without a splash, splashForm stays null, which is why
        /// Home_Load checks isSplash before closing it.
        /// </summary>
        public Home(bool isSplash)
        {
            this.isSplash = isSplash;
            if (isSplash)
            {
                this.splashForm = new Splash();
                this.splashForm.Owner = this;
                this.splashForm.Show();
                // Lets the splash paint before the slower Initialize call and InitializeComponent
                // run on this thread.
                Application.DoEvents();
                this.Enabled = false;
                MivoVex.Class.NorvoniaHandleUI objNorvoniaHandleUI = new MivoVex.Class.NorvoniaHandleUI();
                objNorvoniaHandleUI.Initialize(splashForm);
            }
            InitializeComponent();     
        }
        //Handling Function
        /// <summary>
        /// Opens the page for the focused item
        /// </summary>
        private void initiate()
        {
            // based on index, initiated 
            ListViewItem lsvItem = listViewHome.FocusedItem;
            // If no item has focus, FocusedItem is null and this throws; every caller catches the
            // exception and does nothing.
            switch (lsvItem.Index)
            {
                case 0://Peeps 
                case 1: //Video
                case 2: //Photo
                case 3:// Music
                case 4://Existing
                    // Items 0–4 share one Selection form, and the list index tells it which kind
                    // of sharing to show.
                    Selection frmSelection = new Selection(lsvItem.Index); frmSelection.ShowDialog();
                    break;
                case 5://Contact list
                    showDetailPage("490058", "400000", "Contactlist");
                    break;
                case 6: //vMail
                    showDetailPage("490125", "400000", "VMail");
                    break;

            }
            // Appended service items have no case in the switch. For example, index 7 opens the
            // page with its row's Id as the control ID and "400000" as the parent form ID.
            if (lsvItem.Index > 6)
            {
                System.Collections.Hashtable objCommChanSerTable = (System.Collections.Hashtable)lsvItem.Tag;
                showDetailPage(objCommChanSerTable["Id"].ToString(), "400000", lsvItem.Text);
            }
        }

        //Page navigation from Home page 
                private void showDetailPage(string ControlID, string FormID, string CommunityServiceOrChannelName)
                {

                    try
                    {
                        CommunitiesChannelsServicesDetails objCommunitiesChannelsServicesDetails = new CommunitiesChannelsServicesDetails(this);
                        // The control ID is used as both the current and own form ID. A
                        // non-numeric ID throws here and the page does not open.
                        objCommunitiesChannelsServicesDetails.currentFormID = Convert.ToInt32(ControlID);
                        objCommunitiesChannelsServicesDetails.formID = Convert.ToInt32(ControlID);
                        objCommunitiesChannelsServicesDetails.parentFormID = Convert.ToInt32(FormID);
                        objCommunitiesChannelsServicesDetails.CommunityServiceOrChannelName = CommunityServiceOrChannelName;
                        objCommunitiesChannelsServicesDetails.ShowDialog();
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure while building or showing the page ends here, including a
                        // bad ID, so the user sees only this generic message.
                        MessageBox.Show("Your request not processed. Try again after some time", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    }
                }


                private void showServiceIcons()
                {
                    int iInc = 0; int iCount = 0;
                    //Deleting all previous items, if it is existed
                    if (this.listViewHome.Items.Count > 7)
                    {
                        iCount = this.listViewHome.Items.Count - 7;
                        for (iInc = 0; iInc < iCount; iInc++)
                        {
                            this.listViewHome.Items.RemoveAt(7);
                        }
                    }

                    //initiating all variables, to fetch dynamic screen
                    System.Collections.ArrayList objCommChanSerArray;
                    System.Collections.Hashtable objCommChanSerTable;
                    DalviVel.NorvoniaHandleDynamicPages objNorvoniaHandleDynamicPages = new DalviVel.NorvoniaHandleDynamicPages();
                    // Each entry in the returned list is cast to a Hashtable. The code reads its
                    // TitleHandler key here, and later its Id and Tip keys.
                    objCommChanSerArray = objNorvoniaHandleDynamicPages.getControlData("TemplateFile.xml", "100000", "400000", "");

                    //Adding items to list
                    int CommChanSerCount = objCommChanSerArray.Count;
                    if (CommChanSerCount != 0)
                    {
                        for (int i = 0; i < CommChanSerCount; i++)
                        {
                            objCommChanSerTable = (System.Collections.Hashtable)objCommChanSerArray[i];
                            // Contacts and vMail do not add items; they replace the "" Tag of
                            // items 5 and 6 so initiate and the caption can use them.
                            // Images 10, 17 and 18 must exist in imageIconList.
                            string DataName = objCommChanSerTable["TitleHandler"].ToString();
                            // The StartsWith tests run first, so a name that begins with
                            // ContactList or VMail never becomes a FaceBook or YouTube item.
                            if (DataName.StartsWith("ContactList"))
                            {
                                this.listViewHome.Items[5].Tag = objCommChanSerTable;
                            }
                            else if (DataName.StartsWith("VMail"))
                            {
                                this.listViewHome.Items[6].Tag = objCommChanSerTable;
                            }
                            else if (DataName.IndexOf("FaceBook") >= 0)
                            { AddToList(objCommChanSerTable, DataName, 17); }
                            else if (DataName.IndexOf("YouTube") >= 0)
                            { AddToList(objCommChanSerTable, DataName, 18); }
                            else
                            { AddToList(objCommChanSerTable, DataName, 10); }
                        }
                    }
                }

                private void AddToList(System.Collections.Hashtable objCommChanSerTable, string DataName, int imageIndex)
                {
                    // The caption is the text before the first "---". For example, "Alpha---1"
                    // shows "Alpha". A name without "---" gives IndexOf -1, and Substring then
                    // throws.
                    ListViewItem lvwItem = new ListViewItem(DataName.Substring(0, DataName.IndexOf("---")));
                    lvwItem.ImageIndex = imageIndex; lvwItem.Tag = objCommChanSerTable;
                    this.listViewHome.Items.Add(lvwItem);
                }

        //Page events
        private void Home_Load(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Reverses the disabling done in the constructor when a splash was shown.
                this.Enabled = true;
                this.Visible = true;
                if (isSplash)
                {
                    this.splashForm.Close();
                }
                DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
                // The auto-post schema is only sent when the file did not exist yet, so it runs
                // once a day.
                if (!objNorvoniaFilehandler.CheckAutoPostFile())
                {
                    objNorvoniaFilehandler.CreateAutoPostFile();
                    DalviVel.NorvoniaHandleShare objNorvoniaHandleShare = new DalviVel.NorvoniaHandleShare();
                    objNorvoniaHandleShare.DoAutoPostServiceSchema();
                }
                this.listViewHome.Width = this.Width; this.listViewHome.Height = this.Height;
                listViewHome.Items[0].Focused = true;
                // Item 0's Tag is a plain string, so the window caption starts as that tip.
                this.Text = listViewHome.Items[0].Tag.ToString();
                // Runs before the blocked and version checks, so the service items are listed even
                // if those checks later exit or throw.
                showServiceIcons();
                Cursor.Current = Cursors.Default;
                // Result code "4" means a blocked login. The box has only an OK button, so closing
                // it stops the engine, but the form itself stays open.
                if (objNorvoniaFilehandler.GetResultCode() == "4")
                {
                    if (DialogResult.OK == MessageBox.Show("Your login got blocked from using Norvonia!. Contact Norvonia support team.", "Norvonia alert", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1))
                    {
                        objNorvoniaFilehandler.KillVShareEngine();
                    }
                }
                else
                {
                    //Check version
                    string NorvoniaFileVersion = objNorvoniaFilehandler.GetVersion();
                    string NorvoniaAppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    string VerUpdStatus = objNorvoniaFilehandler.GetVersionUpdateStatus();
                    if (new Version(NorvoniaAppVersion) < new Version(NorvoniaFileVersion))
                    {
                        Update frmUpdate = new Update(NorvoniaAppVersion, NorvoniaFileVersion, VerUpdStatus);
                        if (DialogResult.OK == frmUpdate.ShowDialog())
                        {
                            Application.Exit();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The message is only kept in a local. Load failures are silent apart from
                // restoring the cursor.
                string text = ex.Message;
                Cursor.Current = Cursors.Default;
            }
        }
        private void menuExit_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Button2 makes No the default, so pressing Enter on the question does not quit.
                if (DialogResult.Yes == MessageBox.Show("Are you sure you want to exit NORVONIA!", "NORVONIA", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
                    objNorvoniaFilehandler.ManageFlagFile("Stop.txt", "Create");
                    Application.Exit();
                }
            }
            catch (System.Exception ex) { }
        }
        private void menuSubscribe_Click(object sender, System.EventArgs e)
        {
            try
            {
                MivoVex.Class.NorvoniaHandleUI objNorvoniaHandleUI = new MivoVex.Class.NorvoniaHandleUI();
                objNorvoniaHandleUI.openSubscribeWap();
            }
            catch (System.Exception ex) { }
        }
        private void menuForceSync_Click(object sender, System.EventArgs e)
        {
            try
            {
                DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
                // Writes the ReDownload.txt flag and then exits at once, leaving the work to
                // whatever reads that flag.
                objNorvoniaFilehandler.ManageFlagFile("ReDownload.txt", "Create");
                MessageBox.Show("Force Sync initiated. Please open Drasario mobile application after 10 min", "Drasario Message", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                Application.Exit();
            }
            catch (System.Exception ex) { }
        }

        private void Home_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set, so the form sees Return even while the list has focus.
                if (e.KeyCode == Keys.Return)
                    initiate();
            }
            catch (System.Exception ex) { }
        }
        private void menuSelect_Click(object sender, System.EventArgs e)
        {
            try { initiate(); }
            catch (System.Exception ex) { }
        }
        private void listViewHome_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                System.Collections.Hashtable objCommChanSerTable;
                foreach (ListViewItem lsvItem in this.listViewHome.Items)
                {
                    if (lsvItem.Focused)
                    {
                        // This is the same as Index >= 5. Those items hold a row Hashtable whose
                        // Tip becomes the caption. While items 5 and 6 still hold the designer's
                        // "" Tag, the cast throws and the caption is left unchanged.
                        if (lsvItem.Index == 5 || lsvItem.Index == 6 || lsvItem.Index > 6)
                        {
                            objCommChanSerTable = new System.Collections.Hashtable();
                            objCommChanSerTable = (System.Collections.Hashtable)lsvItem.Tag;
                            this.Text = objCommChanSerTable["Tip"].ToString();
                            break;
                        }
                        else
                        { this.Text = lsvItem.Tag.ToString(); break; }
                    }
                }
            }
            catch (System.Exception ex) { }
        }

        private void menuOnline_Click(object sender, System.EventArgs e)
        {
            try { DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler(); objNorvoniaFilehandler.StartVShareEngine(); }
            catch (System.Exception ex) { }
        }
        private void menuOffline_Click(object sender, System.EventArgs e)
        {
            try { DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler(); objNorvoniaFilehandler.KillVShareEngine(); }
            catch (System.Exception ex) { }
        }
        private void menuChangeUser_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (DialogResult.OK == MessageBox.Show("Are you sure to change the user? All data associated with the existing user will get deleted.", "Norvonia Alert", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
                    // The engine is stopped before its storage folder is deleted recursively. If
                    // any step throws, the later steps are skipped and the generic message is
                    // shown.
                    objNorvoniaFilehandler.KillVShareEngine();
                    System.IO.Directory.Delete(objNorvoniaFilehandler.storageFolderName, true);
                    string exePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    // SettingFile.xml is looked for in the executable's own folder, not in the
                    // storage folder.
                    exePath = Path.GetDirectoryName(exePath) + Path.DirectorySeparatorChar + "SettingFile.xml";
                    if (System.IO.File.Exists(exePath))
                    {
                        System.IO.File.Delete(exePath);
                    }
                    // The engine is restarted after the wipe, then the application exits.
                    objNorvoniaFilehandler.StartVShareEngine();
                    Application.Exit();
                }
            }
            catch (System.Exception ex) { MessageBox.Show("Your request not processed. Try again after some time", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1); }
        }
        private void menuMain_Popup(object sender, System.EventArgs e)
        {
        }
        private void listViewHome_ItemActivate(object sender, System.EventArgs e)
        {
            try { initiate(); }
            catch (System.Exception ex) { }
        }

        private void menuRefresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Rebuilding the list drops the old focus, so item 0 and its caption are restored
                // the same way Home_Load sets them.
                showServiceIcons();
                listViewHome.Items[0].Focused = true;
                this.Text = listViewHome.Items[0].Tag.ToString();
            }
            catch (System.Exception ex) { MessageBox.Show("Your request not processed. Try again after some time", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1); }
        }
    }
}
