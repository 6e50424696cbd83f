using DalviVel;
using Xunit;
namespace Norvonia.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void WorkingDirectory()
        {
            using (var s = new TestStorage())
            {
                var fh = new NorvoniaFilehandler();
                Assert.Equal(s.Folder, fh.storageFolderName);
                fh.createWorkingDirectory();
                Assert.True(System.IO.Directory.Exists(fh.GetOutGoingFolderPath()));
            }
        }
    }
}
