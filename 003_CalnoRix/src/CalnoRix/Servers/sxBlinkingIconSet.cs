/*
 * Holds three images for a server's blinking icon (on, off and stopped), set together through the
 * three-argument constructor or assigned field by field.
 */
using System.Drawing;

namespace CalnoRix.Servers
{
    public class sxBlinkingIconSet
    {
        public Image _imgServerBlinkingOn = null;
        public Image _imgServerBlinkingOff = null;
        public Image _imgServerBlinkingStopped = null;

        /// <summary>
        /// Leaves all three images null until the public fields are assigned.
        /// </summary>
        public sxBlinkingIconSet()
        {
        }

        public sxBlinkingIconSet(Image imgServerBlinkingOn, Image imgServerBlinkingOff, Image imgServerBlinkingStopped)
        {
            _imgServerBlinkingOn = imgServerBlinkingOn;
            _imgServerBlinkingOff = imgServerBlinkingOff;
            _imgServerBlinkingStopped = imgServerBlinkingStopped;
        }
    }
}
