#region using directives.
using System;
using System.Xml;
using System.IO;
#endregion
namespace DalviVel
{
    public class NorvoniaHandleXML
    {
        public string strAcknoledgement = "";
        #region Hydrate XML Node in Local XMLDocuments
        /// <summary>
        /// Extract Traversal/NorvoniaData/Template/SOAPFault nodes from input XML and add separately to xMLDocument passed it.
        /// </summary>
        /// <param name="strXML">Incoming raw XML in string format</param>
        /// <param name="xmllistNorvoniaData">XMLDocument containing Traversal/NorvoniaData nodes</param>
        /// <param name="xmllistTemplates">XMLDocument containing Traversal/Template nodes</param>
        /// <param name="xmllistSoapfault">XMLDocument containing Traversal/SOAPFault nodes</param>
        public void HydrateXML(string strXML, XmlDocument xmllistNorvoniaData,XmlDocument xmllistTemplates,XmlDocument xmllistSoapfault)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strXML);
            XmlNodeList objnewlistData = xmlDoc.GetElementsByTagName("NorvoniaData");
            XmlNodeList objnewlistTemplate = xmlDoc.GetElementsByTagName("Template");
            XmlNodeList objnewlistSOAPFault = xmlDoc.GetElementsByTagName("SoapFault");
            
            #region Implementation to add Templates to the Templates document
            if (objnewlistTemplate != null)
            {
                //For loop iterates for each Template element nodes extracted from input XML
                int i = objnewlistTemplate.Count;
                for (int j = 0; j < i; j++)
                {
                    System.Xml.XmlNode node = objnewlistTemplate[j];
                    XmlNode newnode1 = xmllistTemplates.ImportNode(node, true);
                    xmllistTemplates.DocumentElement.AppendChild(newnode1);
                }

            }
            #endregion
            #region Implementation to add NorvoniaData to the NorvoniaData document
            if (objnewlistData != null)
            {
                int j = objnewlistData.Count;
                for (int k = 0; k < j; k++)
                {
                    System.Xml.XmlNode node1 = objnewlistData[k];
                    System.Xml.XmlNode newnodedata = xmllistNorvoniaData.ImportNode(node1, true);
                    xmllistNorvoniaData.DocumentElement.AppendChild(newnodedata);

                }
            }

            #endregion


            #region Implementation to add SOAPFault to the SOAPFault document
            if (objnewlistSOAPFault != null)
            {
                //For loop iterates for each SoapFault element nodes extracted from input XML
                int i = objnewlistSOAPFault.Count;
                for (int j = 0; j < i; j++)
                {
                    System.Xml.XmlNode node = objnewlistSOAPFault[j];
                    XmlNode newnode1 = xmllistSoapfault.ImportNode(node, true);
                    xmllistSoapfault.DocumentElement.AppendChild(newnode1);
                }

            }

            #endregion
        }
        #endregion

        #region Iterate each node and append / replace to XML Docs - Templates.XML and Logfiles.xml
        /// <summary>
        /// Pass the XMLDocuments containing node to Iterate and Save the nodes in permanent Templates.XML and Logfiles.Xml
        /// </summary>
        /// <param name="xmllistNorvoniaData"> XMLDocument containing Traversal/NorvoniaData nodes</param>
        /// <param name="xmllistTemplates"> XMLDocument containing Traversal/Templates nodes</param>
        /// <param name="xmllistSoapfault"> XMLDocument containing Traversal/SOAPFault nodes</param>
        /// <returns>Boolean representing status of Save to Xml Files</returns>
        public Boolean SaveXMLNodesinFiles(XmlDocument xmllistNorvoniaData, XmlDocument xmllistTemplates, XmlDocument xmllistSoapfault)
        {
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            strAcknoledgement = "<Acknowledge>";

            #region save xml to Templates.xml
            if (xmllistTemplates != null)
            {
                System.Xml.XmlDocument domTemplateFile = objFileHandle.GetTemplateFileDom();
                if (domTemplateFile != null)
                {
                    for (int i = 0; i < xmllistTemplates.DocumentElement.ChildNodes.Count; i++)
                    {
                        string command = xmllistTemplates.DocumentElement.ChildNodes[i].SelectSingleNode("FormSchemaCommandLine").InnerText;
                        switch (command)
                        {
                            //If command = 1002 add the template to Templates.xml unless it already exists
                            case "1002":
                                string schemaID = xmllistTemplates.DocumentElement.ChildNodes[i].SelectSingleNode("FormTemplate/FormSchemaID").InnerText;
                                if (!isDataExist(schemaID, false))
                                {
                                    XmlNode node_formtemplate = xmllistTemplates.DocumentElement.ChildNodes[i].SelectSingleNode("FormTemplate");
                                    XmlNode node = domTemplateFile.ImportNode(node_formtemplate, true);
                                    domTemplateFile.DocumentElement.AppendChild(node);
                                }
                                strAcknoledgement += "<Stream><StreamID>" + schemaID + "</StreamID><CommandLine>" + command + "</CommandLine></Stream>";
                                break;
                            //If command = 1000 delete single nodes of input XML coressponding to Templates.xml
                            case "1000":
                                string FormSchemaId = xmllistTemplates.DocumentElement.ChildNodes[i].SelectSingleNode("FormTemplate/FormSchemaID").InnerText;
                                XmlNodeList nodes = domTemplateFile.DocumentElement.SelectNodes("FormTemplate");
                                foreach (XmlNode node in nodes)
                                {
                                    if (node.SelectSingleNode("FormSchemaID").InnerText == FormSchemaId)
                                    {
                                        domTemplateFile.DocumentElement.RemoveChild(node);
                                        break;
                                    }

                                }
                                strAcknoledgement += "<Stream><StreamID>" + FormSchemaId + "</StreamID><CommandLine>" + command + "</CommandLine></Stream>";
                                break;
                            //For any other command continue
                            default:
                                break;
                        }
                        domTemplateFile.Save(objFileHandle.GetTemplateFileName());
                    }
                }

            }
            #endregion

            #region save xml to LogFiles XML
            if (xmllistNorvoniaData != null)
            {
                for (int i = 0; i < xmllistNorvoniaData.DocumentElement.ChildNodes.Count; i++)
                {
                    //Create new NorvoniaDataClass Node Doc and hydrate the node with the Class instance
                    NorvoniaDataClass objNorvoniaData = new NorvoniaDataClass();
                    objNorvoniaData.HydrateNorvoniaDataClass(xmllistNorvoniaData.DocumentElement.ChildNodes[i].OuterXml);
                    string strCommandLine = xmllistNorvoniaData.DocumentElement.ChildNodes[i].SelectSingleNode("PayLoad/Commandline").InnerText;
                    string strStreamID = "";
                    //If node does not have streamID then Append to the nodes already existing in the logfiles
                    if (xmllistNorvoniaData.DocumentElement.ChildNodes[i].ChildNodes[0].Name != "StreamID")
                    {
                        SaveDataInLogFile(objNorvoniaData);
                    }
                    //If node has StreamID then do a Duplicate check, then append else replace based on the command value.
                    else
                    {
                        strStreamID = xmllistNorvoniaData.DocumentElement.ChildNodes[i].SelectSingleNode("StreamID").InnerText;
                        if ((strCommandLine != "102" && strCommandLine != "1002") || !isDataExist(strStreamID, true))
                        {
                            if (SaveDataInLogFile(objNorvoniaData))
                            {
                                strAcknoledgement += "<Stream><StreamID>" + strStreamID + "</StreamID><CommandLine>" + strCommandLine + "</CommandLine></Stream>";
                            }

                        }
                        else
                        {
                            strAcknoledgement += "<Stream><StreamID>" + strStreamID + "</StreamID><CommandLine>" + strCommandLine + "</CommandLine></Stream>";
                        }
                    }

                }
            }

            #endregion

            strAcknoledgement += "</Acknowledge>";
            return true;
        }
        /// <summary>
        /// Check if given value for comparisition exists in Templates.xml or LogFiles.xml and return a boolean value
        /// </summary>
        /// <param name="StreamID"> The streamID to validate in xml</param>
        /// <param name="IsData">boolean , true - if validating in LogFiles.xml else, false if validating in Templates.xml</param>
        /// <returns> boolean whether an occurance of streamID is found is templates or logfiles xml</returns>
        private Boolean isDataExist(string StreamID, Boolean IsData)
        {
            Boolean isExist = false;
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            XmlDocument domLogFile;

            if (IsData)
            {
                #region check if the streamID exists in LogFiles.xml
                domLogFile = objFileHandle.GetLogFileDom();
                for (int i = 0; i < domLogFile.DocumentElement.ChildNodes.Count; i++)
                {
                    XmlNodeList liststreamID = domLogFile.DocumentElement.ChildNodes[i].SelectNodes("FormID/ControlID/NorvoniaData/StreamID");
                    foreach (XmlNode logStreamID in liststreamID)
                    {
                        if (logStreamID.InnerText == StreamID)
                        {
                            isExist = true;
                            break;
                        }
                    }
                }
                #endregion
            }
                //To check if FormSchemaID exists in Templates.xml
            else
            {
                #region check if the StreamID exists in Templates.xml
                domLogFile = objFileHandle.GetTemplateFileDom();
                XmlNodeList liststreamID = domLogFile.DocumentElement.SelectNodes("FormTemplate/FormSchemaID");
                foreach (XmlNode logStreamID in liststreamID)
                {
                    if (logStreamID.InnerText == StreamID)
                    {
                        isExist = true;
                        break;
                    }
                }
                #endregion
            }
            return isExist;
        }
        #endregion

        #region Save as data in LogFiles
        /// <summary>
        /// Pass the data node in input XML, and save it in LogFiles.Xml based on the type in the node.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Boolean value if XMLDoc saved in FIleSystem successsfully</returns>
        public Boolean SaveDataInLogFile(NorvoniaDataClass objNorvoniaData)
        {
            switch (objNorvoniaData.CommandLine)
            {
                case 1000:
                    DeleteCommunityChannelServiceorGame(objNorvoniaData);
                    break;
                case 100:
                    DeleteStreamNorvoniaData(objNorvoniaData);
                    break;
                case 101:
                    ReplaceStreamNorvoniaData(objNorvoniaData);
                    break;
                //If command is 102/1002, then append the NorvoniaData Node in input XML to the Logfiles.xml under Local User's Type ie "MyCommunityData","MyChannelData","MyServicesData","MyGameData","MyResourceData"
                case 102:
                case 1002:
                    AppendNorvoniaData(objNorvoniaData);
                    break;
                case 1001:
                    break;
            }

            return true;
        }
        /// <summary>
        /// Deletes Local Stream of NorvoniaData Node from LogFiles.xml based on ControlID, FormIDType
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Boolean value if XMLDoc saved in FIleSystem successsfully</returns>
        public Boolean DeleteStreamNorvoniaData(NorvoniaDataClass objNorvoniaData)
        {
            //Based on the type in the node get the starting node in LogFiles.xml
            XmlNode nodeMyLogFiles = null;
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            XmlDocument domLogFile = objFileHandle.GetLogFileDom();
            if (domLogFile != null)
            {
                switch (objNorvoniaData.Type)
                {
                    case 1:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyCommunityData");
                        break;
                    case 2:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyChannelData");
                        break;
                    case 3:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyServicesData");
                        break;
                    case 4:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyGameData");
                        break;
                    case 5:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyResourceData");
                        break;
                }
                //On receiving the Node start subsequent queries to get the NorvoniaData subnode with matching ControlID and StreamID
                XmlNamespaceManager xmlNSManager = new XmlNamespaceManager(domLogFile.NameTable);
                string s1 = @"FormID[@id='" + objNorvoniaData.FormID + @"']"; XmlNode nodeMyLogFilesFormID = nodeMyLogFiles.SelectSingleNode(s1, xmlNSManager);
                if (nodeMyLogFilesFormID == null)
                    return true;
                string s2 = @"ControlID[@id='" + objNorvoniaData.ControlID + @"']";
                XmlNode nodeMyLogFilesControlID = nodeMyLogFilesFormID.SelectSingleNode(s2, xmlNSManager);
                if (nodeMyLogFilesControlID == null)
                    return true;
                string s3 = "NorvoniaData/StreamID[.='" + objNorvoniaData.StreamID.ToString() + "']";
                XmlNode nodeMyLogFilesstreamID = nodeMyLogFilesControlID.SelectSingleNode(s3, xmlNSManager);
                //If node with matching streamID found, then save a remove that node in the XML, else return
                if (nodeMyLogFilesstreamID != null)
                {
                    XmlNode nodeMyLogFilesData = nodeMyLogFilesstreamID.ParentNode;
                    string FilePath = nodeMyLogFilesData.SelectSingleNode("PayLoad/Data").InnerText;
                    if(File.Exists(FilePath))
                    {
                        File.Delete(FilePath);
                    }
                    nodeMyLogFilesControlID.RemoveChild(nodeMyLogFilesData);
                }


            }
            else
            {
                return false;
            }
            domLogFile.Save(objFileHandle.GetLogFileName());

            return true;
        }
        /// <summary>
        /// Placeholder to Replace Stream data in Logfiles.xml with input XML; currently does nothing.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Always true</returns>
        public Boolean ReplaceStreamNorvoniaData(NorvoniaDataClass objNorvoniaData)
        {
            return true;
        }
        /// <summary>
        /// Placeholder to Add Community/Channels/Services/Gamesdata in LogFiles.xml with input XML data; currently does nothing.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Always true</returns>
        public Boolean AddCommunityChannelServiceorGame(NorvoniaDataClass objNorvoniaData)
        {
            return true;
        }
        /// <summary>
        /// Command 1000 Implementation deletes Subscribe data of a Communty/Channel/Service/game with a data of input XML. 
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Boolean value if XMLDoc saved in FIleSystem successsfully</returns>
        public Boolean DeleteCommunityChannelServiceorGame(NorvoniaDataClass objNorvoniaData)
        {
            //Based on the type in the node get the starting node in LogFiles.xml
            XmlNode nodeMyLogFiles = null;
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            XmlDocument domLogFile = objFileHandle.GetLogFileDom();
            if (domLogFile != null)
            {
                switch (objNorvoniaData.Type)
                {
                    case 1:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyCommunityData");
                        break;
                    case 2:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyChannelData");
                        break;
                    case 3:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyServicesData");
                        break;
                    case 4:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyGameData");
                        break;
                    case 5:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyResourceData");
                        break;
                }
                //On receiving the Node start subsequent queries to get the NorvoniaData subnode with matching ControlID and Data
                XmlNamespaceManager xmlNSManager = new XmlNamespaceManager(domLogFile.NameTable);
                string s1 = @"FormID[@id='" + objNorvoniaData.FormID + @"']"; XmlNode nodeMyLogFilesFormID = nodeMyLogFiles.SelectSingleNode(s1, xmlNSManager);
                if (nodeMyLogFilesFormID == null)
                    return true;
                string s2 = @"ControlID[@id='" + objNorvoniaData.ControlID + @"']";
                XmlNode nodeMyLogFilesControlID = nodeMyLogFilesFormID.SelectSingleNode(s2, xmlNSManager);
                if (nodeMyLogFilesControlID == null)
                    return true;
                string s3 = "NorvoniaData/PayLoad/Data";
                XmlNode nodeMyLogFilesData = null;
                foreach (XmlNode nodeData in nodeMyLogFilesControlID.SelectNodes(s3, xmlNSManager))
                {
                    if (nodeMyLogFilesData == null && nodeData.InnerText == objNorvoniaData.Data)
                        nodeMyLogFilesData = nodeData;
                }
                //If node with matching Data found, then save a remove that node in the XML, else return
                if (nodeMyLogFilesData != null)
                {
                    XmlNode nodeMyLogFilesNorvoniaData = nodeMyLogFilesData.ParentNode.ParentNode;
                    if (nodeMyLogFilesNorvoniaData != null)
                    {
                        nodeMyLogFilesControlID.RemoveChild(nodeMyLogFilesNorvoniaData);
                    }
                }
            }
            else
            {
                return false;
            }
            domLogFile.Save(objFileHandle.GetLogFileName());
            return true;
        }
        /// <summary>
        /// Appends NorvoniaData Node in Input XML to LogFiles.xml
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Boolean value if XMLDoc saved in FIleSystem successsfully</returns>
        public Boolean AppendNorvoniaData(NorvoniaDataClass objNorvoniaData)
        {
            XmlNode nodeMyLogFiles = null;
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            XmlDocument domLogFile = objFileHandle.GetLogFileDom();
            if (domLogFile != null)
            {
                //Based on the type in the node get the starting node in LogFiles.xml
                switch (objNorvoniaData.Type)
                {
                    case 1:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyCommunityData");
                        break;
                    case 2:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyChannelData");
                        break;
                    case 3:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyServicesData");
                        break;
                    case 4:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyGameData");
                        break;
                    case 5:
                        nodeMyLogFiles = domLogFile.DocumentElement.SelectSingleNode("MyResourceData");
                        break;
                }
                //On receiving the Node start subsequent queries to get the FormID and ControlID subnodes
                XmlNamespaceManager xmlNSManager = new XmlNamespaceManager(domLogFile.NameTable);
                string s1 = @"FormID[@id='" + objNorvoniaData.FormID + @"']"; XmlNode nodeMyLogFilesFormID = nodeMyLogFiles.SelectSingleNode(s1, xmlNSManager);
                if (nodeMyLogFilesFormID == null)
                {
                    //If no matching node in LogFiles.XML for a nodes in input XML, then create a new FormID node and append that to LogFile 
                    XmlDocument domTemp = new XmlDocument();
                    string strNewFormIDNode = "<FormID id=\"" + objNorvoniaData.FormID + "\"></FormID>";
                    domTemp.LoadXml(strNewFormIDNode);
                    XmlNode nodeNewFormID = domLogFile.ImportNode(domTemp.DocumentElement, true);
                    nodeMyLogFilesFormID = nodeMyLogFiles.AppendChild(nodeNewFormID);
                }
                string s2 = @"ControlID[@id='" + objNorvoniaData.ControlID + @"']";
                XmlNode nodeMyLogFilesControlID = nodeMyLogFilesFormID.SelectSingleNode(s2, xmlNSManager);
                if (nodeMyLogFilesControlID == null)
                {
                    //If no matching node in LogFiles.XML for a nodes in input XML, then create a new ControlID node and append that to LogFile                     
                    XmlDocument domTemp = new XmlDocument();
                    string strNewControlIDNode = "<ControlID id=\"" + objNorvoniaData.ControlID + "\"></ControlID>";
                    domTemp.LoadXml(strNewControlIDNode);
                    XmlNode nodeNewControlID = domLogFile.ImportNode(domTemp.DocumentElement, true);
                    nodeMyLogFilesControlID = nodeMyLogFilesFormID.AppendChild(nodeNewControlID);
                }
                //Append the NorvoniaData Node for matching input XML NorvoniaData to LogFile.xml
                XmlNode nodenewLog = domLogFile.ImportNode(objNorvoniaData.nodeLogFile.FirstChild, true);
                nodeMyLogFilesControlID.AppendChild(nodenewLog);
            }
            else
            {
                return false;
            }
            domLogFile.Save(objFileHandle.GetLogFileName());
            return true;
        }
        /// <summary>
        /// Placeholder to Save My Channel Data from input XMl to LogFiles.XML; only loads the log file.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Always true</returns>
        public Boolean SaveMyChannelDataInLogFile(NorvoniaDataClass objNorvoniaData)
        {
            NorvoniaFilehandler objFileHandle = new NorvoniaFilehandler();
            XmlDocument domLogFile = objFileHandle.GetLogFileDom();
            return true;
        }
        /// <summary>
        /// Placeholder to Save My Services Data from input XMl to LogFiles.XML; currently does nothing.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Always true</returns>
        public Boolean SaveMyServicesDataInLogFile(NorvoniaDataClass objNorvoniaData)
        {
            return true;
        }
        /// <summary>
        /// Placeholder to Save My games Data from input XMl to LogFiles.XML; currently does nothing.
        /// </summary>
        /// <param name="objNorvoniaData">Data Instance of NorvoniaDataClass hydrated with input XML Data node</param>
        /// <returns>Always true</returns>
        public Boolean SaveMyGamesDataInLogFile(NorvoniaDataClass objNorvoniaData)
        {
            return true;
        }
        #endregion
    }
}
