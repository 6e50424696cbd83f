using System;
using DalviVel;
using MivoVex.UI;

namespace MivoVex.Class
{
    public class NorvoniaHandleUI
    {
        /// <summary>
        /// Prepares the storage folder before Home shows: the working folder and its files, the
        /// backup folder, and the template, restored from the backup or copied from the
        /// program's folder when missing, then backed up.
        /// </summary>
        public void Initialize(Splash splashForm)
        {
            NorvoniaFilehandler objNorvoniaFilehandler = new NorvoniaFilehandler();
            objNorvoniaFilehandler.createWorkingDirectory();
            objNorvoniaFilehandler.createLogFile();
            objNorvoniaFilehandler.createInboxFile();
            objNorvoniaFilehandler.createContactFile();
            objNorvoniaFilehandler.createOutgoingFile();
            objNorvoniaFilehandler.createSoapErrorLogFile();
            objNorvoniaFilehandler.createBackupDirectory();
            splashForm.Refresh();
            if (!objNorvoniaFilehandler.CheckTemplateFile())
            {
                // RestoreBackup gives 0 when there is no backup to restore.
                if (objNorvoniaFilehandler.RestoreBackup() == 0)
                {
                    objNorvoniaFilehandler.CopyTemplateFile();
                }
            }
            objNorvoniaFilehandler.BackUpFiles();
            splashForm.Refresh();
        }

        /// <summary>
        /// Opens the portal's subscribe page for this cell number.
        /// </summary>
        public void openSubscribeWap()
        {
            NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
            WAPBrowser _newBrowser = new WAPBrowser();
            _newBrowser.UrlString = "http://www.norvonia.example/wap/Subscribe.aspx?CellNumber=" + objFileHandler.GetCellNumber();
            _newBrowser.ShowDialog();
        }

        /// <summary>
        /// Opens the portal's share-widget page of a community (by name) or of a service or
        /// channel (by form id) for this cell number.
        /// </summary>
        public void openShareWidgetWap(string type, string name)
        {
            NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
            WAPBrowser _newBrowser = new WAPBrowser();
            _newBrowser.UrlString = "http://www.norvonia.example/wap/ShareWidget.aspx?Type=" + type + "&Name=" + name + "&CellNumber=" + objFileHandler.GetCellNumber();
            _newBrowser.ShowDialog();
        }
    }
}
