namespace MivoVex.UI {
    using System;
    using System.Windows.Forms;
    
    
    public partial class Home {

        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.MainMenu mainMenu1;
        
        private System.Windows.Forms.MenuItem menuSelect;
        
        private System.Windows.Forms.MenuItem menuMain;
        
        private System.Windows.Forms.MenuItem menuExit;

        public System.Windows.Forms.ImageList imageIconList;

        private System.Windows.Forms.ListView listViewHome;

        private MenuItem menuSubscribe;

        private MenuItem menuForceSync;

        private MenuItem menuHelp;

        private MenuItem menuOnline;

        private MenuItem menuOffline;

        private MenuItem menuChangeUser;

        private MenuItem menuRefresh;
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Home));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuSelect = new System.Windows.Forms.MenuItem();
            this.menuMain = new System.Windows.Forms.MenuItem();
            this.menuSubscribe = new System.Windows.Forms.MenuItem();
            this.menuForceSync = new System.Windows.Forms.MenuItem();
            this.menuChangeUser = new System.Windows.Forms.MenuItem();
            this.menuOnline = new System.Windows.Forms.MenuItem();
            this.menuOffline = new System.Windows.Forms.MenuItem();
            this.menuRefresh = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.imageIconList = new System.Windows.Forms.ImageList();
            this.listViewHome = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuSelect);
            this.mainMenu1.MenuItems.Add(this.menuMain);
            // 
            // menuSelect
            // 
            this.menuSelect.Text = "Select";
            this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // menuMain
            // 
            this.menuMain.MenuItems.Add(this.menuSubscribe);
            this.menuMain.MenuItems.Add(this.menuForceSync);
            this.menuMain.MenuItems.Add(this.menuChangeUser);
            this.menuMain.MenuItems.Add(this.menuOnline);
            this.menuMain.MenuItems.Add(this.menuOffline);
            this.menuMain.MenuItems.Add(this.menuRefresh);
            this.menuMain.MenuItems.Add(this.menuHelp);
            this.menuMain.MenuItems.Add(this.menuExit);
            this.menuMain.Text = "Menu";
            this.menuMain.Popup += new System.EventHandler(this.menuMain_Popup);
            // 
            // menuSubscribe
            // 
            this.menuSubscribe.Text = "Subscribe";
            this.menuSubscribe.Click += new System.EventHandler(this.menuSubscribe_Click);
            // 
            // menuForceSync
            // 
            this.menuForceSync.Text = "Reinstall data";
            this.menuForceSync.Click += new System.EventHandler(this.menuForceSync_Click);
            // 
            // menuChangeUser
            // 
            this.menuChangeUser.Text = "Change user";
            this.menuChangeUser.Click += new System.EventHandler(this.menuChangeUser_Click);
            // 
            // menuOnline
            // 
            this.menuOnline.Enabled = false;
            this.menuOnline.Text = "Work online";
            this.menuOnline.Click += new System.EventHandler(this.menuOnline_Click);
            // 
            // menuOffline
            // 
            this.menuOffline.Enabled = false;
            this.menuOffline.Text = "Work offline";
            this.menuOffline.Click += new System.EventHandler(this.menuOffline_Click);
            // 
            // menuRefresh
            // 
            this.menuRefresh.Text = "Refresh";
            this.menuRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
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
            // imageIconList
            // 
            this.imageIconList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageIconList.Images.Clear();
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource10"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource11"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource12"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource13"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource14"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource15"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource16"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource17"))));
            this.imageIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource18"))));
            // 
            // listViewHome
            // 
            this.listViewHome.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewHome.BackColor = System.Drawing.SystemColors.HighlightText;
            this.listViewHome.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.listViewHome.FullRowSelect = true;
            listViewItem1.ImageIndex = 1;
            listViewItem1.Tag = "NORVONIA peeps";
            listViewItem1.Text = "Peeps";
            listViewItem2.ImageIndex = 3;
            listViewItem2.Tag = "Record video and share";
            listViewItem2.Text = "Record video";
            listViewItem3.ImageIndex = 4;
            listViewItem3.Tag = "Click photos and share";
            listViewItem3.Text = "Click photo";
            listViewItem4.ImageIndex = 5;
            listViewItem4.Tag = "Record music and share";
            listViewItem4.Text = "Record audio";
            listViewItem5.ImageIndex = 6;
            listViewItem5.Tag = "Share existing files";
            listViewItem5.Text = "Media upload";
            listViewItem6.ImageIndex = 7;
            listViewItem6.Tag = "";
            listViewItem6.Text = "Contacts";
            listViewItem7.ImageIndex = 8;
            listViewItem7.Tag = "";
            listViewItem7.Text = "vMail";
            this.listViewHome.Items.Add(listViewItem1);
            this.listViewHome.Items.Add(listViewItem2);
            this.listViewHome.Items.Add(listViewItem3);
            this.listViewHome.Items.Add(listViewItem4);
            this.listViewHome.Items.Add(listViewItem5);
            this.listViewHome.Items.Add(listViewItem6);
            this.listViewHome.Items.Add(listViewItem7);
            this.listViewHome.LargeImageList = this.imageIconList;
            this.listViewHome.Location = new System.Drawing.Point(0, 0);
            this.listViewHome.Name = "listViewHome";
            this.listViewHome.Size = new System.Drawing.Size(176, 180);
            this.listViewHome.TabIndex = 0;
            this.listViewHome.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewHome_KeyUp);
            // 
            // Home
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.listViewHome);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Home";
            this.Text = "NORVONIA";
            this.Load += new System.EventHandler(this.Home_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Home_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
