using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoniaWidgets
{
    /// <summary>
    /// Shows a photo as large as fits in the box, keeping its proportions, centred.
    /// </summary>
    public class BestFitPictureBox : Control
    {
        private Bitmap photo;

        public Bitmap Photo
        {
            get { return photo; }
            set
            {
                photo = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sizes the box to the photo fitted inside the given size, keeping its proportions.
        /// </summary>
        public new void Scale(SizeF size)
        {
            if (photo == null)
                return;
            this.Size = FitSize(size);
        }

        private Size FitSize(SizeF size)
        {
            float ratio = Math.Min(size.Width / photo.Width, size.Height / photo.Height);
            return new Size(Math.Max(1, (int)(photo.Width * ratio)), Math.Max(1, (int)(photo.Height * ratio)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (photo != null)
            {
                Size fitted = FitSize(this.ClientSize);
                Rectangle target = new Rectangle((this.ClientSize.Width - fitted.Width) / 2, (this.ClientSize.Height - fitted.Height) / 2, fitted.Width, fitted.Height);
                e.Graphics.DrawImage(photo, target, new Rectangle(0, 0, photo.Width, photo.Height), GraphicsUnit.Pixel);
            }
            base.OnPaint(e);
        }
    }
}
