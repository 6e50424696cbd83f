// Stand-in for the vendor's two SOAP web services, which can't be had here: "authentication"
// (authenticate) and "ContentPushPullServices" (NorvoniaPostBack, TransferData,
// MediaConvertCallBack). It answers the SOAP 1.1 calls of the generated clients in DalviVel
// (document/literal, wrapped) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

namespace NorvoniaServer
{
    public class SoapServer
    {
        const string AuthenticationNamespace = "http://www.norvonia.com/authentication/";
        const string ContentNamespace = "http://www.norvonia.com/contentpushpullservice/";
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        readonly HttpListener listener = new HttpListener();
        readonly int port;
        /// <summary>The texts last posted to each form, by cell number and form id.</summary>
        readonly Dictionary<string, string> lastPosts = new Dictionary<string, string>();

        public readonly string StoreFolder;

        public SoapServer(int port, string storeFolder)
        {
            this.port = port;
            StoreFolder = storeFolder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public string ContentUrl
        {
            get { return "http://127.0.0.1:" + port + "/ContentPushPullServices.asmx"; }
        }

        public void Start()
        {
            Directory.CreateDirectory(StoreFolder);
            listener.Start();
            Thread acceptThread = new Thread(Accept);
            acceptThread.IsBackground = true;
            acceptThread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Accept()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        void Answer(HttpListenerContext context)
        {
            string reply;
            int status = 200;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                XmlDocument request = new XmlDocument();
                request.LoadXml(body);
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", SoapNamespace);
                XmlElement call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
                switch (call.LocalName)
                {
                    case "authenticate":
                        reply = Envelope(AuthenticationNamespace, "authenticate",
                            Authenticate(Param(call, "userid"), Param(call, "password"), Param(call, "mobilenumber")));
                        break;
                    case "NorvoniaPostBack":
                        reply = Envelope(ContentNamespace, "NorvoniaPostBack",
                            PostBack(Param(call, "NorvoniaPostBackXML"), Param(call, "cellnumber")));
                        break;
                    case "TransferData":
                        reply = Envelope(ContentNamespace, "TransferData",
                            TransferData(Param(call, "StreamId"), Param(call, "iChunkNumber"), Param(call, "iTotalChunk"), Param(call, "toTransferXml")));
                        break;
                    case "MediaConvertCallBack":
                        MediaConvertCallBack(Param(call, "xmlResponse"));
                        reply = Envelope(ContentNamespace, "MediaConvertCallBack", null);
                        break;
                    default:
                        throw new InvalidOperationException("Unknown method " + call.LocalName);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                reply = Fault(ex.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static string Param(XmlElement call, string name)
        {
            foreach (XmlNode child in call.ChildNodes)
                if (child.LocalName == name)
                    return child.InnerText;
            return "";
        }

        /// <summary>
        /// methodResponse/methodResult in a soap:Envelope; a void method answers an empty
        /// methodResponse.
        /// </summary>
        static string Envelope(string ns, string method, string result)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement envelope = doc.CreateElement("soap", "Envelope", SoapNamespace);
            doc.AppendChild(envelope);
            XmlElement body = doc.CreateElement("soap", "Body", SoapNamespace);
            envelope.AppendChild(body);
            XmlElement response = doc.CreateElement(method + "Response", ns);
            body.AppendChild(response);
            if (result != null)
            {
                XmlElement resultNode = doc.CreateElement(method + "Result", ns);
                resultNode.InnerText = result;
                response.AppendChild(resultNode);
            }
            return doc.OuterXml;
        }

        static string Fault(string message)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement envelope = doc.CreateElement("soap", "Envelope", SoapNamespace);
            doc.AppendChild(envelope);
            XmlElement body = doc.CreateElement("soap", "Body", SoapNamespace);
            envelope.AppendChild(body);
            XmlElement fault = doc.CreateElement("soap", "Fault", SoapNamespace);
            body.AppendChild(fault);
            fault.AppendChild(doc.CreateElement("faultcode")).InnerText = "soap:Server";
            fault.AppendChild(doc.CreateElement("faultstring")).InnerText = message;
            return doc.OuterXml;
        }

        /// <summary>
        /// A plain sign-in: any user id with a password is let in, with the token its reversed id
        /// and the settings the phone keeps in SettingFile.xml; an empty id or password is refused.
        /// </summary>
        string Authenticate(string userid, string password, string mobilenumber)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Response");
            XmlElement authresult = doc.CreateElement("authresult");
            root.AppendChild(authresult);
            bool accepted = userid != "" && password != "";
            char[] token = userid.ToCharArray();
            Array.Reverse(token);
            Add(authresult, "token", accepted ? new string(token) : "");
            Add(authresult, "mobile", mobilenumber);
            Add(authresult, "resultcode", accepted ? "0" : "1");
            if (accepted)
            {
                XmlElement config = doc.CreateElement("config");
                root.AppendChild(config);
                Add(config, "version", ClientVersion());
                Add(config, "updateStatus", "Optional");
                Add(config, "vbenginePollingTime", "60000");
                Add(config, "vbengineMaxPollingTime", "600000");
                Add(config, "vbengineMinPollingTime", "30000");
                Add(config, "vbenginePollingInterval", "30000");
                Add(config, "contentURL", ContentUrl);
            }
            return root.InnerXml;
        }

        /// <summary>
        /// The latest client is the MivoVex.exe that lies beside this server; with none, no newer
        /// version is offered.
        /// </summary>
        static string ClientVersion()
        {
            string client = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MivoVex.exe");
            if (File.Exists(client))
                return AssemblyName.GetAssemblyName(client).Version.ToString();
            return "0.0.0.0";
        }

        /// <summary>
        /// Answers a posted service form: every output control of the posted form (the form
        /// marked Active among its other forms, else the form itself) gets a NorvoniaData holding
        /// the texts of the posted inputs. A blank form (a page that opens, the daily auto post)
        /// gets the texts last posted to it; a required input left empty gets a SoapFault; a file
        /// not yet at its last chunk gets nothing until it is.
        /// </summary>
        string PostBack(string postXml, string cellnumber)
        {
            XmlDocument post = new XmlDocument();
            post.LoadXml(postXml);
            XmlElement form = post.DocumentElement;
            if (form.LocalName == "NorvoniaPostBackXML")
                form = (XmlElement)form.SelectSingleNode("*");
            XmlElement serviceForm = form;
            XmlElement active = (XmlElement)form.SelectSingleNode("OtherForms/*[@Active='true']");
            if (active != null)
                form = active;

            List<XmlElement> inputs = new List<XmlElement>();
            List<XmlElement> outputs = new List<XmlElement>();
            CollectControls(form, inputs, outputs);

            XmlDocument reply = new XmlDocument();
            reply.LoadXml("<Traversal></Traversal>");
            List<string> texts = new List<string>();
            bool requiredEmpty = false;
            foreach (XmlElement input in inputs)
            {
                if (input.GetAttribute("TotalChunk") != "" && input.GetAttribute("CurrentChunk") != input.GetAttribute("TotalChunk"))
                    return reply.OuterXml;
                string text = input.HasAttribute("FileName") ? input.GetAttribute("FileName") : input.InnerText.Trim();
                if (text != "")
                    texts.Add(text);
                else if (input.GetAttribute("Required").ToLower() == "true")
                    requiredEmpty = true;
            }

            string key = cellnumber + "/" + form.GetAttribute("id");
            string data;
            lock (lastPosts)
            {
                if (texts.Count == 0)
                {
                    if (!lastPosts.TryGetValue(key, out data))
                        return reply.OuterXml;
                }
                else if (requiredEmpty)
                {
                    XmlElement fault = reply.CreateElement("SoapFault");
                    reply.DocumentElement.AppendChild(fault);
                    Add(fault, "Code", "Required");
                    Add(fault, "Message", "Please fill in every required field.");
                    return reply.OuterXml;
                }
                else
                {
                    data = string.Join(", ", texts.ToArray());
                    lastPosts[key] = data;
                }
            }

            string title = serviceForm.GetAttribute("TitleHandler");
            if (title.IndexOf("---") >= 0)
                title = title.Substring(0, title.IndexOf("---"));
            string type = "3";
            if (serviceForm.GetAttribute("ParentControlID") == "200000")
                type = "1";
            else if (serviceForm.GetAttribute("ParentControlID") == "300000")
                type = "2";
            foreach (XmlElement output in outputs)
            {
                XmlElement norvoniaData = reply.CreateElement("NorvoniaData");
                reply.DocumentElement.AppendChild(norvoniaData);
                Add(norvoniaData, "StreamID", Guid.NewGuid().ToString());
                Add(norvoniaData, "Type", type);
                Add(norvoniaData, "SubType", "1");
                Add(norvoniaData, "FormID", form.GetAttribute("id"));
                Add(norvoniaData, "ControlID", output.GetAttribute("id"));
                Add(norvoniaData, "Title", title);
                XmlElement payLoad = reply.CreateElement("PayLoad");
                norvoniaData.AppendChild(payLoad);
                Add(payLoad, "Commandline", "102");
                Add(payLoad, "Data", data);
            }
            return reply.OuterXml;
        }

        /// <summary>
        /// Inputs and output controls (TextBoxes not tied to an input, ListBoxes, ImageBoxes) of
        /// the form and its Panels, leaving its other forms out.
        /// </summary>
        static void CollectControls(XmlElement node, List<XmlElement> inputs, List<XmlElement> outputs)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element == null || element.Name == "OtherForms")
                    continue;
                if (element.Name == "Input")
                    inputs.Add(element);
                else if ((element.Name == "TextBox" && !element.HasAttribute("tiedtoInput")) || element.Name == "ListBox" || element.Name == "ImageBox")
                {
                    if (element.HasAttribute("id"))
                        outputs.Add(element);
                }
                else if (element.Name == "Panel")
                    CollectControls(element, inputs, outputs);
            }
        }

        /// <summary>
        /// Keeps the chunk under its stream id (StoreFolder/streamid/chunk.xml) and acknowledges it.
        /// </summary>
        string TransferData(string streamId, string chunkNumber, string totalChunk, string toTransferXml)
        {
            string folder = Path.Combine(StoreFolder, SafeName(streamId));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, SafeName(chunkNumber) + ".xml"), toTransferXml);
            XmlDocument reply = new XmlDocument();
            reply.LoadXml("<Acknowledge></Acknowledge>");
            Add(reply.DocumentElement, "StreamID", streamId);
            Add(reply.DocumentElement, "ChunkNumber", chunkNumber);
            Add(reply.DocumentElement, "TotalChunk", totalChunk);
            return reply.OuterXml;
        }

        void MediaConvertCallBack(string xmlResponse)
        {
            lock (lastPosts)
                File.AppendAllText(Path.Combine(StoreFolder, "MediaConvertCallBack.log"), DateTime.Now.ToString("s") + " " + xmlResponse + Environment.NewLine);
        }

        static string SafeName(string name)
        {
            StringBuilder safe = new StringBuilder();
            foreach (char c in name)
                safe.Append(char.IsLetterOrDigit(c) || c == '-' ? c : '_');
            return safe.Length > 0 ? safe.ToString() : "_";
        }

        static void Add(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            element.InnerText = text;
            parent.AppendChild(element);
        }
    }
}
