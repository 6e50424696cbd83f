/*
 * Opens service pages from Home in a running program and drives them as a user would: typing into
 * controls found by name, clicking page buttons and header links, and checking the lists that
 * answers fill and the requests left in outgoingFile.xml. Session ties storage and program
 * together, so each test gets both and releases them in order. Clicks that raise a dialog or open
 * a form are passed to Ui.Begin, after which the test answers the dialog or waits for the form.
 * Settle then waits until the page's handlers have finished before the test goes on.
 */
using System;
using System.Diagnostics;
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
    /// Service pages as Home opens them from its list, on the shipped template, with the
    /// stand-in server answering: vMail (asynchronous) and Postcard (synchronous, CacheData "false",
    /// a reply form under OtherForms).
    /// </summary>
    public class ServicePageTests
    {
        /// <summary>
        /// Form ids of Postcard and its reply form, checked against formID and currentFormID.
        /// </summary>
        const int Postcard = 490301, PostcardReply = 490311;

        /// <summary>The program started on the shipped template with the stand-in answering; Open selects a service on Home.</summary>
        sealed class Session : IDisposable
        {
            /// <summary>
            /// Field initializers run in order, so the storage exists before the program is
            /// created.
            /// </summary>
            public readonly TestStorage Storage = HomeTests.Storage();
            readonly HomeTests.MainProgram program = new HomeTests.MainProgram();

            public CommunitiesChannelsServicesDetails Open(string item)
            {
                return program.Open<CommunitiesChannelsServicesDetails>(item);
            }

            public void Dispose()
            {
                // The program is disposed before the storage it used.
                using (Storage)
                    program.Dispose();
            }
        }

        static Control Find(Control page, string name)
        {
            // Searches all nested controls by name; First throws when no control has that name.
            return page.Controls.Find(name, true).First();
        }

        /// <summary>A user's click on a page button (an ImageButton) or header link.</summary>
        static void Click(Control page, string name)
        {
            Ui.Click(Find(page, name));
        }

        static void Type(Control page, string name, string text)
        {
            Ui.Do(page, () => Find(page, name).Text = text);
        }

        static string[] Items(Control page, string name)
        {
            // Returns each item as its ToString text, including the Select placeholder.
            return Ui.Do(page, () => ((ComboBox)Find(page, name)).Items.Cast<object>().Select(item => item.ToString()).ToArray());
        }

        /// <summary>
        /// Waits until no handler of the page runs any more (one that showed a dialog goes on
        /// after the dialog closes, while calls from the test may already run in its loop).
        /// </summary>
        static void Settle(Form page)
        {
            // Makes up to 200 checks 50 ms apart, about 10 seconds. While the stack taken inside
            // Ui.Do on the page shows any method of CommunitiesChannelsServicesDetails, a handler
            // is still running. It returns quietly on timeout.
            for (int i = 0; i < 200 && Ui.Do(page, () => new StackTrace().GetFrames().Any(f => f.GetMethod().DeclaringType == typeof(CommunitiesChannelsServicesDetails))); i++)
                Thread.Sleep(50);
        }

        static string Unique(string text)
        {
            // Six hex characters of a new Guid make each send's text distinct, so the answer to
            // this particular send can be told apart.
            return text + " " + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        [Fact]
        public void VMailIsLaidOutFromItsTemplate()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("vMail");
                // Sorts the controls top to bottom, then left to right, and leaves the blog view
                // out.
                string[] controls = Ui.Do(page, () => page.Controls.Cast<Control>().Where(c => c.Name != "blogDisplay")
                    .OrderBy(c => c.Top).ThenBy(c => c.Left).Select(c => c.GetType().Name + " " + c.Name + " " + c.Text).ToArray());
                // Each input is a TextBox named by its id; addresses and numbers have a chooser
                // button beside them, and Send comes last.
                Assert.Equal(new[] { "HeaderBar HeaderBar ",
                    "Label Email addresses Email addresses", "TextBox 490126 ", "ImageButton ContactChoicecontactemail490126 ...",
                    "Label Cell numbers Cell numbers", "TextBox 490127 ", "ImageButton ContactChoicecontactphnum490127 ...",
                    "Label Message Message", "TextBox 490128 ", "ImageButton WebServiceCall Send" }, controls);
                // vMail has no other forms: its header links only home.
                Assert.False(Ui.Do(page, () => Find(page, "link2").Visible));
            }
        }

        [Fact]
        public void HeaderLinkAndReplyButtonOpenTheReplyForm()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Postcard");
                // Postcard has a reply form, so link2 shows Reply.
                Assert.Equal("Reply", Ui.Do(page, () => Find(page, "link2").Text));
                Ui.Begin(page, () => Click(page, "link2"));
                CommunitiesChannelsServicesDetails reply = Ui.WaitFor<CommunitiesChannelsServicesDetails>(p => p.currentFormID == PostcardReply);
                // The reply form keeps the service's id as formID, while currentFormID is its own
                // id.
                Assert.Equal(Postcard, reply.formID);
                // The reply's "Home" link leads back to the service page.
                Ui.Do(reply, () => Click(reply, "link1"));
                Assert.True(Ui.Do(page, () => !reply.Visible && page.Visible));
                // The form's own Reply button opens the same form.
                Ui.Begin(page, () => Click(page, "FormHandler"));
                // The button opens a new reply form, not the one that the Home link closed.
                Ui.WaitFor<CommunitiesChannelsServicesDetails>(p => p.currentFormID == PostcardReply && p != reply);
            }
        }

        [Fact]
        public void PostcardSendRedrawsWithTheAnswerWhichBackDrops()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Postcard");
                string[] cards = { Unique("Greetings"), Unique("More greetings") };
                foreach (string card in cards)
                {
                    Type(page, "490302", card);
                    Ui.Do(page, () => Click(page, "WebServiceCall"));
                }
                // CacheData "false": the answer replaces the form's earlier data, kept until Back.
                Assert.Equal(new[] { "Select", cards[1] }, Items(page, "490306"));
                Ui.Do(page, () => Ui.Field<MenuItem>(page, "menuBack").PerformClick());
                // Stored reads the saved items by form and control id, and they are gone after
                // Back.
                Assert.Empty(HandleShareTests.Stored("490301", "490306"));
            }
        }

        [Fact]
        public void PostcardWithAPhotoButNoMessageShowsTheServersMessage()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Postcard");
                Ui.Do(page, () => Click(page, "TakePhoto490303"));
                // Sending with only a photo shows a message box, so the click runs unawaited while
                // the test answers it.
                Ui.Begin(page, () => Click(page, "WebServiceCall"));
                Assert.Equal("Please fill in every required field.", Ui.Answer(DialogResult.OK));
                // No .jpg was stored for the list.
                Assert.Empty(HandleShareTests.Stored("490301", "490306").Where(item => item.EndsWith(".jpg")));
            }
        }

        [Fact]
        public void OnlyTheLatestCaptureIsSent()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Postcard");
                // A video is recorded first, then an audio that takes its place.
                Ui.Do(page, () => Click(page, "RecordVideo490304"));
                Ui.Begin(page, () => Click(page, "RecordAudio490305"));
                AudioRecording recorder = Ui.WaitFor<AudioRecording>();
                // The test expects the .wav to be the capture that is sent, even after Start is
                // followed by Cancel.
                Ui.Do(recorder, () => Ui.Field<MenuItem>(recorder, "menuStart").PerformClick());
                Ui.Do(recorder, () => Ui.Field<MenuItem>(recorder, "menuCancel").PerformClick());
                Settle(page);
                string card = Unique("With music");
                Type(page, "490302", card);
                Ui.Do(page, () => Click(page, "WebServiceCall"));
                // The answer names the typed text and the recorded file, sent from the output folder.
                string answer = Items(page, "490306").Last();
                // The answer is the typed text, a comma and a space, then the capture's file name
                // ending in .wav, not the earlier video.
                Assert.StartsWith(card + ", ", answer);
                Assert.EndsWith(".wav", answer);
            }
        }

        [Fact]
        public void PreviewShowsTheCapturedPhotoOnly()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Snapshot");
                // Preview before any capture shows a notice instead of a photo.
                Ui.Begin(page, () => Click(page, "Preview490602"));
                Assert.Equal("Preview not available", Ui.Answer(DialogResult.OK));
                Settle(page);
                Ui.Do(page, () => Click(page, "TakePhoto490602"));
                // The photo goes to the phone's viewer. Mono runs the file it is handed: the test
                // makes the capture a script that notes it was run.
                string photo = Path.GetFullPath(Ui.Do(page, () => (string)Ui.Field<System.Collections.Hashtable>(page, "inputHash")["490602"]).Replace('\\', '/'));
                // The capture path comes from inputHash under the control id, with backslashes
                // turned into slashes before GetFullPath.
                HomeJobsTests.MarkingScript(photo, photo + ".shown");
                Ui.Do(page, () => Click(page, "Preview490602"));
                // Waits up to 10 seconds for the marker file to appear.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(photo + ".shown"), 10000));
            }
        }

        [Fact]
        public void VMailSendIsQueuedAndSubmitted()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("vMail");
                Type(page, "490126", "ann@example.org");
                Type(page, "490128", "See you at Tom & Ann's <3");
                // Submitted comes as a dialog, so the click runs unawaited while the test answers
                // it.
                Ui.Begin(page, () => Click(page, "WebServiceCall"));
                Assert.Equal("Submitted", Ui.Answer(DialogResult.OK));
                XmlDocument outgoing = new XmlDocument();
                outgoing.Load(s.Storage.PathOf("outgoingFile.xml"));
                // The queued form holds one Input per field, keyed by ipid; the untouched cell
                // numbers field is present and empty.
                XmlNode form = outgoing.SelectSingleNode("//NorvoniaPostBack/MyNorvoniaForm[@id='490125']");
                Assert.Equal("ann@example.org", form.SelectSingleNode("Input[@ipid='490126']").InnerText);
                Assert.Equal("", form.SelectSingleNode("Input[@ipid='490127']").InnerText);
                // The ampersand, apostrophe and angle bracket come back exactly as typed.
                Assert.Equal("See you at Tom & Ann's <3", form.SelectSingleNode("Input[@ipid='490128']").InnerText);
            }
        }

        [Fact]
        public void ContactChoiceAddsThePickedAddresses()
        {
            using (Session s = new Session())
            {
                // Two contacts have an email address, and one of them has a cell number too.
                HomeJobsTests.Store(HomeJobsTests.Contact("Ann", "EmailID", "550002", "ann@example.org")
                    + HomeJobsTests.Contact("Bob", "EmailID", "550002", "bob@example.org") + HomeJobsTests.Contact("Bob", "MobileNo", "550003", "5550111"));
                CommunitiesChannelsServicesDetails page = s.Open("vMail");
                SelectionForm choice = null;
                foreach (string name in new[] { "Bob", "Ann" })
                {
                    // Each pick opens a new SelectionForm; waiting for one other than the previous
                    // form avoids catching the one already closed.
                    Ui.Begin(page, () => Click(page, "ContactChoicecontactemail490126"));
                    SelectionForm previous = choice;
                    choice = Ui.WaitFor<SelectionForm>(f => f != previous);
                    Ui.Do(choice, () =>
                    {
                        ListBox names = Ui.Field<ListBox>(choice, "listNames");
                        names.SelectedItem = name;
                        Ui.Field<MenuItem>(choice, "menuSelect").PerformClick();
                    });
                    Settle(page);
                }
                // Picked addresses are joined by commas in the order they were picked.
                Assert.Equal("bob@example.org,ann@example.org", Ui.Do(page, () => Find(page, "490126").Text));
                // Only contacts with a cell number are offered for the numbers.
                Ui.Begin(page, () => Click(page, "ContactChoicecontactphnum490127"));
                SelectionForm numbers = Ui.WaitFor<SelectionForm>(f => f != choice);
                // Only the contact with a MobileNo is listed.
                Assert.Equal(new[] { "Bob" }, Ui.Do(numbers, () => Ui.Field<ListBox>(numbers, "listNames").Items.Cast<string>().ToArray()));
                Ui.Do(numbers, () => Ui.Field<MenuItem>(numbers, "menuBack").PerformClick());
                Settle(page);
                // Back adds nothing to the field.
                Assert.Equal("", Ui.Do(page, () => Find(page, "490127").Text));
            }
        }

        static void OpenMenu(Form page)
        {
            MenuItem menu = Ui.Field<MenuItem>(page, "menuDetail");
            // OnPopup is protected, so reflection invokes it. It raises the menu's Popup event as
            // opening the menu on screen would, before the item states are read.
            typeof(MenuItem).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void RefreshServiceRedrawsAndRefreshControlFetchesTheFocusedList()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("Postcard");
                string card = Unique("Refreshed");
                Type(page, "490302", card);
                Ui.Do(page, () =>
                {
                    OpenMenu(page);
                    // With no list focused, Refresh control is disabled.
                    Assert.False(Ui.Field<MenuItem>(page, "menuRefreshControl").Enabled);
                    Ui.Field<MenuItem>(page, "menuRefreshService").PerformClick();
                });
                // Refresh service sends the typed card and redraws the page with the answer.
                Assert.Equal(new[] { "Select", card }, Items(page, "490306"));
                // The list's data is lost here; refreshing the focused list asks the server again.
                new NorvoniaHandleShare().DoServiceDataDelete(Postcard);
                Ui.Do(page, () =>
                {
                    Find(page, "490306").Focus();
                    OpenMenu(page);
                    Ui.Field<MenuItem>(page, "menuRefreshControl").PerformClick();
                });
                // After the service's stored data is deleted by its form id, Stored holds the card
                // alone, so the refresh filled this list again from the answer.
                Assert.Equal(new[] { card }, HandleShareTests.Stored("490301", "490306"));
            }
        }

        [Fact]
        public void VMailRefreshServiceIsQueued()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("vMail");
                Type(page, "490128", "Anything new?");
                // vMail's refresh ends in a dialog, so it runs unawaited while the test answers
                // it.
                Ui.Begin(page, () =>
                {
                    OpenMenu(page);
                    Ui.Field<MenuItem>(page, "menuRefreshService").PerformClick();
                });
                Assert.Equal("Service refreshed", Ui.Answer(DialogResult.OK));
                Settle(page);
                XmlDocument outgoing = new XmlDocument();
                outgoing.Load(s.Storage.PathOf("outgoingFile.xml"));
                // The refresh queues the message as a send would, and the field is cleared
                // afterwards.
                Assert.Equal("Anything new?", outgoing.SelectSingleNode("//MyNorvoniaForm[@id='490125']/Input[@ipid='490128']").InnerText);
                Assert.Equal("", Ui.Do(page, () => Find(page, "490128").Text));
            }
        }

        /// <summary>A synchronous service added to the shipped template: two lists, a blog view of the second, a slideshow.</summary>
        const string Notes = "<FormTemplate><FormSchemaID>490701</FormSchemaID><FormSchemaVersion>1</FormSchemaVersion>"
            + "<MyNorvoniaForm id=\"490701\" ParentControlID=\"400000\" TitleHandler=\"Notes---Read notes---490701\" Tip=\"Notes\"><ProviderWebService Async=\"0\" />"
            + "<ListBox id=\"490702\" AutoPost=\"false\" /><ListBox id=\"490703\" AutoPost=\"false\" /><CommandButton><Handler>BlogDisplay</Handler>Read</CommandButton>"
            + "<ImageBox id=\"490704\" /><CommandButton><Handler>NextImage</Handler></CommandButton></MyNorvoniaForm></FormTemplate>";

        [Fact]
        public void NotesKeepSelectionsAndBlogViewOverRedrawsAndShowNewImages()
        {
            using (TestStorage s = HomeTests.Storage())
            {
                // The Notes form is appended to the template before the program starts.
                string template = s.PathOf("TemplateFile.xml");
                File.WriteAllText(template, File.ReadAllText(template).Replace("</NorvoniaTemplate>", Notes + "</NorvoniaTemplate>"));
                using (var program = new HomeTests.MainProgram())
                {
                    // Stores one item for the first list, two for the second and one image.
                    HomeJobsTests.Store(PeepsTests.Item("1", "490701", "490702", "Notes", "", "a1") + PeepsTests.Item("1", "490701", "490703", "Notes", "", "b1")
                        + PeepsTests.Item("1", "490701", "490703", "Notes", "", "b2") + PeepsTests.Item("2", "490701", "490704", "Notes", "lake", PeepsTests.Png(30)));
                    CommunitiesChannelsServicesDetails page = program.Open<CommunitiesChannelsServicesDetails>("Notes");
                    // The first list left at "Select", the second at b2: a refresh keeps both.
                    Ui.Do(page, () =>
                    {
                        ((ComboBox)Find(page, "490703")).SelectedIndex = 2;
                        // Index 2 is b2, after Select and b1.
                        OpenMenu(page);
                        Ui.Field<MenuItem>(page, "menuRefreshService").PerformClick();
                    });
                    Assert.Equal(new[] { "Select", "b2" }, Ui.Do(page, () => new[] { Find(page, "490702").Text, Find(page, "490703").Text }));
                    // The blog view still opens after the redraws.
                    Ui.Do(page, () => Click(page, "BlogDisplay"));
                    TextBox blog = Ui.Field<TextBox>(page, "blogDisplay");
                    // The blog view is a TextBox on the page itself, showing the selected b2.
                    Assert.Equal("b2", Ui.Do(page, () => blog.Parent == page && blog.Visible ? blog.Text : ""));
                    // An image that arrived after the last one shown comes next.
                    HomeJobsTests.Store(PeepsTests.Item("2", "490701", "490704", "Notes", "hill", PeepsTests.Png(40)));
                    Ui.Do(page, () => Click(page, "NextImage"));
                    // The picture box inside the image control now holds hill, which is 40 pixels
                    // wide.
                    Assert.Equal(40, Ui.Do(page, () => ((NorvoniaWidgets.BestFitPictureBox)Find(page, "490704").Controls[0]).Photo.Width));
                }
            }
        }

        [Fact]
        public void ShareWidgetOpensThePortalPage()
        {
            using (Session s = new Session())
            {
                CommunitiesChannelsServicesDetails page = s.Open("vMail");
                // The widget address ends with the vMail form id and the phone number.
                Ui.Begin(page, () => Ui.Field<MenuItem>(page, "menuShareWidget").PerformClick());
                Assert.EndsWith("/ShareWidget.aspx?Type=ServiceOrChannel&Name=490125&CellNumber=5550100", Ui.WaitFor<WAPBrowser>().UrlString);
            }
        }
    }
}
