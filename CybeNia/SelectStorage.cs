/*
 * Shows one combo box, filled with either two storage places or two customer types depending on
 * the string given to the constructor. On Done, it stores the combo's text in the public
 * userSelection and closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CybeNia
{
	/// <summary>
	/// Lets the user pick a storage location or a customer type.
	/// </summary>
	public class SelectStorage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Only the exact value "Storage" selects the storage list; any other value, including "",
		/// gives the customer-type list.
		/// </summary>
		private string type = ""; 
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox ucLocation;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Stays "" unless Done is pressed, so closing the form any other way leaves it empty.
		/// </summary>
		public string userSelection = "";	
		public SelectStorage(string _type)
		{
			//
			// Required for Windows Form Designer support
			//
			type = _type;
			InitializeComponent();
		}

		/// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so the null check is what keeps
            // Dispose from failing.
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
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.ucLocation = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Done";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 22);
            this.label1.Text = "Select storage location";
            // 
            // ucLocation
            // 
            this.ucLocation.Location = new System.Drawing.Point(3, 28);
            this.ucLocation.Name = "ucLocation";
            this.ucLocation.TabIndex = 1;
            // 
            // SelectStorage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.ucLocation);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "SelectStorage";
            this.Text = "NORVONIA setup";
            this.Load += new System.EventHandler(this.SelectStorage_Load);
            this.ResumeLayout(false);

        }
		#endregion

		private void SelectStorage_Load(object sender, System.EventArgs e)
		{
            try
            {
                this.BackColor = System.Drawing.Color.FromArgb(157, 195, 206);
				if( type == "Storage" )
				{
					ucLocation.Items.Add("Phone Memory");
					ucLocation.Items.Add("Storage Card");
					ucLocation.Text = "Storage Card";
				}
				else
				{
					label1.Text = "Select customer type :";
					ucLocation.Items.Add("New User");
					ucLocation.Items.Add("Existing User");
					ucLocation.Text="Existing User";
				}
            }
            catch (Exception ex)
            {
				string tmp = "";
				if( type == "Storage" )
				{
					tmp = "storage selection dialog";
				}
				else
				{
					tmp = "user selection dialog";
				}
				// A load failure names the dialog that failed and then ends the whole application
				// instead of returning a selection.
				MessageBox.Show("Error while loading " + tmp + ". Please restart the application. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                Application.Exit();
            }
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{

			// Reads Text rather than the selected item, so the preset default counts as the answer
			// even if the list is never opened.
			userSelection =  ucLocation.Text;
			Close();
		}

	}
}
