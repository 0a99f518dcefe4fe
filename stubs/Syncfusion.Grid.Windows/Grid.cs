// Stand-in for Syncfusion Essential Grid (namespace Syncfusion.Windows.Forms.Grid): the grid base
// control with its model (and its cell models by cell type name), ranges, click/activation events,
// and the header cell model/renderer that the project's Excel-style filter derives from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridRangeInfo
    {
        public int Top { get; private set; }
        public int Left { get; private set; }
        public int Bottom { get; private set; }
        public int Right { get; private set; }

        public static GridRangeInfo Cell(int rowIndex, int colIndex)
        {
            return new GridRangeInfo { Top = rowIndex, Bottom = rowIndex, Left = colIndex, Right = colIndex };
        }

        public static GridRangeInfo Row(int rowIndex)
        {
            return new GridRangeInfo { Top = rowIndex, Bottom = rowIndex, Left = 0, Right = int.MaxValue };
        }

        public bool IntersectsWith(GridRangeInfo range)
        {
            return Top <= range.Bottom && range.Top <= Bottom && Left <= range.Right && range.Left <= Right;
        }
    }

    public class GridRangeInfoList : List<GridRangeInfo>
    {
        public bool AnyRangeIntersects(GridRangeInfo range) { return Exists(r => r.IntersectsWith(range)); }
    }

    public class GridModel
    {
        public GridRangeInfoList SelectedRanges { get; } = new GridRangeInfoList();
        public Dictionary<string, GridCellModelBase> CellModels { get; } = new Dictionary<string, GridCellModelBase>();
    }

    public class GridStyleInfo
    {
        public string Text { get; set; }
    }

    public class GridCellClickEventArgs : CancelEventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs e)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            MouseEventArgs = e;
        }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }

    public class GridCurrentCellActivatingEventArgs : CancelEventArgs
    {
        public GridCurrentCellActivatingEventArgs(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
        }
        public int RowIndex { get; }
        public int ColIndex { get; }
    }

    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);
    public delegate void GridCurrentCellActivatingEventHandler(object sender, GridCurrentCellActivatingEventArgs e);

    public class GridControlBase : Control
    {
        public event GridCellClickEventHandler CellClick;
        public event GridCurrentCellActivatingEventHandler CurrentCellActivating;

        public virtual GridModel Model { get; } = new GridModel();

        public void InvalidateRange(GridRangeInfo range) { Invalidate(true); }

        protected virtual void OnCellClick(GridCellClickEventArgs e) { CellClick?.Invoke(this, e); }
        protected virtual void OnCurrentCellActivating(GridCurrentCellActivatingEventArgs e) { CurrentCellActivating?.Invoke(this, e); }

        // controls added by cell renderers (drop-down lists...) show above the grid's own surface
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (Controls.Count > 1) e.Control.BringToFront();
        }
    }

    public class GridCellModelBase
    {
        public GridCellModelBase(GridModel grid) { Model = grid; }
        public GridModel Model { get; }
        public virtual GridCellRendererBase CreateRenderer(GridControlBase control) { return new GridCellRendererBase(control, this); }
    }

    public class GridCellRendererBase
    {
        public GridCellRendererBase(GridControlBase grid, GridCellModelBase cellModel)
        {
            Grid = grid;
            Model = cellModel;
        }
        public GridControlBase Grid { get; }
        public GridCellModelBase Model { get; }

        protected internal virtual void OnMouseHoverEnter(int rowIndex, int colIndex) { }
        protected internal virtual void OnMouseHoverLeave(int rowIndex, int colIndex, EventArgs e) { }
        protected internal virtual void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style) { }
    }

    public class GridHeaderCellModel : GridCellModelBase
    {
        public GridHeaderCellModel(GridModel grid) : base(grid) { }
        public override GridCellRendererBase CreateRenderer(GridControlBase control) { return new GridHeaderCellRenderer(control, this); }
    }

    public class GridHeaderCellRenderer : GridCellRendererBase
    {
        public GridHeaderCellRenderer(GridControlBase grid, GridCellModelBase cellModel) : base(grid, cellModel) { }

        protected internal override void OnDraw(Graphics g, Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            g.FillRectangle(SystemBrushes.Control, clientRectangle);
            ControlPaint.DrawBorder3D(g, clientRectangle, Border3DStyle.RaisedInner);
            if (!string.IsNullOrEmpty(style?.Text))
                TextRenderer.DrawText(g, style.Text, Grid.Font, new Rectangle(clientRectangle.X + 3, clientRectangle.Y, clientRectangle.Width - 17, clientRectangle.Height),
                    SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
