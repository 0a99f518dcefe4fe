/*
 * Caches dsClass objects for one forest, keyed by sxCaseInsensitiveString made from the class
 * name. The indexer and both GetClass overloads look a name up and call Add on a miss; Add builds
 * the dsClass, throws if it reports an error, and stores it so later lookups reuse it.
 */
using System.Collections.Generic;
using CalnoRix.General;

namespace CalnoRix.DS
{
    public class dsClassCollection
    {
        /// <summary>
        /// Forest name every class here belongs to; Add compares it with the schema holder's
        /// forest.
        /// </summary>
        private string Forest;
        private Dictionary<sxCaseInsensitiveString, dsClass> mDictFromName;


        internal dsClassCollection(dsDomain oDomain)
        {
            Forest = oDomain.oForest.Name;
            mDictFromName = new Dictionary<sxCaseInsensitiveString, dsClass>();
        }

        internal dsClassCollection(string sForest)
        {
            Forest = sForest;
            mDictFromName = new Dictionary<sxCaseInsensitiveString, dsClass>();
        }

        public dsClass this[string sClass]
        {
            get
            {
                // A miss creates and caches the class, so an unknown name throws rather than
                // yielding null.
                if (!mDictFromName.ContainsKey(sClass))
                    Add(sClass, null);
                return mDictFromName[(sxCaseInsensitiveString)sClass];
            }
        }

        public dsClass GetClass(string sClass, dsDomain oSchemaPartitionHolder)
        {
            dsClass oClass;
            if (!mDictFromName.TryGetValue(sClass, out oClass))
                oClass = Add(sClass, oSchemaPartitionHolder);
            return oClass;
        }

        public dsClass GetClass(string sClass)
        {
            return GetClass(sClass, null);
        }

        private dsClass Add(string sClass, dsDomain oSchemaPartitionHolder)
        {
            dsClass oClass = null;
            if (oSchemaPartitionHolder != null)
            {
                // Case-insensitive comparison: a holder from another forest throws
                // ArgumentException.
                if (string.Compare(oSchemaPartitionHolder.oForest.Name, Forest, true) != 0)
                    throw new System.ArgumentException("Errore di programmazione");
                oClass = new dsClass(oSchemaPartitionHolder, sClass);
            }
            else
                oClass = new dsClass(Forest, sClass);
            // Nothing is cached on failure, so a later lookup retries.
            if (!string.IsNullOrEmpty(oClass.sLastError))
                throw new System.Exception("Classe sconosciuta: " + sClass);
            mDictFromName.Add(sClass, oClass);
            return oClass;
        }


    }
}
