using System.Drawing;

namespace CalnoRix.Charts
{
    /// <summary>
    /// Colours, font, margins and value text of a chart; ReDraw tells the charts that use it.
    /// </summary>
    public class sxChartBaseDesign
    {
        public enum e_TextAllignmentHorizontal
        {
            LEFT,
            CENTER,
            RIGHT
        }

        public enum e_TextAllignmentVertical
        {
            UPPER,
            MIDDLE,
            LOWER
        }

        public delegate void dlgDesignUpdated();
        public event dlgDesignUpdated evntDesignUpdated;

        private int _iDecimalDigits = 0;

        public bool bAutoMaximum { get; set; }
        public bool bReverseGradient { get; set; }
        public bool bShowCurValue { get; set; } = true;
        public e_TextAllignmentHorizontal eTextAllignHorizontal { get; set; } = e_TextAllignmentHorizontal.CENTER;
        public e_TextAllignmentVertical eTextAllignVertical { get; set; } = e_TextAllignmentVertical.MIDDLE;
        public int iMarginSize { get; set; } = 1;
        public Color oBKGColor { get; set; } = Color.White;
        public Color oFGGradientStart { get; set; } = Color.LightGreen;
        public Color oFGGradientEnd { get; set; } = Color.DarkGreen;
        public Color oTextBrashColor { get; set; } = Color.Black;
        public Font oTextFont { get; set; } = SystemFonts.DefaultFont;
        public string sValueDisplaySuffix { get; set; } = string.Empty;

        /// <summary>
        /// The format of the value text; setting iDecimalDigits sets it to "{0:F&lt;digits&gt;}".
        /// </summary>
        public string sNumberFormat { get; set; } = "{0:F0}";

        public int iDecimalDigits
        {
            get { return _iDecimalDigits; }
            set
            {
                _iDecimalDigits = value;
                sNumberFormat = "{0:F" + value + "}";
            }
        }

        /// <summary>
        /// Raises evntDesignUpdated, so the charts using this design redraw.
        /// </summary>
        public void ReDraw()
        {
            if (evntDesignUpdated != null)
                evntDesignUpdated();
        }
    }
}
