/*
 * Drives the Home program as a user would, either through a HomeTests.MainProgram or by running
 * Program.Main on its own thread via HomeTests.StartMain. Server replies are written into storage
 * with Store, from Item and Contact fragments, so pages read them as data a post-back brought.
 * Storage(version, status) writes the settings whose version and update status decide whether the
 * Update form appears and whether it can be skipped. Tests that end the program wait up to 30
 * seconds for Main to return, and the flag files they expect beside the program are deleted in
 * finally blocks so later tests start without them. Installer puts a marking script on PATH for
 * the duration of one test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DalviVel;
using MivoVex.UI;
using NorvoniaWidgets;
using Xunit;

namespace Norvonia.Tests
{
    /// <summary>
    /// Home as the user drives it after the start: its menu, the daily auto post, the sign-in's
    /// result code and version, and the Contacts page.
    /// </summary>
    public class HomeJobsTests
    {
        /// <summary>
        /// Contacts come from stored server items: the detail items fill the contact file, and the
        /// list items fill the page's combo box.
        /// </summary>
        [Fact]
        public void ContactsListsTheServersContactsAndViewShowsTheirDetails()
        {
            using (Storage())
            using (var program = new HomeTests.MainProgram())
            {
                // The list items' text is the contact name, then tabs, then 550000, the form that
                // View later opens (asserted below). Bob has no EmailID item, so only his name and
                // number are stored.
                Store(Contact("Ann", "Name", "550001", "Ann") + Contact("Ann", "EmailID", "550002", "ann@mail.example") + Contact("Ann", "MobileNo", "550003", "5550111")
                    + Contact("Bob", "Name", "550001", "Bob") + Contact("Bob", "MobileNo", "550003", "5550122")
                    + Item("490058", "490059", "Contacts", "Ann\t\t\t550000") + Item("490058", "490059", "Contacts", "Bob\t\t\t550000"));
                // The details also fill the contact list that the pickers read.
                XmlDocument picked = new NorvoniaFilehandler().createContactFile();
                Assert.Equal("ann@mail.example", picked.SelectSingleNode("/ContactListData/contact[Name='Ann']/EmailID").InnerText);
                Assert.Equal("5550122", picked.SelectSingleNode("/ContactListData/contact[Name='Bob']/MobileNo").InnerText);

                var page = program.Open<CommunitiesChannelsServicesDetails>("Contacts");
                ComboBox list = (ComboBox)page.Controls.Find("490059", true).Single();
                // The box starts with "Select", then the contacts in the order they were stored.
                Assert.Equal(new[] { "Select", "Ann", "Bob" }, Ui.Do(page, () => list.Items.Cast<string>().ToArray()));

                // Index 1 is the first contact after "Select".
                Ui.Do(page, () => list.SelectedIndex = 1);
                ImageButton view = page.Controls.OfType<ImageButton>().Single(b => b.Text == "View");
                Ui.Begin(page, () => Ui.Click(view));
                // The details page is the one whose formID is 550000, the form named in the list
                // item's text.
                var details = Ui.WaitFor<CommunitiesChannelsServicesDetails>(f => f.formID == 550000);
                // Controls 550001, 550002 and 550003 must show the name, email and mobile number
                // stored for that contact, in that order.
                Assert.Equal(new[] { "Ann", "ann@mail.example", "5550111" }, Ui.Do(details, () => new[] { "550001", "550002", "550003" }
                    .Select(id => details.Controls.Find(id, true).Single().Text).ToArray()));
            }
        }

        [Fact]
        public void RefreshShowsTheServicesTheServerChangedSinceStart()
        {
            using (Storage())
            using (var program = new HomeTests.MainProgram())
            {
                Home home = program.Home;
                // Home_Load closed the splash and enabled Home again.
                Assert.True(Ui.Do(home, () => home.Enabled && !Application.OpenForms.OfType<Splash>().Any()));
                ListView list = Ui.Field<ListView>(home, "listViewHome");
                // Focus and title are moved away first, so the assertions after the refresh prove
                // that the refresh reset them.
                Ui.Do(home, () => { list.Items[8].Focused = true; home.Text = "Send a postcard"; });
                Store("<Template><FormSchemaCommandLine>1000</FormSchemaCommandLine><FormTemplate><FormSchemaID>490401</FormSchemaID></FormTemplate></Template>"
                    + "<Template><FormSchemaCommandLine>1002</FormSchemaCommandLine><FormTemplate><FormSchemaID>490900</FormSchemaID><FormSchemaVersion>1</FormSchemaVersion>"
                    + "<MyNorvoniaForm id=\"490900\" ParentControlID=\"400000\" TitleHandler=\"Weather---Forecast---490900\" Tip=\"Today's weather\" /></FormTemplate></Template>");

                Ui.Do(home, () => Ui.Field<MenuItem>(home, "menuRefresh").PerformClick());

                // The list must match exactly: the existing services in order, with the new
                // Weather entry added at the end.
                Assert.Equal(new[] { "Peeps", "Record video", "Click photo", "Record audio", "Media upload", "Contacts", "vMail", "Postcard", "YouTube", "Snapshot", "Weather" },
                    Ui.Do(home, () => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
                // Refresh returns focus to the first item and sets the title to match it.
                Assert.True(Ui.Do(home, () => list.Items[0].Focused));
                Assert.Equal("NORVONIA peeps", Ui.Do(home, () => home.Text));
            }
        }

        [Fact]
        public void HomePostsTheServiceSchemasOnceADay()
        {
            using (Storage())
            using (new HomeTests.PhoneFiles())
            {
                StandInServer.EnsureStarted();
                // Deleting the flag makes this start count as the day's first, so Home posts the
                // schemas.
                string flag = new NorvoniaFilehandler().GetAutoPostFlagFilePath();
                File.Delete(flag);
                // An earlier postcard: the stand-in answers the blank schema with it.
                string message = "auto " + Guid.NewGuid().ToString("N");
                var share = new NorvoniaHandleShare();
                share.DoSynchronousPostBack(HandleShareTests.Postcard(message));
                // Deleting right after posting leaves the control empty, so any data found after
                // the start must have come back through the auto post.
                share.DoServiceDataDelete(490301);

                Thread main = HomeTests.StartMain();
                Close(Ui.WaitFor<Home>(), main);
                Assert.True(File.Exists(flag));
                // The earlier message is back in the postcard's output control, so the post ran
                // and its answer was stored.
                Assert.Equal(new[] { message }, HandleShareTests.Stored("490301", "490306"));

                // Today's flag is there now: the next start posts nothing.
                share.DoServiceDataDelete(490301);
                main = HomeTests.StartMain();
                Close(Ui.WaitFor<Home>(), main);
                // Nothing came back, because the flag written by the first start stopped a second
                // post.
                Assert.Empty(HandleShareTests.Stored("490301", "490306"));
            }
        }

        [Fact]
        public void BlockedUserIsWarnedAndOfferedNoUpdate()
        {
            // The settings name a newer version, so only the result code can be what suppresses
            // the update offer.
            using (Storage(NewVersion))
            using (new HomeTests.PhoneFiles())
            {
                // Result code "4" is the case this test checks: it brings the warning and no
                // Update form.
                new NorvoniaFilehandler().UpdateResultCode("4");
                Thread main = HomeTests.StartMain();
                // The warning must be answered before Home appears; the returned text is the
                // dialog's message.
                Assert.Equal("Your login got blocked from using Norvonia!. Contact Norvonia support team.", Ui.Answer(DialogResult.OK));
                Home home = Ui.WaitFor<Home>();
                // Even with a newer version in the settings, no Update form is open.
                Assert.Empty(Ui.Do(home, () => Application.OpenForms.OfType<Update>().ToArray()));
                Close(home, main);
            }
        }

        [Fact]
        public void NewerVersionOffersUpdateThatSkipCloses()
        {
            using (Storage(NewVersion))
            using (new HomeTests.PhoneFiles())
            {
                Thread main = HomeTests.StartMain();
                Update update = Ui.WaitFor<Update>();
                // The labels show the assembly's own version and the newer version taken from the
                // settings.
                Assert.Equal(new[] { "Your version is : " + ProgramVersion, "Current version is : " + NewVersion },
                    Ui.Do(update, () => new[] { "lblOwnVersion", "lblCurrentVersion" }.Select(n => Ui.Field<Label>(update, n).Text).ToArray()));
                MenuItem skip = Ui.Field<MenuItem>(update, "menuSkip");
                // With the default "Optional" status, skipping is allowed, and after the skip Home
                // opens normally.
                Assert.True(Ui.Do(update, () => skip.Enabled));
                Ui.Do(update, () => skip.PerformClick());
                Close(Ui.WaitFor<Home>(), main);
            }
        }

        [Fact]
        public void CriticalUpdateCannotBeSkippedAndOkOpensTheInstallerAndEnds()
        {
            // "Critical" status together with the newer version is what disables Skip.
            using (Storage(NewVersion, "Critical"))
            using (new HomeTests.PhoneFiles())
            using (var installer = new Installer())
            {
                Thread main = HomeTests.StartMain();
                Update update = Ui.WaitFor<Update>();
                Assert.False(Ui.Do(update, () => Ui.Field<MenuItem>(update, "menuSkip").Enabled));
                Ui.Do(update, () => Ui.Field<MenuItem>(update, "menuOk").PerformClick());
                // OK ends Program.Main by itself; the test does not close Home.
                Assert.True(main.Join(30000), "Program.Main did not return");
                // The installer address is opened through the shell, which runs the marking script
                // and leaves its marker.
                Assert.True(installer.WaitOpened());
            }
        }

        [Fact]
        public void ReinstallDataLeavesTheFlagAndEnds()
        {
            using (Storage())
            using (new HomeTests.PhoneFiles())
            {
                Thread main = HomeTests.StartMain();
                Home home = Ui.WaitFor<Home>();
                try
                {
                    // The menu handler shows a modal box, so it is started without waiting for it
                    // to finish.
                    Ui.Begin(home, () => Ui.Field<MenuItem>(home, "menuForceSync").PerformClick());
                    Assert.Equal("Force Sync initiated. Please open Drasario mobile application after 10 min", Ui.Answer(DialogResult.OK));
                    // Confirming the box ends the program, leaving the ReDownload.txt flag beside
                    // it.
                    Assert.True(main.Join(30000), "Program.Main did not return");
                    Assert.True(File.Exists(FlagFile("ReDownload.txt")));
                }
                finally
                {
                    // The flag sits beside the program, outside the test storage, so it is removed
                    // explicitly.
                    File.Delete(FlagFile("ReDownload.txt"));
                }
            }
        }

        [Fact]
        public void ChangeUserRemovesTheUsersDataOnlyWhenConfirmed()
        {
            using (var s = Storage())
            using (new HomeTests.PhoneFiles())
            {
                Thread main = HomeTests.StartMain();
                Home home = Ui.WaitFor<Home>();
                MenuItem changeUser = Ui.Field<MenuItem>(home, "menuChangeUser");
                Ui.Begin(home, () => changeUser.PerformClick());
                // Cancel must leave both the log file and the setting file in place.
                Ui.Answer(DialogResult.Cancel);
                Ui.Do(home, () => { }); // the menu's handler has ended
                Assert.True(File.Exists(s.PathOf("LogFile.xml")) && File.Exists(TestStorage.SettingFilePath));

                Ui.Begin(home, () => changeUser.PerformClick());
                // OK deletes the whole storage folder and the setting file, then ends the program.
                Assert.Equal("Are you sure to change the user? All data associated with the existing user will get deleted.", Ui.Answer(DialogResult.OK));
                Assert.True(main.Join(30000), "Program.Main did not return");
                Assert.False(Directory.Exists(s.Folder));
                Assert.False(File.Exists(TestStorage.SettingFilePath));
            }
        }

        [Fact]
        public void ChangeUserThatCannotRemoveTheDataKeepsTheSettings()
        {
            using (var s = Storage())
            using (var program = new HomeTests.MainProgram())
            {
                Home home = program.Home;
                // With the storage folder already gone, removing the user's data fails, which
                // takes the error path.
                Directory.Delete(s.Folder, true);
                Ui.Begin(home, () => Ui.Field<MenuItem>(home, "menuChangeUser").PerformClick());
                Ui.Answer(DialogResult.OK);
                // The first answer confirms the change; the second dismisses the failure message
                // that follows.
                Assert.Equal("Your request not processed. Try again after some time", Ui.Answer(DialogResult.OK));
                // The failure path keeps the setting file.
                Assert.True(File.Exists(TestStorage.SettingFilePath));
            }
        }

        [Fact]
        public void SubscribeOpensThePortalPageForThisNumber()
        {
            using (Storage())
            using (var program = new HomeTests.MainProgram())
            {
                Home home = program.Home;
                Ui.Begin(home, () => Ui.Field<MenuItem>(home, "menuSubscribe").PerformClick());
                // The address carries the cell number from the settings as its CellNumber query
                // value.
                Assert.Equal("http://www.norvonia.example/wap/Subscribe.aspx?CellNumber=5550100", Ui.WaitFor<WAPBrowser>().UrlString);
            }
        }

        [Fact]
        public void ExitLeavesTheStopFlagOnlyWhenConfirmed()
        {
            using (Storage())
            using (new HomeTests.PhoneFiles())
            {
                Thread main = HomeTests.StartMain();
                Home home = Ui.WaitFor<Home>();
                try
                {
                    MenuItem exit = Ui.Field<MenuItem>(home, "menuExit");
                    Ui.Begin(home, () => exit.PerformClick());
                    // Answering No must leave no Stop.txt flag behind.
                    Assert.Equal("Are you sure you want to exit NORVONIA!", Ui.Answer(DialogResult.No));
                    Ui.Do(home, () => { }); // the menu's handler has ended
                    Assert.False(File.Exists(FlagFile("Stop.txt")));

                    Ui.Begin(home, () => exit.PerformClick());
                    Ui.Answer(DialogResult.Yes);
                    // Yes ends the program and leaves Stop.txt beside it. The finally block
                    // removes it, because it sits outside the test storage.
                    Assert.True(main.Join(30000), "Program.Main did not return");
                    Assert.True(File.Exists(FlagFile("Stop.txt")));
                }
                finally
                {
                    File.Delete(FlagFile("Stop.txt"));
                }
            }
        }

        /// <summary>
        /// A storage folder with the shipped template and the settings the sign-in writes: the
        /// stand-in server's address, and the latest version (by default the program's own).
        /// </summary>
        static TestStorage Storage(string version = null, string status = "Optional")
        {
            // For example, Storage(NewVersion, "Critical") passes
            // "<version>1.0.3514.21745</version><updateStatus>Critical</updateStatus>" as the
            // settings fragment.
            return HomeTests.Storage("<version>" + (version ?? ProgramVersion) + "</version><updateStatus>" + status + "</updateStatus>");
        }

        /// <summary>
        /// Closes Home and requires Main to return within 30 seconds, so a hang fails the test
        /// instead of blocking it.
        /// </summary>
        static void Close(Home home, Thread main)
        {
            Ui.Close(home);
            Assert.True(main.Join(30000), "Program.Main did not return");
        }

        /// <summary>
        /// The assembly's own version, used both as the default latest version and as the "Your
        /// version" text.
        /// </summary>
        static readonly string ProgramVersion = typeof(Home).Assembly.GetName().Version.ToString();
        // Newer than the program's; its parts, run together, pass Int32's range.
        const string NewVersion = "1.0.3514.21745";

        /// <summary>A flag file beside the program.</summary>
        internal static string FlagFile(string name)
        {
            // Flag files live in the same folder as the setting file.
            return Path.Combine(Path.GetDirectoryName(TestStorage.SettingFilePath), name);
        }

        /// <summary>Stores a server reply as a post-back does.</summary>
        internal static void Store(string items)
        {
            // Items are wrapped in a single Norvonia root, as the reply arrives.
            ServerDataTests.Store("<Norvonia>" + items + "</Norvonia>");
        }

        /// <summary>
        /// Each call gets a fresh GUID StreamID, so two items with the same content are still
        /// distinct. fileNames, when given, goes inside PayLoad just before Data.
        /// </summary>
        static string Item(string form, string control, string title, string data, string fileNames = "")
        {
            return "<NorvoniaData><StreamID>" + Guid.NewGuid() + "</StreamID><Type>3</Type><SubType>1</SubType><FormID>" + form + "</FormID><ControlID>" + control
                + "</ControlID><Title>" + title + "</Title><PayLoad><Commandline>102</Commandline>" + fileNames + "<Data>" + data + "</Data></PayLoad></NorvoniaData>";
        }

        /// <summary>One detail of a contact (form 550000): the control, the contact list tag it goes under, its text.</summary>
        internal static string Contact(string name, string tag, string control, string data)
        {
            // The FileNameList tag names the contact-list element this detail goes under, and
            // FileName names the contact. The earlier test shows these filling ContactListData.
            return Item("550000", control, name, data, "<FileNameList><Name>" + tag + "</Name><FileName>" + name + "</FileName></FileNameList>");
        }

        /// <summary>Makes path a program that creates marker when run.</summary>
        internal static void MarkingScript(string path, string marker)
        {
            // The marker path is quoted in the script, so a path with spaces still works.
            File.WriteAllText(path, "#!/bin/sh\ntouch \"" + marker + "\"\n");
            // Waiting for chmod ensures the script is executable before anything tries to run it.
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        /// <summary>
        /// What opens the installer's address. Mono here runs an address given to the shell as a
        /// program found on PATH (its URL handler lookup never starts one): a script at that path
        /// under a PATH folder stands for the browser and notes that it was opened.
        /// </summary>
        sealed class Installer : IDisposable
        {
            const string Address = "http://www.portal.example/app30/installer.aspx?cellnumber=5550100&PhoneType=CAB";
            readonly string folder = Path.Combine(Path.GetTempPath(), "norvonia-shell-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// PATH as it was before, kept so Dispose can restore it.
            /// </summary>
            readonly string path = Environment.GetEnvironmentVariable("PATH");

            public Installer()
            {
                string script = Path.Combine(folder, Address.Replace("//", "/"));
                // Creates every folder that the address's path parts need.
                Directory.CreateDirectory(Path.GetDirectoryName(script));
                MarkingScript(script, folder + "/opened");
                // Prepending the folder makes the script be found before anything else on PATH.
                Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            }

            public bool WaitOpened()
            {
                // Polls for the marker for up to 10 seconds and reports whether it appeared.
                return SpinWait.SpinUntil(() => File.Exists(Path.Combine(folder, "opened")), 10000);
            }

            public void Dispose()
            {
                // PATH is restored before the folder is deleted, so nothing later looks up
                // programs in a removed folder.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }
    }
}
