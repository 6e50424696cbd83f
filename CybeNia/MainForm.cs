using System;
using System.Collections;
using System.Configuration;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DalviVel;

namespace CybeNia
{
	/// <summary>
	/// The setup program's start: terms, customer type, login, storage location and the media scan.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuLogin;
		private System.Windows.Forms.Label lblUserID;
		private System.Windows.Forms.TextBox txtUserID;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.Label lblMobile;
		private System.Windows.Forms.TextBox txtMobile;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox txtEmail;
		/// <summary>
		/// "New User" or "Existing User", as picked in SelectStorage; sent with the login.
		/// </summary>
		private string customerType = "";

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuLogin = new System.Windows.Forms.MenuItem();
			this.lblUserID = new System.Windows.Forms.Label();
			this.txtUserID = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblMobile = new System.Windows.Forms.Label();
			this.txtMobile = new System.Windows.Forms.TextBox();
			this.lblEmail = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuLogin);
			// 
			// menuLogin
			// 
			this.menuLogin.Text = "Login";
			this.menuLogin.Click += new System.EventHandler(this.menuLogin_Click);
			// 
			// lblUserID
			// 
			this.lblUserID.Location = new System.Drawing.Point(3, 3);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Size = new System.Drawing.Size(170, 16);
			this.lblUserID.Text = "User id";
			// 
			// txtUserID
			// 
			this.txtUserID.Location = new System.Drawing.Point(3, 19);
			this.txtUserID.Name = "txtUserID";
			this.txtUserID.Size = new System.Drawing.Size(170, 21);
			this.txtUserID.TabIndex = 0;
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(3, 43);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(170, 16);
			this.lblPassword.Text = "Password";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(3, 59);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(170, 21);
			this.txtPassword.TabIndex = 1;
			// 
			// lblMobile
			// 
			this.lblMobile.Location = new System.Drawing.Point(3, 83);
			this.lblMobile.Name = "lblMobile";
			this.lblMobile.Size = new System.Drawing.Size(170, 16);
			this.lblMobile.Text = "Mobile number";
			// 
			// txtMobile
			// 
			this.txtMobile.Location = new System.Drawing.Point(3, 99);
			this.txtMobile.Name = "txtMobile";
			this.txtMobile.Size = new System.Drawing.Size(170, 21);
			this.txtMobile.TabIndex = 2;
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new System.Drawing.Point(3, 123);
			this.lblEmail.Name = "lblEmail";
			this.lblEmail.Size = new System.Drawing.Size(170, 16);
			this.lblEmail.Text = "Email";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new System.Drawing.Point(3, 139);
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Size = new System.Drawing.Size(170, 21);
			this.txtEmail.TabIndex = 3;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			// Same background color as Terms and SelectStorage.
			this.BackColor = System.Drawing.Color.FromArgb(157, 195, 206);
			this.ClientSize = new System.Drawing.Size(176, 180);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.txtMobile);
			this.Controls.Add(this.lblMobile);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUserID);
			this.Controls.Add(this.lblUserID);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "NORVONIA setup";
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs once the form is on screen (a main form that closes inside its Load crashes Mono):
		/// the terms, then the customer type; the login waits for the user.
		/// </summary>
		private void MainForm_Shown(object sender, System.EventArgs e)
		{
			Terms objTerms = new Terms();
			objTerms.ShowDialog();
			// Declining the terms closes every form, this one too; under Mono the quit it posts ends
			// only the terms' own message loop, so the program ends here.
			if (this.IsDisposed)
			{
				Environment.Exit(0);
			}

			SelectStorage objUserType = new SelectStorage("User");
			objUserType.ShowDialog();
			customerType = objUserType.userSelection;
		}

		/// <summary>
		/// Signs in with the typed fields and the customer type. A refused login leaves the fields
		/// to try again; an accepted one becomes SettingFile.xml and setup goes on.
		/// </summary>
		private void menuLogin_Click(object sender, System.EventArgs e)
		{
			string authenticationResponse = "";
			try
			{
				DalviVel.authentication.authentication objAuthentication = new DalviVel.authentication.authentication();
				// The service address of CybeNia.exe.config; without it the client's own stays. Read
				// from the opened file: under Mono, ConfigurationManager.AppSettings comes back empty
				// once a web service client is made in a domain given its own config file.
				KeyValueConfigurationElement urlSetting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["authenticationURL"];
				if (urlSetting != null)
				{
					objAuthentication.Url = urlSetting.Value;
				}
				authenticationResponse = objAuthentication.authenticate(txtUserID.Text, txtPassword.Text, txtMobile.Text, txtEmail.Text, customerType);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Login failed. Please try again. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}

			// Result code "0" lets the user in.
			XmlDocument responseDom = new XmlDocument();
			responseDom.LoadXml("<Settings>" + authenticationResponse + "</Settings>");
			XmlNode resultNode = responseDom.SelectSingleNode("Settings/authresult/resultcode");
			if (resultNode == null || resultNode.InnerText != "0")
			{
				MessageBox.Show("Login refused. Please check your details and try again.", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}

			// Made before SettingFile.xml exists: until the storage location is appended, a new
			// NorvoniaFilehandler cannot read the file.
			NorvoniaFilehandler objSettingFile = new NorvoniaFilehandler();
			objSettingFile.createSettingFile(authenticationResponse);

			SelectStorage objStorage = new SelectStorage("Storage");
			objStorage.ShowDialog();
			objSettingFile.appendSettingFile(objStorage.userSelection);

			NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
			objFileHandler.createWorkingDirectory();
			objFileHandler.CopyTemplateFile();

			Scan objScan = new Scan();
			if (objScan.ShowDialog() == DialogResult.Yes)
			{
				shareMediaFiles(objScan.objArrayList);
			}

			MessageBox.Show("NORVONIA setup is complete.", "NORVONIA", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			this.Close();
		}

		/// <summary>
		/// Queues every scanned file for upload to the "Private" community, as a media share from
		/// the main program queues one: a copy in the outgoing folder under a timestamp name.
		/// </summary>
		private void shareMediaFiles(ArrayList mediaFiles)
		{
			NorvoniaHandleShare objHandleShare = new NorvoniaHandleShare();
			NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
			// Community entries arrive as "name\t\t\tformID".
			string formID = "";
			foreach (string community in objHandleShare.getShareCommunityList())
			{
				if (community.Substring(0, community.LastIndexOf("\t\t\t")) == "Private")
				{
					formID = community.Substring(community.LastIndexOf("\t\t\t") + 3);
				}
			}
			// Share types of the scan's tables, in their order: pictures, videos, music.
			string[] shareTypes = new string[] { "2", "4", "3" };
			for (int i = 0; i < mediaFiles.Count; i++)
			{
				string controlID = objHandleShare.getControlID(formID, shareTypes[i]);
				foreach (DictionaryEntry mediaFile in (Hashtable)mediaFiles[i])
				{
					string fileName = objFileHandler.GetOutGoingFolderPath() + objHandleShare.getTimeStamp() + objHandleShare.getFileExtension(mediaFile.Value.ToString());
					File.Copy(mediaFile.Value.ToString(), fileName, true);
					objHandleShare.appendUploadDataDetails(formID, controlID, "Private", fileName, mediaFile.Key.ToString(), false);
				}
			}
			objFileHandler.StartVShareEngine();
		}
	}
}
