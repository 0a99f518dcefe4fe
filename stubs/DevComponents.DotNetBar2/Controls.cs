// Stand-in for DevComponents DotNetBar: the single controls (ButtonX, LabelX, RibbonBar and, in
// DevComponents.DotNetBar.Controls, CheckBoxX, TextBoxX, ComboBoxEx, ListViewEx, DataGridViewX,
// ProgressBarX), each the matching Windows Forms control plus the DotNetBar properties the code sets.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonX : Button
    {
        private ToolTip _oToolTip;
        private string _sTooltip;

        public ButtonX()
        {
            SubItems = new SubItemsCollection(null, this);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public eButtonColor ColorTable { get; set; }
        public bool FadeEffect { get; set; } = true;
        public ShapeDescriptor Shape { get; set; }
        public bool ThemeAware { get; set; }
        public SubItemsCollection SubItems { get; }

        public eButtonTextAlignment TextAlignment
        {
            get { return TextAlign == ContentAlignment.MiddleLeft ? eButtonTextAlignment.Left : eButtonTextAlignment.Center; }
            set { TextAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; }
        }

        public string Tooltip
        {
            get { return _sTooltip; }
            set
            {
                _sTooltip = value;
                if (_oToolTip == null) _oToolTip = new ToolTip();
                _oToolTip.SetToolTip(this, value);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // a button with sub items opens them as a drop-down menu below itself
            if (SubItems.Count > 0) BaseItem.ShowPopup(SubItems, this, new Point(0, Height), false);
            base.OnClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _oToolTip != null) _oToolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class LabelX : Label
    {
        public LabelX()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public Color SingleLineColor { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool WordWrap { get; set; }
        public int PaddingLeft { get { return Padding.Left; } set { Padding = new Padding(value, Padding.Top, Padding.Right, Padding.Bottom); } }
        public int PaddingTop { get { return Padding.Top; } set { Padding = new Padding(Padding.Left, value, Padding.Right, Padding.Bottom); } }

        public StringAlignment TextLineAlignment
        {
            get
            {
                int i = (int)TextAlign;
                return i >= 256 ? StringAlignment.Far : i >= 16 ? StringAlignment.Center : StringAlignment.Near;
            }
            set
            {
                int i = (int)TextAlign;
                int iCol = i >= 256 ? i >> 8 : i >= 16 ? i >> 4 : i;
                TextAlign = (ContentAlignment)(value == StringAlignment.Far ? iCol << 8 : value == StringAlignment.Center ? iCol << 4 : iCol);
            }
        }
    }

    public class RibbonBar : Control
    {
        public RibbonBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public bool AutoOverflowEnabled { get; set; }
        public bool BackgroundHoverEnabled { get; set; }
        public int ItemSpacing { get; set; }
        public string LicenseKey { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool ThemeAware { get; set; }
        public bool TitleVisible { get; set; } = true;

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            RibbonPredefinedColorSchemes.FillGradient(e.Graphics, r, RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBackground),
                RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBackground2), 90);
            RibbonPredefinedColorSchemes.DrawBorder(e.Graphics, r, eBorderType.SingleLine, RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBorder));
            if (TitleVisible && !string.IsNullOrEmpty(Text))
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, r.Height - 16, r.Width, 16),
                    RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelText), TextFormatFlags.HorizontalCenter);
            base.OnPaint(e);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public eDotNetBarStyle Style { get; set; }
        public Color TextColor { get { return ForeColor; } set { ForeColor = value; } }
    }

    public class TextBoxX : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public class ListViewEx : ListView
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    public class ComboBoxEx : ComboBox { }

    public class DataGridViewX : DataGridView
    {
        public bool HighlightSelectedColumnHeaders { get; set; } = true;
    }

    public class ProgressBarX : Control
    {
        public ProgressBarX()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = new Rectangle(BackgroundStyle.MarginLeft, BackgroundStyle.MarginTop,
                Width - BackgroundStyle.MarginLeft - 1, Height - BackgroundStyle.MarginTop - BackgroundStyle.MarginBottom - 1);
            if (r.Width <= 0 || r.Height <= 0) return;
            e.Graphics.FillRectangle(SystemBrushes.Window, r);
            using (Pen p = new Pen(RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBorder))) e.Graphics.DrawRectangle(p, r);
            base.OnPaint(e);
        }
    }
}
