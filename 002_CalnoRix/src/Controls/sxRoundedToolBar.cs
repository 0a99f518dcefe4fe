/*
 * A PanelEx that presets its own look in the constructor: it fills its parent with 5 px padding, a
 * single-line rounded border and background, border and text colors taken from the color scheme.
 */
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Summary description for sxRoundedToolBar.
    /// </summary>
    public class sxRoundedToolBar : PanelEx
    {
        /// <summary>
        /// Default ctor.
        /// </summary>
        public sxRoundedToolBar()
        {
            base.CanvasColor = SystemColors.Control;
            // It docks to fill, so it takes up whatever space its parent leaves.
            base.Dock = DockStyle.Fill;
            base.Padding = new Padding(5);
            this.Style.Alignment = System.Drawing.StringAlignment.Center;
            base.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            base.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            base.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            base.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            base.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            base.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            base.Style.GradientAngle = 90;
            // Every instance gets the same fixed tab index unless a caller changes it after
            // construction.
            base.TabIndex = 2;
        }
    }
}
