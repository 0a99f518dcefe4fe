// Stand-in for DevComponents DotNetBar: the style enums, the style objects that hold the values the
// designers set, and the Office 2007 colour schemes (Blue, Silver, Black) the controls paint with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2007ColorScheme { Blue, Silver, Black }
}

namespace DevComponents.DotNetBar.Metro
{
    internal static class MetroNamespace { }
}

namespace DevComponents.DotNetBar
{
    public enum eBackgroundImagePosition { Stretch, Near }
    public enum eBarType { Toolbar, StatusBar }
    public enum eBorderType { None, SingleLine, Etched, RaisedInner }
    public enum eButtonColor { Office2007, Flat }
    public enum eButtonStyle { Default, TextOnlyAlways }
    public enum eButtonTextAlignment { Center, Left }
    public enum eCollapseDirection { TopToBottom }
    public enum eColorSchemePart { None, BarBackground, BarDockedBorder, ItemPressedBackground, ItemPressedBackground2, ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText }
    public enum eCornerType { Square, Rounded }
    public enum eDockSide { None, Document }
    public enum eDotNetBarStyle { Office2007, StyleManagerControlled }
    public enum eGrabHandleStyle { None, Caption, Lines, ResizeHandle }
    public enum eHotTrackingStyle { Default, Image }
    public enum ePopupSide { Default, Top }
    public enum eSliderLabelPosition { Left, Right }
    public enum eSplitterStyle { Office2007 }
    public enum eStyleBorderType { None, Solid }
    public enum eStyleTextAlignment { Near, Center, Far }

    public static class RibbonPredefinedColorSchemes
    {
        private static readonly int[][] _arrSchemes =
        {
            // BarBackground, BarDockedBorder, ItemPressedBackground, ItemPressedBackground2, ItemText, PanelBackground, PanelBackground2, PanelBorder, PanelText
            new[] { 0xBFDBFF, 0x6593CF, 0xFC973D, 0xFFB85E, 0x15428B, 0xE3EFFF, 0xAFD2FF, 0x6593CF, 0x15428B },
            new[] { 0xD0D4DD, 0x9199A4, 0xFC973D, 0xFFB85E, 0x4C535C, 0xF3F4F6, 0xD0D4DD, 0x9199A4, 0x4C535C },
            new[] { 0x535353, 0x2F2F2F, 0xFC973D, 0xFFB85E, 0xFFFFFF, 0x656565, 0x474747, 0x2F2F2F, 0xFFFFFF },
        };

        internal static eOffice2007ColorScheme eCurrent = eOffice2007ColorScheme.Blue;

        public static void ChangeOffice2007ColorTable(eOffice2007ColorScheme eScheme)
        {
            eCurrent = eScheme;
            foreach (Form f in Application.OpenForms)
            {
                try { f.Invalidate(true); } catch { }
            }
        }

        internal static Color GetColor(eColorSchemePart ePart)
        {
            if (ePart == eColorSchemePart.None) return Color.Empty;
            return Color.FromArgb(255, Color.FromArgb(_arrSchemes[(int)eCurrent][(int)ePart - 1]));
        }

        internal static void FillGradient(Graphics g, Rectangle r, Color c1, Color c2, int iAngle)
        {
            if (r.Width <= 0 || r.Height <= 0 || c1.IsEmpty) return;
            if (c2.IsEmpty) c2 = c1;
            using (LinearGradientBrush br = new LinearGradientBrush(r, c1, c2, iAngle)) g.FillRectangle(br, r);
        }

        internal static void DrawBorder(Graphics g, Rectangle r, eBorderType eBorder, Color c)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            switch (eBorder)
            {
                case eBorderType.SingleLine:
                    using (Pen p = new Pen(c.IsEmpty ? SystemColors.ControlDark : c)) g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
                    break;
                case eBorderType.Etched: ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched); break;
                case eBorderType.RaisedInner: ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner); break;
            }
        }
    }

    public class ColorEx
    {
        public Color Color { get; set; } = Color.Empty;
        public eColorSchemePart ColorSchemePart { get; set; }

        internal Color Resolve()
        {
            return ColorSchemePart != eColorSchemePart.None ? RibbonPredefinedColorSchemes.GetColor(ColorSchemePart) : Color;
        }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public eCornerType CornerType { get; set; }
        public int GradientAngle { get; set; }
        public Image BackgroundImage { get; set; }
        public eBackgroundImagePosition BackgroundImagePosition { get; set; }

        internal void Paint(Graphics g, Rectangle r, string sText, Font oFont, Color oDefaultFore)
        {
            RibbonPredefinedColorSchemes.FillGradient(g, r, BackColor1.Resolve(), BackColor2.Resolve(), GradientAngle);
            Rectangle rText = r;
            if (BackgroundImage != null)
            {
                Rectangle rImg = BackgroundImagePosition == eBackgroundImagePosition.Near
                    ? new Rectangle(r.X + 3, r.Y + (r.Height - BackgroundImage.Height) / 2, BackgroundImage.Width, BackgroundImage.Height) : r;
                g.DrawImage(BackgroundImage, rImg);
            }
            if (!string.IsNullOrEmpty(sText))
            {
                Color cFore = ForeColor.Resolve();
                using (StringFormat sf = new StringFormat { Alignment = Alignment, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                using (Brush br = new SolidBrush(cFore.IsEmpty ? oDefaultFore : cFore))
                    g.DrawString(sText, oFont, br, rText, sf);
            }
            RibbonPredefinedColorSchemes.DrawBorder(g, r, Border, BorderColor.Resolve());
        }
    }

    public class ElementStyle
    {
        public string Class { get; set; } = string.Empty;
        public eCornerType CornerType { get; set; }
        public int CornerDiameter { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginTop { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public eColorSchemePart BorderColorSchemePart { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleTextAlignment TextLineAlignment { get; set; }
        public eColorSchemePart TextColorSchemePart { get; set; }
    }

    public class ShapeDescriptor { }

    public class RoundRectangleShapeDescriptor : ShapeDescriptor
    {
        public RoundRectangleShapeDescriptor(int iCornerSize) { }
    }
}
