/*
 * Feeds server replies through NorvoniaHandleXML as a post-back would, then reads the results back
 * through NorvoniaFilehandler: the stored templates, the log of data items, photo payloads written
 * to files, the inbox and the acknowledgement. Replies are built by concatenating Template and
 * Data fragments inside a Norvonia root, so each test states exactly which elements arrive and in
 * which order. Store is the single way in; every check follows one or two calls to it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class ServerDataTests
    {
        /// <summary>
        /// Stream ids of the four items; the acknowledgements and log checks name items by these.
        /// </summary>
        const string G1 = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
        const string G2 = "3f2504e0-4f89-11d3-9a0c-0305e82c3302";
        const string G3 = "3f2504e0-4f89-11d3-9a0c-0305e82c3303";
        const string G4 = "3f2504e0-4f89-11d3-9a0c-0305e82c3304";
        /// <summary>
        /// Form and control id pairs; the checks find stored items by them in the log paths below.
        /// </summary>
        const string Hikers = "<FormID>210001</FormID><ControlID>210011</ControlID>";
        const string Weather = "<FormID>400100</FormID><ControlID>400111</ControlID>";
        const string Tips = "<FormID>500100</FormID><ControlID>500111</ControlID>";
        /// <summary>
        /// The photo bytes go out in base64 and must come back unchanged from the stored file.
        /// </summary>
        static readonly byte[] Photo = { 1, 2, 3, 250 };

        /// <summary>
        /// As the tests show, command 1002 adds the template and 1000 removes it. The id fills
        /// FormSchemaID, the name and the Form element.
        /// </summary>
        static string Template(string command, string id)
        {
            return "<Template><FormSchemaCommandLine>" + command + "</FormSchemaCommandLine><FormTemplate><FormSchemaID>" + id
                + "</FormSchemaID><FormSchemaName>F" + id + "</FormSchemaName><Form id=\"" + id + "\" /></FormTemplate></Template>";
        }

        static string Data(string fields, string command, string payload)
        {
            return "<NorvoniaData>" + fields + "<PayLoad><Commandline>" + command + "</Commandline>" + payload + "</PayLoad></NorvoniaData>";
        }

        static string Sid(string id) { return "<StreamID>" + id + "</StreamID>"; }

        /// <summary>
        /// Templates are acknowledged by schema id and items by StreamID, each with the command it
        /// arrived with.
        /// </summary>
        static string Ack(string id, string command)
        {
            return "<Stream><StreamID>" + id + "</StreamID><CommandLine>" + command + "</CommandLine></Stream>";
        }

        /// <summary>
        /// By Type, 1 lands under MyCommunityData, 3 under MyServicesData and 5 under
        /// MyResourceData, per the paths below. Windy shares Weather's ids but has its own
        /// StreamID.
        /// </summary>
        static readonly string PhotoItem = Data(Sid(G1) + "<Type>1</Type><SubType>2</SubType>" + Hikers + "<Title>Hikers</Title>", "102",
            "<FileNameList><Name>summit</Name><FileName>summit.jpg</FileName></FileNameList><Data>" + Convert.ToBase64String(Photo) + "</Data>");
        static readonly string TextItem = Data(Sid(G2) + "<Type>3</Type><SubType>1</SubType>" + Weather + "<Title>Weather</Title>", "102", "<Data>Sunny</Data>");
        static readonly string WindyItem = Data(Sid(G3) + "<Type>3</Type><SubType>1</SubType>" + Weather + "<Title>Weather</Title>", "102", "<Data>Windy</Data>");
        static readonly string TipItem = Data(Sid(G4) + "<Type>5</Type><SubType>1</SubType>" + Tips + "<Title>Tips</Title>", "102", "<Data>Don't slouch</Data>");

        static XmlDocument Doc()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Traversal />");
            return doc;
        }

        // What a post-back does with the server's reply: split it, store it, answer with the acknowledgement.
        internal static string Store(string reply, XmlDocument faults = null)
        {
            // A fresh handler for each call keeps strAcknoledgement limited to this reply; tests
            // that call Store twice join the two results.
            var handler = new NorvoniaHandleXML();
            XmlDocument data = Doc(), templates = Doc();
            faults = faults ?? Doc();
            // HydrateXML sorts the reply into data, templates and faults before
            // SaveXMLNodesinFiles writes them out; a null faults argument gets a throwaway
            // document.
            handler.HydrateXML(reply, data, templates, faults);
            handler.SaveXMLNodesinFiles(data, templates, faults);
            return handler.strAcknoledgement;
        }

        static string[] Texts(XmlDocument doc, string xpath)
        {
            // Returns InnerText in document order, or an empty array when nothing matches.
            return doc.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText).ToArray();
        }

        const string PhotoPath = "/MivoVex/MyCommunityData/FormID[@id='210001']/ControlID[@id='210011']/NorvoniaData";
        const string TextPath = "/MivoVex/MyServicesData/FormID[@id='400100']/ControlID[@id='400111']/NorvoniaData";
        const string TipPath = "/MivoVex/MyResourceData/FormID[@id='500100']/ControlID[@id='500111']/NorvoniaData";

        [Fact]
        public void ReplyIsStoredAndAcknowledged()
        {
            using (var s = new TestStorage())
            {
                var faults = Doc();
                // The reply holds two templates, a photo item, a text item and a SoapFault.
                string ack = Store("<Norvonia>" + Template("1002", "700") + Template("1002", "701") + PhotoItem + TextItem
                    + "<SoapFault>busy</SoapFault></Norvonia>", faults);

                var fh = new NorvoniaFilehandler();
                Assert.Equal(new[] { "700", "701" }, Texts(fh.GetTemplateFileDom(), "/NorvoniaTemplate/FormTemplate/FormSchemaID"));
                XmlDocument log = fh.GetLogFileDom();
                Assert.Equal(new[] { G1 }, Texts(log, PhotoPath + "/StreamID"));
                // The photo's Data holds a file path under the storage folder, and that file holds
                // the decoded bytes.
                string photoFile = log.SelectSingleNode(PhotoPath + "/PayLoad/Data").InnerText;
                Assert.StartsWith(s.Folder, photoFile);
                Assert.Equal(Photo, File.ReadAllBytes(photoFile));
                Assert.Equal(new[] { "Sunny" }, Texts(log, TextPath + "/PayLoad/Data"));

                XmlDocument inbox = fh.createInboxFile();
                // The inbox lists the photo by its file path but the text by its content, with
                // each item's Title as the target.
                Assert.Equal(new[] { photoFile, "Sunny" }, Texts(inbox, "/InboxLog/Item/DataPath"));
                Assert.Equal(new[] { "Hikers", "Weather" }, Texts(inbox, "/InboxLog/Item/TargetName"));

                // Acknowledgements keep the reply's order, and the fault gets none.
                Assert.Equal("<Acknowledge>" + Ack("700", "1002") + Ack("701", "1002") + Ack(G1, "102") + Ack(G2, "102") + "</Acknowledge>", ack);
                Assert.Equal(new[] { "busy" }, Texts(faults, "/Traversal/SoapFault"));
            }
        }

        [Fact]
        public void LaterReplyRemovesTemplateAndData()
        {
            using (new TestStorage())
            {
                // The first reply stores both templates and all four items, including Windy under
                // the same Weather ids.
                Store("<Norvonia>" + Template("1002", "700") + Template("1002", "701") + PhotoItem + TextItem + WindyItem + TipItem + "</Norvonia>");
                var fh = new NorvoniaFilehandler();
                string photoFile = fh.GetLogFileDom().SelectSingleNode(PhotoPath + "/PayLoad/Data").InnerText;

                // Command 100 removes an item by StreamID and 1000 removes one by matching fields
                // and data. Here Type comes before StreamID, so element order does not matter.
                Store("<Norvonia>" + Template("1000", "700")
                    + Data("<Type>1</Type>" + Sid(G1) + Hikers, "100", "")
                    + Data("<Type>3</Type>" + Weather, "1000", "<Data>Sunny</Data>") + Data(Sid(G3) + "<Type>3</Type>" + Weather, "100", "")
                    + Data("<Type>5</Type>" + Tips, "1000", "<Data>Don't slouch</Data>") + "</Norvonia>");

                Assert.Equal(new[] { "701" }, Texts(fh.GetTemplateFileDom(), "/NorvoniaTemplate/FormTemplate/FormSchemaID"));
                XmlDocument log = fh.GetLogFileDom();
                // Removing the photo item also deletes its file.
                Assert.Empty(Texts(log, PhotoPath));
                Assert.False(File.Exists(photoFile));
                // Sunny went by its data and Windy by G3, which leaves Weather's control empty.
                Assert.Empty(Texts(log, TextPath));
                Assert.Empty(Texts(log, TipPath));
            }
        }

        [Fact]
        public void RepeatsAreAcknowledgedButStoredOnceAndOnlyStreamItemsAreAcknowledged()
        {
            using (new TestStorage())
            {
                string unstreamed = Data("<Type>3</Type><SubType>1</SubType>" + Weather + "<Title>Weather</Title>", "102", "<Data>Rain</Data>");
                // The reply holds template 700 twice, the text item, the same Weather fields
                // without a StreamID, and a tip.
                string ack = Store("<Norvonia>" + Template("1002", "700") + Template("1002", "700") + TextItem + unstreamed + TipItem + "</Norvonia>");
                // The second reply repeats the two streamed items.
                ack += Store("<Norvonia>" + TextItem + TipItem + "</Norvonia>");

                var fh = new NorvoniaFilehandler();
                Assert.Equal(new[] { "700" }, Texts(fh.GetTemplateFileDom(), "/NorvoniaTemplate/FormTemplate/FormSchemaID"));
                // Sunny is stored once although it arrived twice, and the unstreamed Rain is
                // stored after it.
                Assert.Equal(new[] { "Sunny", "Rain" }, Texts(fh.GetLogFileDom(), TextPath + "/PayLoad/Data"));
                Assert.Equal(new[] { "Don't slouch" }, Texts(fh.GetLogFileDom(), TipPath + "/PayLoad/Data"));
                // Every copy is acknowledged, including the second template, but the unstreamed
                // item never is.
                Assert.Equal("<Acknowledge>" + Ack("700", "1002") + Ack("700", "1002") + Ack(G2, "102") + Ack(G4, "102") + "</Acknowledge>"
                    + "<Acknowledge>" + Ack(G2, "102") + Ack(G4, "102") + "</Acknowledge>", ack);
            }
        }

        [Fact]
        public void TextsAreStoredAsSentAndAnEmptySubTypeIsNoNumber()
        {
            using (new TestStorage())
            {
                // Entity-escaped text in the reply is stored and read back decoded exactly once.
                HomeJobsTests.Store(HomeJobsTests.Contact("Tom &amp; Jerry", "Name", "550001", "Tom &amp; Jerry")
                    + HomeJobsTests.Contact("Tom &amp; Jerry", "EmailID", "550002", "Tom &lt;tj@mail.example&gt;")
                    + Data(Sid(G2) + "<Type>3</Type><SubType></SubType>" + Weather + "<Title>Weather</Title>", "102", "<Data>Fog</Data>"));

                var fh = new NorvoniaFilehandler();
                Assert.Equal("Tom <tj@mail.example>", fh.createContactFile().SelectSingleNode("/ContactListData/contact[Name='Tom & Jerry']/EmailID").InnerText);
                XmlDocument inbox = fh.createInboxFile();
                Assert.Equal(new[] { "Tom & Jerry", "Tom & Jerry" }, Texts(inbox, "/InboxLog/Item/TargetName"));
                Assert.Equal(new[] { "Tom & Jerry", "Tom <tj@mail.example>" }, Texts(inbox, "/InboxLog/Item/DataPath"));
                // An empty SubType still stores the item under its StreamID.
                Assert.Equal(new[] { G2 }, Texts(fh.GetLogFileDom(), TextPath + "/StreamID"));
            }
        }

        [Fact]
        public void AFormHandlerButtonTakesItsFormsId()
        {
            using (new TestStorage())
            {
                Store("<Norvonia><Template><FormSchemaCommandLine>1002</FormSchemaCommandLine><FormTemplate><FormSchemaID>700</FormSchemaID><FormSchemaName>F700</FormSchemaName>"
                    + "<Form id=\"700\"><CommandButton id=\"703\"><Handler Formid=\"711\">FormHandler</Handler>Reply</CommandButton></Form></FormTemplate></Template></Norvonia>");

                // The first control value returned for form 700 is a Hashtable for its button.
                var button = (System.Collections.Hashtable)new NorvoniaHandleDynamicPages().getCommunityControlValues("TemplateFile.xml", 700, 400000, 700)[0];
                // The button's id is its Handler's Formid, 711, not its own id, 703.
                Assert.Equal("711", button["id"]);
            }
        }

        [Fact]
        public void InboxKeepsTheLatestTwentyItems()
        {
            using (new TestStorage())
            {
                string reply = "<Norvonia>";
                // Builds 21 items, t0 to t20, each with a new Guid as its stream id.
                for (int i = 0; i < 21; i++)
                    reply += Data(Sid(Guid.NewGuid().ToString()) + "<Type>3</Type><SubType>1</SubType>" + Weather + "<Title>t" + i + "</Title>", "102", "<Data>d" + i + "</Data>");
                Store(reply + "</Norvonia>");

                string[] targets = Texts(new NorvoniaFilehandler().createInboxFile(), "/InboxLog/Item/TargetName");
                // Only t1 to t20 remain: the oldest item goes, and the rest keep their arrival
                // order.
                Assert.Equal(Enumerable.Range(1, 20).Select(i => "t" + i), targets);
            }
        }
    }
}
