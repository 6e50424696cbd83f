/*
 * Reads form templates and stored data from XML files and turns them into lists of hashtables that
 * describe controls, along with lookups for service entries, inbox items, settings and control
 * ids. Most loaders go through loadXmlFile into one shared XmlDocument. The form builders then
 * call LoadXml on that same document with a single form's markup, and GetNodeAttributes flattens
 * its children into objArrayList while routing Input elements into inputArrayList. Because the
 * document, the node list and the result list are instance state, each call replaces what the
 * previous one left, and a returned objArrayList is the same object that the next parse clears.
 */
using System;
using System.Collections;
using System.Xml;

namespace DalviVel
{
    /// <summary>
    /// Keeps its XML state in instance fields, so calls on one instance are not independent: each
    /// getter reloads the shared document and may reset the shared lists.
    /// </summary>
    public class NorvoniaHandleDynamicPages
    {
        /// <summary>
        /// Every loader here reuses this one document. Load and LoadXml replace its content, so
        /// nodes or lists taken from it before another load describe content that is gone.
        /// XmlResolver is null, so external entities and DTDs referenced by the files are not
        /// fetched.
        /// </summary>
        private XmlDocument objXmlDocument = new XmlDocument { XmlResolver = null };
        /// <summary>
        /// Scratch node list shared by several methods. Each method reassigns it, so its value only
        /// means something within the method that last set it.
        /// </summary>
        private XmlNodeList objXmlNodeList=null;
        /// <summary>
        /// Flattened control list built by GetNodeAttributes. The form getters return this very
        /// instance, so a caller holding it sees it cleared and refilled by the next top-level
        /// parse.
        /// </summary>
        private ArrayList objArrayList = new ArrayList();
        /// <summary>
        /// Receives one hashtable per Input or ProviderWebService element met while parsing. This
        /// class only appends to it and never clears it, so entries from successive forms pile up
        /// until a caller clears it.
        /// </summary>
        public ArrayList inputArrayList = new ArrayList();       
	   /// <summary>
	   /// When non-empty, getControlData keeps only data entries whose Title text equals this
	   /// value; an empty value means no filter.
	   /// </summary>
	   public string selectedContact="";
        /// <summary>
        /// getControlData uses this only when ParentFormID is "200000", and then keeps an entry
        /// only if its Title equals this value.
        /// </summary>
        public string CommunityServiceOrChannelName = "";
        /// <summary>
        /// Supplies storageFolderName for loadXmlFile, creates the inbox file, and provides the
        /// template document read by GetCommunityControlID.
        /// </summary>
        private NorvoniaFilehandler objFileHandler = new NorvoniaFilehandler();
        /// <summary>
        /// Counts PlayAudio handlers over the life of the instance and is never reset, so numbering
        /// continues across forms: the first becomes PlayAudio1, the next PlayAudio2, and so on.
        /// </summary>
        int handlerCount = 0;
        /// <summary>
        /// Set by the form getters: the FormTemplate element on the channel/service path, but the
        /// matched form element itself on the community path.
        /// </summary>
        public XmlNode coreServiceNode = null;
        /// <summary>
        /// The form element parsed by getChannelServiceControlValues: either the matching top-level
        /// form or the OtherForms entry chosen for currentFormID.
        /// </summary>
        public XmlNode activeFormNode = null;

        /// <summary>
        /// When parentFormID is 200000, searches every child of every FormTemplate for an element
        /// whose id attribute equals formID and parses that element's children. Any other parent id
        /// delegates to the channel/service path on TemplateFile.xml and ignores fileName. When
        /// nothing matches, objArrayList comes back unchanged from the previous call.
        /// </summary>
        public ArrayList getCommunityControlValues(String fileName, int formID, int parentFormID, int currentFormID) {

                if(parentFormID == 200000) {
                    loadXmlFile(fileName);
                    objXmlNodeList = objXmlDocument.GetElementsByTagName("FormTemplate");
                    // The search returns at the first form whose "id" matches formID: LoadXml
                    // reloads the document whose live list the outer loop enumerates, so a further
                    // step of that loop would throw. Reassigning objXmlNodeList inside the loop does
                    // not change the collection already being enumerated.
                    foreach(XmlNode main in objXmlNodeList) {
                        objXmlNodeList = main.ChildNodes;
                        foreach(XmlNode objNode in objXmlNodeList) {
                            for(int i = 0; i < objNode.Attributes.Count; i++) {
                                if(objNode.Attributes[i].Name == "id" && objNode.Attributes[i].Value == formID.ToString()) {
                                    // Reparses just this form's markup so that GetNodeAttributes
                                    // reads its children from a standalone document. An element's
                                    // OuterXml carries no declaration, so ChildNodes[0] is that
                                    // form element.
                                    objXmlDocument.LoadXml(objNode.OuterXml);
                                    XmlNode parentNode = objXmlDocument.ChildNodes[0];
                                    XmlNodeList attributesNodeList = parentNode.ChildNodes;
                                    GetNodeAttributes(attributesNodeList, false);
                                    coreServiceNode = objNode;
                                    return objArrayList;
                                }
                            }
                        }
                    }
                }
                else
                    getChannelServiceControlValues("TemplateFile.xml", formID, currentFormID);
                return objArrayList;
        }

        /// <summary>
        /// Parent ids 100000, 200000, 300000 and 400000 load fileName and parse its first
        /// MyNorvoniaForm element if its id equals formID. Any other parent id goes to
        /// getChannelServiceControlValues on TemplateFile.xml, where currentFormID chooses among
        /// that form's alternates.
        /// </summary>
        public ArrayList getControlValues(String fileName, int formID, int parentFormID, int currentFormID) {

            switch (parentFormID)
            {
                case 100000:
                case 200000:
                case 300000:
                case 400000:
                    loadXmlFile(fileName);
                    objXmlNodeList = objXmlDocument.GetElementsByTagName("MyNorvoniaForm");
                    // Only the first MyNorvoniaForm element is checked. If its "id" differs from
                    // formID, objArrayList is returned unchanged from the previous call.
                    XmlNode myNorvoniaFormNode = objXmlNodeList[0];
                    for (int i = 0; i < myNorvoniaFormNode.Attributes.Count; i++)
                    {
                        if (myNorvoniaFormNode.Attributes[i].Name == "id" && myNorvoniaFormNode.Attributes[i].Value == formID.ToString())
                        {
                            // After this reparse the shared document holds only this form, so any
                            // later read of the original file has to reload it.
                            objXmlDocument.LoadXml(myNorvoniaFormNode.OuterXml);
                            XmlNode parentNode = objXmlDocument.ChildNodes[0];
                            XmlNodeList attributesNodeList = parentNode.ChildNodes;
                            GetNodeAttributes(attributesNodeList, false);
                            // Stops once the id attribute matches; the remaining attributes are
                            // not examined.
                            break;
                        }
                    }
                    break;
                default:
                    getChannelServiceControlValues("TemplateFile.xml", formID, currentFormID);
                    break;
            }
            return objArrayList;
        }

        /// <summary>
        /// Finds the FormTemplate whose third child node has an id equal to formID and parses that
        /// child's children into objArrayList. When currentFormID differs from formID, an
        /// OtherForms entry with id currentFormID replaces that child; if no entry matches, the
        /// main form is used. Example: formID 5, currentFormID 7 and an OtherForms child with id
        /// "7" parse that child, while currentFormID 5 parses form 5 directly.
        /// </summary>
        public ArrayList getChannelServiceControlValues(String fileName, int formID, int currentFormID)
        {
            loadXmlFile(fileName);
            objXmlNodeList = objXmlDocument.GetElementsByTagName("FormTemplate");
            XmlNodeList attributesNodeList;
            foreach (XmlNode main in objXmlNodeList)
            {
                XmlNodeList firstNodeList = main.ChildNodes;
                // Position, not name, selects the form node, so an extra element or comment placed
                // earlier in a FormTemplate shifts which node is read.
                XmlNode parentNode = firstNodeList[2];
                if (parentNode.Attributes["id"] != null)
                {
                    if (parentNode.Attributes["id"].Value == formID.ToString())
                    {
                        if (formID != currentFormID && parentNode.SelectSingleNode("OtherForms") != null)
                        {
                            
                            XmlNodeList otherFormNodeList = parentNode.SelectSingleNode("OtherForms").ChildNodes;
                            foreach (XmlNode otherFormNode in otherFormNodeList)
                            {
                                // Each OtherForms child must carry an id attribute, since its
                                // value is read without a null check; the first child whose id
                                // equals currentFormID wins.
                                if (otherFormNode.Attributes["id"].Value == currentFormID.ToString())
                                {
                                    parentNode = otherFormNode;
                                    break;
                                }
                             }
                         }
                        activeFormNode = parentNode;
                        coreServiceNode = main;
                        // activeFormNode and coreServiceNode were taken before this reload, so
                        // they refer to nodes of the file's content rather than of the reparsed
                        // form. The break below leaves the foreach before it advances over the
                        // replaced list.
                        objXmlDocument.LoadXml(parentNode.OuterXml);
                        XmlNode fullParentNode = objXmlDocument.ChildNodes[0];
                        attributesNodeList = fullParentNode.ChildNodes;
                        GetNodeAttributes(attributesNodeList, false);
                        break;
                    }
                }
            }
            return objArrayList;
        }

        /// <summary>
        /// Returns the data strings stored under one form and control. controlID 300000 or 400000
        /// returns the service descriptors from getChannelServiceControlData instead, and
        /// ParentFormID then plays no part. Otherwise only the first FormID element whose id equals
        /// formID is searched, and within it only the first child whose id equals controlID.
        /// </summary>
        public ArrayList getControlData(String fileName, String formID, String controlID, String ParentFormID) {
            ArrayList objArr = new ArrayList();
            if (controlID == "300000" || controlID == "400000") {
                objArr = getChannelServiceControlData(fileName, formID, controlID);
            }
            else {
                // Reads the file into the shared document, replacing any form parsed earlier.
                XmlDocument xmlDom = loadXmlFile(fileName);
                XmlNodeList formFileIDXmlNodeList = xmlDom.GetElementsByTagName("FormID");
                if (formFileIDXmlNodeList != null) {
                    int formFileIDXmlNodeListCount = formFileIDXmlNodeList.Count;
                    for (int count = 0; count < formFileIDXmlNodeListCount; count++) {
                        XmlNode formFileIDnode = formFileIDXmlNodeList[count];
                        if (formFileIDnode.Attributes["id"].Value == formID) {
                            if (formFileIDnode.HasChildNodes) {
                                int cntrolIDnodeCount = formFileIDnode.ChildNodes.Count;
                                for (int count1 = 0; count1 < cntrolIDnodeCount; count1++) {
                                    XmlNode cntrolIDnode = formFileIDnode.ChildNodes[count1];
                                    if (cntrolIDnode.Attributes["id"].Value == controlID) {
                                        if (cntrolIDnode.HasChildNodes) {
                                            int countChildNodes = cntrolIDnode.ChildNodes.Count;
                                            for (int count2 = 0; count2 < countChildNodes; count2++) {
                                                XmlNode dataNode = cntrolIDnode.ChildNodes[count2];
                                                // A data entry may hold SubType, Title, PayLoad/Name
                                                // and PayLoad/Data children; entries without SubType
                                                // are skipped below.
                                                XmlNode dataDataNode = dataNode.SelectSingleNode("PayLoad/Data");
                                                XmlNode dataSubTypeNode = dataNode.SelectSingleNode("SubType");
                                                XmlNode dataTitleNode = dataNode.SelectSingleNode("Title");
                                                bool addContact = true;
                                                // With a contact selected, every entry needs a Title
                                                // child, because its text is read without a null
                                                // check.
                                                if (selectedContact != "") {
                                                    
                                                    XmlNode titleNode = dataNode.SelectSingleNode("Title");
                                                    if (selectedContact != titleNode.InnerText) {
                                                        addContact = false;
                                                    }
                                                }

                                                if (dataSubTypeNode != null) {
                                                    if (addContact) {
                                                        string name = "";
                                                        // SubTypes 3, 4 and 5 put the PayLoad/Name text and
                                                        // a fixed run of spaces before the data. For
                                                        // example, Name "Ann" and Data "x" give "Ann", then
                                                        // the spaces, then "x". These entries need a
                                                        // PayLoad/Name child.
                                                        if (dataSubTypeNode.InnerText == "3" || dataSubTypeNode.InnerText == "4" || dataSubTypeNode.InnerText == "5") {
                                                            XmlNode dataNameNode = dataNode.SelectSingleNode("PayLoad/Name");
                                                            name = dataNameNode.InnerText + addSpaces();
                                                        }
                                                        if (dataDataNode != null) {
                                                            // Under parent form 200000, SubType 2 also gets the
                                                            // name prefix, and an entry is added only when its
                                                            // Title equals CommunityServiceOrChannelName. Under
                                                            // other parents, every entry that has data is added.
                                                            if (ParentFormID == "200000") {
                                                                if (dataSubTypeNode.InnerText == "2") {
                                                                    XmlNode dataNameNode = dataNode.SelectSingleNode("PayLoad/Name");
                                                                    name = dataNameNode.InnerText + addSpaces();
                                                                }
                                                                if (dataTitleNode.InnerText == CommunityServiceOrChannelName) {
                                                                    objArr.Add(name + dataDataNode.InnerText);
                                                                }
                                                            }
                                                            else
                                                                objArr.Add(name + dataDataNode.InnerText);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Only the first control with a matching id is read.
                                        break;
                                    }
                                }
                            }
                            // Only the first FormID with a matching id is read; later elements
                            // with the same id are ignored.
                            break;
                        }
                    }
                }
            }
            return objArr;
        }
		
		
		/// <summary>
		/// Collects every data entry in the file whose SubType text equals subType, across all
		/// FormID and control elements, as Name + "&amp;&amp;&amp;&amp;" + Data. For example, Name
		/// "Trip" and Data "a.jpg" give "Trip&amp;&amp;&amp;&amp;a.jpg". Matching entries need both
		/// PayLoad/Name and PayLoad/Data, whose text is read without null checks.
		/// </summary>
		public ArrayList getAlbumData(String fileName, string subType) {
            ArrayList objArr = new ArrayList();
            XmlDocument xmlDom = loadXmlFile(fileName);
            XmlNodeList formFileIDXmlNodeList = xmlDom.GetElementsByTagName("FormID");
            if (formFileIDXmlNodeList != null)
            {
                int formFileIDXmlNodeListCount = formFileIDXmlNodeList.Count;
                for (int count = 0; count < formFileIDXmlNodeListCount; count++)
                {
                    XmlNode formFileIDnode = formFileIDXmlNodeList[count];
                    if (formFileIDnode.HasChildNodes)
                    {
                        int cntrolIDnodeCount = formFileIDnode.ChildNodes.Count;
                        for (int count1 = 0; count1 < cntrolIDnodeCount; count1++)
                        {
                            XmlNode cntrolIDnode = formFileIDnode.ChildNodes[count1];
                            if (cntrolIDnode.HasChildNodes)
                            {
                                int countChildNodes = cntrolIDnode.ChildNodes.Count;
                                for (int count2 = 0; count2 < countChildNodes; count2++)
                                {
                                    XmlNode dataNode = cntrolIDnode.ChildNodes[count2];
                                    XmlNode dataDataNode = dataNode.SelectSingleNode("PayLoad/Data");
                                    XmlNode dataSubTypeNode = dataNode.SelectSingleNode("SubType");
                                    XmlNode dataNameNode =  dataNode.SelectSingleNode("PayLoad/Name");
                                    if ((dataSubTypeNode != null) && (dataSubTypeNode.InnerText == subType))
                                    {
                                        objArr.Add(dataNameNode.InnerText + "&&&&" + dataDataNode.InnerText);
                                    }
                                }
                            }
                            
                        }
                    }
                }
            }
            return objArr;
        }

        /// <summary>
        /// Produces one hashtable with TitleHandler, Tip and Id for each FormTemplate whose third
        /// child has a ParentControlID attribute equal to controlID; formID plays no part. A
        /// matched node must carry TitleHandler and id attributes.
        /// </summary>
        public ArrayList getChannelServiceControlData(String fileName, String formID, String controlID) {
            ArrayList tasksArray = new ArrayList();
            loadXmlFile(fileName);
            objXmlNodeList = objXmlDocument.GetElementsByTagName("FormTemplate");
            foreach(XmlNode main in objXmlNodeList) {
                XmlNodeList firstNodeList = main.ChildNodes;
                XmlNode parentNode = firstNodeList[2];
                int parentAttrCount = parentNode.Attributes.Count;
                if(parentAttrCount > 0) {
                    for(int i = 0; i < parentAttrCount; i++) {
                        if(parentNode.Attributes[i].Name == "ParentControlID" && parentNode.Attributes[i].Value == controlID) {
                            Hashtable objparObj = new Hashtable();
                            objparObj["TitleHandler"] = parentNode.Attributes["TitleHandler"].Value;
                            // Tip is set to an empty string for each attribute before the one
                            // named Tip and overwritten when Tip is reached, so a form without a
                            // Tip attribute ends with an empty Tip.
                            for(int j = 0; j < parentNode.Attributes.Count; j++) {
                                if(parentNode.Attributes[j].Name == "Tip") {
                                    objparObj["Tip"] = parentNode.Attributes["Tip"].Value;
                                    break;
                                }
                                objparObj["Tip"] = "";
                            }
                            objparObj["Id"] = parentNode.Attributes["id"].Value;
                            tasksArray.Add(objparObj);
                            // Adds one entry per FormTemplate: this break leaves only the
                            // attribute loop, and the outer loop moves on to the next template.
                            break;
                        }
                    }

                }

            }

            return tasksArray;
        }

        /// <summary>
        /// Selects FormTemplates the same way as getChannelServiceControlData. For controlID 400000
        /// it adds a hashtable with ServiceName and Required, but only for templates where an Input
        /// of the given type appears directly, inside a Panel, or inside a form or Panel under
        /// OtherForms. For any other controlID it adds the value of the attribute that follows
        /// ParentControlID in the node's attribute order.
        /// </summary>
        public ArrayList getSpecificServices(String fileName, String formID, String controlID, string type) {
            ArrayList tasksArray = new ArrayList();
            loadXmlFile(fileName);
            objXmlNodeList = objXmlDocument.GetElementsByTagName("FormTemplate");
            foreach (XmlNode main in objXmlNodeList) {
                XmlNodeList firstNodeList = main.ChildNodes;
                XmlNode parentNode = firstNodeList[2];
                int parentAttrCount = parentNode.Attributes.Count;
                if (parentAttrCount > 0) {
                    for (int i = 0; i < parentAttrCount; i++) {
                        if (parentNode.Attributes[i].Name == "ParentControlID" && parentNode.Attributes[i].Value == controlID) {
                            if (controlID == "400000") {
                                bool found = false;
                                bool found2 = false;
                                Hashtable objparObj = new Hashtable();
                                // found marks an Input whose type equals type; found2 marks a Text
                                // Input with Required="True". Each flag stays true once set.
                                foreach (XmlNode childNode in parentNode.ChildNodes) {
                                    if (childNode.Name == "Input") {
                                        if (childNode.Attributes["type"] != null) {
                                            if (childNode.Attributes["type"].Value == type && !found) {
                                                found = true;
                                            }
                                            if ((childNode.Attributes["type"].Value == "Text") && (childNode.Attributes["Required"] != null) && (childNode.Attributes["Required"].Value == "True") && !found2) {
                                                found2 = true;
                                            }
                                        }
                                        continue;
                                    }
                                    if (childNode.Name == "Panel") {
                                        // Only Inputs directly inside a Panel count; Panels nested
                                        // deeper are not searched.
                                        foreach (XmlNode panelNode in childNode.ChildNodes) {
                                            if (panelNode.Name == "Input" && panelNode.Attributes["type"] != null) {
                                                if (panelNode.Attributes["type"].Value == type && !found) {
                                                    found = true;
                                                }
                                                if ((panelNode.Attributes["type"].Value == "Text") && (panelNode.Attributes["Required"] != null) && (panelNode.Attributes["Required"].Value == "True") && !found2) {
                                                    found2 = true;
                                                }
                                            }
                                        }
                                        continue;
                                    }
                                    if (childNode.Name == "OtherForms") {
                                        // Each OtherForms child is treated as a form whose direct
                                        // Inputs and Panel-held Inputs are checked like the main
                                        // form's.
                                        foreach (XmlNode otherFormNode in childNode.ChildNodes) {
                                            foreach (XmlNode otherFormChildNode in otherFormNode.ChildNodes) {
                                                if (otherFormChildNode.Name == "Input") {
                                                    if (otherFormChildNode.Attributes["type"] != null) {
                                                        if (otherFormChildNode.Attributes["type"].Value == type && !found) {
                                                            found = true;
                                                        }
                                                        if ((otherFormChildNode.Attributes["type"].Value == "Text") && (otherFormChildNode.Attributes["Required"] != null) && (otherFormChildNode.Attributes["Required"].Value == "True") && !found2) {
                                                            found2 = true;
                                                        }
                                                    }
                                                }
                                                else if (otherFormChildNode.Name == "Panel") {
                                                    foreach (XmlNode panelNode in otherFormChildNode.ChildNodes) {
                                                        if (panelNode.Name == "Input" && panelNode.Attributes["type"] != null) {
                                                            if (panelNode.Attributes["type"].Value == type && !found) {
                                                                found = true;
                                                            }
                                                            if ((panelNode.Attributes["type"].Value == "Text") && (panelNode.Attributes["Required"] != null) && (panelNode.Attributes["Required"].Value == "True") && !found2) {
                                                                found2 = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        continue;
                                    }
                                }
                                if (!found) {
                                    // Leaves only the attribute loop, so this template adds
                                    // nothing and the scan continues with the next FormTemplate.
                                    break;
                                }
                                objparObj["ServiceName"] = parentNode.Attributes["TitleHandler"].Value;
                                // Required reports whether any Text Input anywhere in the service
                                // is required; for example, one required Text field inside an
                                // alternate form makes it "True".
                                if (found2) {
                                    objparObj["Required"] = "True";
                                }
                                else {
                                    objparObj["Required"] = "False";
                                }
                                tasksArray.Add(objparObj);
                                break;
                            }
                            // Takes the attribute positioned right after ParentControlID, so the
                            // order of attributes in the file decides what is returned.
                            tasksArray.Add(parentNode.Attributes[i + 1].Value);
                            break;
                        }
                    }

                }

            }
            return tasksArray;
        }

        /// <summary>
        /// Has the file handler create the inbox file, loads InboxLog.xml, and returns one
        /// hashtable per child of its root holding the text of Type, SubType, TargetName, DataName
        /// and DataPath. An empty root yields an empty list. Each entry must contain all five
        /// elements, because InnerText is read straight from each SelectSingleNode result.
        /// </summary>
        public ArrayList getInboxItems() {
            ArrayList tasksArray = new ArrayList();
             objFileHandler.createInboxFile();
             loadXmlFile("InboxLog.xml");
            if (objXmlDocument.DocumentElement.ChildNodes.Count > 0) {
                foreach (XmlNode aNode in objXmlDocument.DocumentElement.ChildNodes) {
                    Hashtable objparObj = new Hashtable();
                    objparObj["Type"] = aNode.SelectSingleNode("Type").InnerText;
                    objparObj["SubType"] = aNode.SelectSingleNode("SubType").InnerText;
                    objparObj["TargetName"] = aNode.SelectSingleNode("TargetName").InnerText;
                    objparObj["DataName"] = aNode.SelectSingleNode("DataName").InnerText;
                    objparObj["DataPath"] = aNode.SelectSingleNode("DataPath").InnerText;
                    tasksArray.Add(objparObj);
                }
            }
            return tasksArray;
        }

        /// <summary>
        /// Returns the FormTemplate element in TemplateFile.xml whose third child has an id equal
        /// to formID, or null if none matches. The node belongs to the shared document, whose
        /// content the next load replaces.
        /// </summary>
        public XmlNode getServiceNode(int formID) {
            loadXmlFile("TemplateFile.xml");
            objXmlNodeList = objXmlDocument.GetElementsByTagName("FormTemplate");
            foreach (XmlNode main in objXmlNodeList) {
                XmlNodeList firstNodeList = main.ChildNodes;
                XmlNode parentNode = firstNodeList[2];
                if (parentNode.Attributes["id"] != null) {
                    if (parentNode.Attributes["id"].Value == formID.ToString()) {
                        return main;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fixed padding that separates a name from its data in getControlData entries.
        /// </summary>
        public String addSpaces() {
            return "                                                       ";
        }

        /// <summary>
        /// Loads storageFolderName + varFileName into the shared document when that file exists.
        /// The path is joined by plain concatenation, so the folder name must end with its own
        /// separator. If the file is absent, the document is returned unchanged, still holding
        /// whatever the last load left.
        /// </summary>
        public XmlDocument loadXmlFile(String varFileName) {
            if(System.IO.File.Exists(objFileHandler.storageFolderName + varFileName)) {
                objXmlDocument.Load(objFileHandler.storageFolderName + varFileName);
            }
            return objXmlDocument;
        }

        /// <summary>
        /// Wraps the innerXml value from the first hashtable in varSchemaArrayList between startTag
        /// and endTag and loads the result into the shared document. varSchemaArrayList must hold a
        /// Hashtable at index 0.
        /// </summary>
        private XmlDocument loadXmlFileFromXml(String startTag, ArrayList varSchemaArrayList, String endTag) {
            string xmlCode = "";
            Hashtable schemaHashtable = (Hashtable)varSchemaArrayList[0];
            foreach(DictionaryEntry schemaRow in schemaHashtable) {
                if(schemaRow.Key.ToString() == "innerXml") {
                    xmlCode = startTag + schemaRow.Value.ToString() + endTag;
                }
            }
            objXmlDocument.LoadXml(xmlCode);
            return objXmlDocument;
        }

        /// <summary>
        /// Also stores the list in objXmlNodeList, replacing whatever another method left there.
        /// </summary>
        private XmlNodeList loadXmlNodeList(XmlDocument varXMLDocument, String varTagName) {
            objXmlNodeList = varXMLDocument.GetElementsByTagName(varTagName);
            return objXmlNodeList;
        }

        /// <summary>
        /// Flattens a form's child elements into objArrayList, one hashtable per control. A
        /// top-level call (isrecursive false) clears the list first, while recursive calls for
        /// Panel children append, so a Panel's marker entry is followed directly by its children's
        /// entries. Input and ProviderWebService elements go to inputArrayList instead, and Toolbar
        /// elements are dropped.
        /// </summary>
        private ArrayList GetNodeAttributes(XmlNodeList varAttributesNodeLIst, bool isrecursive) {
            if(!isrecursive)
                objArrayList.Clear();

            if(varAttributesNodeLIst != null) {
                int intAttributeLength = varAttributesNodeLIst.Count;
                for(int count = 0; count < intAttributeLength; count++) {
                    XmlNode objNode = varAttributesNodeLIst[count];
                    // Every node in the list must be an element, since Attributes is null for
                    // text, comment and other node types.
                    int attributesCount = objNode.Attributes.Count;

                    if(objNode.Name != "Input" && objNode.Name != "ProviderWebService" && objNode.Name != "Toolbar") {

                        if(objNode.Name == "Panel") {
                            // A Panel contributes only its controlType; its own attributes are not
                            // recorded.
                            Hashtable objHashtableObj = new Hashtable();
                            objHashtableObj.Add("controlType", objNode.Name);
                            objArrayList.Add(objHashtableObj);
                            if(objNode.HasChildNodes) {
                                GetNodeAttributes(objNode.ChildNodes, true);
                            }
                        }
                        else{
                            Hashtable objHashtableObj = new Hashtable();
                            objHashtableObj.Add("controlType", objNode.Name);
                            // Hashtable.Add throws on a repeated key, so an attribute named
                            // controlType, handler or innerXml would make this entry fail.
                            for (int i = 0; i < attributesCount; i++)
                            {
                                objHashtableObj.Add(objNode.Attributes[i].Name, objNode.Attributes[i].Value);
                            }
                            if (objNode.HasChildNodes) {
                              // A leading Handler child names the control's handler and is cut out
                              // of innerXml; controls without one keep their full innerXml.
                              if(objNode.FirstChild.Name == "Handler") {
                                    if(objNode.FirstChild.InnerText == "PlayAudio") {
                                        handlerCount++;
                                        objHashtableObj.Add("handler", objNode.FirstChild.InnerText + handlerCount.ToString());
                                    }
                                    else {
                                        objHashtableObj.Add("handler", objNode.FirstChild.InnerText);
                                        if (objNode.FirstChild.InnerText == "FormHandler")
                                        {
                                            // FormHandler controls take their "id" from the
                                            // handler's Formid attribute, which replaces the
                                            // control's own id. tiedtoInput is then dropped.
                                            objHashtableObj["id"] = objNode.FirstChild.Attributes["Formid"].Value;
                                            objHashtableObj.Remove("tiedtoInput");
                                        }
                                    }
                                    // String.Replace removes every occurrence of the Handler
                                    // markup's text, not only the first child.
                                    objHashtableObj.Add("innerXml", objNode.InnerXml.Replace(objNode.FirstChild.OuterXml, ""));
                                }
                              else
                                  objHashtableObj.Add("innerXml", objNode.InnerXml);
                            }
                            objArrayList.Add(objHashtableObj);
                        }
                    }
                    else if(objNode.Name != "Toolbar")
                        addInputArrayList(objNode, attributesCount);
                }
            }
            objArrayList.TrimToSize();
            return objArrayList;
        }

        /// <summary>
        /// Records an input element as a hashtable of controlType plus all its attributes.
        /// attributesCount must be the count of inputNode's own attributes, as the caller passes
        /// it.
        /// </summary>
        private void addInputArrayList(XmlNode inputNode, int attributesCount) {
            Hashtable objHashtableObj = new Hashtable();
            objHashtableObj.Add("controlType", inputNode.Name);
            for (int i = 0; i < attributesCount; i++)
            {
                objHashtableObj.Add(inputNode.Attributes[i].Name, inputNode.Attributes[i].Value);
            }
            inputArrayList.Add(objHashtableObj);
        }

        /// <summary>
        /// Maps 200000, 300000 and 400000 to their top-level form tag names; any other id gives an
        /// empty string.
        /// </summary>
        private string getMainTagName(int formID) {
            string mainTagName = "";
            switch(formID) {
                case 200000:
                    mainTagName = "MyCommunitiesForm";
                    break;

                case 300000:
                    mainTagName = "MyChannelsForm";
                    break;

                case 400000:
                    mainTagName = "MyServicesForm";
                    break;
            }

            return mainTagName;
        }
        /// <summary>
        /// Reads the text of Settings/authresult/&lt;tagName&gt; from the settings file beside the
        /// running assembly. It uses its own document, so the shared one is untouched. tagName is
        /// spliced into the XPath as given, and a missing element makes the InnerText read throw.
        /// </summary>
        public string getSettingsData(string tagName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            string fileName= GetSettingFilePath();
            xmlDoc.Load(fileName);
            return xmlDoc.SelectSingleNode("Settings/authresult/"+tagName).InnerText;
        }
        /// <summary>
        /// Builds the path of SettingFile.xml in the directory of the executing assembly.
        /// </summary>
        public string GetSettingFilePath()
        {
            String destTemplateFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
            return System.IO.Path.GetDirectoryName(destTemplateFile) + System.IO.Path.DirectorySeparatorChar + "SettingFile.xml";
        }
        /// <summary>
        /// Finds the first child of any FormTemplate whose id equals formID and returns one of its
        /// control ids by subType: 1 is the first ListBox, 2 the ImageBox, 3 the second ListBox and
        /// 4 the third ListBox. Any other subType, or no match, returns an empty string. It reads
        /// the file handler's template document rather than the shared one, and this local node
        /// list hides the field of the same name.
        /// </summary>
        public string GetCommunityControlID(string formID, string subType)
        {
            string controlID = "";
            XmlDocument xmlDoc = objFileHandler.GetTemplateFileDom();
            XmlNodeList objXmlNodeList = xmlDoc.SelectNodes("NorvoniaTemplate/FormTemplate");
            bool done = false;
            foreach (XmlNode mainNode in objXmlNodeList)
            {
                if (done) break;
                foreach (XmlNode firstNode in mainNode.ChildNodes)
                {
                    if (done)
                        break;
                    // The loop runs only for elements that have attributes, and its body tests the
                    // id attribute the same way each time, so a match is settled on the first
                    // pass.
                    for (int i = 0; i < firstNode.Attributes.Count; i++)
                    {
                        if (firstNode.Attributes["id"].Value == formID)
                        {
                            switch (subType)
                            {
                                case "1":
                                    controlID = firstNode.SelectNodes("ListBox")[0].Attributes["id"].Value; 
                                    break;
                                case "2":
                                    controlID = firstNode.SelectSingleNode("ImageBox").Attributes["id"].Value;
                                    break;
                                case "3":
                                    controlID = firstNode.SelectNodes("ListBox")[1].Attributes["id"].Value;
                                    break;
                                case "4":
                                    controlID = firstNode.SelectNodes("ListBox")[2].Attributes["id"].Value;
                                    break;
                            }
                            // done is set for any matched form, even when subType picks no
                            // control, and it stops both outer loops.
                            done = true;
                            break;
                        }
                    }
                }
            }
            return controlID;
        }
    }
}
