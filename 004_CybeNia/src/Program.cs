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
            // Any exception that escapes the main form ends the process silently, with no message.
            try
            {
                Application.Run(new MainForm());
            }
            catch (Exception)
            {
            }
        }
	}
}
