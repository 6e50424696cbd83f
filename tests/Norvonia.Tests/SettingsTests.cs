using System.IO;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class SettingsTests
    {
        const string Reply = "<authresult><token>kcabnivlA</token><mobile>5550123</mobile><resultcode>1</resultcode></authresult>"
            + "<config><version>1.0</version><updateStatus>0</updateStatus><vbenginePollingTime>30000</vbenginePollingTime>"
            + "<contentURL>http://127.0.0.1:8085/ContentPushPullServices.asmx</contentURL></config>";

        // The setup program's login: the reply becomes SettingFile.xml, then the chosen storage is added to it.
        // The handler that appends is made before the file exists (see NOTES.md).
        static NorvoniaFilehandler Login(string storage)
        {
            File.Delete(TestStorage.SettingFilePath);
            var setup = new NorvoniaFilehandler();
            setup.createSettingFile(Reply);
            setup.appendSettingFile(storage);
            return new NorvoniaFilehandler();
        }

        [Fact]
        public void LoginReplyBecomesTheSettings()
        {
            using (new TestStorage())
            {
                var fh = Login("Phone Memory");
                Assert.Equal("\\MivoVex\\", fh.storageFolderName);
                Assert.Equal("Alvinback", fh.GetUserName());
                Assert.Equal("5550123", fh.GetCellNumber());
                Assert.Equal("1.0", fh.GetVersion());
                Assert.Equal("1", fh.GetResultCode());
                Assert.Equal(30, fh.GetVBEnginePollingTime());
                Assert.Equal("http://127.0.0.1:8085/ContentPushPullServices.asmx", fh.GetTransferDataWebServicePath());

                fh.UpdateResultCode("0");
                fh.UpdateVersionStatus("1.1", "1");
                var later = new NorvoniaFilehandler();
                Assert.Equal("0", later.GetResultCode());
                Assert.Equal("1.1", later.GetVersion());
                Assert.Equal("1", later.GetVersionUpdateStatus());
            }
        }

        [Fact]
        public void StorageCardIsChosenAndAnExistingSettingFileIsKept()
        {
            using (var s = new TestStorage())
            {
                // A second reply does not replace settings that exist already.
                new NorvoniaFilehandler().createSettingFile(Reply);
                Assert.Equal("resu", new NorvoniaFilehandler().GetToken());
                Assert.Equal(s.Folder, new NorvoniaFilehandler().storageFolderName);

                Assert.Equal("\\Storage Card\\MivoVex\\", Login("Storage Card").storageFolderName);
            }
        }

        [Fact]
        public void FlagFilesAreCreatedCheckedAndDeleted()
        {
            var fh = new NorvoniaFilehandler();
            string flag = Path.Combine(Path.GetDirectoryName(TestStorage.SettingFilePath), "Stop.txt");
            File.Delete(flag);
            try
            {
                Assert.False(fh.ManageFlagFile("Stop.txt", "Check"));
                Assert.False(File.Exists(flag));
                Assert.True(fh.ManageFlagFile("Stop.txt", "Create"));
                Assert.True(File.Exists(flag));
                Assert.True(fh.ManageFlagFile("Stop.txt", "Check"));
                Assert.True(fh.ManageFlagFile("Stop.txt", "Delete"));
                Assert.False(File.Exists(flag));
                Assert.False(fh.ManageFlagFile("Stop.txt", "Delete"));
            }
            finally
            {
                File.Delete(flag);
            }
        }
    }
}
