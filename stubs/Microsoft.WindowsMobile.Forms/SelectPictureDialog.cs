// Stand-in for Microsoft.WindowsMobile.Forms.SelectPictureDialog, the phone's picture picker.
// Here the user picks the file through the framework's OpenFileDialog, with the given title and
// filter, starting in the phone's picture folder.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public class SelectPictureDialog
    {
        private const string PictureFolder = "\\My Documents\\My Pictures\\";

        public Form Owner;
        public string Title = "";
        public string Filter = "";
        /// <summary>
        /// Whether the picker offers the camera too; there is none here, so it offers files only.
        /// </summary>
        public bool CameraAccess = true;
        private string fileName = "";

        public string FileName
        {
            get { return fileName; }
        }

        public DialogResult ShowDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Title;
                dialog.Filter = AnyCase(Filter);
                if (Directory.Exists(PictureFolder))
                    dialog.InitialDirectory = Path.GetFullPath(PictureFolder);
                DialogResult result = Owner == null ? dialog.ShowDialog() : dialog.ShowDialog(Owner);
                if (result == DialogResult.OK)
                    fileName = dialog.FileName;
                return result;
            }
        }

        /// <summary>
        /// The phone's picker matches extensions in any case, the framework's dialog here only as
        /// written: each pattern is offered in lower and upper case too.
        /// </summary>
        private static string AnyCase(string filter)
        {
            string[] parts = filter.Split('|');
            for (int i = 1; i < parts.Length; i += 2)
            {
                List<string> patterns = new List<string>();
                foreach (string pattern in parts[i].Split(';'))
                    foreach (string variant in new string[] { pattern, pattern.ToLower(), pattern.ToUpper() })
                        if (!patterns.Contains(variant))
                            patterns.Add(variant);
                parts[i] = string.Join(";", patterns.ToArray());
            }
            return string.Join("|", parts);
        }
    }
}
