/*
 * A header bar for a form that belongs to a chain of linked service forms. It shows a title tip
 * that scrolls on a timer and a "<<" link that closes the parent form. It can also show up to four
 * tab links and a ">>" link to the form after the current one. The host sets the write-only
 * properties, and order matters: ParentForm, CurrentFormID, ServiceID, ParentFormID, ServiceName
 * and FormIDArray must be set before LinkNameArray, because that setter builds the links. Clicking
 * a link either closes the parent, when the target is the service ID, or opens a
 * CommunitiesChannelsServicesDetails dialog for the target ID.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Resources;

namespace MivoVex.UI
{
	/// <summary>
	/// Summary description for HeaderBar.
	/// </summary>
	public class HeaderBar : System.Windows.Forms.UserControl
	{
		#region Private fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList statusIconList;
		private System.Windows.Forms.Timer statusTimer;
		private System.Windows.Forms.LinkLabel link1;
		private System.Windows.Forms.LinkLabel link2;
		private System.Windows.Forms.LinkLabel link3;
		private System.Windows.Forms.LinkLabel link4;
		private System.Windows.Forms.LinkLabel leftLink;
		private System.Windows.Forms.LinkLabel rightLink;
		private System.Windows.Forms.PictureBox leftPicture;
		private System.Windows.Forms.PictureBox rightPicture;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Form _ParentForm;
		private string _ServiceName;
		private string _CurrentFormID;
		private string _ServiceID;
		private string _ParentFormID;
		private string _FormTip;
		/// <summary>
		/// Form IDs of the linked forms in link order. Index 0 drives link1, index 1 drives link2,
		/// and so on, and the entry after the current ID becomes the forward target.
		/// </summary>
		private ArrayList _FormIDArray;
		/// <summary>
		/// Captions for link2 to link4 by the same index. Index 0 is never read, because link1
		/// keeps its designer text "Home".
		/// </summary>
		private ArrayList _LinkNameArray;
		/// <summary>
		/// Rotating copy of the tip plus a trailing space, shifted one character per timer tick.
		/// </summary>
		private StringBuilder str;
		/// <summary>
		/// Total number of ticks the tip scrolls for, set in the FormTip setter.
		/// </summary>
		private int numCycles;
		/// <summary>
		/// Ticks already shown. It is reset to 0 whenever FormTip is set.
		/// </summary>
		private int i;
		private string spaces = " ";
		#endregion
		public Form ParentForm
		{
			set
			{
				_ParentForm = value;
			}
		}

		public string ServiceName 
		{
			set
			{
				_ServiceName = value;
			}
		}

		public string CurrentFormID
		{
			set
			{
				_CurrentFormID = value;
			}
		}

		public string ServiceID
		{
			set
			{
				_ServiceID = value;
			}
		}

		public string ParentFormID
		{
			set
			{
				_ParentFormID = value;
			}
		}

		public string FormTip
		{
			set
			{				
				//show form tip in scrolling style
				_FormTip = value;
                // A null tip leaves str as a single space and never starts the timer, so the title
                // keeps its current text.
                str = new System.Text.StringBuilder(_FormTip + spaces);
                i = 0;
				if (_FormTip != null)
				{
					// Calculate the number of loops required depending upon the width of title
					//by incrementing lengh of the title by 3 times
					numCycles = str.Length*3+1;
					statusTimer.Enabled = true;
				}
			}
		}

		public ArrayList FormIDArray
		{
			set
			{
				// A null value is ignored, and any earlier list is kept.
				if (value != null)
                    _FormIDArray = value;
			}
		}

		public ArrayList LinkNameArray
		{
			set
			{
				_LinkNameArray = value;
				// Links are built only when FormIDArray is already set, which is why FormIDArray
				// has to be assigned first.
				if (_FormIDArray != null)
					AssignLinks();
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public HeaderBar()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();
			// Positions come from the control's current Width. With the designer width of 174,
			// rightLink gets Left 144, rightPicture gets Left 145, and lblTitle gets width 114.
			AlignControls();
		}
		
        #region Private methods

        /// <summary>
        /// Align the controls on the panel.
        /// </summary>
		private void AlignControls()
		{
			//intialize left and right arrow images
			leftPicture.Image = statusIconList.Images[0];
			rightPicture.Image = statusIconList.Images[1];

			//align the links
			leftLink.Left = 0;
			leftLink.Top = 0;
			rightLink.Left = this.Width - rightLink.Width;
			rightLink.Top = 0;			
			leftPicture.Left = 1;
			leftPicture.Top = 1;
			rightPicture.Left = this.Width - rightPicture.Width - 1;
			rightPicture.Top = 1;
			lblTitle.Left = leftLink.Width; 
			lblTitle.Top = 0;
            lblTitle.Width = this.Width - (leftLink.Width+rightLink.Width);
			leftLink.Visible = true;
			this.Focus();
		}
		
        /// <summary>
        /// Assign the form IDs in the Form ID array to the links
        /// </summary>
		private void AssignLinks()
		{
            if (_FormIDArray.Count > 0)
            {
                // The height grows from 20 to 40 so the row of tab links at y 19 becomes visible
                // under the title.
                this.Height = 40;

                leftLink.Visible = true;
                // Removing before adding means repeated calls leave exactly one handler attached.
                leftPicture.Click -= new EventHandler(leftLink_Click);
                leftPicture.Click += new EventHandler(leftLink_Click);

                //set the width of lable lblTitle
                lblTitle.Width = _ParentForm.Width - 66;

                // Only indexes 0 to 3 have a link control. Further IDs get no link but are still
                // checked against the current form.
                for (int index = 0; index < _FormIDArray.Count; index++)
                {
                    switch (index)
                    {
                        case 0:
                            link1.Tag = _FormIDArray[index].ToString();
                            link1.Visible = true;
                            break;
                        case 1:
                            // LinkNameArray needs an entry at every index from 1 up to the last
                            // index of FormIDArray that has a link.
                            link2.Text = _LinkNameArray[index].ToString();
                            link2.Tag = _FormIDArray[index].ToString();
                            link2.Visible = true;
                            break;
                        case 2:
                            link3.Text = _LinkNameArray[index].ToString();
                            link3.Tag = _FormIDArray[index].ToString();
                            link3.Visible = true;
                            break;
                        case 3:
                            link4.Text = _LinkNameArray[index].ToString();
                            link4.Tag = _FormIDArray[index].ToString();
                            link4.Visible = true;
                            break;
                    }

                    // For example, with IDs [10, 11, 12] and current ID 11, the forward arrow gets
                    // Tag "12". When the current ID is last, the arrow is left unchanged and is
                    // hidden by default.
                    if (_FormIDArray[index].ToString() == _CurrentFormID)
                    {
                        //show right linkable
                        if (index != _FormIDArray.Count - 1)
                        {
                            rightLink.Visible = true;
                            rightLink.Tag = _FormIDArray[(index + 1)].ToString();
                            rightPicture.Visible = true;
                            rightPicture.Tag = _FormIDArray[(index + 1)].ToString();
                            // The forward picture goes through link1_Click, which reads its Tag
                            // just as it does for the links.
                            rightPicture.Click -= new EventHandler(link1_Click);
                            rightPicture.Click += new EventHandler(link1_Click);
                            // Placement depends on the parent's width. A parent 240 wide puts the
                            // picture at x 211 and the link at x 209.
                            Point photoPosition = new Point(_ParentForm.Width - 29, 1);
                            rightPicture.Location = photoPosition;
                            Point p = new Point(_ParentForm.Width - 31, 0);
                            rightLink.Location = p;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Open Community Service Form based on form ID
        /// </summary>
        /// <param name="formID"></param>
		private void OpenServiceForm(string formID) 
		{
            // Each ID string goes through Convert.ToInt32, so non-numeric text throws here. The
            // dialog is modal and is disposed once it closes.
            CommunitiesChannelsServicesDetails communityServiceForm = new CommunitiesChannelsServicesDetails(_ParentForm);
            communityServiceForm.formID = Convert.ToInt32(_ServiceID);
			communityServiceForm.currentFormID = Convert.ToInt32(formID);
            communityServiceForm.parentFormID = Convert.ToInt32(_ParentFormID);
            communityServiceForm.CommunityServiceOrChannelName = _ServiceName;            
			communityServiceForm.ShowDialog();			
            communityServiceForm.Dispose();
		}
        #endregion

        #region Event Handlers for events

        /// <summary>
        /// focus on the left link indication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftLink_GotFocus(object sender, System.EventArgs e)
        {
            leftLink.BackColor = Color.Green ;
        }

        /// <summary>
        /// de-focus on the left link indication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftLink_LostFocus(object sender, System.EventArgs e)
        {
            leftLink.BackColor = Color.White ;
        }

        /// <summary>
        /// focus on the right link indication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rightLink_GotFocus(object sender, System.EventArgs e)
        {
            rightLink.BackColor = Color.Green ;
        }

        /// <summary>
        /// de-focus on the right link indication
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rightLink_LostFocus(object sender, System.EventArgs e)
        {
            rightLink.BackColor = Color.White ;
        }

        /// <summary>
        /// To scroll the form tip status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void statusTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The timer stays off while a tick runs and is turned back on only while cycles
				// remain. Once i reaches numCycles, scrolling stops for good.
				statusTimer.Enabled= false;
				if( i< numCycles)
				{
					lblTitle.Text = str.ToString();
					// Moves the first character to the end. For example, "Hi " becomes "i H".
					str.Append(str[0]);
					str.Remove(0,1);
					Thread.Sleep(150);
					i++;
					statusTimer.Enabled=true;
				}
			}
			catch(Exception)
			{
			}
		}

        /// <summary>
        /// Open Linked form on left or on right
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void link1_Click(object sender, System.EventArgs e)
        {
            // The target comes from the sender's Tag, so every control wired here needs a Tag,
            // which AssignLinks sets.
            string formID = ((Control)sender).Tag.ToString();
            // Clicking the link for the form already shown does nothing.
            if (_CurrentFormID != formID)
            {
                // The service ID means the parent form itself, so closing it returns there instead
                // of opening a new dialog.
                if (formID == _ServiceID)
                    //Close current form and back to service form
                    _ParentForm.Close();
                else
                    OpenServiceForm(formID);
            }
        }

        /// <summary>
        /// Close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftLink_Click(object sender, System.EventArgs e)
        {
            // Both "<<" and the left picture close the parent form, returning to whatever opened
            // it.
            _ParentForm.Close();
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // The timer and image list are disposed explicitly, in addition to the components
                // container.
                statusTimer.Dispose();
                statusIconList.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderBar));
            this.statusIconList = new System.Windows.Forms.ImageList();
            this.statusTimer = new System.Windows.Forms.Timer();
            this.link1 = new System.Windows.Forms.LinkLabel();
            this.link2 = new System.Windows.Forms.LinkLabel();
            this.link3 = new System.Windows.Forms.LinkLabel();
            this.link4 = new System.Windows.Forms.LinkLabel();
            this.leftLink = new System.Windows.Forms.LinkLabel();
            this.rightLink = new System.Windows.Forms.LinkLabel();
            this.leftPicture = new System.Windows.Forms.PictureBox();
            this.rightPicture = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusIconList
            // 
            this.statusIconList.ImageSize = new System.Drawing.Size(28, 16);
            this.statusIconList.Images.Clear();
            this.statusIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.statusIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.statusIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.statusIconList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // statusTimer
            // 
            this.statusTimer.Interval = 150;
            this.statusTimer.Tick += new System.EventHandler(this.statusTimer_Tick);
            // 
            // link1
            // 
            this.link1.BackColor = System.Drawing.SystemColors.Control;
            this.link1.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.link1.Location = new System.Drawing.Point(3, 19);
            this.link1.Name = "link1";
            this.link1.Size = new System.Drawing.Size(40, 16);
            this.link1.TabIndex = 2;
            this.link1.Text = "Home";
            this.link1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.link1.Visible = false;
            this.link1.Click += new System.EventHandler(this.link1_Click);
            // 
            // link2
            // 
            this.link2.BackColor = System.Drawing.SystemColors.Control;
            this.link2.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.link2.Location = new System.Drawing.Point(47, 19);
            this.link2.Name = "link2";
            this.link2.Size = new System.Drawing.Size(40, 16);
            this.link2.TabIndex = 3;
            this.link2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.link2.Visible = false;
            this.link2.Click += new System.EventHandler(this.link1_Click);
            // 
            // link3
            // 
            this.link3.BackColor = System.Drawing.SystemColors.Control;
            this.link3.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.link3.Location = new System.Drawing.Point(90, 19);
            this.link3.Name = "link3";
            this.link3.Size = new System.Drawing.Size(40, 16);
            this.link3.TabIndex = 4;
            this.link3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.link3.Visible = false;
            this.link3.Click += new System.EventHandler(this.link1_Click);
            // 
            // link4
            // 
            this.link4.BackColor = System.Drawing.SystemColors.Control;
            this.link4.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.link4.Location = new System.Drawing.Point(133, 19);
            this.link4.Name = "link4";
            this.link4.Size = new System.Drawing.Size(40, 16);
            this.link4.TabIndex = 5;
            this.link4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.link4.Visible = false;
            this.link4.Click += new System.EventHandler(this.link1_Click);
            // 
            // leftLink
            // 
            this.leftLink.Location = new System.Drawing.Point(0, 0);
            this.leftLink.Name = "leftLink";
            this.leftLink.Size = new System.Drawing.Size(30, 18);
            this.leftLink.TabIndex = 0;
            this.leftLink.Text = "<<";
            this.leftLink.Visible = false;
            this.leftLink.LostFocus += new System.EventHandler(this.leftLink_LostFocus);
            this.leftLink.Click += new System.EventHandler(this.leftLink_Click);
            this.leftLink.GotFocus += new System.EventHandler(this.leftLink_GotFocus);
            // 
            // rightLink
            // 
            this.rightLink.Location = new System.Drawing.Point(143, 0);
            this.rightLink.Name = "rightLink";
            this.rightLink.Size = new System.Drawing.Size(30, 18);
            this.rightLink.TabIndex = 1;
            this.rightLink.Text = ">>";
            this.rightLink.Visible = false;
            this.rightLink.LostFocus += new System.EventHandler(this.rightLink_LostFocus);
            this.rightLink.Click += new System.EventHandler(this.link1_Click);
            this.rightLink.GotFocus += new System.EventHandler(this.rightLink_GotFocus);
            // 
            // leftPicture
            // 
            this.leftPicture.Location = new System.Drawing.Point(1, 1);
            this.leftPicture.Name = "leftPicture";
            this.leftPicture.Size = new System.Drawing.Size(28, 16);
            // 
            // rightPicture
            // 
            this.rightPicture.Location = new System.Drawing.Point(144, 1);
            this.rightPicture.Name = "rightPicture";
            this.rightPicture.Size = new System.Drawing.Size(28, 16);
            this.rightPicture.Visible = false;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Segoe Condensed", 10F, System.Drawing.FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblTitle.Location = new System.Drawing.Point(35, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(103, 18);
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.link1);
            this.headerPanel.Controls.Add(this.link2);
            this.headerPanel.Controls.Add(this.link3);
            this.headerPanel.Controls.Add(this.link4);
            this.headerPanel.Controls.Add(this.lblTitle);
            this.headerPanel.Controls.Add(this.rightPicture);
            this.headerPanel.Controls.Add(this.leftPicture);
            this.headerPanel.Controls.Add(this.leftLink);
            this.headerPanel.Controls.Add(this.rightLink);
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(176, 38);
            // 
            // HeaderBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.headerPanel);
            this.Name = "HeaderBar";
            this.Size = new System.Drawing.Size(174, 20);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

     }
}
