/*
 * Keeps one dsForestScheme per forest name: the indexer creates a scheme on the first lookup of a
 * name and returns that same stored instance on later lookups.
 */
using System.Collections.Generic;
using CalnoRix.General;

namespace CalnoRix.DS.Cache
{
    public class dsForestSchemeCache
    {
        Dictionary<sxCaseInsensitiveString, dsForestScheme> _dicSchemesByForest;

        internal dsForestSchemeCache()
        {
            _dicSchemesByForest = new Dictionary<sxCaseInsensitiveString, dsForestScheme>();
        }

        public dsForestScheme this[string sForestName]
        {
            get
            {
                // A name not yet stored gets a new scheme built from that name, so reading the
                // indexer also fills the cache.
                if(_dicSchemesByForest.ContainsKey(sForestName) == false)
                {
                    _dicSchemesByForest.Add(sForestName, new dsForestScheme(sForestName));
                }

                return _dicSchemesByForest[sForestName];
            }
        }
    }
}
