/*
 * Lets the user pick one name from a Hashtable and hands back the value stored under it. The
 * constructor fills a sorted list with each key's text and selects the first entry. Select looks
 * that text up in the same table, and setting DialogResult closes the modal form. A caller shows
 * it with ShowDialog and reads selectedItemText only after an OK result.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace MivoVex.UI
{
    /// <summary>
    /// Lists the names of a name-to-value table; Select returns OK with the chosen name's value in
    /// selectedItemText, Back returns Cancel.
    /// </summary>
    public class SelectionForm : Form
    {
        /// <summary>
        /// Stays "" unless Select finds a value, so after Cancel it is still empty.
        /// </summary>
        public string selectedItemText = "";
        private Hashtable nameToValue;

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuBack;
        private MenuItem menuSelect;
        private ListBox listNames;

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
            this.menuSelect = new System.Windows.Forms.MenuItem();
            this.listNames = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuBack);
            this.mainMenu1.MenuItems.Add(this.menuSelect);
            // 
            // menuBack
            // 
            this.menuBack.Text = "Back";
            this.menuBack.Click += new System.EventHandler(this.menuBack_Click);
            // 
            // menuSelect
            // 
            this.menuSelect.Text = "Select";
            this.menuSelect.Click += new System.EventHandler(this.menuSelect_Click);
            // 
            // listNames
            // 
            this.listNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listNames.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.listNames.Location = new System.Drawing.Point(0, 0);
            this.listNames.Name = "listNames";
            this.listNames.Size = new System.Drawing.Size(176, 180);
            this.listNames.Sorted = true;
            this.listNames.TabIndex = 0;
            // 
            // SelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(176, 180);
            this.Controls.Add(this.listNames);
            this.Menu = this.mainMenu1;
            this.Name = "SelectionForm";
            this.Text = "NORVONIA";
            this.ResumeLayout(false);
        }
        #endregion

        public SelectionForm(Hashtable nameToValue, string title)
        {
            this.nameToValue = nameToValue;
            InitializeComponent();
            this.Text = title;
            // The list holds each key's ToString, and Select looks that string up again, so a
            // value can be found only when the table's keys are strings equal to their own text.
            foreach (DictionaryEntry entry in nameToValue)
            {
                listNames.Items.Add(entry.Key.ToString());
            }
            // With an empty table nothing is selected. Select then passes a null key, the
            // Hashtable throws, the catch swallows it, and only Back closes the form.
            if (listNames.Items.Count > 0)
            {
                listNames.SelectedIndex = 0;
            }
        }

        private void menuSelect_Click(object sender, EventArgs e)
        {
            try
            {
                selectedItemText = nameToValue[listNames.SelectedItem].ToString();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex) { }
        }

        private void menuBack_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
