namespace MivoVex.UI
{
    partial class Groups
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.menuMain = new System.Windows.Forms.MenuItem();
            this.menuShow = new System.Windows.Forms.MenuItem();
            this.menuSlideShow = new System.Windows.Forms.MenuItem();
            this.menuBlogReply = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuExit = new System.Windows.Forms.MenuItem();
            this.listShare = new System.Windows.Forms.ListView();
            this.lblBlogDisplay = new System.Windows.Forms.Label();
            this.txtBlogReply = new System.Windows.Forms.TextBox();
            this.imageList = new System.Windows.Forms.ImageList();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuBack);
            this.mainMenu1.MenuItems.Add(this.menuMain);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Back";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuMain
            // 
            this.menuMain.MenuItems.Add(this.menuShow);
            this.menuMain.MenuItems.Add(this.menuSlideShow);
            this.menuMain.MenuItems.Add(this.menuBlogReply);
            this.menuMain.MenuItems.Add(this.menuItem4);
            this.menuMain.MenuItems.Add(this.menuExit);
            this.menuMain.Text = "Menu";
            // 
            // menuShow
            // 
            this.menuShow.Text = "Show";
            this.menuShow.Click += new System.EventHandler(this.menuShow_Click);
            // 
            // menuSlideShow
            // 
            this.menuSlideShow.Enabled = false;
            this.menuSlideShow.Text = "Start slide show";
            this.menuSlideShow.Click += new System.EventHandler(this.menuSlideShow_Click);
            // 
            // menuBlogReply
            // 
            this.menuBlogReply.Enabled = false;
            this.menuBlogReply.Text = "Blog reply";
            this.menuBlogReply.Click += new System.EventHandler(this.menuBlogReply_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Help";
            // 
            // menuExit
            // 
            this.menuExit.Text = "Exit";
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // listShare
            // 
            this.listShare.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listShare.FullRowSelect = true;
            this.listShare.Location = new System.Drawing.Point(0, 0);
            this.listShare.Name = "listShare";
            this.listShare.Size = new System.Drawing.Size(176, 180);
            this.listShare.TabIndex = 2;
            this.listShare.View = System.Windows.Forms.View.List;
            // 
            // lblBlogDisplay
            // 
            this.lblBlogDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBlogDisplay.Location = new System.Drawing.Point(0, 0);
            this.lblBlogDisplay.Name = "lblBlogDisplay";
            this.lblBlogDisplay.Size = new System.Drawing.Size(176, 180);
            this.lblBlogDisplay.Visible = false;
            // 
            // txtBlogReply
            // 
            this.txtBlogReply.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBlogReply.Location = new System.Drawing.Point(0, 0);
            this.txtBlogReply.Multiline = true;
            this.txtBlogReply.Name = "txtBlogReply";
            this.txtBlogReply.Size = new System.Drawing.Size(176, 180);
            this.txtBlogReply.TabIndex = 4;
            this.txtBlogReply.Visible = false;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            // 
            // Groups
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.listShare);
            this.Controls.Add(this.lblBlogDisplay);
            this.Controls.Add(this.txtBlogReply);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = "Groups";
            this.Text = "NORVONIA";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Groups_KeyDown);
            this.Load += new System.EventHandler(this.Groups_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuBack;
        private System.Windows.Forms.MenuItem menuMain;
        private System.Windows.Forms.MenuItem menuShow;
        private System.Windows.Forms.MenuItem menuSlideShow;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuExit;
        private System.Windows.Forms.ListView listShare;
        private System.Windows.Forms.MenuItem menuBlogReply;
        private System.Windows.Forms.Label lblBlogDisplay;
        private System.Windows.Forms.TextBox txtBlogReply;
        private System.Windows.Forms.ImageList imageList;
    }
}
