// Stand-in for DevComponents DotNetBar: the Office 2007 forms, the styled panels (PanelEx,
// ExpandablePanel, GroupPanel), ExpandableSplitter and MessageBoxEx, on top of Windows Forms.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
        private int _iTL, _iTR, _iBL, _iBR;

        public int TopLeftCornerSize { get { return _iTL; } set { _iTL = value; UpdateCorners(); } }
        public int TopRightCornerSize { get { return _iTR; } set { _iTR = value; UpdateCorners(); } }
        public int BottomLeftCornerSize { get { return _iBL; } set { _iBL = value; UpdateCorners(); } }
        public int BottomRightCornerSize { get { return _iBR; } set { _iBR = value; UpdateCorners(); } }
        public string TitleText { get { return Text; } set { Text = value; } }

        public eOffice2007ColorScheme Office2007ColorTable
        {
            get { return RibbonPredefinedColorSchemes.eCurrent; }
            set { RibbonPredefinedColorSchemes.ChangeOffice2007ColorTable(value); }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateCorners();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (FormBorderStyle == FormBorderStyle.None)
                RibbonPredefinedColorSchemes.FillGradient(e.Graphics, ClientRectangle, RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBackground),
                    RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBackground2), 90);
        }

        // a borderless form gets rounded corners of the given sizes
        private void UpdateCorners()
        {
            if (FormBorderStyle != FormBorderStyle.None || Width <= 0 || Height <= 0) return;
            using (GraphicsPath p = new GraphicsPath())
            {
                int w = Width, h = Height;
                if (_iTL > 0) p.AddArc(0, 0, _iTL, _iTL, 180, 90); else p.AddLine(0, 0, 0, 0);
                if (_iTR > 0) p.AddArc(w - _iTR, 0, _iTR, _iTR, 270, 90); else p.AddLine(w, 0, w, 0);
                if (_iBR > 0) p.AddArc(w - _iBR, h - _iBR, _iBR, _iBR, 0, 90); else p.AddLine(w, h, w, h);
                if (_iBL > 0) p.AddArc(0, h - _iBL, _iBL, _iBL, 90, 90); else p.AddLine(0, h, 0, h);
                p.CloseFigure();
                Region = new Region(p);
            }
        }
    }

    public class Office2007RibbonForm : Office2007Form { }

    public static class MessageBoxEx
    {
        public static DialogResult Show(string sText, string sCaption, MessageBoxButtons eButtons, MessageBoxIcon eIcon)
        {
            return MessageBox.Show(sText, sCaption, eButtons, eIcon);
        }

        public static DialogResult Show(IWin32Window oOwner, string sText, string sCaption, MessageBoxButtons eButtons, MessageBoxIcon eIcon,
            MessageBoxDefaultButton eDefaultButton, bool bTopMost)
        {
            return MessageBox.Show(oOwner, sText, sCaption, eButtons, eIcon, eDefaultButton,
                bTopMost ? MessageBoxOptions.DefaultDesktopOnly : 0);
        }
    }

    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color CanvasColor { get; set; } = SystemColors.Control;
        public eDotNetBarStyle ColorSchemeStyle { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (Style.CornerType == eCornerType.Rounded)
                using (Brush br = new SolidBrush(CanvasColor)) e.Graphics.FillRectangle(br, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Style.Paint(e.Graphics, ClientRectangle, Text, Font, ForeColor);
            base.OnPaint(e);
        }
    }

    public delegate void ExpandChangeEventHandler(object sender, ExpandedChangeEventArgs e);

    public class ExpandedChangeEventArgs : EventArgs { }

    public class ExpandablePanel : PanelEx
    {
        private const int TITLE_HEIGHT = 26;
        private bool _bExpanded = true;
        private Rectangle _rExpanded;

        public event ExpandChangeEventHandler ExpandedChanged;

        public ExpandablePanel()
        {
            Padding = new Padding(0, TITLE_HEIGHT, 0, 0);
        }

        public ItemStyle TitleStyle { get; } = new ItemStyle();
        public string TitleText { get { return Text; } set { Text = value; Invalidate(); } }
        public eCollapseDirection CollapseDirection { get; set; }
        public Rectangle ExpandedBounds { get { return _rExpanded; } set { _rExpanded = value; } }

        private bool Sideways { get { return Dock == DockStyle.Left || Dock == DockStyle.Right; } }

        public bool Expanded
        {
            get { return _bExpanded; }
            set
            {
                if (_bExpanded == value) return;
                _bExpanded = value;
                if (!value)
                {
                    _rExpanded = Bounds;
                    if (Sideways) Width = TITLE_HEIGHT + 4; else Height = TITLE_HEIGHT;
                }
                else if (!_rExpanded.IsEmpty)
                {
                    if (Sideways) Width = _rExpanded.Width; else Height = _rExpanded.Height;
                }
                foreach (Control c in Controls) c.Visible = value;
                Invalidate();
                ExpandedChanged?.Invoke(this, new ExpandedChangeEventArgs());
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = ClientRectangle;
            Style.Paint(e.Graphics, r, null, Font, ForeColor);
            Rectangle rTitle = new Rectangle(0, 0, r.Width, Math.Min(TITLE_HEIGHT, r.Height));
            TitleStyle.Paint(e.Graphics, rTitle, Text, Font, ForeColor);
            // expand/collapse mark at the right end of the title
            using (Pen p = new Pen(ForeColor, 2))
            {
                int x = rTitle.Right - 14, y = rTitle.Height / 2;
                if (_bExpanded) e.Graphics.DrawLines(p, new[] { new Point(x - 4, y + 2), new Point(x, y - 2), new Point(x + 4, y + 2) });
                else e.Graphics.DrawLines(p, new[] { new Point(x - 4, y - 2), new Point(x, y + 2), new Point(x + 4, y - 2) });
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < TITLE_HEIGHT) Expanded = !Expanded;
        }
    }

    public class ExpandableSplitter : Splitter
    {
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
        public eSplitterStyle Style { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color c1 = BackColorSchemePart != eColorSchemePart.None ? RibbonPredefinedColorSchemes.GetColor(BackColorSchemePart) : BackColor;
            Color c2 = BackColor2SchemePart != eColorSchemePart.None ? RibbonPredefinedColorSchemes.GetColor(BackColor2SchemePart) : BackColor2;
            RibbonPredefinedColorSchemes.FillGradient(e.Graphics, ClientRectangle, c1, c2, Dock == DockStyle.Top || Dock == DockStyle.Bottom ? 90 : 0);
            base.OnPaint(e);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class GroupPanel : PanelEx
    {
        private const int TITLE_HEIGHT = 18;

        public GroupPanel()
        {
            Padding = new Padding(3, TITLE_HEIGHT + 2, 3, 3);
        }

        public bool DrawTitleBox { get; set; } = true;
        public new ElementStyle Style { get; } = new ElementStyle();

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = new Rectangle(0, TITLE_HEIGHT, Width - 1, Height - 1 - TITLE_HEIGHT);
            RibbonPredefinedColorSchemes.FillGradient(g, r, RibbonPredefinedColorSchemes.GetColor(Style.BackColorSchemePart),
                RibbonPredefinedColorSchemes.GetColor(Style.BackColor2SchemePart), Style.BackColorGradientAngle);
            if (Style.BorderTop != eStyleBorderType.None && r.Width > 0 && r.Height > 0)
            {
                Color cBorder = RibbonPredefinedColorSchemes.GetColor(Style.BorderColorSchemePart);
                using (Pen p = new Pen(cBorder.IsEmpty ? SystemColors.ControlDark : cBorder, Math.Max(1, Style.BorderTopWidth)))
                    g.DrawRectangle(p, r);
            }
            Color cText = RibbonPredefinedColorSchemes.GetColor(Style.TextColorSchemePart);
            Rectangle rTitle = new Rectangle(0, 0, Width, TITLE_HEIGHT);
            using (StringFormat sf = new StringFormat { Alignment = (StringAlignment)Style.TextAlignment, LineAlignment = StringAlignment.Center })
            using (Brush br = new SolidBrush(cText.IsEmpty ? ForeColor : cText))
            {
                if (DrawTitleBox) RibbonPredefinedColorSchemes.DrawBorder(g, rTitle, eBorderType.SingleLine, RibbonPredefinedColorSchemes.GetColor(Style.BorderColorSchemePart));
                g.DrawString(Text, Font, br, rTitle, sf);
            }
        }
    }
}
