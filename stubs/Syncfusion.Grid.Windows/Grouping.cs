// Stand-in for Syncfusion Essential Grouping (namespaces Syncfusion.Grouping and
// Syncfusion.Windows.Forms.Grid.Grouping): a grouping grid that shows the first table of its data
// source in a DataGridView and keeps its record filters, which it applies to the rows shown; the
// column headers are drawn, hovered and clicked through the cell model registered in the table
// model's CellModels under "ColumnHeaderCell", if any.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Grouping
{
    public enum FilterCompareOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like }
    public enum LogicalOperator { And, Or }

    public class FilterCondition
    {
        public FilterCondition(FilterCompareOperator compareOperator, object compareValue)
        {
            CompareOperator = compareOperator;
            CompareValue = compareValue;
        }
        public FilterCompareOperator CompareOperator { get; }
        public object CompareValue { get; }

        internal string ToExpression(string sColumn)
        {
            string[] arrOps = { "=", "<>", "<", "<=", ">", ">=", "LIKE" };
            return "[" + sColumn.Replace("]", "\\]") + "] " + arrOps[(int)CompareOperator] + " " + Literal(CompareValue);
        }

        private static string Literal(object o)
        {
            if (o == null || o is DBNull) return "NULL";
            if (o is string || o is char || o is Guid) return "'" + o.ToString().Replace("'", "''") + "'";
            if (o is DateTime) return "#" + ((DateTime)o).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            if (o is bool) return (bool)o ? "true" : "false";
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }
    }

    public class RecordFilterDescriptor
    {
        public RecordFilterDescriptor(string name, LogicalOperator logicalOperator, FilterCondition[] conditions)
        {
            Name = name;
            LogicalOperator = logicalOperator;
            Conditions = conditions;
        }
        public string Name { get; }
        public LogicalOperator LogicalOperator { get; }
        public FilterCondition[] Conditions { get; }

        internal string ToExpression()
        {
            string sJoin = LogicalOperator == LogicalOperator.Or ? " OR " : " AND ";
            return "(" + string.Join(sJoin, Conditions.Select(c => c.ToExpression(Name))) + ")";
        }
    }

    public class RecordFilterDescriptorCollection : Collection<RecordFilterDescriptor>
    {
        internal Action Changed;

        public void Add(string name, FilterCompareOperator compareOperator, object compareValue)
        {
            Add(new RecordFilterDescriptor(name, LogicalOperator.And, new[] { new FilterCondition(compareOperator, compareValue) }));
        }

        internal string ToExpression() { return string.Join(" AND ", this.Select(f => f.ToExpression())); }

        protected override void InsertItem(int index, RecordFilterDescriptor item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    public class GridTableModel : GridModel { }

    public class GridEngine
    {
        public object DataSource { get; internal set; }
    }

    public class GridTable
    {
        public GridEngine Engine { get; } = new GridEngine();
    }

    public class GridColumnDescriptor
    {
        public GridColumnDescriptor(string name) { Name = name; }
        public string Name { get; }
    }

    public class GridVisibleColumnDescriptor : GridColumnDescriptor
    {
        public GridVisibleColumnDescriptor(string name) : base(name) { }
    }

    public class GridVisibleColumnDescriptorCollection : Collection<GridVisibleColumnDescriptor>
    {
        public bool Contains(string name) { return this.Any(c => c.Name == name); }
    }

    public class GridTableDescriptor
    {
        public GridVisibleColumnDescriptorCollection VisibleColumns { get; } = new GridVisibleColumnDescriptorCollection();
        public Collection<GridColumnDescriptor> GroupedColumns { get; } = new Collection<GridColumnDescriptor>();
        public RecordFilterDescriptorCollection RecordFilters { get; } = new RecordFilterDescriptorCollection();
    }

    public class GridTableCellStyleInfoIdentity
    {
        public GridTableCellStyleInfoIdentity(GridColumnDescriptor column) { Column = column; }
        public GridColumnDescriptor Column { get; }
    }

    public class GridTableCellStyleInfo : GridStyleInfo
    {
        public GridTableCellStyleInfoIdentity TableCellIdentity { get; set; }
    }

    public class GridTableControl : GridControlBase
    {
        private readonly RowsView _oView = new RowsView();
        private readonly GridTableModel _oModel = new GridTableModel();
        private DataView _oRows;
        private int _iHoverCol = -1;
        private GridCellModelBase _oHeaderModel;
        private GridCellRendererBase _oHeaderRenderer;

        public GridTableControl()
        {
            _oView.Dock = DockStyle.Fill;
            _oView.ReadOnly = true;
            _oView.AllowUserToAddRows = false;
            _oView.AllowUserToDeleteRows = false;
            _oView.CellMouseClick += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                Rectangle r = _oView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                OnCellClick(new GridCellClickEventArgs(e.RowIndex + 1, Col(e.ColumnIndex), new MouseEventArgs(e.Button, e.Clicks, r.X + e.X, r.Y + e.Y, e.Delta)));
            };
            _oView.fnHeaderClick = e =>
            {
                Point p = _oView.PointToClient(MousePosition);
                GridCellClickEventArgs oClick = new GridCellClickEventArgs(0, Col(e.ColumnIndex), new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta));
                OnCellClick(oClick);
                return oClick.Cancel;
            };
            _oView.CellEnter += (s, e) => OnCurrentCellActivating(new GridCurrentCellActivatingEventArgs(e.RowIndex + 1, Col(e.ColumnIndex)));
            _oView.SelectionChanged += (s, e) =>
            {
                _oModel.SelectedRanges.Clear();
                foreach (DataGridViewCell c in _oView.SelectedCells) _oModel.SelectedRanges.Add(GridRangeInfo.Cell(c.RowIndex + 1, Col(c.ColumnIndex)));
            };
            _oView.CellPainting += (s, e) =>
            {
                GridCellRendererBase oRenderer = e.RowIndex == -1 && e.ColumnIndex >= 0 ? HeaderRenderer() : null;
                if (oRenderer == null) return;
                string sColumn = _oView.Columns[e.ColumnIndex].DataPropertyName;
                oRenderer.OnDraw(e.Graphics, e.CellBounds, 0, Col(e.ColumnIndex), new GridTableCellStyleInfo { Text = _oView.Columns[e.ColumnIndex].HeaderText,
                    TableCellIdentity = new GridTableCellStyleInfoIdentity(new GridColumnDescriptor(sColumn)) });
                e.Handled = true;
            };
            _oView.MouseMove += (s, e) => HoverHeader(_oView.HitTest(e.X, e.Y));
            _oView.MouseLeave += (s, e) => HoverHeader(null);
            Controls.Add(_oView);
            TableDescriptor.RecordFilters.Changed = ApplyFilters;
        }

        // header clicks go to the grid's CellClick first; one that it cancels does not sort the column
        private class RowsView : DataGridView
        {
            internal Func<DataGridViewCellMouseEventArgs, bool> fnHeaderClick;

            protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
            {
                if (!fnHeaderClick(e)) base.OnColumnHeaderMouseClick(e);
            }
        }

        public override GridModel Model { get { return _oModel; } }
        public GridTable Table { get; } = new GridTable();
        public GridTableDescriptor TableDescriptor { get; } = new GridTableDescriptor();

        internal void Bind(object oDataSource)
        {
            Table.Engine.DataSource = oDataSource;
            DataTable dt = oDataSource as DataTable ?? (oDataSource as DataView)?.Table;
            DataSet ds = oDataSource as DataSet;
            if (dt == null && ds != null && ds.Tables.Count > 0) dt = ds.Tables[0];
            _oRows = dt == null ? null : new DataView(dt);
            TableDescriptor.VisibleColumns.Clear();
            if (dt != null) foreach (DataColumn c in dt.Columns) TableDescriptor.VisibleColumns.Add(new GridVisibleColumnDescriptor(c.ColumnName));
            ApplyFilters();
            _oView.DataSource = _oRows;
        }

        // grid column of a view column: 1 + its place among the table's columns (0 is the row header)
        private int Col(int iViewCol)
        {
            if (iViewCol < 0) return 0;
            string sName = _oView.Columns[iViewCol].DataPropertyName;
            return TableDescriptor.VisibleColumns.TakeWhile(c => c.Name != sName).Count() + 1;
        }

        // one renderer per registered header cell model, made when the model is first needed
        private GridCellRendererBase HeaderRenderer()
        {
            GridCellModelBase oModel;
            _oModel.CellModels.TryGetValue("ColumnHeaderCell", out oModel);
            if (oModel != _oHeaderModel)
            {
                _oHeaderModel = oModel;
                _oHeaderRenderer = oModel?.CreateRenderer(this);
            }
            return _oHeaderRenderer;
        }

        // the header cell under the mouse gets hover enter, the one it left hover leave
        private void HoverHeader(DataGridView.HitTestInfo oHit)
        {
            int iCol = oHit != null && oHit.Type == DataGridViewHitTestType.ColumnHeader ? Col(oHit.ColumnIndex) : -1;
            GridCellRendererBase oRenderer = HeaderRenderer();
            if (iCol == _iHoverCol || oRenderer == null) return;
            if (_iHoverCol > 0) oRenderer.OnMouseHoverLeave(0, _iHoverCol, EventArgs.Empty);
            _iHoverCol = iCol;
            if (iCol > 0) oRenderer.OnMouseHoverEnter(0, iCol);
        }

        private void ApplyFilters()
        {
            if (_oRows != null) _oRows.RowFilter = TableDescriptor.RecordFilters.ToExpression();
        }
    }

    public class GridGroupingControl : Control
    {
        private object _oDataSource;

        public GridGroupingControl()
        {
            TableControl.Dock = DockStyle.Fill;
            Controls.Add(TableControl);
        }

        public GridTableControl TableControl { get; } = new GridTableControl();
        public GridTableModel TableModel { get { return (GridTableModel)TableControl.Model; } }
        public GridTableDescriptor TableDescriptor { get { return TableControl.TableDescriptor; } }
        public GridTable Table { get { return TableControl.Table; } }

        public object DataSource
        {
            get { return _oDataSource; }
            set { _oDataSource = value; TableControl.Bind(value); }
        }
    }
}
