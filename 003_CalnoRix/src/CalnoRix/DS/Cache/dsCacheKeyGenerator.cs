using System;

namespace CalnoRix.DS.Cache
{
    /// <summary>
    /// This class provides cache key generation algorithm.
    /// </summary>
    /// <remarks>
    /// This class is used in <see cref="dsObjectsCache.GetNextKey"/> method to provide the cache keys.
    /// </remarks>
    public class dsCacheKeyGenerator
    {
        /// <summary>
        /// Creates a new instance of <see cref="dsCacheKeyGenerator"/> class.
        /// </summary>
        public dsCacheKeyGenerator()
            : base()
        {
        }
		/// <summary>
		/// Generates a key for given CachedObject instance.
		/// </summary>
		/// <param name="oCachedObject">A <see cref="CalnoRix.DS.Cache.dsCachedObject"/> instance.</param>
		/// <returns>Returns an string value which uniquely shows the object.</returns>
		/// <remarks>
		/// A <see cref="dsCacheKeyGenerator"/> instance is used to
		/// create a key in <see cref="dsObjectsCache.GetNextKey"/> method. This function uses <see cref="System.Guid.NewGuid"/> method
		/// to create unique object keys.
		/// </remarks>
        public virtual string GenerateKey(dsCachedObject oCachedObject)
        {
            // A new GUID on every call ignores the cached object, so two calls for the same object
            // give different keys. Override this method to derive keys from the object instead.
            return Guid.NewGuid().ToString();
        }

    }
}
