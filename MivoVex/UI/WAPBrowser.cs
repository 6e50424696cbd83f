/*
 * A full-screen WebBrowser with a single Back menu item that closes the form. The caller must set
 * UrlString before the form is shown, because the Load handler navigates only once; changing
 * UrlString later has no effect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MivoVex.UI
{
    /// <summary>
    /// Shows the page at UrlString in the framework's browser; Back closes it.
    /// </summary>
    public class WAPBrowser : Form
    {
        public string UrlString = "";
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuBack;
        private WebBrowser webBrowser;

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
            this.menuBack = new System.Windows.Forms.MenuItem();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuBack);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Back";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(176, 180);
            // 
            // WAPBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.webBrowser);
            this.Menu = this.mainMenu1;
            this.Name = "WAPBrowser";
            this.Text = "NORVONIA";
            this.Load += new System.EventHandler(this.WAPBrowser_Load);
            this.ResumeLayout(false);
        }
        #endregion

        public WAPBrowser()
        {
            InitializeComponent();
        }

        private void WAPBrowser_Load(object sender, EventArgs e)
        {
            try
            {
                // Any exception from Navigate is caught and dropped, so the form still opens and
                // Back still closes it.
                webBrowser.Navigate(UrlString);
            }
            catch (Exception ex) { }
        }

        private void menuBack_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
