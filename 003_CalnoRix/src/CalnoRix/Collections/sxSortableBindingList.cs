using System.Collections.Generic;
using System.ComponentModel;

namespace CalnoRix.Collections
{
    /// <summary>
    /// A BindingList that a bound grid can sort by any property (PropertyComparer).
    /// </summary>
    public class sxSortableBindingList<T> : BindingList<T>
    {
        private bool _bIsSorted;
        private PropertyDescriptor _oSortProperty;
        private ListSortDirection _eSortDirection;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return _bIsSorted; } }
        protected override PropertyDescriptor SortPropertyCore { get { return _oSortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return _eSortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> lst = (List<T>)this.Items;
            lst.Sort(new PropertyComparer<T>(prop, direction));
            _oSortProperty = prop;
            _eSortDirection = direction;
            _bIsSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            _bIsSorted = false;
        }
    }
}
