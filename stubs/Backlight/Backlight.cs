// Stand-in for the phone's backlight wrapper (the device's power requirement that holds the
// display backlight on while the camera or the recorder runs). This machine has no backlight:
// the stand-in keeps the state the phone would be in, on while held, off when released.
namespace MivoVex.Class
{
    public class Backlight
    {
        /// <summary>
        /// How many holders keep the backlight on; the phone drops it when the last one releases.
        /// </summary>
        private static int holdCount = 0;
        private bool isHeld = false;

        /// <summary>
        /// Holds the backlight on; a second Activate by the same holder changes nothing.
        /// </summary>
        public void Activate()
        {
            if (!isHeld)
            {
                isHeld = true;
                holdCount++;
            }
        }

        /// <summary>
        /// Gives this holder's hold back; a Release without Activate changes nothing.
        /// </summary>
        public void Release()
        {
            if (isHeld)
            {
                isHeld = false;
                holdCount--;
            }
        }
    }
}
