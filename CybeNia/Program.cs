using System;
using System.Windows.Forms;

namespace CybeNia
{

	static class Program
	{
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Any exception that escapes the main form is shown before the process ends.
            try
            {
                Application.Run(new MainForm());
            }
            catch (Exception ex)
            {
                MessageBox.Show("NORVONIA setup has stopped. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
	}
}
