/*
 * Tests NorvoniaFilehandler's media helpers in a temporary folder that is deleted in a finally
 * block: ScanMediaFiles sorting files into picture, video and audio groups, and ScaleImage
 * reducing a picture to icon size.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DalviVel;
using Xunit;

namespace Norvonia.Tests
{
    public class MediaTests
    {
        static string NewFolder()
        {
            // The trailing "/" lets callers append file names directly.
            string dir = Path.Combine(Path.GetTempPath(), "norvonia-media-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void MediaFilesAreSortedByKind()
        {
            string dir = NewFolder();
            try
            {
                // Extensions are mixed in case to show the match ignores case; n.txt belongs to no
                // group and must be left out.
                foreach (string name in new[] { "a.jpg", "b.PNG", "c.gif", "d.bmp", "e.3gp", "f.wmv", "g.3g2", "h.mp4",
                    "i.mp3", "j.mid", "k.amr", "l.WAV", "m.wma", "n.txt" })
                    File.WriteAllText(dir + name, "");

                ArrayList kinds = new NorvoniaFilehandler().ScanMediaFiles(dir);

                // Each group is a Hashtable keyed by file name, and its key order is unspecified,
                // so the names are sorted before comparing.
                Func<int, string[]> names = k => ((Hashtable)kinds[k]).Keys.Cast<string>().OrderBy(n => n).ToArray();
                // Exactly three groups, in this order: pictures, videos, audio.
                Assert.Equal(3, kinds.Count);
                Assert.Equal(new[] { "a.jpg", "b.PNG", "c.gif", "d.bmp" }, names(0));
                Assert.Equal(new[] { "e.3gp", "f.wmv", "g.3g2", "h.mp4" }, names(1));
                Assert.Equal(new[] { "i.mp3", "j.mid", "k.amr", "l.WAV", "m.wma" }, names(2));
                // Each value is the file's full path.
                Assert.Equal(Path.GetFullPath(dir + "l.WAV"), ((Hashtable)kinds[2])["l.WAV"]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void PicturesAreScaledToIconSizeAndSmallOnesKept()
        {
            string dir = NewFolder();
            try
            {
                var fh = new NorvoniaFilehandler();
                foreach (var size in new[] { new Size(350, 120), new Size(40, 30) })
                {
                    string file = dir + size.Width + ".png";
                    using (var picture = new Bitmap(size.Width, size.Height))
                    {
                        using (Graphics g = Graphics.FromImage(picture))
                            g.Clear(Color.Red);
                        picture.Save(file, ImageFormat.Png);
                    }
                    using (Bitmap icon = fh.ScaleImage(file))
                    {
                        // A 350×120 picture becomes exactly 70×60, whatever its aspect ratio; a
                        // 40×30 picture keeps its size.
                        Assert.Equal(size.Width > 70 ? new Size(70, 60) : size, icon.Size);
                        // The centre pixel stays red, showing that the picture's content was drawn
                        // into the icon and not only its size.
                        Assert.Equal(Color.Red.ToArgb(), icon.GetPixel(icon.Width / 2, icon.Height / 2).ToArgb());
                    }
                    File.Delete(file);   // the picture is not held open
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
