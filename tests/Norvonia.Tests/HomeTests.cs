using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalviVel;
using MivoVex.UI;
using Xunit;

namespace Norvonia.Tests
{
    /// <summary>
    /// The program's start: Program.Main, the storage folder Home prepares, and Home's list.
    /// </summary>
    public class HomeTests
    {
        const string BackupTemplate = "/NorvoniaBackup/TemplateFile.xml";
        // The runner may shadow-copy the assemblies: the template ships in the build folder, and
        // the program's folder is the one DalviVel.dll runs from.
        internal static readonly string ShippedTemplate = Path.Combine(Path.GetDirectoryName(new Uri(typeof(HomeTests).Assembly.CodeBase).LocalPath), "TemplateFile.xml");
        static readonly string ProgramTemplate = Path.Combine(Path.GetDirectoryName(TestStorage.SettingFilePath), "TemplateFile.xml");

        [Fact]
        public void MainEndsWithoutSettingFile()
        {
            File.Delete(TestStorage.SettingFilePath);
            Thread main = StartMain();
            // A Home shown would keep Main running.
            Assert.True(main.Join(30000), "Program.Main did not return");
        }

        [Fact]
        public void HomeListsItemsAndTemplateServices()
        {
            using (var s = Storage())
            using (new PhoneFiles())
            {
                List<string> items = RunHome();
                // Contacts and vMail take their services' entries; the other services follow with
                // the FaceBook, YouTube or generic icon.
                Assert.Equal(new[] { "Peeps 1", "Record video 3", "Click photo 4", "Record audio 5", "Media upload 6", "Contacts 7 490058", "vMail 8 490125",
                    "Postcard 10 490301", "FaceBook 17 490401", "YouTube 18 490501", "Snapshot 10 490601" }, items);
                // Home prepared the storage folder and backed the template up.
                foreach (string name in new[] { "LogFile.xml", "InboxLog.xml", "ContactListData.xml", "outgoingFile.xml", "SoapErrorLog.xml", "Norvonia_OutputFiles" })
                    Assert.True(File.Exists(s.PathOf(name)) || Directory.Exists(s.PathOf(name)), name);
                Assert.Equal(File.ReadAllText(s.PathOf("TemplateFile.xml")), File.ReadAllText(BackupTemplate));
            }
        }

        [Fact]
        public void MissingTemplateIsRestoredFromBackup()
        {
            using (var s = Storage())
            using (new PhoneFiles())
            {
                // A service the server sent, backed up as Home backs the template up, then the template lost.
                HomeJobsTests.Store("<Template><FormSchemaCommandLine>1002</FormSchemaCommandLine><FormTemplate><FormSchemaID>490900</FormSchemaID><FormSchemaVersion>1</FormSchemaVersion>"
                    + "<MyNorvoniaForm id=\"490900\" ParentControlID=\"400000\" TitleHandler=\"Weather---Forecast---490900\" Tip=\"\" /></FormTemplate></Template>");
                new NorvoniaFilehandler().createBackupDirectory();
                new NorvoniaFilehandler().BackUpFiles();
                File.Delete(s.PathOf("TemplateFile.xml"));
                Assert.Equal("Weather 10 490900", RunHome().Last());
            }
        }

        [Fact]
        public void MissingTemplateWithoutBackupIsCopiedFromProgramFolder()
        {
            using (var s = new TestStorage())
            using (new PhoneFiles())
            {
                File.Delete(BackupTemplate);
                bool copied = !File.Exists(ProgramTemplate);
                if (copied)
                    File.Copy(ShippedTemplate, ProgramTemplate);
                try
                {
                    RunHome();
                }
                finally
                {
                    if (copied)
                        File.Delete(ProgramTemplate);
                }
                Assert.Equal(File.ReadAllText(ShippedTemplate), File.ReadAllText(s.PathOf("TemplateFile.xml")));
            }
        }

        /// <summary>
        /// A storage folder with the shipped template and the sign-in's settings that the tests
        /// read: the stand-in server's address (started), and what config adds.
        /// </summary>
        internal static TestStorage Storage(string config = "")
        {
            StandInServer.EnsureStarted();
            var s = new TestStorage("<contentURL>" + StandInServer.ContentUrl + "</contentURL>" + config);
            File.Copy(ShippedTemplate, s.PathOf("TemplateFile.xml"));
            return s;
        }

        internal static Thread StartMain()
        {
            MethodInfo main = typeof(Home).Assembly.GetType("MivoVex.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            return Ui.Start(() => main.Invoke(null, null));
        }

        /// <summary>
        /// Starts the program, waits for Home to finish loading, reads its list ("text imageIndex",
        /// and the service id where the item holds a service) and closes it; Program.Main must
        /// then return.
        /// </summary>
        static List<string> RunHome()
        {
            Thread main = StartMain();
            List<string> items = null;
            Home home = Ui.WaitFor<Home>();
            home.Invoke(new Action(() =>
            {
                var list = Ui.Field<ListView>(home, "listViewHome");
                items = list.Items.Cast<ListViewItem>().Select(item => item.Text + " " + item.ImageIndex
                    + (item.Tag is Hashtable ? " " + ((Hashtable)item.Tag)["Id"] : "")).ToList();
                home.Close();
            }));
            Assert.True(main.Join(30000), "Program.Main did not return");
            return items;
        }

        /// <summary>
        /// Program.Main started as the user starts it (the phone's files kept), and Home shown.
        /// Open selects one of Home's items as the user does. Dispose closes the forms left open,
        /// Home last, waits for Main to return and disposes the dialogs the test waited for: Home
        /// disposes none, and Mono's finalizer of an undisposed dialog fails at the end of a run.
        /// </summary>
        internal sealed class MainProgram : IDisposable
        {
            readonly PhoneFiles files = new PhoneFiles();
            readonly Thread main = StartMain();
            public readonly Home Home = Ui.WaitFor<Home>();

            /// <summary>Focuses Home's item of that text and clicks Select.</summary>
            public void Select(string item)
            {
                Ui.Do(Home, () => Ui.Field<ListView>(Home, "listViewHome").Items.Cast<ListViewItem>().First(i => i.Text == item).Focused = true);
                Ui.Begin(Home, () => Ui.Field<MenuItem>(Home, "menuSelect").PerformClick());
            }

            /// <summary>Selects the item and waits for the form it opens.</summary>
            public T Open<T>(string item) where T : Form
            {
                Select(item);
                return Ui.WaitFor<T>();
            }

            public void Dispose()
            {
                using (files)
                {
                    if (main.IsAlive)
                        foreach (Form form in Ui.Do(Home, () => Application.OpenForms.Cast<Form>().Reverse().ToArray()))
                            Ui.Close(form);
                    Assert.True(main.Join(30000), "Program.Main did not return");
                    Ui.DisposeShown();
                }
            }
        }

        /// <summary>
        /// Keeps the phone's shared backup template and today's auto-post flag as they were. The
        /// flag is set while a test runs, so Home posts no schemas to a server.
        /// </summary>
        internal sealed class PhoneFiles : IDisposable
        {
            readonly string flag = new NorvoniaFilehandler().GetAutoPostFlagFilePath();
            readonly bool hadFlag, hadBackupFolder;
            readonly byte[] backup;

            public PhoneFiles()
            {
                hadFlag = File.Exists(flag);
                hadBackupFolder = Directory.Exists(Path.GetDirectoryName(BackupTemplate));
                backup = File.Exists(BackupTemplate) ? File.ReadAllBytes(BackupTemplate) : null;
                File.WriteAllText(flag, "");
            }

            public void Dispose()
            {
                if (!hadFlag)
                    File.Delete(flag);
                if (backup != null)
                {
                    // Another test run on this machine may have removed the folder meanwhile.
                    Directory.CreateDirectory(Path.GetDirectoryName(BackupTemplate));
                    File.WriteAllBytes(BackupTemplate, backup);
                }
                else if (!Directory.Exists(Path.GetDirectoryName(BackupTemplate)))
                    return;
                else if (!hadBackupFolder)
                    Directory.Delete(Path.GetDirectoryName(BackupTemplate), true);
                else
                    File.Delete(BackupTemplate);
            }
        }
    }
}
