/*
 * Lets LDAP query nodes test cached directory objects by reading one attribute's value from each
 * object.
 */
using CalnoRix.General;

namespace CalnoRix.DS.Cache
{
    public class dsCacheLDAPQueryNode : sxLDAPQueryNode<dsCachedObject>
    {
        public dsCacheLDAPQueryNode() { }

        protected override string GetInstanceValue(dsCachedObject instance)
        {
            // Only the first value counts; a missing attribute or a null or empty list gives null.
            return (instance[_sAttribute] != null && instance[_sAttribute].lstValues != null &&
                    instance[_sAttribute].lstValues.Count > 0
                ? instance[_sAttribute].lstValues[0]
                : null);
        }
    }
}
