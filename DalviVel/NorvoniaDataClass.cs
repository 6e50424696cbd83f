/*
 * Parses incoming NorvoniaData XML into public fields. For two command codes it also builds a log
 * copy of the packet from a template, writes decoded thumbnail and payload files to the storage
 * folder, and appends contact and inbox records. It also sends chunked uploads from the outgoing
 * or sync queue files and moves them on. HydrateNorvoniaDataClass fills the fields, strLogFileNode
 * and nodeLogFile, and calls UpdateInboxXml along the way. getCommunityTranferXMLData or
 * getServicesTranferXMLData reads the first queued entry and inlines its current file chunk as
 * Base64 through EncodeFile. doUpdateOutgoingXml, called afterwards for the same transfer type,
 * moves that entry to its next chunk or drops it once its last chunk has been sent.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;

namespace DalviVel
{
    /// <summary>
    /// Fields are never reset between calls, so when a later packet lacks a node, the field keeps
    /// the value from an earlier packet.
    /// </summary>
    public class NorvoniaDataClass
    {
        public int Type;
        public int SubType;
        public Guid StreamID;
        public int FormID;
        public int ControlID;
        public string Title;
        public string Thumbnail;
        public string SubTitle;
        /// <summary>
        /// Selects the branch HydrateNorvoniaDataClass runs; only 1000, 1002, 100 and 102 are acted
        /// on, and a packet without the node reruns the previous code's branch.
        /// </summary>
        public int CommandLine;
        public string ContentName;
        public string FileName;
        public string Data;
        /// <summary>
        /// Begins as the blank template set by the constructor. After a 1002 or 102 packet it holds
        /// the filled log XML, and the next such packet loads that filled copy as its template, so
        /// log nodes not overwritten keep earlier values.
        /// </summary>
        public string strLogFileNode;
        /// <summary>
        /// The same log document as strLogFileNode, in parsed form; null until a 1002 or 102 packet
        /// has been handled.
        /// </summary>
        public XmlNode nodeLogFile;
        /// <summary>
        /// Replaced with a fresh document on every HydrateNorvoniaDataClass call.
        /// </summary>
        private XmlDocument objXmlNorvoniaData;

        /// <summary>
        /// Shared handler that supplies storageFolderName for thumbnails, payload files and
        /// OtherForms paths; the other methods create their own handler.
        /// </summary>
        private NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();

        public NorvoniaDataClass()
        {
            // Only StreamID, SubType, Title, SubTitle, PayLoad/Name, PayLoad/Data and
            // Reserved/Thumbnail are ever written into this template; the other elements stay
            // empty.
            strLogFileNode = @"<NorvoniaData>
                              <StreamID></StreamID> 
                              <SubType></SubType> 
                              <ControlType /> 
                              <Title></Title> 
                              <SubTitle /> 
                              <PayLoad>
                              <PayLoadType /> 
                              <Player /> 
                              <Name></Name> 
                              <Data></Data> 
                              </PayLoad>
                              <PushPullType /> 
                              <PuhPullLink /> 
                              <Reserved><Thumbnail /></Reserved>
                              </NorvoniaData>";
        }
        /// <summary>
        /// This has two part- fill information about IP-Home xml text in class. Create a xml which can be sent back in case of packet is to be logged.
        /// </summary>
        /// <param name="strreceivedNorvoniaData"></param>
        public void HydrateNorvoniaDataClass(string strreceivedNorvoniaData)
        {
            // LoadXml throws XmlException on malformed text before any field has changed.
            objXmlNorvoniaData = new XmlDocument();
            objXmlNorvoniaData.LoadXml(strreceivedNorvoniaData);
            // The XPath is case sensitive, so the element must be spelled Commandline under
            // PayLoad for the code to be read.
            XmlNode nodeCmdLine = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/Commandline");

            if (nodeCmdLine != null)
            {
                // Convert.ToInt32 throws FormatException on non-numeric text, including an empty
                // element.
                CommandLine = Convert.ToInt32(nodeCmdLine.InnerText);
            }
            // Code 1000 copies only Type, FormID, ControlID and Data, with no log copy and no
            // files written.
            if (CommandLine == 1000)
            {
                XmlNode nodeType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Type");
                if (nodeType != null)
                {
                    Type = Convert.ToInt32(nodeType.InnerText);
                }
                XmlNode nodeFormID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/FormID");
                if (nodeFormID != null)
                {
                    FormID = Convert.ToInt32(nodeFormID.InnerText);
                }
                XmlNode nodeControlID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/ControlID");
                if (nodeControlID != null)
                {
                    ControlID = Convert.ToInt32(nodeControlID.InnerText);
                }
                XmlNode nodeData = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/Data");
                if (nodeData != null)
                {
                    Data = nodeData.InnerText;
                }
            }
            // Code 1002 reads the same fields plus StreamID, and mirrors StreamID and Data into a
            // log copy.
            if (CommandLine == 1002)
            {
                XmlDocument objXmLogData = new XmlDocument();
                objXmLogData.LoadXml(strLogFileNode);

                XmlNode nodeType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Type");
                if (nodeType != null)
                {
                    Type = Convert.ToInt32(nodeType.InnerText);
                }

                XmlNode nodeStreamID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/StreamID");
                if (nodeStreamID != null)
                {
                    // new Guid throws FormatException on empty or malformed text, leaving Type
                    // already updated but later fields untouched.
                    StreamID = new Guid(nodeStreamID.InnerText);
                    
                    // The template always contains StreamID, so this lookup on the log copy finds
                    // a node.
                    objXmLogData.SelectSingleNode("NorvoniaData/StreamID").InnerText = nodeStreamID.InnerText;
                }
                XmlNode nodeFormID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/FormID");
                if (nodeFormID != null)
                {
                    FormID = Convert.ToInt32(nodeFormID.InnerText);
                }

                XmlNode nodeControlID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/ControlID");
                if (nodeControlID != null)
                {
                    ControlID = Convert.ToInt32(nodeControlID.InnerText);
                }

                XmlNode nodeData = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/Data");
                if (nodeData != null)
                {
                    Data = nodeData.InnerText;
                    objXmLogData.SelectSingleNode("NorvoniaData/PayLoad/Data").InnerText = nodeData.InnerText;
                }
                // The log is kept both as text and as a document so a caller can use either form.
                strLogFileNode = objXmLogData.OuterXml;
                nodeLogFile = objXmLogData;
            }
            // Code 100 reads only identifiers (Type, SubType, StreamID, FormID, ControlID) and
            // builds no log copy.
            if (CommandLine == 100)
            {
                XmlNode nodeType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Type");
                if (nodeType != null)
                {
                    Type = Convert.ToInt32(nodeType.InnerText);
                }

                XmlNode nodeSubType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/SubType");
                if (nodeSubType != null)
                {
                    // An empty SubType is skipped rather than converted, which would throw;
                    // SubType then keeps its previous value.
                    if (nodeSubType.InnerText != "")
                    {
                        SubType = Convert.ToInt32(nodeSubType.InnerText);
                    }
                }
                XmlNode nodeStreamID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/StreamID");
                if (nodeStreamID != null)
                {
                    StreamID = new Guid(nodeStreamID.InnerText);
                }
               
                XmlNode nodeFormID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/FormID");
                if (nodeFormID != null)
                {
                    FormID = Convert.ToInt32(nodeFormID.InnerText);
                }
                XmlNode nodeControlID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/ControlID");
                if (nodeControlID != null)
                {
                    ControlID = Convert.ToInt32(nodeControlID.InnerText);
                }
            }
            // Code 102 is the full path: it mirrors fields into the log, saves the thumbnail, may
            // update a contact, and saves or inlines the payload.
            if (CommandLine == 102)
            {//Saving all data for consitency
                XmlDocument objXmLogData = new XmlDocument();
                objXmLogData.LoadXml(strLogFileNode);

                XmlNode nodeType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Type");
                if (nodeType != null)
                {
                    Type = Convert.ToInt32(nodeType.InnerText);
                }

                XmlNode nodeSubType = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/SubType");
                // As in code 100, an empty SubType is skipped, but here the value is also written
                // to the log copy.
                if (nodeSubType != null && nodeSubType.InnerText != "")
                {
                    SubType = Convert.ToInt32(nodeSubType.InnerText);
                    objXmLogData.SelectSingleNode("NorvoniaData/SubType").InnerText = nodeSubType.InnerText;
                }
                XmlNode nodeStreamID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/StreamID");
                if (nodeStreamID != null)
                {
                    StreamID = new Guid(nodeStreamID.InnerText);
                    objXmLogData.SelectSingleNode("NorvoniaData/StreamID").InnerText = nodeStreamID.InnerText;
                }
                XmlNode nodeFormID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/FormID");
                if (nodeFormID != null)
                {
                    FormID = Convert.ToInt32(nodeFormID.InnerText);
                }
                XmlNode nodeControlID = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/ControlID");
                if (nodeControlID != null)
                {
                    ControlID = Convert.ToInt32(nodeControlID.InnerText);
                }
                XmlNode nodeTitle = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Title");
                if (nodeTitle != null)
                {
                    Title = nodeTitle.InnerText;
                    objXmLogData.SelectSingleNode("NorvoniaData/Title").InnerText = nodeTitle.InnerText;
                }
                XmlNode nodeSubTitle = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/SubTitle");
                if (nodeSubTitle != null)
                {
                    SubTitle = nodeSubTitle.InnerText;
                    objXmLogData.SelectSingleNode("NorvoniaData/SubTitle").InnerText = nodeSubTitle.InnerText;
                } 
                // The content name is read from PayLoad/FileNameList/Name but written to the log's
                // PayLoad/Name.
                XmlNode contentName = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/FileNameList/Name");
                if (contentName != null)
                {
                    ContentName = contentName.InnerText;
                    objXmLogData.SelectSingleNode("NorvoniaData/PayLoad/Name").InnerText = contentName.InnerText;
                }
                XmlNode nodeFileName = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/FileNameList/FileName");
                if (nodeFileName != null)
                {
                    // FileName is not mirrored to the log; it later serves as the contact key and
                    // as the source of the payload file's name.
                    FileName = nodeFileName.InnerText;
                }             
                XmlNode nodeThumbnail = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/Reserved/Thumbnail");
                if (nodeThumbnail != null)
                {
                    Thumbnail = nodeThumbnail.InnerText;
                    // The thumbnail file is named after StreamID, which was read earlier in this
                    // branch, plus .png; Guid concatenation uses its hyphenated form.
                    string stream = objFileHandler.storageFolderName + StreamID + ".png";
                    // FromBase64String throws FormatException on text that is not valid Base64, so
                    // no file is created in that case.
                    byte[] streamArray= Convert.FromBase64String(Thumbnail);   
                    FileStream strm = new FileStream(stream, FileMode.Create, FileAccess.Write);
                    strm.Write(streamArray, 0, streamArray.Length);
                    strm.Close(); 
                    // The log keeps the saved file path in place of the Base64 image.
                    objXmLogData.SelectSingleNode("NorvoniaData/Reserved/Thumbnail").InnerText = stream;
                }
               
                XmlNode nodeData = objXmlNorvoniaData.SelectSingleNode("NorvoniaData/PayLoad/Data");
                if (nodeData != null)
                {
                    Data = nodeData.InnerText;
                    // For this FormID, Data is stored as a named field of the contact whose Name
                    // equals FileName in the contacts file.
                    if (FormID == 550000)
                    {

                        NorvoniaFilehandler objFilehandler = new NorvoniaFilehandler();

                        XmlDocument objXmlContacts;
                        XmlDocument objXmlContact = new XmlDocument();

                        objXmlContacts = objFilehandler.createContactFile();
                        // The contact lookup compares each contact's Name text with FileName
                        // exactly, case included.
                        XmlNodeList PeopleList = objXmlContacts.DocumentElement.SelectNodes("contact");
                        // Becomes true when a matching contact already exists, so a second contact
                        // with the same name is never added.
                        bool Flag = false;
                        foreach (XmlNode person in PeopleList)
                        {
                            if (person.SelectSingleNode("Name").InnerText == FileName)
                            {
                                Flag = true;
                            }
                        }
                        if (Flag == false)
                        {
                            // FileName is escaped so that characters such as < or & cannot break
                            // LoadXml.
                            string sInnerText = "<contact><Name>" + SecurityElement.Escape(FileName) + "</Name></contact>";
                            objXmlContact.LoadXml(sInnerText);
                            XmlNode xNode = objXmlContacts.ImportNode(objXmlContact.DocumentElement, true);
                            objXmlContacts.DocumentElement.AppendChild(xNode);

                            // The file is saved and reloaded so that the second loop walks a list
                            // that includes the contact just added.
                            objXmlContacts.Save(objFilehandler.GetContactFileName());
                            objXmlContacts = objFilehandler.createContactFile();
                            PeopleList = objXmlContacts.DocumentElement.SelectNodes("contact");
                        }

                        // Only the first contact matching FileName is changed, because of the
                        // break. It gets a new child named ContentName holding Data, so repeated
                        // packets append repeated fields rather than replacing one.
                        foreach (XmlNode person in PeopleList)
                        {
                            if (person.SelectSingleNode("Name").InnerText == FileName)
                            {
                                // When ContentName is Name, nothing is appended, so a contact's
                                // Name element is never duplicated; otherwise ContentName must be
                                // a valid XML element name.
                                if (ContentName != "Name")
                                {
                                    XmlNode person1 = person;
                                    XmlNode xNode = objXmlContacts.CreateElement(ContentName);
                                    xNode.InnerText = Data;

                                    person.AppendChild(xNode);
                                    // ImportNode into the same document makes a deep copy, which
                                    // then takes the original contact's place.
                                    XmlNode importNode = objXmlContacts.ImportNode(person, true);
                                    objXmlContacts.DocumentElement.ReplaceChild(importNode, person1);
                                    objXmlContacts.Save(objFilehandler.GetContactFileName());
                                    break;
                                }
                            }
                        }



                    }
                }
                if ((StreamID.ToString() != "") && !String.IsNullOrEmpty(Data) && (SubType != 0))
                {
                    // The path joins storage folder, Type, SubType, day, month and year, hour,
                    // minute and second, and the bare file name. For example, Type 3 and SubType 2
                    // give the prefix 3__2__. Date and time parts are not padded, and
                    // Path.GetFileName drops any directories from FileName.
                    string streamData = objFileHandler.storageFolderName + Type + "__" + SubType + "__" + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Year + "__" + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + "__" + Path.GetFileName(FileName);

                    if (SubType != 1 && !Data.StartsWith("http://"))
                    {
                        // SubType 5 Data is written as text through writeFile; any other SubType
                        // is decoded from Base64 and written as raw bytes.
                        if (SubType.ToString() == "5")
                        {
                            objFileHandler.writeFile(streamData, Data);
                        }
                        else
                        {
                            byte[] streamArray = Convert.FromBase64String(Data);

                            FileStream strm = new FileStream(streamData, FileMode.Create, FileAccess.Write);
                            strm.Write(streamArray, 0, streamArray.Length);
                            strm.Close();
                        }
                       
                        // Log and inbox record the saved file path instead of the payload content.
                        objXmLogData.SelectSingleNode("NorvoniaData/PayLoad/Data").InnerText = streamData;
                        UpdateInboxXml(streamData);
                    }                          
                    else
                    {
                        // Inline values go into the log and the inbox unchanged.
                        objXmLogData.SelectSingleNode("NorvoniaData/PayLoad/Data").InnerText = Data;
                        UpdateInboxXml(Data);
                    }
                }
                // The log is stored even when the payload step was skipped, so fields mirrored
                // earlier are still kept.
                strLogFileNode = objXmLogData.OuterXml;
                nodeLogFile = objXmLogData;
            }
        }
        /// <summary>
        /// this function is use to update inboxFile.xml. when request is SubType equals StreamData.
        /// </summary>
        /// <param name="streamData"></param>
        private void UpdateInboxXml(string streamData)
        {
            // Builds one Item from the current fields with the text values escaped; the Type and
            // SubType fields must already be set by the caller's branch.
            string inboxData = "<Item><Type>" + Type.ToString() + "</Type><SubType>" + SubType.ToString() + "</SubType><TargetName>" + SecurityElement.Escape(Title) + "</TargetName><DataName>" + SecurityElement.Escape(ContentName) + "</DataName><DataPath>" + SecurityElement.Escape(streamData) + "</DataPath></Item>";
            XmlDocument objXmlNode = new XmlDocument();
            objXmlNode.LoadXml(inboxData);
            XmlDocument objXmlInbox;
            NorvoniaFilehandler objNorvoniaFilehandler = new NorvoniaFilehandler();
            objXmlInbox = objNorvoniaFilehandler.createInboxFile();
            // ChildNodes[0] is the Item element, because the built string has no declaration
            // before it.
            XmlNode xNode = objXmlInbox.ImportNode(objXmlNode.ChildNodes[0], true);
            objXmlInbox.DocumentElement.AppendChild(xNode);
            objXmlInbox.Save(objNorvoniaFilehandler.GetInboxFileName());
            // Caps the inbox at 20 items by removing the first, oldest appended, child after
            // saving. Only one item goes per call: 20 existing items become 21 and then 20 again,
            // but a file already holding 25 ends at 25.
            if (objXmlInbox.DocumentElement.ChildNodes.Count > 20)
            {
                objXmlInbox.DocumentElement.RemoveChild(objXmlInbox.DocumentElement.ChildNodes[0]);
                objXmlInbox.Save(objNorvoniaFilehandler.GetInboxFileName());
            }
        }
        /// <summary>
        /// Create an appropriate xml and the data which is to be transfered to the server ...based on the request it will visit the outgoing or sync file.
        /// </summary>
        /// <param name="transferType"></param>
        /// <returns></returns>
        public string getCommunityTranferXMLData(string transferType)
        {
            // An empty string is returned when the queue has no entries.
            string strXMLToSend = "";
            NorvoniaFilehandler objFilehandler = new NorvoniaFilehandler();
            XmlDocument objXmLDoc;
            // Async reads the outgoing file and any other value reads the sync file.
            // doUpdateOutgoingXml tests for Sync instead, so the two methods choose the same file
            // only for Async and Sync.
            if (transferType == "Async")
            {
                objXmLDoc =  objFilehandler.createOutgoingFile();
            }
            else 
            {
                objXmLDoc = objFilehandler.GetSyncFileDom();
            }
            
            // Only the first entry is sent per call; later entries wait until doUpdateOutgoingXml
            // removes this one.
            XmlNodeList nodeList = objXmLDoc.FirstChild.ChildNodes;
            if (nodeList.Count != 0)
            {
                XmlNode node = nodeList[0];
                // NorvoniaUpLoadData entries hold a Data file path and a Chunk element whose text
                // is the current chunk and whose Total attribute is the count. Other entries wrap
                // a form whose fields may point to files.
                if (node.Name == "NorvoniaUpLoadData")
                {

                    XmlNode nodeData = node.SelectSingleNode("Data");
                    XmlNode nodeChunk = node.SelectSingleNode("Chunk");
                    // Data is replaced with the Base64 chunk only in memory; the queue file is not
                    // saved here, so it keeps the path.
                    node.SelectSingleNode("Data").InnerText = EncodeFile(nodeData.InnerText, nodeChunk.InnerText, nodeChunk.Attributes["Total"].Value);
                    strXMLToSend = "<Norvonia>" + node.OuterXml + "</Norvonia>";
                }
                else
                {
                    // node1 is the form; fields whose text is a path under
                    // storage\Norvonia_OutputFiles\ are encoded using their CurrentChunk and
                    // TotalChunk attributes.
                    XmlNode node1 = node.FirstChild;
                    XmlNodeList mynodeList = node1.ChildNodes;
                    foreach (XmlNode element in mynodeList) 
                    {
                        if (element.Name == "OtherForms")
                        {
                            // DoHyderateOtherForms edits the node in place and returns the same
                            // node.
                            node1.ReplaceChild(DoHyderateOtherForms(element), element);
                        }
                        else if (element.InnerText.StartsWith(objFilehandler.storageFolderName + @"Norvonia_OutputFiles\"))
                        {
                            string totalChunk = element.Attributes["TotalChunk"].Value;
                            string currentChunk = element.Attributes["CurrentChunk"].Value;

                            XmlNode nodedataFile = element;
                            nodedataFile.InnerText = EncodeFile(element.InnerText, currentChunk, totalChunk);
                            node1.ReplaceChild(nodedataFile, element);
                        }
                    }
                    // A Sync request returns the bare form XML; other requests wrap it in
                    // NorvoniaPostBackXML.
                    if (transferType == "Sync")
                    {

                        strXMLToSend = node1.OuterXml;
                    }
                    else
                        strXMLToSend = "<NorvoniaPostBackXML>" + node1.OuterXml + "</NorvoniaPostBackXML>";
                }
            }

            return strXMLToSend;
        }
        /// <summary>
        /// The OtherForms node is having multiple childs( multiple FORMS). Each of them are parsed seperately to Encode the 
        /// file present in them.
        /// This funtion is called from the funtion "getCommunityTranferXMLData". 
        /// </summary>
        /// <param name="otherFormNode"></param>
        /// <returns></returns>
        private XmlNode DoHyderateOtherForms(XmlNode otherFormNode)
        {
            // Only grandchildren of OtherForms, the fields of each form, are checked; deeper
            // elements are not scanned.
            XmlNodeList formNodes = otherFormNode.ChildNodes;
            foreach (XmlNode formNode in formNodes)
            {
                XmlNodeList mynodeList = formNode.ChildNodes;
                foreach (XmlNode element in mynodeList)
                {
                    if (element.InnerText.StartsWith(objFileHandler.storageFolderName + @"Norvonia_OutputFiles\"))
                    {
                        string totalChunk = element.Attributes["TotalChunk"].Value;
                        string currentChunk = element.Attributes["CurrentChunk"].Value;

                        XmlNode nodedataFile = element;
                        nodedataFile.InnerText = EncodeFile(element.InnerText, currentChunk, totalChunk);
                        formNode.ReplaceChild(nodedataFile, element);
                    }
                }
            }
            return otherFormNode;
        }
        public string getServicesTranferXMLData()
        {
            string strXMLToSend = "";
            NorvoniaFilehandler objFilehandler = new NorvoniaFilehandler();
            // Always reads the outgoing file and takes the first NorvoniaPostBackXML element
            // anywhere in it. That element must have Data and Chunk children, with Total on Chunk.
            XmlDocument objXmLDoc = objFilehandler.createOutgoingFile();
 
            XmlNodeList nodeList = objXmLDoc.GetElementsByTagName("NorvoniaPostBackXML");
            if (nodeList.Count != 0)
            {
                XmlNode node = nodeList[0];
                XmlNode nodeData = node.SelectSingleNode("Data");
                XmlNode nodeChunk = node.SelectSingleNode("Chunk");
                node.SelectSingleNode("Data").InnerText = EncodeFile(nodeData.InnerText, nodeChunk.InnerText, nodeChunk.Attributes["Total"].Value);
                strXMLToSend = "<Norvonia>" + node.OuterXml + "</Norvonia>";
            }

            return strXMLToSend;
        }
        /// <summary>
        /// Returns srcFile unchanged when it is not an existing file, so plain values pass through.
        /// Chunks are numbered from 1 and span 102400 bytes each; chunk numbers are compared as
        /// strings, not numbers.
        /// </summary>
        public string EncodeFile(string srcFile, string currentChunk, string totalChunk)
        {


            if (File.Exists(srcFile))
            {
                FileStream objFileStream = new FileStream(srcFile, FileMode.Open);
                // A single-chunk file is read and encoded whole, and currentChunk is not used.
                if (totalChunk == "1")
                {
                    // Convert.ToInt32 on the length limits this path to files whose size fits in
                    // an int.
                    Byte[] bytes = new Byte[Convert.ToInt32(objFileStream.Length)];
                    objFileStream.Read(bytes, 0, (Convert.ToInt32(objFileStream.Length)));
                    objFileStream.Close();
                    return Convert.ToBase64String(bytes);
                }
                else
                {
                    if (currentChunk == totalChunk)
                    {
                        // The last chunk takes the remainder. For a 250000-byte file at chunk 3 of
                        // 3, it starts at 2 × 102400 = 204800 and is 250000 − 204800 = 45200 bytes
                        // long.
                        int strtBytePos = (Convert.ToInt32(currentChunk) - 1) * 102400;
                        int byteArrayLen = (Convert.ToInt32(objFileStream.Length)) - ((Convert.ToInt32(currentChunk) - 1) * 102400);
                        Byte[] bytes = new Byte[byteArrayLen];
                        objFileStream.Seek(strtBytePos, System.IO.SeekOrigin.Begin);
                        objFileStream.Read(bytes, 0, byteArrayLen);
                        objFileStream.Close();
                        return Convert.ToBase64String(bytes);
                    }
                    else
                    {
                        // A middle chunk is always a full 102400-byte buffer; chunk 2 of 4 starts
                        // at byte 102400.
                        int strtBytePos = (Convert.ToInt32(currentChunk) - 1) * 102400;
                        Byte[] bytes = new Byte[102400];
                        objFileStream.Seek(strtBytePos, System.IO.SeekOrigin.Begin);
                        objFileStream.Read(bytes, 0, bytes.Length);
                        objFileStream.Close();
                        return Convert.ToBase64String(bytes);
                    }
                }

            }
            return srcFile;
        }        
        /// <summary>
        /// Runs after a chunk has been sent. It advances the first queued entry by one chunk, or
        /// removes it and deletes its files once the last chunk is out.
        /// </summary>
        public void doUpdateOutgoingXml(string transferType)
        {
            NorvoniaFilehandler objFilehandler = new NorvoniaFilehandler();
            XmlDocument objXmLDoc;
            if (transferType == "Sync")
            {
                objXmLDoc = objFilehandler.GetSyncFileDom();
            }
            else
            {
                objXmLDoc = objFilehandler.createOutgoingFile();
            }
 
            XmlNodeList nodeList = objXmLDoc.FirstChild.ChildNodes;
            if (nodeList.Count != 0)
            {
                
                XmlNode node = nodeList[0];
                if (node.Name == "NorvoniaUpLoadData")
                {
                    XmlNode nodeChunk = node.SelectSingleNode("Chunk");
                    // Chunk text equal to Total means the last chunk was sent. For example, Chunk
                    // 2 of Total 3 becomes 3 on this call, and the next call removes the entry.
                    if (nodeChunk.Attributes["Total"].Value == nodeChunk.InnerText)
                    {
                        objXmLDoc.ChildNodes[0].RemoveChild(node);
                        objXmLDoc.Save(transferType == "Sync" ? objFilehandler.GetSyncFileName() : objFilehandler.GetOutgoingFileName());

                        // The removed node is still readable after being detached, so its Data
                        // path can be checked and deleted after the save.
                        XmlNode nodeData = node.SelectSingleNode("Data");
                        if (nodeData.InnerText.StartsWith(objFilehandler.storageFolderName))
                        {
                            File.Delete(nodeData.InnerText);
                        }
                    }
                    else
                    {

                        // nodeChunk is changed in place; the two ReplaceChild calls put the same
                        // nodes back where they already were.
                        nodeChunk.InnerText = Convert.ToString((Convert.ToInt32(nodeChunk.InnerText)) + 1);
                        node.ReplaceChild(nodeChunk, node.SelectSingleNode("Chunk"));
                        objXmLDoc.ChildNodes[0].ReplaceChild(node, nodeList[0]);

                        objXmLDoc.Save(transferType == "Sync" ? objFilehandler.GetSyncFileName() : objFilehandler.GetOutgoingFileName());
                    }

                }
                else
                {
                    // Set when any field points to an output file. An entry with no such field has
                    // nothing chunked and is dropped after the loop.
                    bool canReallyDeleteTheNode = false;

                    XmlNode node1 = node.FirstChild;
                    // The entry goes, with its files, only once every file in it is at its last chunk.
                    bool fileLeft = node1.SelectSingleNode("*[@CurrentChunk != @TotalChunk] | OtherForms/*/*[@CurrentChunk != @TotalChunk]") != null;
                    XmlNodeList mynodeList = node1.ChildNodes;
                    foreach (XmlNode element in mynodeList)
                    {
                        if (element.Name == "OtherForms")
                        {
                            XmlNodeList oTherHashforms = element.ChildNodes;
                            foreach (XmlNode HashForm in oTherHashforms)
                            {
                                foreach (XmlNode elementInForm in HashForm.ChildNodes)
                                {
                                    if (elementInForm.InnerText.StartsWith(objFilehandler.storageFolderName + @"Norvonia_OutputFiles\"))
                                    {
                                        canReallyDeleteTheNode = true;
                                        string totalChunk = elementInForm.Attributes["TotalChunk"].Value;
                                        string currentChunk = elementInForm.Attributes["CurrentChunk"].Value;
                                        // The ParentNode check stops a second removal when several
                                        // fields have all reached their last chunk. Every such
                                        // file is still deleted from disk.
                                        if (currentChunk == totalChunk && !fileLeft)
                                        {
                                            if (node.ParentNode != null)
                                                objXmLDoc.ChildNodes[0].RemoveChild(node);
                                            if (transferType == "Sync")
                                                objXmLDoc.Save(objFilehandler.GetSyncFileName());
                                            else
                                                objXmLDoc.Save(objFilehandler.GetOutgoingFileName());

                                            File.Delete(elementInForm.InnerText);
                                        }
                                        else if (currentChunk != totalChunk)
                                        {
                                            XmlNode importNode = elementInForm;
                                            string newCurrentStrField = elementInForm.Attributes["CurrentChunk"].Value;
                                            newCurrentStrField = Convert.ToString((Convert.ToInt32(newCurrentStrField)) + 1);
                                            // The attribute is recreated with the incremented
                                            // value, for example 1 becomes 2.
                                            importNode.Attributes.Remove(elementInForm.Attributes["CurrentChunk"]);
                                            XmlAttribute newAttrib = importNode.OwnerDocument.CreateAttribute("CurrentChunk");
                                            newAttrib.Value = newCurrentStrField;
                                            importNode.Attributes.Append(newAttrib);

                                            XmlNode nodeElementToReplace = HashForm;

                                            nodeElementToReplace.ReplaceChild(importNode, elementInForm);
                                            if (transferType == "Sync")
                                                objXmLDoc.Save(objFilehandler.GetSyncFileName());
                                            else
                                                objXmLDoc.Save(objFilehandler.GetOutgoingFileName());
                                        }

                                    }
                                }
                            }
                        }
                        else if (element.InnerText.StartsWith(objFilehandler.storageFolderName + @"Norvonia_OutputFiles\"))
                        {
                            canReallyDeleteTheNode = true;
                            string totalChunk = element.Attributes["TotalChunk"].Value;
                            string currentChunk = element.Attributes["CurrentChunk"].Value;
                            if (currentChunk == totalChunk && !fileLeft)
                            {
                                if (node.ParentNode != null)
                                    objXmLDoc.ChildNodes[0].RemoveChild(node);
                                if (transferType == "Sync")
                                    objXmLDoc.Save(objFilehandler.GetSyncFileName());
                                else
                                    objXmLDoc.Save(objFilehandler.GetOutgoingFileName());

                                File.Delete(element.InnerText);
                            }
                            else if (currentChunk != totalChunk)
                            {
                                // Same advance as for fields inside OtherForms, applied to a field
                                // directly under the form.
                                XmlNode importNode = element;
                                string newCurrentStrField = element.Attributes["CurrentChunk"].Value;
                                newCurrentStrField = Convert.ToString((Convert.ToInt32(newCurrentStrField)) + 1);
                                importNode.Attributes.Remove(element.Attributes["CurrentChunk"]);
                                XmlAttribute newAttrib = importNode.OwnerDocument.CreateAttribute("CurrentChunk");
                                newAttrib.Value = newCurrentStrField;
                                importNode.Attributes.Append(newAttrib);

                                // Resolves to node1, the form that holds element, through the
                                // first entry of the document element.
                                XmlNode nodeElementToReplace = objXmLDoc.DocumentElement.ChildNodes[0].ChildNodes[0];

                                nodeElementToReplace.ReplaceChild(importNode, element);
                                if (transferType == "Sync")
                                    objXmLDoc.Save(objFilehandler.GetSyncFileName());
                                else
                                    objXmLDoc.Save(objFilehandler.GetOutgoingFileName());
                            }

                        }
                    }
                    // An entry with no output-file fields is removed at once. The sync path saves
                    // and returns, and the other path saves to the outgoing file.
                    if (!canReallyDeleteTheNode)
                    {
                        objXmLDoc.ChildNodes[0].RemoveChild(node);
                        if (transferType == "Sync")
                        {
                            objXmLDoc.Save(objFilehandler.GetSyncFileName());
                            return;
                        }
                        objXmLDoc.Save(objFilehandler.GetOutgoingFileName());
                    }
                }

            }
        }           
    }
}
