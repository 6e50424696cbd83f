/*
 * Exercises NorvoniaHandleShare's paths for posting service forms and queuing uploads, and checks
 * each through what a page reads back or what the outgoing queue yields. Every test opens a
 * TestStorage through Storage() and disposes it at the end, so its files live only for that test.
 * Postcard builds a filled form from the template's service node, OutputFile writes random bytes
 * into the outgoing folder, and Drain pulls queued items one at a time until the queue reports
 * empty. The last test instead signs in through authentication at StandInServer's address and
 * reads the written settings back with a fresh NorvoniaFilehandler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DalviVel;
using DalviVel.authentication;
using Xunit;

namespace Norvonia.Tests
{
    public class HandleShareTests
    {
        /// <summary>Storage whose contentURL is the stand-in, with the working folder and the shipped template.</summary>
        static TestStorage Storage()
        {
            // HomeTests.Storage supplies the template and settings; the working folder is made
            // only after it, inside the storage it returns.
            TestStorage storage = HomeTests.Storage();
            // OutputFile writes into the outgoing folder, so that folder must exist first.
            // createWorkingDirectory returns 1 and keeps existing content when the folder is
            // already there, so calling it again does no harm.
            new NorvoniaFilehandler().createWorkingDirectory();
            return storage;
        }

        /// <summary>The Postcard service's blank form with its message typed in.</summary>
        internal static XmlNode Postcard(string message)
        {
            // The service node's third child is what GetBlankServiceSchema turns into the blank
            // form. If the template lacked that child, the indexer would throw and the test would
            // fail here.
            XmlNode form = new NorvoniaHandleShare().GetBlankServiceSchema(new NorvoniaHandleDynamicPages().getServiceNode(490301).ChildNodes[2]);
            // Only the input with ipid 490302 gets the message. If no such input exists,
            // SelectSingleNode gives null and the assignment throws.
            form.SelectSingleNode("Input[@ipid='490302']").InnerText = message;
            return form;
        }

        /// <summary>What a service's output control lists, as its page reads it.</summary>
        internal static string[] Stored(string formID, string controlID)
        {
            // The list is read from LogFile.xml under parent control 400000, the same way the page
            // reads it. Cast<string> throws if any item is not a string.
            return new NorvoniaHandleDynamicPages().getControlData("LogFile.xml", formID, controlID, "400000").Cast<string>().ToArray();
        }

        static string OutputFile(string extension, int length)
        {
            NorvoniaHandleShare share = new NorvoniaHandleShare();
            // The folder path and the timestamp are joined with no separator, so
            // GetOutGoingFolderPath must end with one. The extension decides which media input a
            // test attaches the file to.
            string path = new NorvoniaFilehandler().GetOutGoingFolderPath() + share.getTimeStamp() + extension;
            byte[] bytes = new byte[length];
            // Seeding with the length makes a file's bytes repeatable for a given size. The tests
            // compare against bytes read back from disk, so the seed only affects reproducibility.
            new Random(length).NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>Reads the outgoing queue as the transfer engine does, one item or chunk at a time, until it is empty.</summary>
        static List<XmlElement> Drain()
        {
            NorvoniaDataClass data = new NorvoniaDataClass();
            List<XmlElement> sent = new List<XmlElement>();
            // The loop stops when getCommunityTranferXMLData returns an empty string, which is how
            // an empty queue is reported.
            for (string xml = data.getCommunityTranferXMLData("Async"); xml != ""; xml = data.getCommunityTranferXMLData("Async"))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                sent.Add(doc.DocumentElement);
                // Each read is followed by doUpdateOutgoingXml, as the transfer engine does, so
                // the next call yields the next item or chunk.
                data.doUpdateOutgoingXml("Async");
                // If the queue never empties, this bound fails the test at 20 items instead of
                // letting it loop forever.
                Assert.True(sent.Count < 20);
            }
            return sent;
        }

        [Fact]
        public void ServiceDataDeleteRemovesThatFormsDataOnly()
        {
            using (Storage())
            {
                NorvoniaHandleShare share = new NorvoniaHandleShare();
                // The card is posted first, so service 490301 has stored data for the delete to
                // remove.
                share.DoSynchronousPostBack(Postcard("card"));
                // The reply form, posted as its page posts it: the whole service with that form active.
                XmlNode service = Postcard("");
                // The reply form sits under OtherForms in the service's blank form. Marking it
                // Active makes this post-back store the reply form's input rather than the card's.
                XmlElement reply = (XmlElement)service.SelectSingleNode("OtherForms/MyNorvoniaForm[@id='490311']");
                reply.SetAttribute("Active", "true");
                reply.SelectSingleNode("Input").InnerText = "thanks";
                share.DoSynchronousPostBack(service);

                // Deleting service 490301 must clear its own output control 490306 and leave form
                // 490311's control 490313 untouched; the two assertions check both halves.
                share.DoServiceDataDelete(490301);

                Assert.Empty(Stored("490301", "490306"));
                Assert.Equal(new[] { "thanks" }, Stored("490311", "490313"));
            }
        }

        [Fact]
        public void PostcardWithFilesOfDifferentSizesIsSentWhole()
        {
            using (Storage())
            {
                NorvoniaHandleShare share = new NorvoniaHandleShare();
                XmlNode card = Postcard("card");
                // The sizes differ, so getTotalChunk can give each file a different TotalChunk.
                // All three must still arrive whole.
                string[] files = { OutputFile(".jpg", 150000), OutputFile(".3gp", 150000), OutputFile(".wav", 5000) };
                string[] types = { "Image", "Video", "Music" };
                for (int i = 0; i < 3; i++)
                {
                    XmlElement input = (XmlElement)card.SelectSingleNode("Input[@type='" + types[i] + "']");
                    input.InnerText = files[i];
                    // CurrentChunk starts at 1 with the computed total, as a page would set it
                    // before its first post.
                    input.SetAttribute("TotalChunk", share.getTotalChunk(files[i]));
                    input.SetAttribute("CurrentChunk", "1");
                    input.SetAttribute("FileName", Path.GetFileName(files[i]));
                }

                // An empty return from DoSynchronousPostBack is taken as success.
                Assert.Equal("", share.DoSynchronousPostBack(card));

                // The stored output is one entry: the message followed by the three file names,
                // each joined with ", " (for example "card, x.jpg, y.3gp, z.wav").
                Assert.Equal(new[] { "card, " + string.Join(", ", files.Select(Path.GetFileName)) }, Stored("490301", "490306"));
                // Posting removes the attached files from the outgoing folder.
                Assert.DoesNotContain(files, File.Exists);
            }
        }

        [Fact]
        public void CommunityUploadsBlogReplyAndMailDrainChunkByChunk()
        {
            using (Storage())
            {
                NorvoniaHandleShare share = new NorvoniaHandleShare();
                string photo = OutputFile(".jpg", 250000);
                byte[] photoBytes = File.ReadAllBytes(photo);
                string video = OutputFile(".3gp", 5000);
                // The photo goes to the control that getControlID finds for "200011" and "2".
                // Later assertions expect that control to be 200015 and the photo to be cut into 3
                // chunks.
                share.appendUploadDataDetails("200011", share.getControlID("200011", "2"), "Friends", photo, "lake", false);
                // The second upload is text with markup, filed under a timestamped .txt name.
                share.appendUploadDataDetails("200011", share.getControlID("200011", "1"), "Friends", "Nice <b>day</b>", share.getTimeStamp() + ".txt", false);
                share.SetNorvoniaMail("ann@mail.example", "5550199", video, false, "4", false);

                List<XmlElement> sent = Drain();

                // Items leave in the order they were queued: 3 photo chunks, then the text, then
                // the mail.
                Assert.Equal(5, sent.Count);
                List<byte> received = new List<byte>();
                for (int i = 0; i < 3; i++)
                {
                    XmlNode upload = sent[i].SelectSingleNode("NorvoniaUpLoadData");
                    Assert.Equal("200015", upload.SelectSingleNode("ControlID").InnerText);
                    Assert.Equal("3", upload.SelectSingleNode("Chunk/@Total").Value);
                    Assert.Equal((i + 1).ToString(), upload.SelectSingleNode("Chunk").InnerText);
                    received.AddRange(Convert.FromBase64String(upload.SelectSingleNode("Data").InnerText));
                }
                // Concatenating the chunks' Base64 data in chunk order must reproduce the photo's
                // bytes exactly.
                Assert.Equal(photoBytes, received.ToArray());
                Assert.False(File.Exists(photo));
                // The markup comes back unchanged as text, so it was stored escaped, not as child
                // elements.
                Assert.Equal("Nice <b>day</b>", sent[3].SelectSingleNode("NorvoniaUpLoadData/Data").InnerText);
                XmlNode mail = sent[4].SelectSingleNode("NorvoniaUpLoadData");
                Assert.Equal("ann@mail.example", mail.SelectSingleNode("EmailID").InnerText);
                Assert.Equal("5550199", mail.SelectSingleNode("MobileNo").InnerText);
                Assert.Equal(5000, Convert.FromBase64String(mail.SelectSingleNode("Data").InnerText).Length);
                // After the drain, the outgoing file has no items left.
                Assert.Empty(new NorvoniaFilehandler().createOutgoingFile().DocumentElement.ChildNodes);
            }
        }

        [Fact]
        public void AsyncServicePostAndServiceShareDrainChunkByChunk()
        {
            using (Storage())
            {
                NorvoniaHandleShare share = new NorvoniaHandleShare();
                // The card is queued for the async path rather than posted, so it comes out of the
                // drain as a NorvoniaPostBackXML document.
                share.appendServiceUploadData(Postcard("queued card"));
                // A file of exactly 2 × 102400 bytes; the assertions below expect it to be sent as
                // 2 chunks.
                string photo = OutputFile(".jpg", 2 * 102400);
                byte[] photoBytes = File.ReadAllBytes(photo);
                share.SetServiceShare("490401", photo, false, "2", true);

                List<XmlElement> sent = Drain();

                // One queued form plus two share chunks.
                Assert.Equal(3, sent.Count);
                Assert.Equal("NorvoniaPostBackXML", sent[0].Name);
                Assert.Equal("queued card", sent[0].SelectSingleNode("MyNorvoniaForm[@id='490301']/Input[@ipid='490302']").InnerText);
                List<byte> received = new List<byte>();
                for (int i = 1; i < 3; i++)
                {
                    XmlNode form = sent[i].SelectSingleNode("MyNorvoniaForm[@id='490401']");
                    Assert.Equal("true", form.Attributes["Multidestination"].Value);
                    XmlNode image = form.SelectSingleNode("Input[@type='Image']");
                    // Each chunk repeats the whole 490401 form, with the image input carrying this
                    // chunk's number and its data.
                    Assert.Equal(i.ToString(), image.Attributes["CurrentChunk"].Value);
                    Assert.Equal("2", image.Attributes["TotalChunk"].Value);
                    received.AddRange(Convert.FromBase64String(image.InnerText));
                }
                Assert.Equal(photoBytes, received.ToArray());
                Assert.False(File.Exists(photo));
            }
        }

        [Fact]
        public void SignInThroughTheStandInWritesTheSettingFile()
        {
            // A bare TestStorage is used here because this test writes the settings itself through
            // the sign-in.
            using (TestStorage storage = new TestStorage())
            {
                StandInServer.EnsureStarted();
                // Deleting the setting file first means the sign-in must create it; nothing is
                // left over from another test.
                File.Delete(TestStorage.SettingFilePath);
                // As setup does it: the handler that appends is made before the setting file exists.
                NorvoniaFilehandler fh = new NorvoniaFilehandler();
                authentication signIn = new authentication();
                signIn.Url = StandInServer.AuthenticationUrl;
                // The reply from authenticate becomes the setting file; the storage name is
                // appended afterwards by the same handler.
                fh.createSettingFile(signIn.authenticate("alice", "secret", "5550123", "alice@mail.example", ""));
                fh.appendSettingFile("Phone Memory");

                // A new handler reads the file from disk, proving the values were written rather
                // than only held in memory.
                NorvoniaFilehandler settings = new NorvoniaFilehandler();
                Assert.Equal("alice", settings.GetUserName());
                Assert.Equal("5550123", settings.GetCellNumber());
                Assert.Equal(StandInServer.ContentUrl, settings.GetTransferDataWebServicePath());
                Assert.Equal("\\MivoVex\\", settings.storageFolderName);
                Assert.Equal(60, settings.GetVBEnginePollingTime());
            }
        }
    }
}
