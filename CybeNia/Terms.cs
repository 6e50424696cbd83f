/*
 * Shows the terms of service as read-only, scrolling text with two soft keys. Accepting only
 * closes this form and sets no result, while declining ends the whole application. The text is
 * filled in during Load, not in InitializeComponent, and the text box takes the same light blue
 * that SelectStorage uses for its form background.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CybeNia
{
	/// <summary>
	/// Shows the terms of service to accept or decline.
	/// </summary>
	public class Terms : System.Windows.Forms.Form
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Holds the two soft keys, accept at index 0 and decline at index 1.
		/// </summary>
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuAccept;
		private System.Windows.Forms.MenuItem menuDecline;
		/// <summary>
		/// Fills the form and holds the text box, which in turn fills the panel.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// A multiline, read-only text box with a vertical scroll bar and MaxLength 500000; it is
		/// the only place the terms appear.
		/// </summary>
		private System.Windows.Forms.TextBox ucTerms;

		public Terms()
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
            // InitializeComponent in this form never assigns components, so this check skips
            // disposal. The menu and the controls are released through base.Dispose instead.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		
		/// <summary>
		/// Closes without setting DialogResult, so acceptance is signalled only by the application
		/// not being shut down.
		/// </summary>
		private void menuAccept_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Application.Exit closes every open form and ends the message loops, not just this
		/// window.
		/// </summary>
		private void menuDecline_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}

		private void Terms_Load(object sender, System.EventArgs e)
		{

			// Colours the text box rather than the form, because the box covers the whole client
			// area.
			ucTerms.BackColor = System.Drawing.Color.FromArgb(157, 195, 206);
			// The sections are joined with \r\n so the multiline box breaks each one onto its own
			// line, and the leading runs of spaces indent each numbered section. Nothing else in
			// the form depends on the wording.
			string terms = "Welcome to Norvonia. Your use of Norvonia Mobilets (defined below) is governed by the following Norvonia Mobilets Terms of Service (“MTOS”), which may be changed by Norvonia from time to time without notice to you (now onwards referred as, the 'Terms of Service'). If you choose to use Norvonia Mobilets after any change to the Terms of Service, it means you agree to such change. At any time you can review the most current version of the TOS at: http://www.mobile-widgets.example/tos.aspx.\r\n" +
				"                           1. DESCRIPTION OF MOBILETS. Mobilets are small software modules operating within Norvonia’s Mobilet environment and appearing on your mobile device that provide you with access to a variety of content and services. Some Mobilets, including the content and services provided therein, are made available for your use by Norvonia (each a “Norvonia Mobilet”) subject to This Terms of Service. You will be able to recognize Norvonia Mobilets by their distinctive Norvonia branding. Other Mobilets, including the content and services provided therein, may be made available for your use by third parties (each a “Third Party Widget”). Your use of Third Party Widgets and Norvonia’s disclaimer of responsibility for such widgets are discussed in Section 7 below.\r\n" +
				"                           2.  NORVONIA MOBILETS LICENSE GRANT. Subject to the terms and conditions of This Terms of Service and except as otherwise expressly set forth herein, Norvonia grants you a worldwide, non-exclusive, non-transferable, non-sublicensable right and license to download, access, and use the Norvonia Mobilets solely for your personal use.\r\n" +
				"                           3. NORVONIA MOBILETS RESTRICTIONS. You may not do any of the following with any Norvonia Mobilets: (a) decompile, reverse engineer, disassemble, modify, rent, lease, loan, distribute, or create derivative works or improvements from Norvonia Mobilets or any portion thereof, or attempt to discover any source code, protocols, or other trade secrets in Norvonia Mobilets; (b) obtain or attempt to obtain unauthorized access to the Norvonia network; (c) incorporate Norvonia Mobilets into any hardware or software device that is not your personal mobile device; (d) use, export, or re-export Norvonia Mobilets in violation of applicable U.S. laws or regulations; (e) sell, lease, loan, distribute, transfer, or sublicense Norvonia Mobilets or access thereto or derive income from the use or provision thereof, whether for direct commercial or monetary gain or otherwise, without Norvonia's prior, express, written permission; (f) use Norvonia Mobilets in any unlawful manner, for any unlawful purpose, or in any manner inconsistent with This Terms of Service; and (g) use Norvonia Mobilets for any enterprise, commercial, or human safety purposes as the Norvonia Mobilets were not designed for such purposes. Any Norvonia Mobilet’s failure in such cases could lead to injury or damage for which you agree that Norvonia is not responsible.\r\n" +
				"                           4. OWNERSHIP AND RESERVATION OF RIGHTS. Norvonia Mobilets, including any content or services provided therein, are protected by copyrights, trademarks, service marks, international treaties, and/or other proprietary rights and laws of the U.S. and other countries. You agree to abide by all applicable proprietary rights laws and other laws, as well as any additional copyright notices or restrictions contained in This Terms of Service. This Terms of Service grant you no right, title, or interest in any intellectual property owned or licensed by Norvonia, including, without limitation, the Norvonia Mobilets and Norvonia trademarks, and creates no direct relationship between your and Norvonia’s licensors, or between you and Norvonia other than that of licensor to licensee under This Terms of Service. All rights in the Norvonia Mobilets, including any content or services provided therein, not expressly granted to you are reserved by Norvonia, its licensors, or their respective owners.\r\n" +
				"                           5. SUPPORT AND UPDATES. Norvonia may not offer any technical or maintenance support for the Norvonia Mobilets. Norvonia may offer upgrades or updates to the Norvonia Mobilets in its sole discretion. Norvonia may change, suspend, or discontinue any aspect of the Norvonia Mobilets at any time without notice to you. Norvonia may also impose limits on certain features and services or restrict your access to parts or all of the Norvonia Mobilets without notice or liability.\r\n" +
				"                           6. FEES AND PAYMENTS. Norvonia reserves the right to charge fees for future use of or access to the Norvonia Mobilets or the Norvonia content and services relating thereto in Norvonia's sole discretion.\r\n" +
				"                           7. THIRD PARTY WIDGETS. When you download, access, and/or use Third Party Widgets, you understand that such Third Party Widgets have not been approved or endorsed in any manner by Norvonia and that Norvonia is not responsible for your use of or inability to use any such Third Party Widgets including, without limitation, the content, services, accuracy, or reliability of such Third Party Widgets and the privacy practices or other policies of the third party. YOUR DOWNLOAD, ACCESS, AND/OR USE OF ANY THIRD PARTY WIDGETS IS AT YOUR OWN RISK. Third parties may require you to agree to their own terms of service, privacy policies, and/or other policies as a condition of using their widgets. Those terms and/or policies may give third parties rights beyond those provided by This Terms of Service. PLEASE REVIEW SUCH THIRD PARTYS’ APPLICABLE TERMS AND/OR POLICIES CAREFULLY.\r\n" +
				"                           8. THIRD PARTY SOFTWARE, HARDWARE, AND SERVICES. You are responsible for all third party software, hardware, and services used in connection with the Norvonia Mobilets. Any third party software, hardware, and services (whether required or optional) that you use in conjunction with Norvonia Mobilets, is the sole responsibility of such third party, and is subject to the terms, conditions, warranties and disclaimers provided by such third party.\r\n" +
				"                           9.  DISCLAIMER OF WARRANTIES. USE OF NORVONIA MOBILETS AND ANY DATA, CONTENT, OR SERVICES ACCESSED THROUGH NORVONIA MOBILETS (SUCH AS PHOTOS, VIDEOS, NEWS, OR OTHER INFORMATION OR SERVICES) IS AT YOUR SOLE RISK AND SUCH OFFERINGS ARE PROVIDED 'AS IS.'\r\n" +
				"                              ANY MATERIAL OR SERVICE DOWNLOADED OR OTHERWISE OBTAINED THROUGH THE USE OF NORVONIA MOBILETS IS AT YOUR OWN DISCRETION AND RISK, AND YOU WILL BE SOLELY RESPONSIBLE FOR ANY DAMAGE THAT RESULTS FROM THE DOWNLOAD AND/OR USE OF ANY SUCH MATERIAL OR SERVICE.\r\n" +
				"                              THE NORVONIA ENTITIES AND LICENSORS EXPRESSLY DISCLAIM ALL WARRANTIES OF ANY KIND, WHETHER EXPRESS OR IMPLIED, RELATING TO NORVONIA MOBILETS AND ANY DATA, CONTENT, OR SERVICES ACCESSED THEREFROM, OR THE ACCURACY, TIMELINESS, COMPLETENESS, OR ADEQUACY OF NORVONIA MOBILETS AND ANY DATA, CONTENT, OR SERVICES ACCESSED THEREFROM, INCLUDING THE IMPLIED WARRANTIES OF TITLE, MERCHANTABILITY, SATISFACTORY QUALITY, FITNESS FOR A PARTICULAR PURPOSE, AND NON-INFRINGEMENT.\r\n" +
				"                              IF NORVONIA MOBILETS OR ANY DATA, CONTENT, OR SERVICES ACCESSED THEREFROM PROVES DEFECTIVE, YOU (AND NOT THE NORVONIA ENTITIES OR THE LICENSORS) ASSUME THE ENTIRE COST OF ALL REPAIR OR INJURY OF ANY KIND, EVEN IF THE NORVONIA ENTITIES OR LICENSORS HAVE BEEN ADVISED OF THE POSSIBILITY OF SUCH A DEFECT OR DAMAGES. SOME JURISDICTIONS DO NOT ALLOW RESTRICTIONS ON IMPLIED WARRANTIES SO SOME OF THESE LIMITATIONS MAY NOT APPLY TO YOU.\r\n" +
				"                          10.  INDEMNIFICATION. You agree to indemnify and hold the Norvonia Entities harmless from any claim or demand, including reasonable attorneys' fees, made by any third party in connection with or arising out of your download, access, and/or use of Norvonia Mobilets, including any content or services provided therein, your violation of any term or condition of This Terms of Service, your violation of applicable laws or any rights of another person or entity.\r\n" +
				"                          11.  LIMITATION OF LIABILITY. THE NORVONIA ENTITIES AND LICENSORS ARE NOT LIABLE TO YOU FOR ANY AND ALL DIRECT, INCIDENTAL, SPECIAL, INDIRECT, OR CONSEQUENTIAL DAMAGES ARISING OUT OF OR RELATED TO NORVONIA MOBILETS, ANY DATA, CONTENT, OR SERVICES ACCESSED THEREFROM, YOUR USE OR INABILITY TO USE OR ACCESS NORVONIA MOBILETS, OR ANY DATA, CONTENT, OR SERVICES ACCESSED THEREFROM, WHETHER SUCH DAMAGE CLAIMS ARE BROUGHT UNDER ANY THEORY OF LAW OR EQUITY. DAMAGES EXCLUDED BY THIS PARAGRAPH INCLUDE, WITHOUT LIMITATION, THOSE FOR LOSS OF BUSINESS PROFITS, INJURY TO PERSON OR PROPERTY, BUSINESS INTERRUPTION, AND LOSS OF BUSINESS OR PERSONAL INFORMATION. SOME JURISDICTIONS DO NOT ALLOW LIMITATION OF INCIDENTAL OR CONSEQUENTIAL DAMAGES SO THIS RESTRICTION MAY NOT APPLY TO YOU.\r\n" +
				"                          12. TERMINATION. This Terms of Service continue until terminated by either party. You may terminate This Terms of Service by discontinuing use of all Norvonia Mobilets and by destroying all your copies thereof. This Terms of Service terminate automatically if you violate any term hereof, Norvonia publicly posts a written notice of termination on Norvonia's web site, or Norvonia sends a written (including email or text message) notice of termination to you directly. Your obligations in This Terms of Service survive any termination of This Terms of Service.\r\n" +
				"                          13.   GENERAL TERMS \r\n" +
				"                             1.  Entire Agreement. This Terms of Service and the Norvonia Privacy Policy constitute the entire agreement between you and Norvonia and governs your use of Norvonia Mobilets, superseding any prior agreements between you and Norvonia with respect to Norvonia Mobilets. \r\n" +
				"                             2. Government End Users. If Norvonia Mobilets are supplied to or purchased by or on behalf of the United States Government, then the Norvonia Mobilets are deemed to be 'commercial software' as that term is used in the Federal Acquisition Regulation system. Rights of the United States shall not exceed the minimum rights set forth in FAR 52.227-19 for 'restricted computer software.' All other terms and conditions of This Terms of Service apply.\r\n" +
				"                             3.  Choice of Law and Forum. This Terms of Service and the relationship between you and Norvonia shall be governed by the laws of the State of California without regard to its conflict of law provisions. You and Norvonia agree to submit to the personal and exclusive jurisdiction of the courts located within the county of Santa Clara, California. The United Nations Convention on the International Sale of Goods does not apply to the Norvonia Mobilets.\r\n" +
				"                             4. Waiver and Severability of Terms. The failure of Norvonia to exercise or enforce any right or provision of This Terms of Service shall not constitute a waiver of such right or provision. If any provision of This Terms of Service is found by a court of competent jurisdiction to be invalid, the parties nevertheless agree that the court should endeavor to give effect to the parties' intentions as reflected in the provision, and the other provisions of This Terms of Service remain in full force and effect.\r\n" +
				"                             5.  Statute of Limitations. You agree that regardless of any statute or law to the contrary, any claim or cause of action arising out of or related to use of Norvonia Mobilets or This Terms of Service must be filed within one (1) year after such claim or cause of action arose or be forever barred. The titles in This Terms of Service are for convenience only and have no legal or contractual effect.";
			
			// The text is assigned once per Load; the box is read-only, so the user can only
			// scroll it.
			ucTerms.Text = terms;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuAccept = new System.Windows.Forms.MenuItem();
            this.menuDecline = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ucTerms = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuAccept);
            this.mainMenu1.MenuItems.Add(this.menuDecline);
            // 
            // menuAccept
            // 
            this.menuAccept.Text = "I accept";
            this.menuAccept.Click += new System.EventHandler(this.menuAccept_Click);
            // 
            // menuDecline
            // 
            this.menuDecline.Text = "I decline";
            this.menuDecline.Click += new System.EventHandler(this.menuDecline_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.ucTerms);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(176, 180);
            // 
            // ucTerms
            // 
            this.ucTerms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTerms.Location = new System.Drawing.Point(0, 0);
            this.ucTerms.MaxLength = 500000;
            this.ucTerms.Multiline = true;
            this.ucTerms.Name = "ucTerms";
            this.ucTerms.ReadOnly = true;
            this.ucTerms.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ucTerms.Size = new System.Drawing.Size(176, 23);
            this.ucTerms.TabIndex = 0;
            // 
            // Terms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "Terms";
            this.Text = "NORVONIA Terms of Service";
            this.Load += new System.EventHandler(this.Terms_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
