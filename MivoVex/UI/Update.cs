/*
 * A dialog that shows the installed version and the current version and asks whether to upgrade.
 * The constructor stores the three strings before the controls exist, and the Load handler appends
 * them to the labels and picks the message. When the status is "Critical", Skip is disabled. OK
 * launches the installer through NorvoniaFilehandler.ProcessStart and returns DialogResult.OK, and
 * Skip returns DialogResult.No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoVex.UI
{
    /// <summary>
    /// Summary description for update.
    /// </summary>
    public class Update : Form
    {
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private Label lblOwnVersion;
        private Label lblCurrentVersion;
        private Label lblMessage;
        private MenuItem menuOk;
        private MenuItem menuSkip;
        private Label lblProcess;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuOk = new System.Windows.Forms.MenuItem();
            this.menuSkip = new System.Windows.Forms.MenuItem();
            this.lblProcess = new System.Windows.Forms.Label();
            this.lblOwnVersion = new System.Windows.Forms.Label();
            this.lblCurrentVersion = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuOk);
            this.mainMenu1.MenuItems.Add(this.menuSkip);
            // 
            // menuOk
            // 
            this.menuOk.Text = "Ok";
            this.menuOk.Click += new System.EventHandler(this.menuOk_Click);
            // 
            // menuSkip
            // 
            this.menuSkip.Text = "Skip";
            this.menuSkip.Click += new System.EventHandler(this.menuSkip_Click);
            // 
            // lblProcess
            // 
            this.lblProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProcess.Location = new System.Drawing.Point(0, 0);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(176, 34);
            this.lblProcess.Text = "Checking if a new version of Norvonia is available...";
            // 
            // lblOwnVersion
            // 
            this.lblOwnVersion.Location = new System.Drawing.Point(0, 38);
            this.lblOwnVersion.Name = "lblOwnVersion";
            this.lblOwnVersion.Size = new System.Drawing.Size(176, 22);
            this.lblOwnVersion.Text = "Your version is : ";
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.Location = new System.Drawing.Point(0, 64);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new System.Drawing.Size(176, 22);
            this.lblCurrentVersion.Text = "Current version is : ";
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(0, 90);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(176, 90);
            // 
            // Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblCurrentVersion);
            this.Controls.Add(this.lblOwnVersion);
            this.Controls.Add(this.lblProcess);
            this.Menu = this.mainMenu1;
            this.Name = "Update";
            this.Text = "Check for updates";
            this.Load += new System.EventHandler(this.Update_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// These three strings are read only in Update_Load, so they must be set before the form is
        /// shown.
        /// </summary>
        private string ownVersion = "";
        private string currentVersion = "";
        private string updateStatus = "";

        /// <summary>
        /// Constructor for showing update versioning form
        /// </summary>
        /// <param name="_OwnVersion"></param>
        /// <param name="_CurrentVersion"></param>
        /// <param name="_UpdateStatus"></param>
        public Update(string _OwnVersion, string _CurrentVersion, string _UpdateStatus)
        {
            ownVersion = _OwnVersion;
            currentVersion = _CurrentVersion;
            updateStatus = _UpdateStatus;
            InitializeComponent();
        }

        /// <summary>
        /// To show versions and update message respectively
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update_Load(object sender, EventArgs e)
        {
            //show current versions in this form
            lblCurrentVersion.Text = lblCurrentVersion.Text + currentVersion;
            // The labels keep their designer prefix, and the stored version strings are appended
            // to it.
            lblOwnVersion.Text = lblOwnVersion.Text + ownVersion;
            // This is an exact, case-sensitive match. Any other status, including an empty one,
            // makes the update optional.
            if (updateStatus == "Critical")
            {
                lblMessage.Text = "A new version of Norvonia is available and this update is critical. Click OK to upgrade.";
                // With Skip disabled, OK is the only menu path out of the form.
                menuSkip.Enabled = false;
            }
            else
            {
                lblMessage.Text = "A new version of Norvonia is available. Click OK to upgrade or Skip if you planned to do later.";
                menuSkip.Enabled = true;
            }
        }
       
        /// <summary>
        /// On Ok download and install current version
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuOk_Click(object sender, EventArgs e)
        {
            DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
            // The cell number from GetCellNumber and a phone type are added to the installer
            // address as query parameters.
            objNorvoniaFilehandler.ProcessStart("http://www.portal.example/app30/installer.aspx?cellnumber=" + objNorvoniaFilehandler.GetCellNumber() + "&PhoneType=CAB");
            // On a modal form, setting DialogResult also closes it, and the caller receives OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// On Skip close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuSkip_Click(object sender, EventArgs e)
        {
            Close();
            // The caller of ShowDialog receives No, which separates a skip from an accepted
            // upgrade.
            this.DialogResult = DialogResult.No;
        }
    }
}
