using System;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// An exception from this type is thrown in <see cref="dsObjectsCache.AddDataToCache"/> method when the KeyGenerator
    /// is trying to generate a duplicate key value.
    /// </summary>
    public class DuplicateKeyException : Exception
    {
        /// <summary>
        /// Provides the information about the cached object which has caused the exception.
        /// </summary>
        public dsCachedObject oCachedObject;
        /// <summary>
        /// Creates a new instance of <see cref="DuplicateKeyException"/> class.
        /// </summary>
        /// <param name="CachedObject">A <see cref="dsCachedObject"/> instance.</param>
        public DuplicateKeyException(dsCachedObject CachedObject):base()
        {
            // The object that caused the clash is kept so a catch block can inspect it; the base
            // message stays the default one.
            oCachedObject = CachedObject;
        }
    }
}
