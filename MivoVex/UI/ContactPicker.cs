/*
 * A user control with a caption, a text box and a "pick" link for filling the box from a contact
 * list. Clicking the link loads ContactListData.xml through loadXmlFile. It keeps each contact
 * that has a Name element and the element chosen by the selection key, storing them as
 * name-to-value pairs. It shows those pairs in a SelectionForm and appends the chosen text to the
 * box, separated by commas. GetSelectionValue returns whatever the box holds, including text typed
 * by hand.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Resources;

namespace MivoVex.UI
{
    /// <summary>
    /// Summary description for ContactPicker.
    /// </summary>
    public class ContactPicker : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private Panel selectionPanel;
        private LinkLabel btnPick;
        private Label lblCaption;
        private TextBox txtSelection;
        /// <summary>
        /// Only "contactemail" and "contactphnum" select a contact field in ShowSelectionForm.
        /// </summary>
        private string _selectionKey = "";
        private string _selectionValue = "";

        public ContactPicker(string lblcaptionText,string selectionKey)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _selectionKey = selectionKey;
            
            lblCaption.Text = lblcaptionText;

            // Asks for focus on the text box, which has tab index 0, as soon as the control is
            // built.
            this.txtSelection.Focus();
        }

       

       
        private void btnPick_Click(object sender, System.EventArgs e)
        {
            ShowSelectionForm();
        }
        
        /// <summary>
        /// There are three empty cases: a null document, a document with no nodes, and no usable
        /// contacts. All three end with the same information message. A SelectionForm is shown only
        /// when at least one contact qualifies.
        /// </summary>
        private void ShowSelectionForm() {
            XmlDocument xmlContact;
            DalviVel.NorvoniaHandleDynamicPages objNorvoniaHandleDynamicPages = new DalviVel.NorvoniaHandleDynamicPages();
            xmlContact = objNorvoniaHandleDynamicPages.loadXmlFile("ContactListData.xml");
            if (xmlContact != null)
            {
                // This counts the document's top-level nodes, so only a document with no nodes at
                // all takes the final else branch.
                int childCount = xmlContact.ChildNodes.Count;
                if (childCount > 0)
                {
                    string nodeType = "";
                    string titleText = "";
                    // For any other key, nodeType stays empty. No child element has an empty name,
                    // so chknodeType stays false, the table stays empty, and the no-contacts
                    // message appears.
                    switch (_selectionKey)
                    {
                        case "contactemail":
                            nodeType = "EmailID";
                            titleText = "Choose email address";
                            break;
                        case "contactphnum":
                            nodeType = "MobileNo";
                            titleText = "Choose cell number";
                            break;
                    }

                    // Only "contact" elements directly under the root are read. Contacts nested
                    // any deeper are ignored.
                    XmlNodeList contactNodesList = xmlContact.DocumentElement.SelectNodes("contact");
                    Hashtable ht = new Hashtable();
                    foreach (XmlNode node in contactNodesList)
                    {
                        XmlNodeList ContactData = node.ChildNodes;
                        bool chkName = false;
                        bool chknodeType = false;
                        // This scan only notes whether a Name child and a child of the chosen type
                        // exist. The values themselves are read below.
                        foreach (XmlNode chNode in ContactData)
                        {
                            if (chNode.Name == "Name")
                            {
                                chkName = true;
                            }
                            if (chNode.Name == nodeType)
                            {
                                chknodeType = true;
                            }
                        }
                        // sometimes xmlNode name may not be available
                        if (chkName)
                        {
                            // SelectSingleNode returns the first match, so when a contact repeats
                            // an element, only its first occurrence counts.
                            if ((chknodeType == true) && (node.SelectSingleNode("Name") != null) && (node.SelectSingleNode(nodeType) != null))
                            {
                                // A second contact of the same name is listed with its value after the name.
                                string name = node.SelectSingleNode("Name").InnerText;
                                // A third contact with the same name and the same value as the
                                // second produces the same key again. It overwrites that entry
                                // instead of adding a new one.
                                ht[ht.ContainsKey(name) ? name + " (" + node.SelectSingleNode(nodeType).InnerText + ")" : name] = node.SelectSingleNode(nodeType).InnerText;
                            }
                        }
                    }
                    if (ht.Count > 0)
                    {
                        // The hashtable holds display names as keys and field values as values.
                        // titleText becomes the dialog's title text.
                        SelectionForm selectionForm = new SelectionForm(ht, titleText);
                        if (selectionForm.ShowDialog() == DialogResult.OK)
                        {                            
                            // Picks accumulate. For example, box text "a" plus a pick "b" becomes
                            // "a,b", and an empty box takes the pick as is.
                            if (txtSelection.Text != "")
                            {
                                txtSelection.Text = txtSelection.Text + "," + selectionForm.selectedItemText;                                
                            }
                            else
                            {
                                txtSelection.Text = selectionForm.selectedItemText;                                
                            }
                        }
                        // The dialog is disposed whether it was confirmed or cancelled.
                        selectionForm.Dispose();
                    }
                    else
                    {
                        MessageBox.Show("There are no contacts in your contact list. You can add contacts by clicking contact list on mobile phone or by doing the same on http://www.portal.example", "Norvonia", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show("There are no contacts in your contact list. You can add contacts by clicking contact list on mobile phone or by doing the same on http://www.portal.example", "Norvonia", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("There are no contacts in your contact list. You can add contacts by clicking contact list on mobile phone or by doing the same on http://www.portal.example", "Norvonia", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
                
        }

        public string GetSelectionValue() {

            // The raw text is returned unchecked. It may be empty, typed by hand, or a
            // comma-joined list of picks.
            return txtSelection.Text;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.selectionPanel = new System.Windows.Forms.Panel();
            this.btnPick = new System.Windows.Forms.LinkLabel();
            this.lblCaption = new System.Windows.Forms.Label();
            this.txtSelection = new System.Windows.Forms.TextBox();
            this.selectionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectionPanel
            // 
            this.selectionPanel.BackColor = System.Drawing.SystemColors.Control;
            this.selectionPanel.Controls.Add(this.btnPick);
            this.selectionPanel.Controls.Add(this.lblCaption);
            this.selectionPanel.Controls.Add(this.txtSelection);
            this.selectionPanel.Location = new System.Drawing.Point(3, 3);
            this.selectionPanel.Name = "selectionPanel";
            this.selectionPanel.Size = new System.Drawing.Size(170, 65);
            // 
            // btnPick
            // 
            this.btnPick.Location = new System.Drawing.Point(134, 27);
            this.btnPick.Name = "btnPick";
            this.btnPick.Size = new System.Drawing.Size(33, 22);
            this.btnPick.TabIndex = 2;
            this.btnPick.Text = "pick";
            this.btnPick.Click += new System.EventHandler(this.btnPick_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Location = new System.Drawing.Point(3, 2);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(152, 22);
            // 
            // txtSelection
            // 
            this.txtSelection.Location = new System.Drawing.Point(3, 27);
            this.txtSelection.Name = "txtSelection";
            this.txtSelection.Size = new System.Drawing.Size(128, 22);
            this.txtSelection.TabIndex = 0;
            // 
            // ContactPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.selectionPanel);
            this.Name = "ContactPicker";
            this.Size = new System.Drawing.Size(176, 71);
            this.selectionPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

   
    }
}
