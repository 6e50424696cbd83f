using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class UploadQueueTests
    {
        // One community upload as the share screens queue it in outgoingFile.xml.
        static void Queue(NorvoniaFilehandler fh, string data, int totalChunks)
        {
            XmlDocument doc = fh.createOutgoingFile();
            XmlElement entry = doc.CreateElement("NorvoniaUpLoadData");
            entry.InnerXml = "<FormID>210001</FormID><ControlID>210012</ControlID><Title>Hikers</Title><Data>" + data
                + "</Data><Chunk Total=\"" + totalChunks + "\">1</Chunk>";
            doc.DocumentElement.AppendChild(entry);
            doc.Save(fh.GetOutgoingFileName());
        }

        // What the transfer engine does: send the head of the queue, then move the queue on, until nothing is left.
        static List<string> Drain()
        {
            var sent = new List<string>();
            var transfer = new NorvoniaDataClass();
            for (string xml; (xml = transfer.getCommunityTranferXMLData("Async")) != ""; transfer.doUpdateOutgoingXml("Async"))
            {
                var doc = new XmlDocument();
                doc.LoadXml(xml);
                sent.Add(doc.SelectSingleNode("/Norvonia/NorvoniaUpLoadData/Data").InnerText);
                Assert.True(sent.Count < 10, "the queue does not move on");
            }
            return sent;
        }

        [Fact]
        public void FileIsSentInChunksUntilTheQueueIsEmpty()
        {
            using (new TestStorage())
            {
                var fh = new NorvoniaFilehandler();
                fh.createWorkingDirectory();
                byte[] clip = new byte[102400 + 5000];
                new Random(7).NextBytes(clip);
                string path = fh.GetOutGoingFolderPath() + "clip.3gp";
                File.WriteAllBytes(path, clip);
                Queue(fh, path, 2);

                List<string> chunks = Drain();

                Assert.Equal(2, chunks.Count);
                Assert.Equal(clip, chunks.SelectMany(Convert.FromBase64String).ToArray());
                Assert.Empty(fh.createOutgoingFile().DocumentElement.ChildNodes);
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void AServicePostSendsItsAttachedFileChunkByChunk()
        {
            using (new TestStorage())
            {
                var fh = new NorvoniaFilehandler();
                fh.createWorkingDirectory();
                byte[] picture = new byte[102400 + 10];
                new Random(3).NextBytes(picture);
                string path = fh.GetOutGoingFolderPath() + "pic.jpg";
                File.WriteAllBytes(path, picture);
                XmlDocument doc = fh.createOutgoingFile();
                doc.DocumentElement.InnerXml = "<ServicePost><Form id=\"400100\"><Text>Sunny</Text><Photo TotalChunk=\"2\" CurrentChunk=\"1\">"
                    + path + "</Photo></Form></ServicePost>";
                doc.Save(fh.GetOutgoingFileName());

                var sent = new List<XmlDocument>();
                var transfer = new NorvoniaDataClass();
                for (string xml; (xml = transfer.getCommunityTranferXMLData("Async")) != "" && sent.Count < 10; transfer.doUpdateOutgoingXml("Async"))
                {
                    sent.Add(new XmlDocument());
                    sent[sent.Count - 1].LoadXml(xml);
                }

                Assert.Equal(new[] { "1", "2" }, sent.Select(d => d.SelectSingleNode("/NorvoniaPostBackXML/Form/Photo/@CurrentChunk").Value));
                Assert.Equal(picture, sent.SelectMany(d => Convert.FromBase64String(d.SelectSingleNode("/NorvoniaPostBackXML/Form/Photo").InnerText)).ToArray());
                Assert.All(sent, d => Assert.Equal("Sunny", d.SelectSingleNode("/NorvoniaPostBackXML/Form/Text").InnerText));
                Assert.Empty(fh.createOutgoingFile().DocumentElement.ChildNodes);
                Assert.False(File.Exists(path));
            }
        }

        [Fact]
        public void OwnFilesAreKeptAndTextIsSentAsItIs()
        {
            using (new TestStorage())
            {
                var fh = new NorvoniaFilehandler();
                string own = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
                File.WriteAllBytes(own, new byte[] { 1, 2, 3 });
                try
                {
                    Queue(fh, own, 1);
                    Queue(fh, "Nice walk today", 1);   // a blog reply: the text itself, not a file

                    Assert.Equal(new[] { Convert.ToBase64String(new byte[] { 1, 2, 3 }), "Nice walk today" }, Drain());
                    Assert.True(File.Exists(own));
                    Assert.Equal("/no/such/file.jpg", new NorvoniaDataClass().EncodeFile("/no/such/file.jpg", "1", "2"));
                }
                finally
                {
                    File.Delete(own);
                }
            }
        }
    }
}
