/*
 * Checks two things. A login reply passed to createSettingFile leaves an existing SettingFile.xml
 * unchanged. ManageFlagFile creates, checks and deletes a named flag file, and its true or false
 * results follow whether that file exists.
 */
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

        [Fact]
        public void ASecondLoginReplyKeepsTheSettingFile()
        {
            // TestStorage writes the setting file before the reply arrives, so the reply plays the
            // part of a second login.
            using (new TestStorage())
            {
                string settings = File.ReadAllText(TestStorage.SettingFilePath);
                new NorvoniaFilehandler().createSettingFile(Reply);
                // Identical text shows createSettingFile did not rewrite a setting file that
                // already existed.
                Assert.Equal(settings, File.ReadAllText(TestStorage.SettingFilePath));
            }
        }

        [Fact]
        public void FlagFilesAreCreatedCheckedAndDeleted()
        {
            var fh = new NorvoniaFilehandler();
            string flag = HomeJobsTests.FlagFile("Stop.txt");
            // Clearing the flag first stops a leftover file from an earlier run making the first
            // Check return true.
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
                // Deleting a flag that is already gone returns false instead of throwing.
                Assert.False(fh.ManageFlagFile("Stop.txt", "Delete"));
            }
            finally
            {
                // Runs even when an assertion fails, so no flag is left behind.
                File.Delete(flag);
            }
        }
    }
}
