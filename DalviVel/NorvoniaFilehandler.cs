/*
 * Manages the application's on-device files: an XML settings file beside the executing assembly,
 * XML data files and folders under the configured storage folder, flag files, a dated text log,
 * media scans, image thumbnails and the external vShareEngine process. The constructor reads the
 * storage folder from the settings file once. Every data-file path is built by plain concatenation
 * onto that folder, so the folder value must end in a separator. Settings getters reload the
 * settings file on every call instead of caching it. Most data-file methods load the file if it
 * exists; otherwise they create it with an empty root element, save it, and return the path or the
 * loaded document.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;

namespace DalviVel
{
	public class NorvoniaFilehandler
	{
		/// <summary>
		/// StartVShareEngine passes SW_HIDE to ShowWindow to hide the started engine's window.
		/// </summary>
		private const int SW_HIDE=0;
		private const int SW_MINIMIZED=6;

		/// <summary>
		/// Native ShowWindow from the Windows CE core library, called with a process's main window
		/// handle.
		/// </summary>
		[DllImport("coredll.dll")]
		static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// Storage folder read from Settings/config/applicationFolder. It stays empty when no
		/// settings file exists at construction, so data-file paths are then just the bare file
		/// names.
		/// </summary>
		public string storageFolderName="";
		public NorvoniaFilehandler()
		{
			
			// The settings file may not exist yet because createSettingFile writes it later, so
			// the folder is read only when the file is present. Later appendSettingFile changes
			// are not seen by an instance that is already built.
			if(File.Exists(GetSettingFilePath()))
			{
				XmlDocument mDom = new XmlDocument() ;
				mDom.Load(GetSettingFilePath());
				storageFolderName = mDom.SelectSingleNode("Settings/config/applicationFolder").InnerText;
			}
			
		} 
	# region
		/// <summary>
		/// The user name is the auth token reversed: for example, token "abc1" gives "1cba". Like
		/// every settings getter, this throws if the node is missing, because SelectSingleNode then
		/// returns null.
		/// </summary>
		public string GetUserName()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return createUserName(mDom.SelectSingleNode("Settings/authresult/token").InnerText);
		}

		public string GetToken()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/authresult/token").InnerText;
		}

		public string GetCellNumber()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/authresult/mobile").InnerText;
		}

		public string GetVersion()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/config/version").InnerText;
		}

		public string GetResultCode()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/authresult/resultcode").InnerText;
		}

		public string GetVersionUpdateStatus()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/config/updateStatus").InnerText;
		}

		/// <summary>
		/// Both nodes must already exist. The whole document is written back, so all other settings
		/// are kept.
		/// </summary>
		public void UpdateVersionStatus(string version, string updateStatus)
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			mDom.SelectSingleNode("Settings/config/version").InnerText = version;
			mDom.SelectSingleNode("Settings/config/updateStatus").InnerText = updateStatus;
			mDom.Save(GetSettingFilePath());
		}

		public void UpdateResultCode(string resultCode)
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			mDom.SelectSingleNode("Settings/authresult/resultcode").InnerText = resultCode;
			mDom.Save(GetSettingFilePath());
		}

		public int GetVBEnginePollingTime()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			// Uses integer division by 1000: 30000 gives 30, 1500 gives 1, and anything under 1000
			// gives 0.
			return Convert.ToInt32(mDom.SelectSingleNode("Settings/config/vbenginePollingTime").InnerText) / 1000;
		}

		public string GetTransferDataWebServicePath()
		{
			XmlDocument mDom = new XmlDocument() ;
			mDom.Load(GetSettingFilePath());
			return mDom.SelectSingleNode("Settings/config/contentURL").InnerText;
		}

		private string createUserName(string token)
		{
			char[] charArray = token.ToCharArray();
			Array.Reverse(charArray);
			return new string(charArray);
		}

		/// <summary>
		/// Ensures the storage folder and its Norvonia_OutputFiles subfolder exist. The subfolder
		/// path has no separator added and relies on the trailing backslash that appendSettingFile
		/// writes. The returned code is the one set by the subfolder check: 1 if it already
		/// existed, 2 if it was created.
		/// </summary>
		public int createWorkingDirectory()
		{
			int statusCode;

			if(Directory.Exists(storageFolderName))
				statusCode = 1;
			else
			{
				Directory.CreateDirectory(storageFolderName);
				statusCode = 2;
			}

							
			if(Directory.Exists(storageFolderName + "Norvonia_OutputFiles"))
				statusCode = 1 ;
			else
			{
				Directory.CreateDirectory(storageFolderName + "Norvonia_OutputFiles") ;
				statusCode = 2 ;
			}

			return statusCode ;
		}

		public int createBackupDirectory()
		{
			int statusCode;

			// The backup folder is an absolute root path, independent of storageFolderName.
			// BackUpFiles needs it to exist before copying.
			if(Directory.Exists("\\NorvoniaBackup"))
				statusCode = 1;
			else
			{
				Directory.CreateDirectory("\\NorvoniaBackup");
				statusCode = 2;
			}

			return statusCode ;
		}

		public XmlDocument createLogFile()
		{
			XmlDocument myDom = new XmlDocument();

			if (File.Exists(storageFolderName + "LogFile.xml"))
			{
				myDom.Load(storageFolderName + "LogFile.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "LogFile.xml");
				fs.Close();
				// Seeds a new log with one empty section per data category under the MivoVex root.
				myDom.LoadXml("<MivoVex><MyCommunityData></MyCommunityData><MyChannelData></MyChannelData><MyServicesData></MyServicesData><MyGameData></MyGameData><MyResourceData></MyResourceData></MivoVex>");
				myDom.Save(storageFolderName + "LogFile.xml");
			}

			return myDom;
		}

		public XmlDocument createInboxFile()
		{
			XmlDocument myDom = new XmlDocument();

			if (File.Exists(storageFolderName + "InboxLog.xml"))
			{
				myDom.Load(storageFolderName + "InboxLog.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "InboxLog.xml");
				fs.Close();
				myDom.LoadXml("<InboxLog></InboxLog>");
				myDom.Save(storageFolderName + "InboxLog.xml");
			}

			return myDom;
		}

		public XmlDocument createContactFile()
		{
			XmlDocument myDom = new XmlDocument();

			if (File.Exists(storageFolderName + "ContactListData.xml"))
			{
				myDom.Load(storageFolderName + "ContactListData.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "ContactListData.xml");
				fs.Close();
				// New contact files start with a formid element holding 550000.
				myDom.LoadXml("<ContactListData><formid>550000</formid></ContactListData>");
				myDom.Save(storageFolderName + "ContactListData.xml");
			}

			return myDom;
		}

		public XmlDocument createOutgoingFile()
		{
			XmlDocument myDom = new XmlDocument();

			if (File.Exists(storageFolderName + "outgoingFile.xml"))
			{
				myDom.Load(storageFolderName + "outgoingFile.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "outgoingFile.xml");
				fs.Close();
				myDom.LoadXml("<MivoVexUpLoadData></MivoVexUpLoadData>");
				myDom.Save(storageFolderName + "outgoingFile.xml");
			}
			return myDom;
		}

		/// <summary>
		/// Creates an empty flag file whose name carries today's date, so CheckAutoPostFile reports
		/// true only on the day the flag was created.
		/// </summary>
		public void CreateAutoPostFile()
		{
			FileStream fs = File.Create(GetAutoPostFlagFilePath());
			fs.Close();
		}

		public bool CheckAutoPostFile()
		{
			if (File.Exists(GetAutoPostFlagFilePath()))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool CheckTemplateFile()
		{
			if (File.Exists(storageFolderName + "TemplateFile.xml"))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns 1 if the log already existed, or 2 if it was created empty.
		/// </summary>
		public int createSoapErrorLogFile()
		{
			int statusCode;

			if(File.Exists(storageFolderName + "SoapErrorLog.xml"))
				statusCode = 1;
			else
			{
				File.Create(storageFolderName + "SoapErrorLog.xml").Close();
				statusCode = 2;
			}

			return statusCode;
		}

		/// <summary>
		/// Returns 0 when there is no template to back up, or 2 after overwriting the backup copy.
		/// </summary>
		public int BackUpFiles()
		{
			int status = 0;
			if (File.Exists(storageFolderName + "TemplateFile.xml"))
			{
				File.Copy(storageFolderName + "TemplateFile.xml", "\\NorvoniaBackup\\TemplateFile.xml", true);
				status = 2;
			}
			return status;
		}

		/// <summary>
		/// Mirror of BackUpFiles: returns 0 when no backup exists, or 2 after overwriting the
		/// working template.
		/// </summary>
		public int RestoreBackup()
		{
			int status = 0;
			if (File.Exists("\\NorvoniaBackup\\TemplateFile.xml"))
			{
				File.Copy("\\NorvoniaBackup\\TemplateFile.xml", storageFolderName + "TemplateFile.xml", true);
				status = 2;
			}
			return status;
		}
	#endregion 

		/// <summary>
		/// Guarantees the returned path points to a valid XML file, creating one with an empty
		/// NorvoniaTemplate root if needed.
		/// </summary>
		public string GetTemplateFileName()
		{
			if(File.Exists(storageFolderName + "TemplateFile.xml") == false)
			{
				XmlDocument myDom = new XmlDocument() ;
				FileStream fs = File.Create(storageFolderName + "TemplateFile.xml") ;
				fs.Close() ;
				myDom.LoadXml("<NorvoniaTemplate></NorvoniaTemplate>") ;
				myDom.Save(storageFolderName + "TemplateFile.xml") ;
			}

			return storageFolderName + "TemplateFile.xml";
		}

		/// <summary>
		/// Unlike the other name getters, this does not create the file; createInboxFile does that.
		/// </summary>
		public string GetInboxFileName()
		{
			return storageFolderName + "InboxLog.xml";
		}

		public XmlDocument GetTemplateFileDom()
		{
			XmlDocument myDom = new XmlDocument();
			try
			{
				if (File.Exists(storageFolderName + "TemplateFile.xml"))
				{
					myDom.Load(storageFolderName + "TemplateFile.xml");
				}
				else
				{
					FileStream fs = File.Create(storageFolderName + "TemplateFile.xml") ;
					fs.Close();
					myDom.LoadXml("<NorvoniaTemplate></NorvoniaTemplate>") ;
					myDom.Save(storageFolderName + "TemplateFile.xml") ;
				}
			}
			catch(Exception)
			{
				// Any load or create failure, such as a malformed template, raises a
				// ReDownload.txt flag beside the assembly instead of an exception. The document is
				// returned either way.
				ManageFlagFile("ReDownload.txt","Create");
			}
			return myDom;
		}

		public string GetLogFileName()
		{
			if(File.Exists(storageFolderName + "LogFile.xml") == false)
			{
				XmlDocument myDom = new XmlDocument() ;
				FileStream fs = File.Create(storageFolderName + "LogFile.xml") ;
				fs.Close() ;
				myDom.LoadXml("<MivoVex><MyCommunityData></MyCommunityData><MyChannelData></MyChannelData><MyServicesData></MyServicesData><MyGameData></MyGameData><MyResourceData></MyResourceData></MivoVex>") ;
				myDom.Save(storageFolderName + "LogFile.xml") ;
			}

			return storageFolderName + "LogFile.xml";
		}

		public string GetContactFileName()
		{
			if(File.Exists(storageFolderName + "ContactListData.xml") == false)
			{
				// Hands creation to createContactFile and ignores the document it returns.
				createContactFile();
			}
			return storageFolderName + "ContactListData.xml";
		}

		public XmlDocument GetLogFileDom()
		{
			XmlDocument myDom = new XmlDocument();
			if (File.Exists(storageFolderName + "LogFile.xml"))
			{
				myDom.Load(storageFolderName + "LogFile.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "LogFile.xml");
				fs.Close();
				myDom.LoadXml("<MivoVex><MyCommunityData></MyCommunityData><MyChannelData></MyChannelData><MyServicesData></MyServicesData><MyGameData></MyGameData><MyResourceData></MyResourceData></MivoVex>");
				myDom.Save(storageFolderName + "LogFile.xml");
			}
			return myDom;
		}

		public string GetOutgoingFileName()
		{
			if(File.Exists(storageFolderName + "outgoingFile.xml") == false)
			{
				XmlDocument myDom = new XmlDocument() ;
				FileStream fs = File.Create(storageFolderName + "outgoingFile.xml") ;
				fs.Close() ;
				myDom.LoadXml("<MivoVexUpLoadData></MivoVexUpLoadData>") ;
				myDom.Save(storageFolderName + "outgoingFile.xml") ;
			}

			return storageFolderName + "outgoingFile.xml";
		}

		public XmlDocument GetOutgoingFileDom()
		{
			XmlDocument myDom = new XmlDocument();
			if (File.Exists(storageFolderName + "outgoingFile.xml"))
			{
				myDom.Load(storageFolderName + "outgoingFile.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "outgoingFile.xml");
				fs.Close();
				myDom.LoadXml("<MivoVexUpLoadData></MivoVexUpLoadData>");
				myDom.Save(storageFolderName + "outgoingFile.xml");
			}
			return myDom;
		}

		public string GetSyncFileName()
		{
			if(File.Exists(storageFolderName + "SyncFile.xml") == false)
			{
				XmlDocument myDom = new XmlDocument() ;
				FileStream fs = File.Create(storageFolderName + "SyncFile.xml") ;
				fs.Close() ;
				// The sync file uses the same root element as the outgoing file.
				myDom.LoadXml("<MivoVexUpLoadData></MivoVexUpLoadData>") ;
				myDom.Save(storageFolderName + "SyncFile.xml") ;
			}

			return storageFolderName + "SyncFile.xml";
		}

		public XmlDocument GetSyncFileDom()
		{
			XmlDocument myDom = new XmlDocument();
			if (File.Exists(storageFolderName + "SyncFile.xml"))
			{
				myDom.Load(storageFolderName + "SyncFile.xml");
			}
			else
			{
				FileStream fs = File.Create(storageFolderName + "SyncFile.xml");
				fs.Close();
				myDom.LoadXml("<MivoVexUpLoadData></MivoVexUpLoadData>");
				myDom.Save(storageFolderName + "SyncFile.xml");
			}
			return myDom;
		}

		/// <summary>
		/// Existing settings win: when the file exists, the response is ignored and the stored
		/// document is returned. Otherwise the response is wrapped in a Settings root, so it must
		/// be well-formed XML content. The getters later expect it to supply authresult and config
		/// elements.
		/// </summary>
		public XmlDocument createSettingFile(string authenicationResponse)
		{
			XmlDocument myDom = new XmlDocument() ;
			string strPath = GetSettingFilePath();

			if(File.Exists(strPath))
			{
				myDom.Load(strPath) ;
			}
			else
			{
				FileStream fs = File.Create(strPath);
				fs.Close();
				myDom.LoadXml("<Settings>" + authenicationResponse + "</Settings>") ;
				myDom.Save(strPath);
			}
			return myDom;
		}

		/// <summary>
		/// Settings live beside the executing assembly rather than in the storage folder, so they
		/// can be read before the storage folder is known.
		/// </summary>
		public string GetSettingFilePath()
		{
			// Get the base path for the executing assembly
			string BaseDir = Assembly.GetExecutingAssembly().Location;
      
			// Get the directory that the assembly resides in
			BaseDir = Path.GetDirectoryName(BaseDir);
			BaseDir = BaseDir + Path.DirectorySeparatorChar + "SettingFile.xml";

			return BaseDir;

		}

		public string GetAutoPostFlagFilePath()
		{
			// Get the base path for the executing assembly
			string BaseDir = Assembly.GetExecutingAssembly().Location;
      
			// Get the directory that the assembly resides in
			BaseDir = Path.GetDirectoryName(BaseDir);
			// The name joins a two-digit day, a two-digit month and a four-digit year with no
			// separators, giving AutoPost_ plus eight digits. Each day therefore needs a new flag.
			BaseDir = BaseDir + Path.DirectorySeparatorChar + "AutoPost_" + DateTime.Today.ToString("dd") + DateTime.Today.ToString("MM") + DateTime.Today.Year.ToString() + ".txt";

			return BaseDir;

		}

		/// <summary>
		/// The trailing backslash lets callers append a file name directly.
		/// </summary>
		public string GetOutGoingFolderPath()
		{
			return storageFolderName + "Norvonia_OutputFiles" + "\\";
		}

		/// <summary>
		/// Adds an applicationFolder element under the last child of the Settings root. The
		/// constructor reads Settings/config/applicationFolder, so this works only when config is
		/// that last child. Does nothing when the settings file is absent.
		/// </summary>
		public void appendSettingFile(string userSelection)
		{
			XmlDocument mDom = new XmlDocument() ;
			string strPath = GetSettingFilePath();

			if(File.Exists(strPath))
			{
				mDom.Load(strPath) ;

				XmlDocument nDom = new XmlDocument() ;

				string path="";

				// Any selection other than exactly "Phone Memory" picks the storage card folder.
				// Both paths end in a backslash to suit the concatenation used elsewhere.
				if(userSelection == "Phone Memory")
				{
					path = "\\MivoVex\\";
				}
				else
				{
					path = "\\Storage Card\\MivoVex\\";
				}

				string sXML = "<applicationFolder>" + path + "</applicationFolder>";

				nDom.LoadXml(sXML) ;
				XmlNode myNode = mDom.ImportNode(nDom.FirstChild, true);
				mDom.DocumentElement.LastChild.AppendChild(myNode);
				mDom.Save(strPath);
			}

		}
		
		public Boolean checkSettingFile()
		{
			if(File.Exists(GetSettingFilePath()))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Works on a flag file beside the assembly. An existing file with Delete is deleted and
		/// returns true; an existing file with any other action returns true. A missing file with
		/// Create is created and returns true; a missing file with any other action returns false.
		/// So any other action just reports whether the file exists.
		/// </summary>
		public Boolean ManageFlagFile(string fileName, string action)
		{
			string flagFilePath;
			// Get the base path for the executing assembly
			string BaseDir = Assembly.GetExecutingAssembly().Location;
      
			// Get the directory that the assembly resides in
			BaseDir = Path.GetDirectoryName(BaseDir);
			flagFilePath = BaseDir + Path.DirectorySeparatorChar + fileName;
			if (File.Exists(flagFilePath))
			{
				if (action == "Delete")
				{
					File.Delete(flagFilePath);
					return true;
				}
				else
					return true;
			}
			else
			{
				if (action == "Create")
				{
					FileStream fs = File.Create(flagFilePath);
					fs.Close();
					return true;
				}
				else
					return false;
			}
		}

		/// <summary>
		/// Shell execute with the Open verb lets the system choose the program for a document path,
		/// not only for executables.
		/// </summary>
		public void ProcessStart(String fileName)
		{
			System.Diagnostics.Process process = new System.Diagnostics.Process();
			process.StartInfo.FileName = fileName;
			process.StartInfo.Verb = "Open";
			process.StartInfo.UseShellExecute = true;
			process.Start();
		}

		/// <summary>
		/// Creating the file first truncates it, so the message replaces any earlier contents and
		/// ends with a newline.
		/// </summary>
		public void writeFile(string filePath, string message)
		{
			FileStream file = File.Create(filePath);
			file.Close();
			
			StreamWriter sw = File.AppendText(filePath);
			sw.WriteLine(message);
			sw.Close();
		}

		/// <summary>
		/// Sorts a folder's files, not its subfolders, into three tables keyed by file name with
		/// the full path as value. The returned list always holds the image, video and audio tables
		/// at indexes 0, 1 and 2, each empty when nothing matches.
		/// </summary>
		public ArrayList ScanMediaFiles(string folderPath)
		{
			ArrayList fileTypeCollection = new ArrayList();

			Hashtable imageTable = new Hashtable();
			Hashtable videoTable = new Hashtable();
			Hashtable audioTable = new Hashtable();

			//gets all filenames for the specified folder path
			DirectoryInfo objDirInfo = new DirectoryInfo(folderPath);
			FileInfo[] objFileInfo = objDirInfo.GetFiles();
			for(int i=0;i<objFileInfo.Length;i++)
			{
				// The extension is upper-cased, so .jpg and .JPG both match. Files with other
				// extensions are skipped.
				switch(objFileInfo[i].Extension.ToUpper())
				{
					case ".JPG":
					case ".PNG":
					case ".GIF":
					case ".BMP":
							imageTable.Add(objFileInfo[i].Name, objFileInfo[i].FullName);
							break;
					case ".3GP":
					case ".WMV":
					case ".3G2":
					case ".MP4":
							videoTable.Add(objFileInfo[i].Name, objFileInfo[i].FullName);
							break;
					case ".MP3":
					case ".MID":
					case ".AMR":
					case ".WAV":
					case ".WMA":
							audioTable.Add(objFileInfo[i].Name, objFileInfo[i].FullName);
							break;
						default:
							break;
				}

			}

			fileTypeCollection.Add(imageTable);
			fileTypeCollection.Add(videoTable);
			fileTypeCollection.Add(audioTable);

			return fileTypeCollection;
		}

		public void CopyTemplateFile()
		{
			// Get the base path for the executing assembly
			string BaseDir = Assembly.GetExecutingAssembly().Location;
      
			// Get the directory that the assembly resides in
			BaseDir = Path.GetDirectoryName(BaseDir);
			string sourcepath = BaseDir + Path.DirectorySeparatorChar + "TemplateFile.xml";

			File.Copy(sourcepath, storageFolderName + "TemplateFile.xml", true);
		}
		/// <summary>
		/// Shrinks an image by whole-number factors aimed at about 70 by 60 pixels. A 640x480 image
		/// gets factors 9 and 8 and becomes 71x60. A 50x40 image keeps factor 1 and is redrawn at
		/// full size.
		/// </summary>
		public Bitmap ScaleImage(string imageFileName)
		{
			Bitmap origimage = new Bitmap(imageFileName);
			int width = origimage.Width / 70;
			int height = origimage.Height / 60;
			// Factors are clamped to 1 for images under 70 wide or 60 high, which avoids division
			// by zero below.
			if(width == 0)
				width =1;
			if(height == 0)
				height =1;
			
			Bitmap newsizeimage = new Bitmap(origimage.Width / width, origimage.Height / height);
			Graphics g = Graphics.FromImage(newsizeimage);
			Rectangle drect = new Rectangle(0,0,origimage.Width/width ,origimage.Height/height );
			Rectangle srect = new Rectangle(0,0,origimage.Width,origimage.Height);
			g.DrawImage(origimage, drect, srect, GraphicsUnit.Pixel);
			g.Dispose();
			// The source bitmap is disposed here; the caller owns the returned bitmap.
			origimage.Dispose();
			
			return newsizeimage;
		}
		/// <summary>
		/// Appends a timestamped line to a per-day log at the root, named with an unpadded
		/// day-month-year. Any failure is swallowed, so logging never throws to the caller.
		/// </summary>
		public void writeToLog(string message)
		{ 
			try
			{
				string dd;
				dd = DateTime.Today.Day.ToString();
				dd = dd+"-"+DateTime.Today.Month.ToString();
				dd = dd+"-"+DateTime.Today.Year.ToString();
			
				string filePath = "\\NorvoniaMobileLog-"+dd+".txt"; 
				if(File.Exists(filePath))
				{
					writeToFile(filePath, message);
				}
				else
				{
					FileStream file;
					file = File.Create(filePath);
					file.Close();
					writeToFile(filePath, message);
				}
			}
			catch(Exception e)
			{
				string exception = e.Message;
			}
		}
		private void writeToFile(string filePath, string message)
		{
			StreamWriter sw = File.AppendText(filePath);
			// Writes an extra newline first, so entries are separated by a blank line.
			sw.WriteLine(sw.NewLine + System.DateTime.Now.ToString() + " " + message);
			sw.Close();
		}

		/// <summary>
		/// Launches vShareEngine.exe from the assembly folder and hides its window. Returns false
		/// when the executable is absent or when Start throws. An exception after a successful
		/// start is swallowed and still returns true.
		/// </summary>
		public Boolean StartVShareEngine()
		{
			Boolean isStarted=false;
			try
			{
				
				// Get the base path for the executing assembly
				string BaseDir = Assembly.GetExecutingAssembly().Location;
      
				// Get the directory that the assembly resides in
				BaseDir = Path.GetDirectoryName(BaseDir);
				BaseDir = BaseDir + Path.DirectorySeparatorChar + "vShareEngine.exe";

				if(File.Exists(BaseDir))
				{
					System.Diagnostics.Process proc = new System.Diagnostics.Process();

					System.Diagnostics.ProcessStartInfo procInfo = proc.StartInfo;
					procInfo.FileName = BaseDir;

					isStarted =  proc.Start();
					// Waiting for input idle lets the engine create its main window, so the handle
					// passed to ShowWindow refers to it.
					proc.WaitForInputIdle();

					ShowWindow(proc.MainWindowHandle, SW_HIDE);
				}

			}
			catch(Exception)
			{
			}
			return isStarted;

		}

		public void KillVShareEngine()
		{
			// A null result means no engine process was found, so nothing is killed.
			Process p = Process.GetvShareEngineProcess();

			if(p!=null)
			{
				p.Kill();
			}
		}

		/// <summary>
		/// Reports true exactly when GetvShareEngineProcess returns a process.
		/// </summary>
		public Boolean VShareRunStatus()
		{
			Process p = Process.GetvShareEngineProcess();
			if(p!=null)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// These three polling values are returned as stored, without the division by 1000 applied
		/// in GetVBEnginePollingTime. Convert.ToInt32 throws on non-numeric text.
		/// </summary>
		public int GetMaxPollingInterval()
		{
			XmlDocument mDom = new XmlDocument();
			
			mDom.Load(GetSettingFilePath());
			
			return Convert.ToInt32(mDom.SelectSingleNode("Settings/config/vbengineMaxPollingTime").InnerText);
		}

		public int GetMinPollingInterval()
		{
			XmlDocument mDom = new XmlDocument();
			
			mDom.Load(GetSettingFilePath());
			
			return Convert.ToInt32(mDom.SelectSingleNode("Settings/config/vbengineMinPollingTime").InnerText);
		}

		public int GetDeltaInterval()
		{
			XmlDocument mDom = new XmlDocument();
			
			mDom.Load(GetSettingFilePath());
			
			return Convert.ToInt32(mDom.SelectSingleNode("Settings/config/vbenginePollingInterval").InnerText);
		}

	}
}
