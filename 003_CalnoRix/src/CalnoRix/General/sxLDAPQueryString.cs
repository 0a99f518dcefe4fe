using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CalnoRix.General
{
    #region InvalidLDAPStringException
    /// <summary>
    /// Thrown when an LDAP filter string cannot be parsed.
    /// </summary>
    public class InvalidLDAPStringException : Exception
    {
        public InvalidLDAPStringException(string sMessage) : base(sMessage) { }
    }
    #endregion

    #region sxLDAPQueryNode
    /// <summary>
    /// One node of a parsed LDAP filter (RFC 4515). A node either wraps one operator
    /// (&amp;, |, !) as its only child, or is an atomic condition "attr op value" with op one of
    /// =, ~=, &gt;=, &lt;= and '*' wildcards in the value. Subclasses read the attribute value of an
    /// instance through GetInstanceValue.
    /// </summary>
    public abstract class sxLDAPQueryNode<T>
    {
        #region Members
        protected string _sLADPString;
        protected sxLDAPQueryStringBase<T> _oOwner;
        protected List<sxLDAPQueryNode<T>> _lstChildren = new List<sxLDAPQueryNode<T>>();
        protected string _sAttribute;
        private string _sOperator;
        private string _sRawValue;
        #endregion

        #region Properties
        public string sLDAPString
        {
            get { return _sLADPString; }
            set { _sLADPString = value; }
        }

        public sxLDAPQueryStringBase<T> oOwner
        {
            get { return _oOwner; }
            set { _oOwner = value; }
        }

        public string sAttribute
        {
            get { return _sAttribute; }
        }

        /// <summary>
        /// The condition's value with its \xx escapes resolved ("a\2ab" gives "a*b").
        /// </summary>
        public string sComparableValue
        {
            get { return _sRawValue == null ? null : Unescape(_sRawValue); }
        }

        /// <summary>
        /// True for an atomic "attr=value" whose value has no '*' wildcard.
        /// </summary>
        public bool IsEqualConditionWithoutWildcard
        {
            get { return _sAttribute != null && _sOperator == "=" && _sRawValue.IndexOf('*') < 0; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A new node of this node's own type; the owner's root makes every node of the tree.
        /// </summary>
        public virtual sxLDAPQueryNode<T> CreateNewInstance()
        {
            return (sxLDAPQueryNode<T>)Activator.CreateInstance(GetType());
        }

        internal virtual void Parse()
        {
            string s = (_sLADPString ?? string.Empty).Trim();
            if (s.Length > 0 && s[0] == '(')
            {
                // The outer parentheses must enclose the whole string: "(a=1)(b=2)" is two filters.
                int iDepth = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i] == '(') iDepth++;
                    else if (s[i] == ')') iDepth--;
                    if (iDepth == 0 && i < s.Length - 1)
                        throw new InvalidLDAPStringException("Filter '" + s + "' holds more than one condition without an operator.");
                    if (iDepth < 0)
                        throw new InvalidLDAPStringException("Missing '(' before ')'.");
                }
                if (iDepth != 0)
                    throw new InvalidLDAPStringException("Missing ')' in '" + s + "'.");
                s = s.Substring(1, s.Length - 2).Trim();
            }
            if (s.Length == 0)
                throw new InvalidLDAPStringException("Empty filter.");

            switch (s[0])
            {
                case '&':
                    _lstChildren.Add(new sxLDAPQueryOperator<T>(s.Substring(1).Trim(), _oOwner, eQueryOperator.And));
                    return;
                case '|':
                    _lstChildren.Add(new sxLDAPQueryOperator<T>(s.Substring(1).Trim(), _oOwner, eQueryOperator.Or));
                    return;
                case '!':
                    _lstChildren.Add(new sxLDAPQueryOperator<T>(s.Substring(1).Trim(), _oOwner, eQueryOperator.Not));
                    return;
            }

            int iEq = s.IndexOf('=');
            if (iEq <= 0)
                throw new InvalidLDAPStringException("No attribute or operator in '" + s + "'.");
            if (s.IndexOf('(') >= 0 || s.IndexOf(')') >= 0)
                throw new InvalidLDAPStringException("Unexpected parenthesis in '" + s + "'.");
            _sOperator = "=";
            int iAttrEnd = iEq;
            char cBefore = s[iEq - 1];
            if (cBefore == '~' || cBefore == '>' || cBefore == '<')
            {
                _sOperator = cBefore + "=";
                iAttrEnd = iEq - 1;
            }
            _sAttribute = s.Substring(0, iAttrEnd).Trim();
            if (_sAttribute.Length == 0)
                throw new InvalidLDAPStringException("No attribute in '" + s + "'.");
            _sRawValue = s.Substring(iEq + 1);
            if (_oOwner != null)
                _oOwner.oAtomicNodes[s] = this;
        }

        internal virtual bool Satisfies(T instance)
        {
            if (_sAttribute == null)
            {
                if (_lstChildren.Count == 0)
                    throw new InvalidLDAPStringException("The filter was not parsed.");
                return _lstChildren[0].Satisfies(instance);
            }

            string sValue = GetInstanceValue(instance);
            if (sValue == null)
                return false;

            switch (_sOperator)
            {
                case ">=":
                    return Compare(sValue, sComparableValue) >= 0;
                case "<=":
                    return Compare(sValue, sComparableValue) <= 0;
                default:
                    if (_sRawValue == "*")
                        return true;
                    if (_sRawValue.IndexOf('*') < 0)
                        return string.Equals(sValue, sComparableValue, StringComparison.OrdinalIgnoreCase);
                    return MatchesWildcard(sValue);
            }
        }

        /// <summary>
        /// The value of this node's attribute in the instance, or null when it has none.
        /// </summary>
        protected abstract string GetInstanceValue(T instance);
        #endregion

        #region Private Methods
        /// <summary>
        /// Numbers compare as numbers, all else as text without regard to case.
        /// </summary>
        private static int Compare(string sLeft, string sRight)
        {
            long lLeft, lRight;
            if (long.TryParse(sLeft, NumberStyles.Integer, CultureInfo.InvariantCulture, out lLeft) &&
                long.TryParse(sRight, NumberStyles.Integer, CultureInfo.InvariantCulture, out lRight))
                return lLeft.CompareTo(lRight);
            return string.Compare(sLeft, sRight, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "in*it*l" : the first piece starts the value, the last ends it, the others follow in order.
        /// </summary>
        private bool MatchesWildcard(string sValue)
        {
            string[] arrParts = _sRawValue.Split('*');
            int iPos = 0;
            for (int i = 0; i < arrParts.Length; i++)
            {
                string sPart = Unescape(arrParts[i]);
                if (sPart.Length == 0) continue;
                if (i == 0)
                {
                    if (!sValue.StartsWith(sPart, StringComparison.OrdinalIgnoreCase)) return false;
                    iPos = sPart.Length;
                }
                else if (i == arrParts.Length - 1)
                {
                    return sValue.Length - sPart.Length >= iPos &&
                           sValue.EndsWith(sPart, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    int iFound = sValue.IndexOf(sPart, iPos, StringComparison.OrdinalIgnoreCase);
                    if (iFound < 0) return false;
                    iPos = iFound + sPart.Length;
                }
            }
            return true;
        }

        private static string Unescape(string sValue)
        {
            if (sValue.IndexOf('\\') < 0) return sValue;
            List<byte> lstBytes = new List<byte>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sValue.Length; i++)
            {
                if (sValue[i] == '\\' && i + 2 < sValue.Length && IsHex(sValue[i + 1]) && IsHex(sValue[i + 2]))
                {
                    lstBytes.Add(byte.Parse(sValue.Substring(i + 1, 2), NumberStyles.HexNumber));
                    i += 2;
                    continue;
                }
                if (lstBytes.Count > 0)
                {
                    sb.Append(Encoding.UTF8.GetString(lstBytes.ToArray()));
                    lstBytes.Clear();
                }
                sb.Append(sValue[i]);
            }
            if (lstBytes.Count > 0)
                sb.Append(Encoding.UTF8.GetString(lstBytes.ToArray()));
            return sb.ToString();
        }

        private static bool IsHex(char c)
        {
            return Uri.IsHexDigit(c);
        }
        #endregion
    }
    #endregion

    #region sxLDAPQueryString
    /// <summary>
    /// A parsed LDAP filter whose nodes are all of type TNode.
    /// </summary>
    public class sxLDAPQueryString<T, TNode> : sxLDAPQueryStringBase<T> where TNode : sxLDAPQueryNode<T>, new()
    {
        public sxLDAPQueryString(string sLDAPString)
        {
            if (string.IsNullOrEmpty(sLDAPString))
                throw new InvalidLDAPStringException("Empty filter.");
            _root = new TNode();
            _root.sLDAPString = sLDAPString;
            _root.oOwner = this;
            _root.Parse();
        }

        public bool Satisfies(T instance)
        {
            return _root.Satisfies(instance);
        }
    }
    #endregion
}
