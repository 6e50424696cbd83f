/*
 * Drives the setup program through its real forms and checks the files it leaves behind. Answers
 * polls the topmost visible form on a UI timer and runs a queue of steps against it. Each step is
 * built by Click, Choose, Login or Message and is dropped only once it acts. RunSetup clears the
 * shared paths, starts Answers, runs MainForm's message loop until it closes, then checks the
 * results and restores the paths. Media puts uniquely named files in the scanned folder. Answers
 * must be started before the loop or dialog it is meant to answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CybeNia;
using Xunit;

namespace Norvonia.Tests
{
    /// <summary>
    /// The setup program, driven through its own forms: each dialog is answered from a timer as a
    /// user would. Setup writes to the phone's shared paths: media files of unique names go into
    /// the scanned folder, and the storage card folder of another run is moved aside meanwhile.
    /// </summary>
    public class SetupTests
    {
        /// <summary>
        /// Rooted paths that other runs on this machine share: Media writes into Pictures, and
        /// RunSetup moves an existing StorageCard folder aside and later moves it back.
        /// </summary>
        const string Pictures = "/My Documents/My Pictures/";
        const string StorageCard = "/Storage Card/MivoVex";

        /// <summary>Once started, answers the top window with each step in turn; after a minute closes the windows.</summary>
        sealed class Answers : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer raises Tick on the thread that started it, so the steps can
            /// touch the forms directly.
            /// </summary>
            readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            /// <summary>
            /// Every tick tries the head step on the top form; it is dequeued only when it returns
            /// true, so a step simply waits until its form shows up.
            /// </summary>
            readonly Queue<Func<Form, bool>> steps;
            /// <summary>
            /// Set by Start; once it has passed, ticks stop running steps and close windows
            /// instead.
            /// </summary>
            DateTime deadline;
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// RunSetup asserts this is false, so a run that had to be ended by closing windows
            /// fails.
            /// </summary>
            public bool TimedOut;

            public Answers(params Func<Form, bool>[] steps)
            {
                this.steps = new Queue<Func<Form, bool>>(steps);
                // Polls ten times a second.
                timer.Interval = 100;
                timer.Tick += Tick;
            }

            public void Start()
            {
                deadline = DateTime.Now.AddSeconds(60);
                // Mono runs a timer only on a thread with a message queue, which DoEvents makes.
                Application.DoEvents();
                timer.Start();
            }

            public int Left { get { return steps.Count; } }

            void Tick(object sender, EventArgs e)
            {
                // The last visible entry of OpenForms is taken as the top window, which is the
                // form opened most recently.
                Form[] open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                // The timeout branch needs a form to be open, so once every window is gone the
                // timer just idles.
                if (open.Length > 0 && DateTime.Now > deadline)
                {
                    // The top one only: a main form closed under a dialog leaves its loop running.
                    TimedOut = true;
                    open.Last().Close();
                }
                else if (open.Length > 0 && steps.Count > 0 && steps.Peek()(open.Last()))
                    steps.Dequeue();
            }

            /// <summary>A message box: its text is kept, and it is closed.</summary>
            public bool Message(Form f)
            {
                // Any other form returns false, so this step waits for the box to appear.
                if (!f.GetType().Name.Contains("MessageBox"))
                    return false;
                // Reads the text through a private field by reflection; if the box type has no
                // such field, its caption is kept instead.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                // The close is posted, so it runs after the tick returns.
                f.BeginInvoke((Action)f.Close);
                return true;
            }

            public void Dispose()
            {
                // Stops the timer; RunSetup's using block disposes it after the loop returns.
                timer.Dispose();
            }
        }

        /// <summary>
        /// When the top window is a T whose menu item is there: prepares it, then clicks the item
        /// from the message loop (a tick is not run again while a dialog opened in it is up).
        /// </summary>
        static Func<Form, bool> Click<T>(Func<T, MenuItem> item, Action<T> prepare = null) where T : Form
        {
            return f =>
            {
                T form = f as T;
                // Menu-less forms and empty menus count as "not yet", so selectors that index
                // MenuItems[0] cannot throw; a selector may also return null to keep waiting, as
                // the Done check below does.
                MenuItem menuItem = (form == null || form.Menu == null || form.Menu.MenuItems.Count == 0) ? null : item(form);
                if (menuItem == null)
                    return false;
                if (prepare != null)
                    prepare(form);
                form.BeginInvoke((Action)menuItem.PerformClick);
                return true;
            };
        }

        static Func<Form, bool> Choose(string choice)
        {
            // Types the choice into the form's only combo box, then clicks the first menu item.
            return Click<SelectStorage>(s => s.Menu.MenuItems[0], s => s.Controls.OfType<ComboBox>().Single().Text = choice);
        }

        static Func<Form, bool> Login(string userID, string password)
        {
            // Fills the sign-in fields by control name, then submits with the first menu item.
            return Click<MainForm>(m => m.Menu.MenuItems[0], m =>
            {
                m.Controls["txtUserID"].Text = userID;
                m.Controls["txtPassword"].Text = password;
                m.Controls["txtMobile"].Text = "5550123";
                m.Controls["txtEmail"].Text = "alice@mail.example";
            });
        }

        /// <summary>
        /// The step keeps no state of its own, so one instance serves every test.
        /// </summary>
        static readonly Func<Form, bool> AcceptTerms = Click<Terms>(t => t.Menu.MenuItems[0]);

        /// <summary>
        /// Media files of unique names in the scanned folder (a real picture, the others plain
        /// bytes), and the folders this made; all are removed on Dispose.
        /// </summary>
        sealed class Media : IDisposable
        {
            /// <summary>
            /// Folders are inserted at the front, so Pictures is removed before its parent "/My
            /// Documents".
            /// </summary>
            readonly List<string> made = new List<string>();
            public readonly Dictionary<string, string> Files = new Dictionary<string, string>();

            public Media(params string[] extensions)
            {
                foreach (string folder in new[] { "/My Documents", Pictures })
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                        made.Insert(0, folder);
                    }
                foreach (string extension in extensions)
                {
                    // The GUID in the name keeps these files apart from the user's files and those
                    // of other runs.
                    string name = "setup-" + Guid.NewGuid().ToString("N") + extension;
                    // Only the PNG has to be a readable image; the other files get a few fixed
                    // bytes.
                    if (extension == ".png")
                        using (Bitmap picture = new Bitmap(40, 30))
                            picture.Save(Pictures + name, ImageFormat.Png);
                    else
                        File.WriteAllBytes(Pictures + name, new byte[] { 82, 73, 70, 70, 1, 2, 3 });
                    // The tests look each file up by its extension.
                    Files[extension] = name;
                }
            }

            public void Dispose()
            {
                foreach (string name in Files.Values)
                    File.Delete(Pictures + name);
                // A folder made here is removed only when it is empty, so anything else put into
                // it meanwhile stays.
                foreach (string folder in made)
                    if (!Directory.EnumerateFileSystemEntries(folder).Any())
                        Directory.Delete(folder);
            }
        }

        /// <summary>
        /// Runs setup from its main form with the stand-in up, no SettingFile.xml and the storage
        /// card folder of another run moved aside; removes what setup made afterwards.
        /// </summary>
        static void RunSetup(Answers answers, Action<MainForm> check)
        {
            StandInServer.EnsureStarted();
            File.Delete(TestStorage.SettingFilePath);
            // If setup creates "/Storage Card" itself, the finally block removes it again.
            bool cardMade = !Directory.Exists("/Storage Card");
            // The existing folder gets a unique name, so the move cannot collide with another
            // folder.
            string aside = Directory.Exists(StorageCard) ? StorageCard + "." + Guid.NewGuid().ToString("N") : null;
            if (aside != null)
                Directory.Move(StorageCard, aside);
            try
            {
                using (answers)
                {
                    Ui.AwaitThreads();
                    MainForm form = new MainForm();
                    // Start must come before Run: Run blocks until the main form closes, and the
                    // ticks answer each dialog in the meantime.
                    answers.Start();
                    Application.Run(form);
                    // After the loop ends, every step must have been used and none may have timed
                    // out.
                    Assert.False(answers.TimedOut);
                    Assert.Equal(0, answers.Left);
                    check(form);
                }
            }
            finally
            {
                // This cleanup runs even when a check fails: setup's settings and storage folder
                // go, then the moved folder returns.
                File.Delete(TestStorage.SettingFilePath);
                if (Directory.Exists(StorageCard))
                    Directory.Delete(StorageCard, true);
                if (aside != null)
                    Directory.Move(aside, StorageCard);
                else if (cardMade && Directory.Exists("/Storage Card"))
                    Directory.Delete("/Storage Card", true);
            }
        }

        [Fact]
        public void SetupSignsInMakesTheStorageAndQueuesTheScannedMediaToPrivate()
        {
            using (Media media = new Media(".png", ".wav"))
            {
                Answers answers = null;
                TextBox terms = null;
                int termsHeight = 0;
                // The last step reads the variable when it runs, not when it is built, which lets
                // it call Message on this very object.
                answers = new Answers(
                    Click<Terms>(t => t.Menu.MenuItems[0], t =>
                    {
                        // The text box and the screen height are captured before Accept, for the
                        // check that runs after the loop has ended.
                        terms = (TextBox)t.Controls.Find("ucTerms", true).Single();
                        termsHeight = t.ClientSize.Height;
                    }),
                    Choose("New User"),
                    Login("alice", "secret"),
                    Choose("Storage Card"),
                    Click<Scan>(s => s.Menu.MenuItems[0]),
                    f => answers.Message(f));
                RunSetup(answers, form =>
                {
                    Assert.True(form.IsDisposed);
                    // Single also asserts that exactly one message box appeared in the whole run.
                    Assert.Contains("complete", answers.Messages.Single());
                    // The terms show several lines at once within their screen, and scroll.
                    Assert.InRange(terms.Height, 5 * terms.Font.Height, termsHeight);
                    Assert.Equal(ScrollBars.Vertical, terms.ScrollBars);

                    XmlDocument settings = new XmlDocument();
                    settings.Load(TestStorage.SettingFilePath);
                    Assert.Equal("ecila", settings.SelectSingleNode("Settings/authresult/token").InnerText);
                    Assert.Equal(StandInServer.ContentUrl, settings.SelectSingleNode("Settings/config/contentURL").InnerText);
                    // The settings hold the folder in the phone's backslash form.
                    Assert.Equal("\\Storage Card\\MivoVex\\", settings.SelectSingleNode("Settings/config/applicationFolder").InnerText);
                    Assert.True(Directory.Exists(StorageCard + "/Norvonia_OutputFiles"));

                    XmlDocument template = new XmlDocument();
                    template.Load(StorageCard + "/TemplateFile.xml");
                    // The community form is the one whose TitleHandler is Private; its control ids
                    // are what each upload must name.
                    XmlNode privateForm = template.SelectSingleNode("//*[@TitleHandler='Private']");
                    XmlDocument outgoing = new XmlDocument();
                    outgoing.Load(StorageCard + "/outgoingFile.xml");
                    // Pictures go to the community's ImageBox, music to its second ListBox.
                    foreach (var expected in new[] { new { Extension = ".png", Control = privateForm.SelectSingleNode("ImageBox") },
                                                     new { Extension = ".wav", Control = privateForm.SelectNodes("ListBox")[1] } })
                    {
                        // Each queued upload is found by its file's unique name.
                        XmlNode upload = outgoing.SelectSingleNode("MivoVexUpLoadData/NorvoniaUpLoadData[Name='" + media.Files[expected.Extension] + "']");
                        Assert.Equal(privateForm.Attributes["id"].Value, upload.SelectSingleNode("FormID").InnerText);
                        Assert.Equal(expected.Control.Attributes["id"].Value, upload.SelectSingleNode("ControlID").InnerText);
                        Assert.Equal("Private", upload.SelectSingleNode("Title").InnerText);
                        string data = upload.SelectSingleNode("Data").InnerText;
                        Assert.StartsWith("\\Storage Card\\MivoVex\\Norvonia_OutputFiles\\", data);
                        Assert.EndsWith(expected.Extension, data);
                        // Data points to a copy in the output folder, and its bytes must equal the
                        // scanned original's.
                        Assert.Equal(File.ReadAllBytes(Pictures + media.Files[expected.Extension]), File.ReadAllBytes(data));
                    }
                });
            }
        }

        [Fact]
        public void RefusedLoginSaysSoAndLeavesTheLoginOpen()
        {
            Answers answers = null;
            bool openAfterRefusal = false;
            answers = new Answers(
                AcceptTerms,
                Choose("Existing User"),
                Login("", ""),
                f => answers.Message(f),
                f =>
                {
                    // By this point the refusal box has closed: the top form must be MainForm
                    // again, with no settings file written. Closing it then ends Run.
                    openAfterRefusal = f is MainForm && !File.Exists(TestStorage.SettingFilePath);
                    f.BeginInvoke((Action)f.Close);
                    return true;
                });
            RunSetup(answers, form =>
            {
                Assert.Contains("refused", answers.Messages.Single());
                Assert.True(openAfterRefusal);
            });
        }

        [Fact]
        public void ScanYesNotAllKeepsOnlyTheCheckedFilesWavAmongThem()
        {
            // No RunSetup here: Scan is shown on its own as a modal dialog.
            Ui.AwaitThreads();
            using (Media media = new Media(".png", ".wav", ".mp3"))
            using (Scan scan = new Scan())
            {
                string[] checkedNames = { media.Files[".png"], media.Files[".wav"] };
                // The first step clicks the first entry of the second menu. The second step waits
                // until the first menu item reads Done, checks only the PNG and the WAV, and
                // clicks it.
                using (Answers answers = new Answers(
                    Click<Scan>(s => s.Menu.MenuItems[1].MenuItems[0]),
                    Click<Scan>(s => s.Menu.MenuItems[0].Text == "Done" ? s.Menu.MenuItems[0] : null, s =>
                    {
                        foreach (ListViewItem item in s.Controls.OfType<ListView>().Single().Items)
                            item.Checked = checkedNames.Contains(item.Text);
                    })))
                {
                    answers.Start();
                    // ShowDialog runs its own message loop, so the timer still ticks while it
                    // blocks.
                    Assert.Equal(DialogResult.Yes, scan.ShowDialog());
                    Assert.False(answers.TimedOut);
                }
                // Pictures, videos, music: only the two checked files are left, each in its table.
                Hashtable[] tables = scan.objArrayList.Cast<Hashtable>().ToArray();
                Assert.Equal(3, tables.Length);
                // The PNG lands in pictures, the WAV in music, and the unchecked MP3 is dropped,
                // giving counts of 1, 0 and 1.
                Assert.Equal(new[] { 1, 0, 1 }, tables.Select(t => t.Count));
                Assert.Equal(Pictures + media.Files[".png"], tables[0][media.Files[".png"]]);
                Assert.Equal(Pictures + media.Files[".wav"], tables[2][media.Files[".wav"]]);
            }
        }
    }
}
