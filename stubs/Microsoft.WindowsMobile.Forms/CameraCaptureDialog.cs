// Stand-in for Microsoft.WindowsMobile.Forms.CameraCaptureDialog and CameraCaptureMode, the
// phone's camera dialog. This machine has no camera: each capture makes a new file in the
// phone's picture folder, a picture drawn by the stand-in for Still and a short Motion-JPEG
// clip for VideoWithAudio, and returns OK with its name.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public enum CameraCaptureMode
    {
        Still = 0,
        VideoWithAudio = 1
    }

    public class CameraCaptureDialog : IDisposable
    {
        private const string PictureFolder = "\\My Documents\\My Pictures\\";
        private const int ClipFrames = 5;
        private const int ClipFramesPerSecond = 5;

        public Form Owner;
        public string DefaultFileName;
        public string Title = "";
        public CameraCaptureMode Mode = CameraCaptureMode.Still;
        private string fileName = "";

        /// <summary>
        /// The file of the last capture, "" before one.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
        }

        public DialogResult ShowDialog()
        {
            string name = DefaultFileName;
            if (name == null || name == "")
                name = Mode == CameraCaptureMode.Still ? "Image.jpg" : "Video.avi";
            Directory.CreateDirectory(PictureFolder);
            string stem = Path.GetFileNameWithoutExtension(name);
            string extension = Path.GetExtension(name);
            string path = PictureFolder + name;
            // Like the phone, a capture never overwrites an earlier one.
            for (int count = 1; File.Exists(path); count++)
                path = PictureFolder + stem + "_" + count + extension;
            if (Mode == CameraCaptureMode.Still)
            {
                // Through a stream: the framework's own file access maps the phone's path.
                using (Bitmap picture = DrawFrame(320, 240, 0))
                using (FileStream file = File.Create(path))
                    picture.Save(file, ImageFormat.Jpeg);
            }
            else
            {
                WriteClip(path);
            }
            fileName = path;
            // Always OK, and no window appears. The Windows Mobile dialog instead shows the camera
            // and returns Cancel when the user leaves it without capturing.
            return DialogResult.OK;
        }

        /// <summary>
        /// One camera frame: the dialog's title and the time on a plain background.
        /// </summary>
        private Bitmap DrawFrame(int width, int height, int frame)
        {
            Bitmap picture = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(picture))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10F))
            {
                graphics.Clear(Color.FromArgb(40, 90 + frame * 20, 140));
                graphics.DrawString(Title, font, Brushes.White, 4, 4);
                graphics.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), font, Brushes.White, 4, 24);
            }
            return picture;
        }

        /// <summary>
        /// Writes a one-second AVI clip whose frames are JPEG pictures (Motion-JPEG).
        /// </summary>
        private void WriteClip(string path)
        {
            int width = 160, height = 120;
            byte[][] frames = new byte[ClipFrames][];
            for (int i = 0; i < ClipFrames; i++)
            {
                using (Bitmap picture = DrawFrame(width, height, i))
                using (MemoryStream jpeg = new MemoryStream())
                {
                    picture.Save(jpeg, ImageFormat.Jpeg);
                    frames[i] = jpeg.ToArray();
                }
            }
            int largest = 0;
            MemoryStream movi = new MemoryStream();
            BinaryWriter moviWriter = new BinaryWriter(movi);
            MemoryStream index = new MemoryStream();
            BinaryWriter indexWriter = new BinaryWriter(index);
            foreach (byte[] frame in frames)
            {
                largest = Math.Max(largest, frame.Length);
                indexWriter.Write(Encoding.ASCII.GetBytes("00dc"));
                indexWriter.Write(0x10);
                indexWriter.Write((int)movi.Length + 4);
                indexWriter.Write(frame.Length);
                moviWriter.Write(Encoding.ASCII.GetBytes("00dc"));
                moviWriter.Write(frame.Length);
                moviWriter.Write(frame);
                if (frame.Length % 2 == 1)
                    moviWriter.Write((byte)0);
            }

            MemoryStream avih = new MemoryStream();
            BinaryWriter w = new BinaryWriter(avih);
            w.Write(1000000 / ClipFramesPerSecond); w.Write(largest * ClipFramesPerSecond); w.Write(0); w.Write(0x10);
            w.Write(ClipFrames); w.Write(0); w.Write(1); w.Write(largest); w.Write(width); w.Write(height);
            w.Write(new byte[16]);
            MemoryStream strh = new MemoryStream();
            w = new BinaryWriter(strh);
            w.Write(Encoding.ASCII.GetBytes("vidsMJPG")); w.Write(0); w.Write(0); w.Write(0);
            w.Write(1); w.Write(ClipFramesPerSecond); w.Write(0); w.Write(ClipFrames); w.Write(largest); w.Write(-1); w.Write(0);
            w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
            MemoryStream strf = new MemoryStream();
            w = new BinaryWriter(strf);
            w.Write(40); w.Write(width); w.Write(height); w.Write((short)1); w.Write((short)24);
            w.Write(Encoding.ASCII.GetBytes("MJPG")); w.Write(width * height * 3); w.Write(new byte[16]);

            byte[] strl = List("strl", Chunk("strh", strh.ToArray()), Chunk("strf", strf.ToArray()));
            byte[] hdrl = List("hdrl", Chunk("avih", avih.ToArray()), strl);
            byte[] body = List("movi", movi.ToArray());
            byte[] riff = List("AVI ", hdrl, body, Chunk("idx1", index.ToArray()));
            Encoding.ASCII.GetBytes("RIFF").CopyTo(riff, 0);
            File.WriteAllBytes(path, riff);
        }

        private static byte[] Chunk(string id, byte[] data)
        {
            MemoryStream chunk = new MemoryStream();
            BinaryWriter w = new BinaryWriter(chunk);
            w.Write(Encoding.ASCII.GetBytes(id));
            w.Write(data.Length);
            w.Write(data);
            if (data.Length % 2 == 1)
                w.Write((byte)0);
            return chunk.ToArray();
        }

        private static byte[] List(string type, params byte[][] parts)
        {
            MemoryStream data = new MemoryStream();
            data.Write(Encoding.ASCII.GetBytes(type), 0, 4);
            foreach (byte[] part in parts)
                data.Write(part, 0, part.Length);
            return Chunk("LIST", data.ToArray());
        }

        public void Dispose()
        {
        }
    }
}
