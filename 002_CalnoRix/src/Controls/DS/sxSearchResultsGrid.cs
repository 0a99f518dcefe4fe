using System.ComponentModel;

namespace CalnoRix.Controls.DS
{
    /// <summary>
    /// Grid of directory search results: SearchNow runs a dsADSearcher and lists each item it
    /// finds (unless oCustomFilter denies it) in oBL, the grid's data source.
    /// </summary>
    public class sxSearchResultsGrid : DevComponents.DotNetBar.Controls.DataGridViewX
    {
        private BindingList<dsSearchResultItem> _oBL = new BindingList<dsSearchResultItem>();
        private dsCustomADFilter _oCustomFilter = dsCustomADFilter.Empty;
        private System.Windows.Forms.Control _oUI;

        public BindingList<dsSearchResultItem> oBL { get { return _oBL; } }

        public dsCustomADFilter oCustomFilter
        {
            get { return _oCustomFilter; }
            set { _oCustomFilter = value; }
        }

        /// <summary>
        /// Starts the search on the searcher's thread; the list is cleared and filled on the UI thread.
        /// </summary>
        public void SearchNow(dsADSearcher oSearcher)
        {
            if (DataSource != _oBL) DataSource = _oBL;
            // the form marshals the results: the grid may have no window of its own yet
            _oUI = (System.Windows.Forms.Control)FindForm() ?? this;
            oSearcher.Fetch(ClearList, AddItem);
        }

        private void ClearList()
        {
            if (_oUI.InvokeRequired) { _oUI.BeginInvoke(new dsADSearcher.dlgClearList(ClearList)); return; }
            _oBL.Clear();
        }

        private void AddItem(dsSearchResultItem oItem)
        {
            if (_oUI.InvokeRequired) { _oUI.BeginInvoke(new dsADSearcher.dlgAddItem(AddItem), oItem); return; }
            if (_oCustomFilter != null && _oCustomFilter.Deny(oItem)) return;
            _oBL.Add(oItem);
        }
    }
}
