using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// This class is used to manage events and event data.
    /// </summary>
    /// <remarks>
    /// This class provides the underlying base for deriving from <see cref="System.EventArgs"/>
    /// in the manner that Microsoft recommends.
    /// </remarks>
    public class dsObjectCacheFlushedEventArgs : System.EventArgs
    {
        /// <summary>
        /// See <see cref="oObjectCacheInstance"/>
        /// </summary>
        private dsObjectsCache _oObjectCacheInstance;
        /// <summary>
        /// An instance of <see cref="dsObjectsCache"/> class. This object is one in which the FlushCache method is called. 
        /// </summary>
        public dsObjectsCache oObjectCacheInstance
        {
            get
            {
                return _oObjectCacheInstance;
            }
        }

        /// <summary>
        /// See <see cref="lstObjectFlushed"/>.
        /// </summary>
        private List<dsChachedObjectFlushedEventArgs> _lstObjectFlushed;
        /// <summary>
        /// A list of objects which are deleted from the cache and <see cref="System.IDisposable.Dispose()"/> is called for them if they implement <see cref="System.IDisposable"/>
        /// interface.
        /// </summary>
        public ReadOnlyCollection<dsChachedObjectFlushedEventArgs> lstObjectFlushed
        {
            get
            {
                // Each read wraps the live list, so entries added later through AddFlushedObject
                // show up in a wrapper taken earlier, while callers still cannot add or remove.
                return _lstObjectFlushed.AsReadOnly();
            }
        }

        /// <summary>
        /// This method is called by FlushCache method to add cached objects exist in the cache to FlushArguments of OnBeforeObjectFlushed event
        /// function.
        /// </summary>
        /// <param name="oArg">
        /// An instance of <see cref="dsChachedObjectFlushedEventArgs"/> class.
        /// </param>
        internal void AddFlushedObject(dsChachedObjectFlushedEventArgs oArg)
        {
            // Only code inside the assembly can add entries; outside code sees the list read-only.
            _lstObjectFlushed.Add(oArg);
        }

        /// <summary>
        /// Creats a new instance of <see cref="dsObjectCacheFlushedEventArgs"/>
        /// </summary>
        /// <param name="oObjectClassInstance">
        /// An instance of <see cref="dsObjectsCache"/> class.
        /// </param>
        /// <param name="oCOFlushedEA">
        /// An instance of <see cref="dsChachedObjectFlushedEventArgs"/> class.
        /// </param>
        internal dsObjectCacheFlushedEventArgs(dsObjectsCache oObjectClassInstance, dsChachedObjectFlushedEventArgs oCOFlushedEA)
        {
            // The list must exist before AddFlushedObject can be called, so it is created ahead of
            // any other step.
            _lstObjectFlushed = new List<dsChachedObjectFlushedEventArgs>();
            _oObjectCacheInstance = oObjectClassInstance;
            // A null argument leaves the list empty instead of holding a null entry, so handlers
            // can read every entry without a null check.
            if (oCOFlushedEA != null)
                AddFlushedObject(oCOFlushedEA);
        }
        /// <summary>
        /// Creats a new instance of <see cref="dsObjectCacheFlushedEventArgs"/>
        /// </summary>
        /// <param name="oObjectClassInstance">
        /// An instance of <see cref="dsObjectsCache"/> class.
        /// </param>
        internal dsObjectCacheFlushedEventArgs(dsObjectsCache oObjectClassInstance)
        {
            // Even with no initial object the list is created, so later calls to AddFlushedObject
            // and reads of lstObjectFlushed never meet a null list.
            _lstObjectFlushed = new List<dsChachedObjectFlushedEventArgs>();
            _oObjectCacheInstance = oObjectClassInstance;
        }
    }
}
