using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoniaWidgets
{
    /// <summary>
    /// A framed picture (its BestFitPictureBox is Controls[0]); a click on the picture or Enter
    /// raises ImageBoxClicked, a click on the frame the box's own Click. The frame turns blue
    /// while it has focus.
    /// </summary>
    public class ImageBox : Control
    {
        public delegate void ImageBoxClickedHandler(object sender, EventArgs e);
        public event ImageBoxClickedHandler ImageBoxClicked;

        private BestFitPictureBox pictureBox;

        public ImageBox(Bitmap image)
        {
            this.pictureBox = new BestFitPictureBox();
            this.pictureBox.Location = new Point(1, 1);
            this.pictureBox.Size = new Size(70, 60);
            this.pictureBox.Photo = image;
            this.pictureBox.Click += new EventHandler(this.pictureBox_Click);
            this.Controls.Add(this.pictureBox);
            this.Size = new Size(72, 62);
            this.BackColor = Color.White;
            // The service page finds a focused slideshow image by this text.
            this.Text = "ImageBox";
        }

        private void pictureBox_Click(object sender, EventArgs e)
        {
            this.Focus();
            OnImageBoxClicked();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.BackColor = Color.Blue;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.BackColor = Color.White;
            base.OnLostFocus(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Return)
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return)
            {
                OnImageBoxClicked();
            }
        }

        private void OnImageBoxClicked()
        {
            if (ImageBoxClicked != null)
            {
                ImageBoxClicked(this, EventArgs.Empty);
            }
        }
    }
}
