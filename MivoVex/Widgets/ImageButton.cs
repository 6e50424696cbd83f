/*
 * Draws its own button face. The constructor fetches two bitmaps by resource name, and OnPaint
 * stretches the one that matches the focus state over the whole control, then centres the text on
 * top, greyed while disabled. Focus and text changes invalidate the control so it repaints in its
 * new state. Mouse clicks and the Return key both end in OnButtonClicked, and a click takes focus
 * first so the focused image shows at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvoniaWidgets
{
    /// <summary>
    /// A button drawn with two named images of the program's resources and its text: the focused
    /// image while it has focus, the normal one otherwise. A click or Enter raises ButtonClicked.
    /// </summary>
    public class ImageButton : Control
    {
        public delegate void ButtonClickedHandler(object sender, EventArgs e);
        public event ButtonClickedHandler ButtonClicked;

        private Bitmap focusedImage;
        private Bitmap normalImage;

        public ImageButton(string focusedImage, string normalImage, string text)
        {
            // GetObject gives null for a name that is not in the resources; OnPaint then skips
            // that image and draws only the text.
            this.focusedImage = (Bitmap)MivoVex.Properties.Resources.ResourceManager.GetObject(focusedImage);
            this.normalImage = (Bitmap)MivoVex.Properties.Resources.ResourceManager.GetObject(normalImage);
            this.Text = text;
            this.ForeColor = Color.Black;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = this.Focused ? focusedImage : normalImage;
            if (image != null)
            {
                e.Graphics.DrawImage(image, this.ClientRectangle, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            }
            SizeF textSize = e.Graphics.MeasureString(this.Text, this.Font);
            Color textColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
            using (SolidBrush brush = new SolidBrush(textColor))
            {
                // For example, a control 60 wide and 20 high with text measuring 40 by 12 draws
                // the text at (10, 4).
                e.Graphics.DrawString(this.Text, this.Font, brush, (this.Width - textSize.Width) / 2, (this.Height - textSize.Height) / 2);
            }
            base.OnPaint(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            this.Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            this.Focus();
            base.OnClick(e);
            OnButtonClicked();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming Return as an input key keeps the form from taking it during key
            // preprocessing, so it reaches OnKeyDown.
            if (keyData == Keys.Return)
                return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return)
            {
                OnButtonClicked();
            }
        }

        private void OnButtonClicked()
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, EventArgs.Empty);
            }
        }
    }
}
