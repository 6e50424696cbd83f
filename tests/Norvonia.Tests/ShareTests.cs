using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DalviVel;
using MivoVex.UI;
using Xunit;

namespace Norvonia.Tests
{
    /// <summary>
    /// Sharing from Home: Record video, Click photo, Record audio and Media upload open
    /// Selection(1..4), which captures or picks the file, lists the targets and queues it.
    /// </summary>
    public class ShareTests
    {
        const string Pictures = "/My Documents/My Pictures/";

        /// <summary>
        /// The program started on the shipped template (contentURL: the stand-in), and the phone's
        /// picture folder. Open selects one of Home's share items. Dispose ends the program and
        /// removes the files the test left in the picture folder.
        /// </summary>
        sealed class Phone : IDisposable
        {
            public readonly TestStorage Storage = HomeTests.Storage();
            readonly bool hadPictures = Directory.Exists(Pictures);
            readonly string[] pictures = Directory.CreateDirectory(Pictures).GetFiles().Select(f => f.FullName).ToArray();
            public readonly HomeTests.MainProgram Program = new HomeTests.MainProgram();

            public void Dispose()
            {
                Program.Dispose();
                if (Directory.Exists(Pictures))
                {
                    foreach (string file in Directory.GetFiles(Pictures).Except(pictures))
                        File.Delete(file);
                    if (!hadPictures && Directory.GetFileSystemEntries(Pictures).Length == 0)
                        Directory.Delete(Pictures);
                }
                Storage.Dispose();
            }

            /// <summary>Files waiting in the outgoing folder.</summary>
            public string[] Outgoing()
            {
                return Directory.GetFiles(Storage.PathOf("Norvonia_OutputFiles"));
            }
        }

        static ListViewItem[] Targets(Selection selection)
        {
            return Ui.Field<ListView>(selection, "listSelection").Items.Cast<ListViewItem>().ToArray();
        }

        /// <summary>The targets' texts (name and id of a service), "[x]" for a checked one.</summary>
        static string[] Texts(Selection selection)
        {
            return Ui.Do(selection, () => Targets(selection).Select(i => string.Join(" ", i.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                + (i.Checked ? " [x]" : "")).ToArray());
        }

        static void Check(Selection selection, string text, bool check)
        {
            Ui.Do(selection, () => Targets(selection).First(i => i.Text.StartsWith(text)).Checked = check);
        }

        static void Menu(Form form, string name)
        {
            Ui.Begin(form, () => Ui.Field<MenuItem>(form, name).PerformClick());
        }

        static void WaitClosed(Form form)
        {
            Assert.True(SpinWait.SpinUntil(() => form.IsDisposed || !form.Visible, 30000), form.Text + " stays open");
        }

        /// <summary>Submits, answers "Data submitted", and sees Selection close.</summary>
        static void Submit(Selection selection)
        {
            Menu(selection, "menuSubmit");
            Assert.Equal("Data submitted", Ui.Answer(DialogResult.OK));
            WaitClosed(selection);
        }

        /// <summary>
        /// Checks Email or Phone, picks the contact at index (the first by default) in the picker's
        /// list and confirms it with the left key (then "OK"); returns the names the list showed.
        /// </summary>
        static string[] Pick(Selection selection, string target, int index = 0)
        {
            Check(selection, target, true);
            ContactPicker picker = Ui.Do(selection, () => selection.Controls.OfType<ContactPicker>().Single());
            LinkLabel pick = Ui.Field<LinkLabel>(picker, "btnPick");
            Ui.Begin(picker, () => Ui.Click(pick));
            SelectionForm contacts = Ui.WaitFor<SelectionForm>();
            ListBox names = Ui.Field<ListBox>(contacts, "listNames");
            string[] shown = Ui.Do(contacts, () => { names.SelectedIndex = index; return names.Items.Cast<string>().ToArray(); });
            Menu(contacts, "menuSelect");
            WaitClosed(contacts);
            Ui.Do(selection, () => Ui.Field<MenuItem>(selection, "menuBack").PerformClick());
            return shown;
        }

        /// <summary>The outgoing queue, one line per item: its name and the texts/attributes that tell where it goes.</summary>
        static string[] Queued()
        {
            XmlDocument queue = new NorvoniaFilehandler().GetOutgoingFileDom();
            return queue.DocumentElement.ChildNodes.OfType<XmlElement>().Select(item => item.Name + " " + string.Join(" ",
                item.SelectNodes("@* | */@id | */@Multidestination | */Input[text()]/@ipid | */Input[text()]/@TotalChunk | */Input[text()]/@Aggregate | FormID | ControlID | EmailID | MobileNo | SubType | Name | Chunk/@Total")
                .Cast<XmlNode>().Select(n => n.Name + "=" + (n is XmlAttribute ? n.Value : n.InnerText)))).ToArray();
        }

        /// <summary>
        /// Every item's file: the one copy of the capture in the outgoing folder. The program's own
        /// capture is moved there; a file the user picked stays where it was.
        /// </summary>
        static void AssertOneCopy(Phone phone, string capture, bool picked = false)
        {
            string copy = phone.Outgoing().Single();
            Assert.Equal(Path.GetExtension(capture), Path.GetExtension(copy));
            XmlDocument queue = new NorvoniaFilehandler().GetOutgoingFileDom();
            foreach (XmlNode data in queue.SelectNodes("//Data | //Input[@type!='Text']"))
                Assert.Equal(copy, Path.GetFullPath(data.InnerText.Replace('\\', '/')));
            Assert.Equal(picked, File.Exists(capture));
        }

        [Fact]
        public void RecordedVideoGoesToServiceAndCommunity()
        {
            using (var phone = new Phone())
            {
                Selection selection = phone.Program.Open<Selection>("Record video");
                string capture = Ui.Field<string>(selection, "recordedFileName");
                Assert.True(File.Exists(capture));
                // Services that take a video (not FaceBook), mail and phone, the communities.
                Assert.Equal(new[] { "Postcard 490301", "YouTube 490501", "Email address(s)(separated by comma)", "Phone numbers(with country code)", "Private [x]", "Friends" },
                    Texts(selection));
                Check(selection, "YouTube", true);
                Submit(selection);
                // YouTube has no required field: its form goes with the clip, in one piece as the
                // first of two destinations; Private's video list takes it too, as a further one.
                Assert.Equal(new[] { "NorvoniaPostBack id=490501 ipid=490503 TotalChunk=1 Aggregate=True",
                    "NorvoniaUpLoadData Aggregate=True FormID=200001 ControlID=200004 Name= Total=1" }, Queued());
                AssertOneCopy(phone, capture);
            }
        }

        [Fact]
        public void PhotoToServiceWithRequiredFieldOpensItsPage()
        {
            using (var phone = new Phone())
            {
                Selection selection = phone.Program.Open<Selection>("Click photo");
                string capture = Ui.Field<string>(selection, "recordedFileName");
                Assert.Equal(new[] { "Postcard 490301", "FaceBook 490401", "Email address(s)(separated by comma)", "Phone numbers(with country code)", "Private [x]", "Friends" },
                    Texts(selection));
                Check(selection, "Postcard", true);
                Menu(selection, "menuSubmit");
                // Postcard needs its message: its page opens with the photo in its Photo input,
                // the first of two destinations (Private's photo list the other).
                CommunitiesChannelsServicesDetails page = Ui.WaitFor<CommunitiesChannelsServicesDetails>();
                Assert.Equal(490301, page.formID);
                string attached = Ui.Do(page, () => (string)Ui.Field<Hashtable>(page, "inputHash")["490303"]);
                string copy = phone.Outgoing().Single();
                Assert.Equal(copy, Path.GetFullPath(attached.Replace('\\', '/')));
                // Its message typed, Send (Enter on it: a click's focus change can hang Mono's
                // scrolling under Xvfb) posts the card with the photo; the stand-in answers with
                // what it got, in the Sent list.
                Ui.Do(page, () =>
                {
                    All(page).OfType<TextBox>().Single(t => t.Name == "490302").Text = "Hello";
                    Control send = All(page).Single(c => c.Name == "WebServiceCall");
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(send, new object[] { new KeyEventArgs(Keys.Return) });
                });
                Assert.Equal("Hello, " + Path.GetFileName(copy), string.Join("|", HandleShareTests.Stored("490301", "490306")));
                Ui.Close(page);
                Assert.Equal("Data submitted", Ui.Answer(DialogResult.OK));
                WaitClosed(selection);
                Assert.True(page.isAggregate);
                Assert.False(page.isMultidestination);
                Assert.Equal(new[] { "NorvoniaUpLoadData Aggregate=True FormID=200001 ControlID=200005 Name= Total=1" }, Queued());
                Assert.False(File.Exists(capture));
            }
        }

        [Fact]
        public void RecordedAudioGoesToPickedMailAndNumberOnce()
        {
            using (var phone = new Phone())
            {
                HomeJobsTests.Store(HomeJobsTests.Contact("Ann", "EmailID", "550002", "ann@example.com") + HomeJobsTests.Contact("Ann", "MobileNo", "550003", "+15550123"));
                AudioRecording recorder = phone.Program.Open<AudioRecording>("Record audio");
                Menu(recorder, "menuStart");
                Menu(recorder, "menuCancel");
                Selection selection = Ui.WaitFor<Selection>();
                string capture = Ui.Field<string>(selection, "recordedFileName");
                Assert.EndsWith(".wav", capture);
                Assert.Equal(new[] { "Postcard 490301", "Email address(s)(separated by comma)", "Phone numbers(with country code)", "Private [x]", "Friends" },
                    Texts(selection));
                Pick(selection, "Email");
                Pick(selection, "Phone");
                Check(selection, "Private", false);
                Check(selection, "Friends", true);
                Submit(selection);
                // Mail and phone go out in one item; Friends' audio list takes the recording.
                Assert.Equal(new[] { "NorvoniaUpLoadData Aggregate=True FormID=490125 EmailID=ann@example.com MobileNo=+15550123 SubType=3 Name=" + Path.GetFileName(phone.Outgoing().Single()) + " Total=1",
                    "NorvoniaUpLoadData Aggregate=True FormID=200011 ControlID=200013 Name= Total=1" }, Queued());
                AssertOneCopy(phone, capture);
            }
        }

        [Fact]
        public void ContactsOfOneNameAreBothOffered()
        {
            using (var phone = new Phone())
            {
                File.WriteAllText(phone.Storage.PathOf("ContactListData.xml"), "<ContactListData><formid>550000</formid><contact><Name>Ann</Name><EmailID>ann@one.example</EmailID></contact>"
                    + "<contact><Name>Ann</Name><EmailID>ann@two.example</EmailID></contact></ContactListData>");
                Selection selection = phone.Program.Open<Selection>("Click photo");
                Assert.Equal(new[] { "Ann", "Ann (ann@two.example)" }, Pick(selection, "Email", 1));
                Assert.Equal("ann@two.example", Ui.Field<string>(selection, "selectionEmailvalue"));
            }
        }

        [Fact]
        public void NothingCheckedQueuesNothing()
        {
            using (var phone = new Phone())
            {
                Selection selection = phone.Program.Open<Selection>("Click photo");
                string capture = Ui.Field<string>(selection, "recordedFileName");
                Check(selection, "Private", false);
                Submit(selection);
                Assert.Empty(Queued());
                Assert.Empty(phone.Outgoing());
                Assert.True(File.Exists(capture));
            }
        }

        /// <summary>
        /// Media upload: a new file in the picture folder, picked in the file dialog's list and
        /// opened.
        /// </summary>
        static Selection Upload(Phone phone, string extension, out string file)
        {
            string name = "share-" + Guid.NewGuid().ToString("N").Substring(0, 8) + extension;
            file = Pictures + name;
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            phone.Program.Select("Media upload");
            Form dialog = Ui.WaitFor<Form>(f => f.Text == "Select the file to share");
            // The dialog fills its list in the background.
            Assert.True(SpinWait.SpinUntil(() => Ui.Do(dialog, () =>
            {
                ListViewItem item = All(dialog).OfType<ListView>().Single().Items.Cast<ListViewItem>().SingleOrDefault(i => i.Text == name);
                if (item != null)
                    item.Selected = true;
                return item != null;
            }), 30000), name + " is not listed");
            Ui.Begin(dialog, () => All(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick());
            Selection selection = Ui.WaitFor<Selection>();
            Assert.Equal(file, Ui.Field<string>(selection, "recordedFileName"));
            return selection;
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        [Fact]
        public void UploadedRecordingGoesToCommunityAudio()
        {
            using (var phone = new Phone())
            {
                string file;
                Selection selection = Upload(phone, ".wav", out file);
                // A picked file goes to communities only.
                Assert.Equal(new[] { "Private [x]", "Friends" }, Texts(selection));
                Ui.Do(selection, () => Ui.Field<TextBox>(selection, "txtFileName").Text = "Song");
                Submit(selection);
                Assert.Equal(new[] { "NorvoniaUpLoadData FormID=200001 ControlID=200003 Name=Song Total=1" }, Queued());
                AssertOneCopy(phone, file, true);
            }
        }

        [Fact]
        public void UploadedMpegGoesToCommunityVideo()
        {
            using (var phone = new Phone())
            {
                string file;
                // The dialog offers .mpeg files: a video.
                Selection selection = Upload(phone, ".mpeg", out file);
                Submit(selection);
                Assert.Equal(new[] { "NorvoniaUpLoadData FormID=200001 ControlID=200004 Name= Total=1" }, Queued());
                AssertOneCopy(phone, file, true);
            }
        }
    }
}
