// Stand-in for the phone's backlight wrapper (the device's power requirement that holds the
// display backlight on while the camera or the recorder runs). This machine has no backlight:
// the stand-in keeps the state the phone would be in, on while held, off when released.
namespace MivoVex.Class
{
    public class Backlight
    {
        private bool isHeld = false;

        /// <summary>
        /// Holds the backlight on.
        /// </summary>
        public void Activate()
        {
            isHeld = true;
        }

        /// <summary>
        /// Gives the hold back.
        /// </summary>
        public void Release()
        {
            isHeld = false;
        }
    }
}
