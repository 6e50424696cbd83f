/*
 * Shows a full-screen picture, then scans the pictures folder once for media, ten seconds after
 * loading, and asks whether to share what it found. The scan result is an ArrayList of three
 * Hashtables (pictures, videos, music) kept in objArrayList, and the soft-key menu built in
 * timer1_Tick acts on it. "Yes, share all" keeps the whole scan. "Yes, not all" switches the form
 * to a checkbox list and renames the keys to Done and Skip; Done then replaces objArrayList with
 * only the checked files. The menu texts act as the form's mode flag, and the outcome is reported
 * as DialogResult Yes or No, with objArrayList public to hold the files to share.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DalviVel;

namespace CybeNia
{
    /// <summary>
    /// Scans the device for media files and asks which of them to share.
    /// </summary>
    public class Scan : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fires 10,000 ms after Scan_Load enables it, which keeps the splash picture on screen
        /// before the scan starts.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Starts empty and is filled in timer1_Tick only when media is found. showFileSelection
        /// later renames its two top items, and the click handlers compare those texts to tell
        /// which mode the form is in.
        /// </summary>
        private System.Windows.Forms.MainMenu objMainMenu = new System.Windows.Forms.MainMenu();
        /// <summary>
        /// After a scan it holds three Hashtables in the order pictures, videos, music. Each maps
        /// the text shown in the list to a value that is kept as that row's Tag. Done rebuilds it
        /// to hold checked files only.
        /// </summary>
        public System.Collections.ArrayList objArrayList = new System.Collections.ArrayList();
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public Scan()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void Scan_Load(object sender, System.EventArgs e)
        {
            // Only starts the timer; the scan itself waits for the first Tick so the form is shown
            // before any work is done.
            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Disabling the timer first stops a later Tick from scanning again and adding the menu
            // items a second time.
            timer1.Enabled = false; // scan only once

            Hashtable mediaTable;
            NorvoniaFilehandler objNorvoniaFilehandler = new NorvoniaFilehandler();
            // The counts below read indexes 0, 1 and 2, so a non-empty result is taken to hold all
            // three tables in that order.
            objArrayList = objNorvoniaFilehandler.ScanMediaFiles("\\My Documents\\My Pictures\\");

            int arraysize = objArrayList.Count;
            int picturesize = 0;
            int videosize = 0;
            int musicsize = 0;
            // An empty list leaves all three counts at zero and falls through to the branch that
            // closes with No.
            if(arraysize > 0)
            {
                mediaTable = (Hashtable)objArrayList[0];
                picturesize = mediaTable.Count;

                mediaTable = (Hashtable)objArrayList[1];
                videosize = mediaTable.Count;

                mediaTable = (Hashtable)objArrayList[2];
                musicsize = mediaTable.Count;

            }

            // One non-zero count is enough to offer sharing; for example, 3 pictures, 0 videos and
            // 0 music still builds the menu.
            if (picturesize != 0 || videosize != 0 || musicsize != 0)
            {
                MenuItem objMenuItem1 = new MenuItem();
                objMenuItem1.Text = "Yes, share all";
                objMenuItem1.Click += new System.EventHandler(this.objMenuItem1_Click);

                // second menu lets the user pick files or decline
                MenuItem objMenuItem3 = new MenuItem();
                // objYesNotAll_Click checks for this exact text to know that the file list has not
                // been shown yet.
                objMenuItem3.Text = "Menu";
                MenuItem objYesNotAll = new MenuItem();
                objYesNotAll.Text = "Yes, not all";
                objYesNotAll.Click += new System.EventHandler(this.objYesNotAll_Click);
                MenuItem objMenuItem2 = new MenuItem();
                objMenuItem2.Text = "No";
                objMenuItem2.Click += new System.EventHandler(this.objMenuItem2_Click);
                objMenuItem3.MenuItems.Add(objYesNotAll);
                objMenuItem3.MenuItems.Add(objMenuItem2);

                // The share item sits at index 0 and the submenu at index 1; showFileSelection and
                // the click handlers reach them by these indexes.
                objMainMenu.MenuItems.Add(objMenuItem1);
                objMainMenu.MenuItems.Add(objMenuItem3);

                // show the scan result text
                pictureBox1.Visible = false;

                // Leaves the maximized state set in InitializeComponent once the splash picture is
                // hidden and the question is shown.
                this.WindowState = FormWindowState.Normal;
                this.Menu = objMainMenu;
                this.label1.Text = "NORVONIA found: " + picturesize + " fotos, " + videosize + " videos, " + musicsize + " music files on your phone. Make pictures and videos available for sharing on the Norvonia web?";
            }
            else
            {
                // With no media found, the form closes straight away with No and no menu is ever
                // built.
                this.Close();
                this.DialogResult = System.Windows.Forms.DialogResult.No;
            }
        }

        #region NORVONIA CODE
        // file selection view
        private System.Windows.Forms.ListView fileView;
        /// <summary>
        /// Slots 0 and 1 hold the video and music icons loaded in InitializeComponent;
        /// showFileSelection appends one scaled thumbnail for each picture after them.
        /// </summary>
        private System.Windows.Forms.ImageList ScanIconList;

        /// <summary>
        /// One item serves two modes. Before showFileSelection, its parent reads "Menu" and it
        /// opens the list; afterwards the parent reads "Skip" and it closes the form with No.
        /// </summary>
        private void objYesNotAll_Click(object sender, System.EventArgs e)
        {
            if (this.Menu.MenuItems[1].Text.Equals("Menu"))//For YesNotAll
            {
                // Shows a wait cursor because every picture is scaled into a thumbnail before
                // showFileSelection returns.
                Cursor.Current = Cursors.WaitCursor;
                showFileSelection();
                Cursor.Current = Cursors.Default;
            }
            else // Skip selected
            {
                this.Close();
                this.DialogResult = System.Windows.Forms.DialogResult.No; //Sets Share flag to false
            }
        }

        /// <summary>
        /// Turns every entry of every table into one checkable row, with the key as its text and
        /// the value's string as its Tag, and gives each row an icon.
        /// </summary>
        private void showFileSelection()
        {
            label1.Text = "Select files to share";
            label1.Height = 25;
            fileView.Visible = true;
            // Renaming the items to Done and Skip changes what objMenuItem1_Click and
            // objYesNotAll_Click do, because both test these texts.
            this.objMainMenu.MenuItems[0].Text = "Done";
            this.objMainMenu.MenuItems[1].Text = "Skip";
            this.Menu = objMainMenu;

            NorvoniaFilehandler norvoniaFilehandler = new NorvoniaFilehandler();
            int numberOfTypes = objArrayList.Count;
            Hashtable mdata;
            // Counts rows added across all three tables, so it is always the index of the row just
            // added to fileView.
            int arraySize = 0;

            fileView.SmallImageList = ScanIconList;

            for (int i = 0; i < numberOfTypes; i++)
            {
                mdata = (Hashtable)objArrayList[i];

                foreach (DictionaryEntry fileEntry in mdata)
                {
                    ListViewItem objViewItem = new ListViewItem(fileEntry.Key.ToString());
                    objViewItem.Tag = fileEntry.Value.ToString();
                    fileView.Items.Add(objViewItem);

                    switch (i)
                    {
                        case 0: // images
                            ScanIconList.Images.Add(norvoniaFilehandler.ScaleImage(fileEntry.Value.ToString()));
                            // Pictures are processed first, so the n-th picture's thumbnail lands
                            // at ScanIconList index n + 2, after the two fixed icons. For example,
                            // the first picture has arraySize 0 and gets image 2, and the third
                            // gets image 4. Handling another table before pictures would break
                            // this match.
                            fileView.Items[arraySize].ImageIndex = arraySize + 2;
                            break;
                        case 1: // videos
                            // Videos and music reuse the fixed icons at slots 0 and 1 instead of
                            // adding images.
                            fileView.Items[arraySize].ImageIndex = 0;
                            break;
                        case 2: // music
                            fileView.Items[arraySize].ImageIndex = 1;
                            break;
                    }
                    arraySize++;
                }
            }

            fileView.Update();

        }

        /// <summary>
        /// Rebuilds objArrayList from checked rows only. It sorts them back into pictures, videos
        /// and music by the last four characters of each row's text, upper-cased.
        /// </summary>
        private void selectFiles()
        {
            Hashtable image_file = new Hashtable();
            Hashtable video_file = new Hashtable();
            Hashtable music_file = new Hashtable();

            objArrayList.Clear();
            foreach (ListViewItem objSelectedItem in fileView.Items)
            {
                if (objSelectedItem.Checked)
                {
                    // For example, "Beach.jpg" gives ".JPG" and goes to pictures, while a name
                    // ending in ".jpeg" gives "JPEG", matches no case and is left out.
                    switch (objSelectedItem.Text.Substring(objSelectedItem.Text.Length - 4).ToUpper())
                    {
                        case ".JPG":
                        case ".PNG":
                        case ".GIF":
                        case ".BMP":
                            image_file.Add(objSelectedItem.Text, objSelectedItem.Tag.ToString());
                            break;
                        case ".3GP":
                        case ".WMV":
                        case ".3G2":
                        case ".MP4":
                            video_file.Add(objSelectedItem.Text, objSelectedItem.Tag.ToString());
                            break;
                        case ".MP3":
                        case ".MID":
                        case ".AMR":
                        case ".WAV":
                        case ".WMA":
                            music_file.Add(objSelectedItem.Text, objSelectedItem.Tag.ToString());
                            break;
                    }
                }
            }

            // Tables are added in the same order as the scan, so indexes 0, 1 and 2 still mean
            // pictures, videos and music even when a table is empty.
            objArrayList.Add(image_file);
            objArrayList.Add(video_file);
            objArrayList.Add(music_file);
        }
        #endregion

        private void objMenuItem1_Click(object sender, System.EventArgs e)
        {
            // The list is narrowed to checked rows only in selection mode; otherwise "Yes, share
            // all" keeps the whole scan result.
            if (this.Menu.MenuItems[0].Text.Equals("Done"))
                selectFiles();

            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.Yes; //Sets Share flag to true

        }

        /// <summary>
        /// The "No" item stays in the submenu in both modes and always closes the form with No.
        /// </summary>
        private void objMenuItem2_Click(object sender, System.EventArgs e)
        {
            this.Close();
            this.DialogResult = System.Windows.Forms.DialogResult.No; //Sets Share flag to false
        }

        /// <summary>
        /// Clean up any resources being used.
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
		
        #region Windows Form Designer generated code
        /// <summary>
        /// The timer is set to 10,000 ms, so the first Tick comes ten seconds after Load. fileView
        /// starts hidden with checkboxes, and ScanIconList receives the two resource icons at slots
        /// 0 and 1 that showFileSelection uses for videos and music.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Scan));
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.fileView = new System.Windows.Forms.ListView();
            this.ScanIconList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(176, 220);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(176, 68);
            #region NORVONIA CODE
            // 
            // fileView
            // 
            this.fileView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileView.CheckBoxes = true;
            this.fileView.FullRowSelect = true;
            this.fileView.Location = new System.Drawing.Point(0, 26);
            this.fileView.Name = "fileView";
            this.fileView.Size = new System.Drawing.Size(176, 194);
            this.fileView.TabIndex = 2;
            this.fileView.View = System.Windows.Forms.View.List;
            this.fileView.Visible = false;
            // 
            // ScanIconList
            // 
            this.ScanIconList.ImageSize = new System.Drawing.Size(32, 32);
            this.ScanIconList.Images.Clear();
            this.ScanIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.ScanIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            #endregion
            // 
            // Scan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 220);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.fileView);
            this.Controls.Add(this.label1);
            this.Name = "Scan";
            this.Text = "NORVONIA Setup";
            this.WindowState = FormWindowState.Maximized;//For full screen view

            this.Load += new System.EventHandler(this.Scan_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
