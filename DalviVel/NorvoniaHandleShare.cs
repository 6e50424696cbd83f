using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using DalviVel.com.norvonia.www;

namespace DalviVel
{
    /// <summary>
    /// Shares and posts: queues community uploads, service shares, mail shares and asynchronous
    /// service posts in outgoingFile.xml for the transfer engine, and posts synchronous services
    /// straight to the content web service.
    /// </summary>
    public class NorvoniaHandleShare
    {
        /// <summary>
        /// False when the posted form has CacheData "false": its earlier data is then replaced by
        /// the reply instead of kept beside it.
        /// </summary>
        public bool cacheDataFlag = true;
        /// <summary>
        /// False while a synchronous post is on its way, true once its reply is stored.
        /// </summary>
        public bool workerThreadDone = true;

        private NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();

        public string getTimeStamp()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// The extension with its dot, e.g. ".jpg".
        /// </summary>
        public string getFileExtension(string path)
        {
            return Path.GetExtension(path);
        }

        /// <summary>
        /// Number of 102400-byte chunks the transfer sends the file in (the size EncodeFile reads);
        /// text that is not a file goes in one chunk.
        /// </summary>
        public string getTotalChunk(string filePath)
        {
            long totalChunk = 1;
            if (File.Exists(filePath))
            {
                long fileLength = new FileInfo(filePath).Length;
                totalChunk = (fileLength + 102399) / 102400;
                if (totalChunk == 0)
                {
                    totalChunk = 1;
                }
            }
            return totalChunk.ToString();
        }

        public XmlAttribute CreateAttribute(XmlDocument doc, string name, string value)
        {
            XmlAttribute objAttribute = doc.CreateAttribute(name);
            objAttribute.Value = value;
            return objAttribute;
        }

        /// <summary>
        /// A copy of the form (with its other forms) whose value controls - TextBox, ListBox,
        /// ImageBox and Input - are emptied.
        /// </summary>
        public XmlNode GetBlankServiceSchema(XmlNode formNode)
        {
            XmlNode blankNode = formNode.CloneNode(true);
            foreach (XmlNode valueNode in blankNode.SelectNodes(".//TextBox | .//ListBox | .//ImageBox | .//Input"))
            {
                while (valueNode.HasChildNodes)
                {
                    valueNode.RemoveChild(valueNode.FirstChild);
                }
            }
            return blankNode;
        }

        /// <summary>
        /// Posts the form to the content web service and stores the reply in LogFile.xml (data) and
        /// TemplateFile.xml (templates). The post goes through SyncFile.xml so that file inputs are
        /// sent chunk by chunk. Returns the server's SoapFault message, or "" when there is none.
        /// </summary>
        public string DoSynchronousPostBack(XmlNode serviceNode)
        {
            string rtnMsg = "";
            workerThreadDone = false;
            try
            {
                XmlDocument syncDom = objFileHandler.GetSyncFileDom();
                XmlElement postNode = syncDom.CreateElement("NorvoniaPostBack");
                postNode.AppendChild(syncDom.ImportNode(serviceNode, true));
                syncDom.DocumentElement.AppendChild(postNode);
                syncDom.Save(objFileHandler.GetSyncFileName());

                XmlDocument xmllistNorvoniaData = new XmlDocument();
                xmllistNorvoniaData.LoadXml("<Traversal></Traversal>");
                XmlDocument xmllistTemplates = new XmlDocument();
                xmllistTemplates.LoadXml("<Traversal></Traversal>");
                XmlDocument xmllistSoapfault = new XmlDocument();
                xmllistSoapfault.LoadXml("<Traversal></Traversal>");
                NorvoniaHandleXML objHandleXML = new NorvoniaHandleXML();

                ContentPushPullServices objService = new ContentPushPullServices();
                objService.Url = objFileHandler.GetTransferDataWebServicePath();
                NorvoniaDataClass objNorvoniaData = new NorvoniaDataClass();
                string strXMLToSend = objNorvoniaData.getCommunityTranferXMLData("Sync");
                while (strXMLToSend != "")
                {
                    string strReply = objService.NorvoniaPostBack(strXMLToSend, objFileHandler.GetCellNumber(), getDeviceMemorySize());
                    if (strReply != null && strReply != "")
                    {
                        objHandleXML.HydrateXML(strReply, xmllistNorvoniaData, xmllistTemplates, xmllistSoapfault);
                    }
                    objNorvoniaData.doUpdateOutgoingXml("Sync");
                    strXMLToSend = objNorvoniaData.getCommunityTranferXMLData("Sync");
                }

                if (!cacheDataFlag)
                {
                    foreach (XmlNode formIDNode in xmllistNorvoniaData.DocumentElement.SelectNodes("NorvoniaData/FormID"))
                    {
                        DoServiceDataDelete(Convert.ToInt32(formIDNode.InnerText));
                    }
                }
                objHandleXML.SaveXMLNodesinFiles(xmllistNorvoniaData, xmllistTemplates, xmllistSoapfault);

                foreach (XmlNode faultNode in xmllistSoapfault.DocumentElement.ChildNodes)
                {
                    XmlNode messageNode = faultNode.SelectSingleNode("Message");
                    string faultMsg = (messageNode != null) ? messageNode.InnerText : faultNode.InnerText;
                    rtnMsg = (rtnMsg == "") ? faultMsg : rtnMsg + "\r\n" + faultMsg;
                }
            }
            catch (Exception ex)
            {
                // A post that failed is not tried again: the next one starts from an empty sync file.
                XmlDocument syncDom = objFileHandler.GetSyncFileDom();
                syncDom.DocumentElement.RemoveAll();
                syncDom.Save(objFileHandler.GetSyncFileName());
                rtnMsg = ex.Message;
            }
            workerThreadDone = true;
            return rtnMsg;
        }

        /// <summary>
        /// Queues an asynchronous service post. getCommunityTranferXMLData("Async") sends the form
        /// inside NorvoniaPostBackXML, chunk by chunk for file inputs.
        /// </summary>
        public void appendServiceUploadData(XmlNode serviceNode)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            XmlElement postNode = objXmlDoc.CreateElement("NorvoniaPostBack");
            postNode.AppendChild(objXmlDoc.ImportNode(serviceNode, true));
            appendOutgoingNode(postNode);
        }

        /// <summary>
        /// Queues one community upload: data is a file path (sent in chunks) or a blog text.
        /// </summary>
        public void appendUploadDataDetails(string formID, string controlID, string title, string data, string name, bool isAggregate)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            XmlElement uploadNode = objXmlDoc.CreateElement("NorvoniaUpLoadData");
            appendTextElement(uploadNode, "FormID", formID);
            appendTextElement(uploadNode, "ControlID", controlID);
            appendTextElement(uploadNode, "Title", title);
            appendTextElement(uploadNode, "Name", name);
            appendDataChunk(uploadNode, data, isAggregate);
            appendOutgoingNode(uploadNode);
        }

        /// <summary>
        /// The id of the community control that takes the share type ("1" blog, "2" photo, "3"
        /// audio, "4" video).
        /// </summary>
        public string getControlID(string formID, string shareType)
        {
            NorvoniaHandleDynamicPages objDynamicPages = new NorvoniaHandleDynamicPages();
            return objDynamicPages.GetCommunityControlID(formID, shareType);
        }

        /// <summary>
        /// One "title\t\t\tformID" per community (ParentControlID 200000) of TemplateFile.xml.
        /// </summary>
        public ArrayList getShareCommunityList()
        {
            ArrayList communityList = new ArrayList();
            XmlDocument templateDom = objFileHandler.GetTemplateFileDom();
            foreach (XmlNode formTemplate in templateDom.SelectNodes("NorvoniaTemplate/FormTemplate"))
            {
                XmlNode formNode = formTemplate.ChildNodes[2];
                if (formNode != null && formNode.Attributes["ParentControlID"] != null && formNode.Attributes["ParentControlID"].Value == "200000")
                {
                    communityList.Add(formNode.Attributes["TitleHandler"].Value + "\t\t\t" + formNode.Attributes["id"].Value);
                }
            }
            return communityList;
        }

        /// <summary>
        /// Queues a file shared to a service without opening its page: the service's blank form
        /// with the file in its input of the share type ("2" Image, "3" Music, "4" Video), posted
        /// as the page itself posts it.
        /// </summary>
        public void SetServiceShare(string formID, string fileName, bool isAggregate, string shareType, bool isMultidestination)
        {
            NorvoniaHandleDynamicPages objDynamicPages = new NorvoniaHandleDynamicPages();
            XmlNode shareNode = GetBlankServiceSchema(objDynamicPages.getServiceNode(Convert.ToInt32(formID)).ChildNodes[2]);
            string inputType = "";
            switch (shareType)
            {
                case "2":
                    inputType = "Image";
                    break;
                case "3":
                    inputType = "Music";
                    break;
                case "4":
                    inputType = "Video";
                    break;
            }
            // Files are read from the form's own inputs and those of its other forms only.
            XmlNode inputNode = shareNode.SelectSingleNode("Input[@type='" + inputType + "'] | OtherForms/*/Input[@type='" + inputType + "']");
            XmlDocument ownerDoc = shareNode.OwnerDocument;
            inputNode.InnerText = fileName;
            if (isAggregate)
            {
                inputNode.Attributes.Append(CreateAttribute(ownerDoc, "TotalChunk", "1"));
            }
            else
            {
                inputNode.Attributes.Append(CreateAttribute(ownerDoc, "TotalChunk", getTotalChunk(fileName)));
            }
            inputNode.Attributes.Append(CreateAttribute(ownerDoc, "CurrentChunk", "1"));
            inputNode.Attributes.Append(CreateAttribute(ownerDoc, "FileName", fileName.Replace(objFileHandler.GetOutGoingFolderPath(), "")));
            if (isAggregate)
            {
                inputNode.Attributes.Append(CreateAttribute(ownerDoc, "Aggregate", "True"));
            }
            if (isMultidestination)
            {
                shareNode.Attributes.Append(CreateAttribute(ownerDoc, "Multidestination", "true"));
            }
            appendServiceUploadData(shareNode);
        }

        /// <summary>
        /// Queues a file shared by mail (vMail, form 490125) to the comma separated email addresses
        /// and phone numbers.
        /// </summary>
        public void SetNorvoniaMail(string emails, string numbers, string fileName, bool isMultidestination, string shareType, bool isAggregate)
        {
            XmlDocument objXmlDoc = new XmlDocument();
            XmlElement uploadNode = objXmlDoc.CreateElement("NorvoniaUpLoadData");
            appendTextElement(uploadNode, "FormID", "490125");
            appendTextElement(uploadNode, "EmailID", emails);
            appendTextElement(uploadNode, "MobileNo", numbers);
            appendTextElement(uploadNode, "SubType", shareType);
            appendTextElement(uploadNode, "Name", Path.GetFileName(fileName));
            if (isMultidestination)
            {
                uploadNode.Attributes.Append(CreateAttribute(objXmlDoc, "Multidestination", "true"));
            }
            appendDataChunk(uploadNode, fileName, isAggregate);
            appendOutgoingNode(uploadNode);
        }

        /// <summary>
        /// Removes the stored data of the form from LogFile.xml, with the files it received.
        /// </summary>
        public void DoServiceDataDelete(int formID)
        {
            XmlDocument logDom = objFileHandler.GetLogFileDom();
            foreach (XmlNode formNode in logDom.DocumentElement.SelectNodes("*/FormID[@id='" + formID + "']"))
            {
                foreach (XmlNode dataNode in formNode.SelectNodes("ControlID/NorvoniaData/PayLoad/Data"))
                {
                    if (dataNode.InnerText.StartsWith(objFileHandler.storageFolderName) && File.Exists(dataNode.InnerText))
                    {
                        File.Delete(dataNode.InnerText);
                    }
                }
                formNode.ParentNode.RemoveChild(formNode);
            }
            logDom.Save(objFileHandler.GetLogFileName());
        }

        /// <summary>
        /// Posts the blank form of every service whose form has AutoPost "true": synchronous
        /// services (Async "0") at once, the others through the outgoing queue.
        /// </summary>
        public void DoAutoPostServiceSchema()
        {
            XmlDocument templateDom = objFileHandler.GetTemplateFileDom();
            foreach (XmlNode formTemplate in templateDom.SelectNodes("NorvoniaTemplate/FormTemplate"))
            {
                XmlNode formNode = formTemplate.ChildNodes[2];
                if (formNode == null || formNode.Attributes["AutoPost"] == null || formNode.Attributes["AutoPost"].Value != "true")
                {
                    continue;
                }
                XmlNode webServiceNode = formNode.SelectSingleNode("ProviderWebService | Panel/ProviderWebService");
                XmlNode blankNode = GetBlankServiceSchema(formNode);
                if (webServiceNode != null && webServiceNode.Attributes["Async"] != null && webServiceNode.Attributes["Async"].Value == "0")
                {
                    cacheDataFlag = (formNode.Attributes["CacheData"] == null || formNode.Attributes["CacheData"].Value != "false");
                    DoSynchronousPostBack(blankNode);
                }
                else
                {
                    appendServiceUploadData(blankNode);
                }
            }
        }

        private void appendTextElement(XmlElement parentNode, string name, string text)
        {
            XmlElement textNode = parentNode.OwnerDocument.CreateElement(name);
            textNode.InnerText = text;
            parentNode.AppendChild(textNode);
        }

        /// <summary>
        /// Data and its Chunk (current chunk 1 of Total) as getCommunityTranferXMLData and
        /// doUpdateOutgoingXml read them; an aggregate share goes in one piece.
        /// </summary>
        private void appendDataChunk(XmlElement uploadNode, string data, bool isAggregate)
        {
            appendTextElement(uploadNode, "Data", data);
            appendTextElement(uploadNode, "Chunk", "1");
            XmlNode chunkNode = uploadNode.LastChild;
            if (isAggregate)
            {
                chunkNode.Attributes.Append(CreateAttribute(uploadNode.OwnerDocument, "Total", "1"));
                uploadNode.Attributes.Append(CreateAttribute(uploadNode.OwnerDocument, "Aggregate", "True"));
            }
            else
            {
                chunkNode.Attributes.Append(CreateAttribute(uploadNode.OwnerDocument, "Total", getTotalChunk(data)));
            }
        }

        private void appendOutgoingNode(XmlNode queueNode)
        {
            XmlDocument outgoingDom = objFileHandler.createOutgoingFile();
            outgoingDom.DocumentElement.AppendChild(outgoingDom.ImportNode(queueNode, true));
            outgoingDom.Save(objFileHandler.GetOutgoingFileName());
        }

        /// <summary>
        /// Free space, in KB, of the memory the program lies in.
        /// </summary>
        private int getDeviceMemorySize()
        {
            DriveInfo objDrive = new DriveInfo(Path.GetPathRoot(Assembly.GetExecutingAssembly().Location));
            return (int)Math.Min(objDrive.AvailableFreeSpace / 1024, int.MaxValue);
        }
    }
}
