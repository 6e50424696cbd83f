/*
 * Clears the Stop.txt flag, starts the VShare engine, then runs the Home form with its splash only
 * if checkSettingFile returns true; otherwise it exits. Any startup exception is shown in a
 * warning box.
 */
using System;
using System.Windows.Forms;
using MivoVex.UI;

namespace MivoVex
{
    static class Program
    {

        [MTAThread]
        static void Main()
        {
            try
            {
                DalviVel.NorvoniaFilehandler objNorvoniaFilehandler = new DalviVel.NorvoniaFilehandler();
                // Home's Exit menu creates Stop.txt before quitting, so each start removes the
                // flag left by the last exit.
                objNorvoniaFilehandler.ManageFlagFile("Stop.txt", "Delete");
                objNorvoniaFilehandler.StartVShareEngine();
                if (objNorvoniaFilehandler.checkSettingFile())
                {
                    Application.Run(new Home(true));
                }
                else
                {
                    Application.Exit();
                }
            }
            catch (System.Exception ex) { MessageBox.Show("Error while loading NORVONIA. Error details are " + ex.Message, "NORVONIA Error Message", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1); }
        }
    }
}
