namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// This class is used to manage events and event data.
    /// </summary>
    /// <remarks>
    /// This class provides the underlying base for deriving from <see cref="System.EventArgs"/>
    /// in the manner that Microsoft recommends.
    /// </remarks>
    public class dsObjectCacheChangedEventArgs : dsCachedObjectChangedEventArgs
    {
        /// <summary>
        /// See <see cref="oObjectCache"/>.
        /// </summary>
        private dsObjectsCache _oObjectCache;
        /// <summary>
        /// An instance of dsObjectsCache class. This object is the one in which the cached object was changed or DestroyCachelItem is called.
        /// </summary>
        public dsObjectsCache oObjectCache
        {
            get
            {
                // The reference passed at construction is returned as is, so handlers see the live
                // cache rather than a snapshot of it.
                return _oObjectCache;
            }
        }
        /// <summary>
        /// Creats a new instance of <see cref="dsObjectCacheChangedEventArgs"/>.
        /// </summary>
        /// <param name="oObjectCache">
        /// See <see cref="dsObjectsCache"/>.
        /// </param>
        /// <param name="oCachedObjectEA">
        /// An instance of <see cref="dsCachedObjectChangedEventArgs.dsCachedObjectChangedEventArgs"/> class.
        /// This object stores the cached object data. 
        /// </param>
        public dsObjectCacheChangedEventArgs(dsObjectsCache oObjectCache, dsCachedObjectChangedEventArgs oCachedObjectEA) : base(oCachedObjectEA)
        {
            // The cached object data is handed to the base constructor first; this class adds only
            // the cache that raised the event.
            _oObjectCache = oObjectCache;
        }
    }
}
