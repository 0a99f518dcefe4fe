/*
 * Ties LDAP query strings to cached objects, using cache query nodes.
 */
using CalnoRix.General;

namespace CalnoRix.DS.Cache
{
    public class dsCacheLDAPQueryString : sxLDAPQueryString<dsCachedObject, dsCacheLDAPQueryNode>
    {
        public dsCacheLDAPQueryString(string sLDAPString) : base(sLDAPString) { }
    }
}
