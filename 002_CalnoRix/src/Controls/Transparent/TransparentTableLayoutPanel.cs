using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoRix.Controls.Transparent
{
    /// <summary>
    /// TableLayoutPanel whose background shows its parent through.
    /// </summary>
    public class TransparentTableLayoutPanel : TableLayoutPanel
    {
        public TransparentTableLayoutPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
        }

        public TransparentTableLayoutPanel(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
