/*
 * Tests wrap their work in a using block of TestStorage, so any code that reads applicationFolder
 * from the setting file works in its own temporary folder.
 */
using System;
using System.IO;
using DalviVel;

namespace Norvonia.Tests
{
    /// <summary>
    /// A fresh storage folder and a SettingFile.xml beside DalviVel.dll whose applicationFolder
    /// points at it; both are removed on Dispose.
    /// </summary>
    public sealed class TestStorage : IDisposable
    {
        /// <summary>
        /// Computed once and shared by every instance, so two instances alive at once would
        /// overwrite the same file.
        /// </summary>
        public static readonly string SettingFilePath = new NorvoniaFilehandler().GetSettingFilePath();
        public readonly string Folder;

        public TestStorage(string config = "")
        {
            // The trailing slash lets PathOf join names by plain concatenation.
            Folder = Path.Combine(Path.GetTempPath(), "norvonia-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(Folder);
            // Any config text goes inside the config element ahead of applicationFolder, for
            // example "<x>1</x>" followed by the folder entry.
            File.WriteAllText(SettingFilePath, "<Settings><authresult><token>resu</token><mobile>5550100</mobile><resultcode>0</resultcode></authresult>"
                + "<config>" + config + "<applicationFolder>" + Folder + "</applicationFolder></config></Settings>");
        }

        public string PathOf(string name) { return Folder + name; }

        public void Dispose()
        {
            File.Delete(SettingFilePath);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
