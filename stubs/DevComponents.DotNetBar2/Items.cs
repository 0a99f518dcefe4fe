// Stand-in for DevComponents DotNetBar: Bar (a strip that lays out, draws and clicks its items) and
// the items it holds (ButtonItem, LabelItem, SliderItem, CheckBoxItem...), which keep their values,
// open their SubItems as a drop-down menu and raise Click / ValueChanged.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly BaseItem _oOwnerItem;
        private readonly Control _oOwnerControl;

        internal SubItemsCollection(BaseItem oOwnerItem, Control oOwnerControl)
        {
            _oOwnerItem = oOwnerItem;
            _oOwnerControl = oOwnerControl;
        }

        public void AddRange(BaseItem[] arrItems) { foreach (BaseItem i in arrItems) Add(i); }

        protected override void InsertItem(int index, BaseItem item)
        {
            item.oParentItem = _oOwnerItem;
            item.oContainer = _oOwnerControl;
            base.InsertItem(index, item);
            item.Refresh();
        }

        protected override void RemoveItem(int index)
        {
            BaseItem item = this[index];
            base.RemoveItem(index);
            item.Refresh();
            item.oParentItem = null;
            item.oContainer = null;
        }
    }

    public class BaseItem : Component
    {
        internal BaseItem oParentItem;
        internal Control oContainer;
        internal Rectangle rBounds { get; set; }
        internal int iWidth;
        private string _sText = string.Empty;
        private bool _bVisible = true;

        public event EventHandler Click;

        public BaseItem() { SubItems = new SubItemsCollection(this, null); }

        public string Name { get; set; }
        public string Text { get { return _sText; } set { _sText = value ?? string.Empty; Refresh(); } }
        public bool Visible { get { return _bVisible; } set { _bVisible = value; Refresh(); } }
        public string Tooltip { get; set; }
        public bool GlobalItem { get; set; }
        public SubItemsCollection SubItems { get; }

        internal Control Container { get { return oContainer ?? oParentItem?.Container; } }

        internal void Refresh()
        {
            Control c = Container;
            if (c == null || !c.IsHandleCreated) return;
            if (c.InvokeRequired) c.BeginInvoke(new MethodInvoker(c.Invalidate));
            else c.Invalidate();
        }

        public virtual void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }

        internal virtual int Measure(Graphics g, Font f)
        {
            return (int)g.MeasureString(Text, f).Width + 8;
        }

        internal virtual void Paint(Graphics g, Font f, Color cFore, bool bHot)
        {
            TextRenderer.DrawText(g, Text, f, rBounds, cFore, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }

        internal static void ShowPopup(SubItemsCollection items, Control c, Point pt, bool bAbove)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            FillMenu(items, menu.Items);
            menu.Closed += (s, e) => c.BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(c, pt, bAbove ? ToolStripDropDownDirection.AboveRight : ToolStripDropDownDirection.BelowRight);
        }

        private static void FillMenu(SubItemsCollection items, ToolStripItemCollection menuItems)
        {
            foreach (BaseItem item in items)
            {
                if (!item.Visible) continue;
                BaseItem oItem = item;
                ToolStripMenuItem mi = new ToolStripMenuItem(item.Text, (item as ImageItem)?.Image);
                if (item is CheckBoxItem) mi.Checked = ((CheckBoxItem)item).Checked;
                mi.Click += (s, e) => oItem.RaiseClick();
                FillMenu(item.SubItems, mi.DropDownItems);
                menuItems.Add(mi);
            }
        }
    }

    public class ImageItem : BaseItem
    {
        private Image _oImage;
        public Image Image { get { return _oImage; } set { _oImage = value; Refresh(); } }
    }

    public class PopupItem : ImageItem
    {
        public ePopupSide PopupSide { get; set; }
    }

    public class ButtonItem : PopupItem
    {
        public eButtonStyle ButtonStyle { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public bool Checked { get; set; }

        private Image ShownImage { get { return ButtonStyle == eButtonStyle.TextOnlyAlways ? null : Image; } }

        internal override int Measure(Graphics g, Font f)
        {
            int w = ImagePaddingHorizontal + (ShownImage != null ? ShownImage.Width : 0);
            if (Text.Length > 0) w += TextRenderer.MeasureText(Text, f).Width + 4;
            if (SubItems.Count > 0) w += 12;
            return Math.Max(w, 16);
        }

        internal override void Paint(Graphics g, Font f, Color cFore, bool bHot)
        {
            Rectangle r = rBounds;
            if (bHot || Checked)
                RibbonPredefinedColorSchemes.FillGradient(g, r, RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.ItemPressedBackground2),
                    RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.ItemPressedBackground), 90);
            int x = r.X + ImagePaddingHorizontal / 2;
            Image img = ShownImage;
            if (img != null)
            {
                g.DrawImage(img, x, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
                x += img.Width + 2;
            }
            if (Text.Length > 0)
                TextRenderer.DrawText(g, Text.Replace("&", ""), f, new Rectangle(x, r.Y, r.Right - x, r.Height), cFore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            if (SubItems.Count > 0)
            {
                int ax = r.Right - 8, ay = r.Y + r.Height / 2;
                using (Brush br = new SolidBrush(cFore))
                    g.FillPolygon(br, PopupSide == ePopupSide.Top
                        ? new[] { new Point(ax - 3, ay + 2), new Point(ax + 3, ay + 2), new Point(ax, ay - 2) }
                        : new[] { new Point(ax - 3, ay - 2), new Point(ax + 3, ay - 2), new Point(ax, ay + 2) });
            }
        }
    }

    public class RibbonTabItem : ButtonItem { }

    public class Office2007StartButton : ButtonItem
    {
        public bool AutoExpandOnClick { get; set; }
        public bool CanCustomize { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
        public bool ShowSubItems { get; set; } = true;
    }

    public class CheckBoxItem : BaseItem
    {
        private bool _bChecked;

        public bool Checked { get { return _bChecked; } set { _bChecked = value; Refresh(); } }
        public CheckState CheckState
        {
            get { return _bChecked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        public override void RaiseClick()
        {
            Checked = !Checked;
            base.RaiseClick();
        }

        internal override int Measure(Graphics g, Font f) { return TextRenderer.MeasureText(Text, f).Width + 20; }

        internal override void Paint(Graphics g, Font f, Color cFore, bool bHot)
        {
            ControlPaint.DrawCheckBox(g, rBounds.X + 2, rBounds.Y + (rBounds.Height - 13) / 2, 13, 13, Checked ? ButtonState.Checked : ButtonState.Normal);
            TextRenderer.DrawText(g, Text, f, new Rectangle(rBounds.X + 18, rBounds.Y, rBounds.Width - 18, rBounds.Height), cFore, TextFormatFlags.VerticalCenter);
        }
    }

    public class LabelItem : BaseItem
    {
        public int PaddingLeft { get; set; }
        public bool Stretch { get; set; }

        internal override int Measure(Graphics g, Font f) { return PaddingLeft + TextRenderer.MeasureText(Text, f).Width + 4; }

        internal override void Paint(Graphics g, Font f, Color cFore, bool bHot)
        {
            Rectangle r = new Rectangle(rBounds.X + PaddingLeft, rBounds.Y, Math.Max(0, rBounds.Width - PaddingLeft), rBounds.Height);
            TextRenderer.DrawText(g, Text, f, r, cFore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    public class SliderItem : BaseItem
    {
        private int _iValue;

        public event EventHandler ValueChanged;

        public eSliderLabelPosition LabelPosition { get; set; }
        public int LabelWidth { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public int Width { get; set; } = 136;

        public int Value
        {
            get { return _iValue; }
            set
            {
                value = Math.Max(Minimum, Math.Min(Maximum, value));
                if (_iValue == value) return;
                _iValue = value;
                Refresh();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void SetFromX(int x)
        {
            if (rBounds.Width <= 8 || Maximum <= Minimum) return;
            Value = Minimum + (int)Math.Round((double)(x - rBounds.X - 4) * (Maximum - Minimum) / (rBounds.Width - 8));
        }

        internal override int Measure(Graphics g, Font f) { return Width; }

        internal override void Paint(Graphics g, Font f, Color cFore, bool bHot)
        {
            int y = rBounds.Y + rBounds.Height / 2;
            using (Pen p = new Pen(cFore)) g.DrawLine(p, rBounds.X + 4, y, rBounds.Right - 4, y);
            int x = Maximum > Minimum ? rBounds.X + 4 + (rBounds.Width - 8) * (Value - Minimum) / (Maximum - Minimum) : rBounds.X + 4;
            Rectangle rThumb = new Rectangle(x - 3, y - 6, 7, 12);
            g.FillRectangle(SystemBrushes.Control, rThumb);
            ControlPaint.DrawBorder3D(g, rThumb, Border3DStyle.Raised);
        }
    }

    public class Bar : Control, ISupportInitialize
    {
        private readonly ToolTip _oToolTip = new ToolTip();
        private BaseItem _oHot, _oPressed;

        public Bar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Items = new SubItemsCollection(null, this);
        }

        public SubItemsCollection Items { get; }
        public eBarType BarType { get; set; }
        public eDockSide DockSide { get; set; }
        public eGrabHandleStyle GrabHandleStyle { get; set; }
        public int ItemSpacing { get; set; } = 1;
        public bool Stretch { get; set; }
        public eDotNetBarStyle Style { get; set; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        private void LayoutItems(Graphics g)
        {
            int iGrip = GrabHandleStyle == eGrabHandleStyle.ResizeHandle ? 16 : 0;
            int iTotal = 0, iStretch = 0;
            foreach (BaseItem item in Items)
            {
                if (!item.Visible) continue;
                item.iWidth = item.Measure(g, Font);
                iTotal += item.iWidth + ItemSpacing;
                if (item is LabelItem && ((LabelItem)item).Stretch) iStretch++;
            }
            int iExtra = Math.Max(0, ClientSize.Width - iGrip - iTotal);
            int x = 0;
            foreach (BaseItem item in Items)
            {
                if (!item.Visible) { item.rBounds = Rectangle.Empty; continue; }
                int w = item.iWidth;
                if (iStretch > 0 && item is LabelItem && ((LabelItem)item).Stretch) w += iExtra / iStretch;
                item.rBounds = new Rectangle(x, 1, w, Math.Max(0, ClientSize.Height - 2));
                x += w + ItemSpacing;
            }
        }

        private BaseItem HitTest(Point pt)
        {
            foreach (BaseItem item in Items)
                if (item.Visible && item.rBounds.Contains(pt)) return item;
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            RibbonPredefinedColorSchemes.FillGradient(g, ClientRectangle, RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.PanelBackground),
                RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.BarBackground), 90);
            LayoutItems(g);
            Color cFore = RibbonPredefinedColorSchemes.GetColor(eColorSchemePart.ItemText);
            foreach (BaseItem item in Items)
                if (item.Visible) item.Paint(g, Font, cFore, item == _oHot);
            if (GrabHandleStyle == eGrabHandleStyle.ResizeHandle)
                ControlPaint.DrawSizeGrip(g, BackColor, new Rectangle(Width - 16, Height - 16, 16, 16));
            base.OnPaint(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_oPressed is SliderItem && e.Button == MouseButtons.Left) { ((SliderItem)_oPressed).SetFromX(e.X); return; }
            BaseItem oHit = HitTest(e.Location);
            if (oHit == _oHot) return;
            _oHot = oHit;
            _oToolTip.SetToolTip(this, oHit?.Tooltip);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _oHot = null;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _oPressed = e.Button == MouseButtons.Left ? HitTest(e.Location) : null;
            if (_oPressed is SliderItem) ((SliderItem)_oPressed).SetFromX(e.X);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            BaseItem oPressed = _oPressed;
            _oPressed = null;
            if (oPressed == null || oPressed is SliderItem || HitTest(e.Location) != oPressed) return;
            if (oPressed.SubItems.Count > 0)
            {
                bool bAbove = (oPressed as PopupItem)?.PopupSide == ePopupSide.Top;
                BaseItem.ShowPopup(oPressed.SubItems, this, new Point(oPressed.rBounds.X, bAbove ? oPressed.rBounds.Y : oPressed.rBounds.Bottom), bAbove);
            }
            oPressed.RaiseClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _oToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
