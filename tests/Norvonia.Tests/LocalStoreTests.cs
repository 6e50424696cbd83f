/*
 * Checks that NorvoniaFilehandler creates the working folder and each XML store on first use, and
 * afterwards reads back what is on disk instead of recreating it. Each test uses a TestStorage
 * whose folder the handler works in.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class LocalStoreTests
    {
        static XmlDocument Load(string path)
        {
            var doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        [Fact]
        public void WorkingFolderAndStoresAreCreatedOnceThenKept()
        {
            using (var s = new TestStorage())
            {
                // The folder must be empty for this non-recursive delete to succeed; removing it
                // makes createWorkingDirectory take its creating path.
                Directory.Delete(s.Folder);
                var fh = new NorvoniaFilehandler();
                // 2 means the folder was created just now, 1 that it already existed;
                // createSoapErrorLogFile below follows the same pattern.
                Assert.Equal(2, fh.createWorkingDirectory());
                Assert.True(Directory.Exists(s.PathOf("Norvonia_OutputFiles")));
                Assert.Equal(1, fh.createWorkingDirectory());

                Assert.Equal(new[] { "MyCommunityData", "MyChannelData", "MyServicesData", "MyGameData", "MyResourceData" },
                    fh.createLogFile().DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
                Assert.Equal("InboxLog", fh.createInboxFile().DocumentElement.Name);
                Assert.Equal("550000", fh.createContactFile().SelectSingleNode("/ContactListData/formid").InnerText);
                Assert.Equal("MivoVexUpLoadData", fh.createOutgoingFile().DocumentElement.Name);
                // The sync file is created with the same root element as the outgoing file.
                Assert.Equal("MivoVexUpLoadData", Load(fh.GetSyncFileName()).DocumentElement.Name);
                // CheckTemplateFile is false until GetTemplateFileDom has written the template,
                // and true afterwards.
                Assert.False(fh.CheckTemplateFile());
                Assert.Equal("NorvoniaTemplate", fh.GetTemplateFileDom().DocumentElement.Name);
                Assert.True(fh.CheckTemplateFile());
                Assert.Equal(2, fh.createSoapErrorLogFile());
                Assert.Equal(1, fh.createSoapErrorLogFile());

                // Once there, each store is read back as it is, not made anew.
                var stores = new (string file, Func<XmlDocument> open)[] { ("LogFile.xml", fh.createLogFile), ("InboxLog.xml", fh.createInboxFile),
                    ("ContactListData.xml", fh.createContactFile), ("outgoingFile.xml", fh.createOutgoingFile),
                    ("SyncFile.xml", fh.GetSyncFileDom), ("TemplateFile.xml", fh.GetTemplateFileDom) };
                // Each store gets an extra "Kept" child saved to its file. Reopening must return
                // that child, which fails if an open method rebuilds a file that already exists.
                foreach (var store in stores)
                {
                    XmlDocument doc = store.open();
                    doc.DocumentElement.AppendChild(doc.CreateElement("Kept"));
                    doc.Save(s.PathOf(store.file));
                    Assert.NotNull(store.open().DocumentElement["Kept"]);
                }
                // The Get…Dom readers see the same files that the create methods wrote.
                Assert.NotNull(fh.GetLogFileDom().DocumentElement["Kept"]);
                Assert.NotNull(fh.GetOutgoingFileDom().DocumentElement["Kept"]);
            }
        }
    }
}
