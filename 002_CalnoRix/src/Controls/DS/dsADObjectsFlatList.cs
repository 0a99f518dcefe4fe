/*
 * Runs one subtree directory search and holds the results as a flat, sortable list. The
 * constructor stores the domain, properties, filter and DN flag and then fills the list;
 * RefreshList can be called again to repeat the search.
 */
using System.DirectoryServices;
using CalnoRix.Collections;
using CalnoRix.DS;

namespace CalnoRix.Controls.DS
{
	public class dsADObjectsFlatList : CalnoRix.Collections.sxSortableBindingList<sxFlatBrowserItem>
	{
		private dsDomain _oDom;
		private string[] _arrProps;
		private string _sFilter;
		private bool _bParseDN;

		public dsADObjectsFlatList(dsDomain oDom, string[] arrProperties, string sFilter, bool bParseDN)
		{
			this._oDom = oDom;
			this._arrProps = arrProperties;
			this._sFilter = sFilter;
			this._bParseDN = bParseDN;
			RefreshList();
		}

		public void RefreshList()
		{
			// Emptying the list first makes each refresh replace the earlier results instead of
			// appending to them.
			if (base.Items.Count > 0) base.Clear();
			DirectorySearcher oDSearcher = new DirectorySearcher(this._oDom.oDE, this._sFilter, this._arrProps, SearchScope.Subtree);
			// set for paged retrieval
			oDSearcher.PageSize = 1000;
			SearchResultCollection souSearchResults = oDSearcher.FindAll();
			foreach (SearchResult sr in souSearchResults)
				base.Add(new sxFlatBrowserItem(_arrProps, sr, _bParseDN));
			oDSearcher.Dispose();
		}
	}
}
