/*
 * Adds an Excel-style drop-down filter to the header cells of a Syncfusion grouping grid. The cell
 * model passes the owning GridGroupingControl to its renderer. The renderer draws a small icon at
 * the right edge of a header when that header is hovered, selected or already filtered, and stores
 * where it drew it. A click inside that rectangle fills a ListBox with "All", "Custom", "Empty"
 * and the distinct values of the column, and picking an item replaces the table's record filters.
 * The header click must come first, because it sets the column name that the list click filters
 * on.
 */
using System;
using System.Data;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Grid.Grouping;
using System.IO;
using Syncfusion.Grouping;

namespace ExcelStyleFilter
{
    /// <summary>
    /// Header cell model that keeps the grouping control, so the renderer can reach its table
    /// descriptor and record filters and not only the table model handed to the base.
    /// </summary>
    public class GridSortHeaderCellModel : GridHeaderCellModel
    {
        GridGroupingControl _grid;
        public GridSortHeaderCellModel(GridGroupingControl grid) : base(grid.TableModel)
        {
            _grid = grid;
        }

        public override GridCellRendererBase CreateRenderer(GridControlBase control)
        {
            return new GridSortHeaderCellRenderer(control, this,_grid);
        }
    }

    public class GridSortHeaderCellRenderer : GridHeaderCellRenderer
    {
        private GridGroupingControl _grid;
        /// <summary>
        /// Last rectangle where the icon was drawn on hover or selection; one value serves every
        /// header column, and it stays Empty until the first such draw.
        /// </summary>
        private System.Drawing.Rectangle filterRect = System.Drawing.Rectangle.Empty;
        private bool IsMouseOver = false;
        /// <summary>
        /// Column index last entered or left by the mouse, compared in OnDraw against the column
        /// being drawn.
        /// </summary>
        private int colindex = -1;
        /// <summary>
        /// One list per renderer, added to the grid's controls and parked off-screen at (-1000,
        /// -1000) until a header click shows it.
        /// </summary>
        private System.Windows.Forms.ListBox list = null;
        private System.Drawing.Image img = SecReport.Core.Properties.Resources.Browse;
        /// <summary>
        /// Names of columns filtered through the list; they keep drawing the icon without hover,
        /// and entries are only ever added here.
        /// </summary>
        private System.Collections.ArrayList AddFilterColumnCollections = null;
        private string CurrentColumnName = string.Empty;
        public GridSortHeaderCellRenderer(GridControlBase grid, GridCellModelBase cellModel, GridGroupingControl gridcontrol)
            : base(grid, cellModel)
        {
            this._grid = gridcontrol;
            this.list = new System.Windows.Forms.ListBox();
            this.AddFilterColumnCollections = new System.Collections.ArrayList();
            // Changing the current cell hides the list, and clicking a cell may open it.
            base.Grid.CurrentCellActivating += new GridCurrentCellActivatingEventHandler(Grid_CurrentCellActivating);
            base.Grid.Controls.Add(this.list);
            base.Grid.CellClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(Grid_CellClick);
            this.list.Location = new System.Drawing.Point(-1000, -1000);
            this.list.Click += new EventHandler(list_Click);
        }

        /// <summary>
        /// Find image file in the current folder or up to ten parent folders
        /// </summary>
        /// <param name="bitmapName">The name of bitmap that needs to search for</param>
        /// <returns>The path of the image file if found. "" if cannot find the file or don't have access to it</returns>
        private string FindImageFile(string bitmapName)
        {
            // The first round checks the bare name, and each later round checks it with one more
            // "..\" prefix, up to nine. A later hit overwrites an earlier one, so the
            // most-prefixed existing path is returned.
            string sImagePath = "";
            //At max we go 10 level deep.
            for (int i = 0; i < 10; i++)
            {
                //see if the file exists in the current folder
                if (File.Exists(bitmapName))
                    sImagePath = bitmapName;

                //Get next parent folder
                bitmapName = @"..\" + bitmapName;
            }

            return sImagePath;
        }

        protected override void OnMouseHoverEnter(int rowIndex, int colIndex)
        {
            IsMouseOver = true;
            colindex = colIndex;
            // Invalidating the whole header row makes OnDraw run again, so the icon appears or
            // disappears.
            base.Grid.InvalidateRange(GridRangeInfo.Row(rowIndex));            
            base.OnMouseHoverEnter(rowIndex, colIndex);
        }

        protected override void OnMouseHoverLeave(int rowIndex, int colIndex, System.EventArgs e)
        {
            IsMouseOver = false;
            colindex = colIndex;
            // Invalidate the current row
            base.Grid.InvalidateRange(GridRangeInfo.Row(rowIndex));
            base.OnMouseHoverLeave(rowIndex, colIndex, e);
        }

       

        protected override void OnDraw(System.Drawing.Graphics g, System.Drawing.Rectangle clientRectangle, int rowIndex, int colIndex, GridStyleInfo style)
        {
            base.OnDraw(g, clientRectangle, rowIndex, colIndex, style);
            // A 9x9 square, 12 px in from the right edge and one third of the way down; a cell at
            // X=100, Y=0, 80 wide and 21 high gives (168, 7, 9, 9).
            System.Drawing.Rectangle drawRect = new System.Drawing.Rectangle(clientRectangle.X + clientRectangle.Width - 12, clientRectangle.Y + clientRectangle.Height / 3, 9, 9);            
            GridTableCellStyleInfo tableStyle = style as GridTableCellStyleInfo;            
            if(IsColumnFilterEnabled(tableStyle.TableCellIdentity.Column.Name))
            {         
            // Only this branch records filterRect, so the click hit-test uses the icon drawn for
            // the hovered or selected header.
            if ((IsMouseOver && colindex == colIndex) || base.Grid.Model.SelectedRanges.AnyRangeIntersects(GridRangeInfo.Cell(rowIndex, colIndex)))
            {
                filterRect = drawRect;

                // Show Image in header only on Mouse Over
                g.DrawEllipse(System.Drawing.Pens.Red, drawRect);
                g.DrawRectangle(System.Drawing.Pens.Red, drawRect);
                g.DrawImage(img, drawRect);            
            }
             else if(tableStyle.TableCellIdentity.Column !=null && AddFilterColumnCollections.Contains(tableStyle.TableCellIdentity.Column.Name))
            {
                g.DrawEllipse(System.Drawing.Pens.Red, drawRect);
                g.DrawRectangle(System.Drawing.Pens.Red, drawRect);
                g.DrawImage(img, drawRect);
            }
            }
        }

        /// <summary>
        /// True only when the name is a visible column, does not start with "img" in any case, and
        /// is not "permissionlevel"; "ImgStatus" gives false. The visible check runs before
        /// lowercasing, so it uses the name's own case.
        /// </summary>
        private bool IsColumnFilterEnabled(string sColName)
        {
            bool retValue = false;
            bool checkTableDesc = false;
             try
            {
                sColName = Convert.ToString(sColName);
                if(_grid.TableDescriptor.VisibleColumns!=null)
                {
                    checkTableDesc = _grid.TableDescriptor.VisibleColumns.Contains(sColName);
                }
                sColName = sColName.ToLower();
                retValue = (checkTableDesc && !sColName.StartsWith("img")
                                  && sColName != "permissionlevel");
            }
             catch (Exception Ex)
             {
                 // Any failure is rethrown wrapped, which surfaces during OnDraw.
                 throw new Exception("An unexpected error was occured during IsColumnFilterEnabled.", Ex);
             }
            return retValue;
        }

        
        private void list_Click(object sender, EventArgs e)
        {
            try
            {
                GridTableControl grid = base.Grid as GridTableControl;
                if (grid.Table.Engine.DataSource == null)
                {
                    list.Hide();
                    //Nothing will happen if DataSource Is Null
                    return;
                }
                list.Hide();

                object filterCriteria = list.SelectedItem;
                // Clearing first means one column filter is active at a time; a new choice on any
                // column replaces the previous one.
                grid.TableDescriptor.RecordFilters.Clear();

                // "All" only leaves the filters cleared.
                if (filterCriteria.ToString() == "All")
                {
                }
                else if (filterCriteria.ToString() == "Custom")
                {
                    CustomRowFilter f = new CustomRowFilter();
                    f.columnName = CurrentColumnName;

                    if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if(!AddFilterColumnCollections.Contains(CurrentColumnName))
                              AddFilterColumnCollections.Add(CurrentColumnName);

                        // The descriptor always gets two slots. A single chosen condition fills
                        // both, so only the second condition gives [second, second], and both
                        // conditions give [first, second].
                        FilterCondition[] conditions = new FilterCondition[2];
                        FilterCondition filter;
                        if (f.IsAddFirstFilter)
                        {
                            filter = new FilterCondition(f.compareOperator1, f.FilterString1);
                            conditions[0] = filter;
                            conditions[1] = filter;
                        }
                        if (f.IsAddSecondFilter)
                        {
                            filter = new FilterCondition(f.compareOperator2, f.FilterString2);
                            if (conditions[0] != null)
                            {
                                conditions[1] = filter;
                            }
                            else
                            {
                                conditions[0] = filter;
                                conditions[1] = filter;
                            }
                        }
                        // If the dialog yields no condition, nothing is added and the table stays
                        // unfiltered.
                        if (conditions[0] != null && conditions[1] != null)
                        {
                            RecordFilterDescriptor rFilter = new RecordFilterDescriptor(f.columnName, f.logicalOperator, conditions);
                            grid.TableDescriptor.RecordFilters.Add(rFilter);
                        }
                    }

                }
                else if (filterCriteria.ToString() == "Empty")
                {
                    if (!AddFilterColumnCollections.Contains(CurrentColumnName))
                        AddFilterColumnCollections.Add(CurrentColumnName);

                    // "Empty" matches cells equal to string.Empty.
                    grid.TableDescriptor.RecordFilters.Add(CurrentColumnName, FilterCompareOperator.Equals, string.Empty);
                }
                else
                {
                    if (!AddFilterColumnCollections.Contains(CurrentColumnName))
                        AddFilterColumnCollections.Add(CurrentColumnName);
                    // Any other item is a raw cell value taken from the list and matched with
                    // Equals.
                    grid.TableDescriptor.RecordFilters.Add(CurrentColumnName, FilterCompareOperator.Equals, filterCriteria);
                }
            }
            catch
            {
            }
        }
      

        private void Grid_CurrentCellActivating(object sender, GridCurrentCellActivatingEventArgs e)
        {
            list.Hide();
        }

        private void Grid_CellClick(object sender, GridCellClickEventArgs e)
        {
            try
            {
                list.Hide();
                // Tests the click point against the stored icon rectangle; clicks elsewhere only
                // hide the list.
                if (this.filterRect.IntersectsWith(new System.Drawing.Rectangle(e.MouseEventArgs.X, e.MouseEventArgs.Y, 0, 0)))
                {
                    list.DataSource = null;
                    GridTableControl grid = base.Grid as GridTableControl;
                    list.Items.Clear();
                    // Expects the data source to be a DataSet and reads its first table; anything
                    // else throws, and the catch cancels the click.
                    DataSet ds = grid.Table.Engine.DataSource as DataSet;
                    DataTable dt = ds.Tables[0];
                    string identityColName = e.ColIndex.ToString();
                    int count = 0;
                    if (grid.TableDescriptor.GroupedColumns != null)
                    {
                        count = grid.TableDescriptor.GroupedColumns.Count;
                    }
                    // Maps the grid column to a visible column by subtracting 1 and the
                    // grouped-column count; ColIndex 4 with 2 grouped columns gives
                    // VisibleColumns[1].
                    CurrentColumnName = grid.TableDescriptor.VisibleColumns[e.ColIndex - 1 - count].Name;
                    list.Items.Add("All");
                    list.Items.Add("Custom");
                    list.Items.Add("Empty");
                    
                    foreach (DataRow row in dt.Rows)
                    {
                        // Skips blank or whitespace values, values already listed and byte[]
                        // values.
                        if (!string.IsNullOrEmpty(Convert.ToString(row[CurrentColumnName]).Trim()) && !list.Items.Contains(row[CurrentColumnName]))
                        {
                            if(row[CurrentColumnName].GetType() != typeof(byte[]))
                            list.Items.Add(row[CurrentColumnName]);
                        }
                    }
                    list.Height = 40;
                    // Opens 12 px right of and below the click; the Height set just before is
                    // replaced by the 150x100 size.
                    list.Location = new System.Drawing.Point(e.MouseEventArgs.X + 12, e.MouseEventArgs.Y + 12);
                    list.Size = new System.Drawing.Size(150,100);
                    list.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    list.Show();
                    // Marks the click as cancelled so the grid does not go on to handle it as a
                    // normal header click.
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
                // A failure while building the list also cancels the click.
                e.Cancel = true;
                
            }
        }

       
    }
}
