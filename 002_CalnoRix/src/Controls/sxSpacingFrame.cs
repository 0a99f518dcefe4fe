using System.Windows.Forms;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Panel that spaces its controls by its padding.
    /// </summary>
    public class sxSpacingFrame : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Default ctor.
        /// </summary>
        public sxSpacingFrame()
        {
            // Default spacing: 3 pixels on every side.
            iSpacing = 3;
        }

        /// <summary>
        /// Gets/Sets spacing of controls in panel layout.
        /// </summary>
        public int iSpacing
        {
            get
            {
                // Padding.All is -1 once the sides differ, for example after Padding is set per
                // side.
                return this.Padding.All;
            }
            set
            {
                this.Padding = new Padding(value);
            }
        }
    }
}
