/*
 * Evaluates a boolean combination (And, Or, Not, None) of LDAP-style filter terms against an
 * instance of T. The constructor stores the operator, the operand text and the owning query, then
 * parses the text into child nodes made by the owner's root through CreateNewInstance, each
 * parsing itself, so the filter becomes a tree that Satisfies walks.
 */
using System;

namespace CalnoRix.General
{
    #region sxLDAPQueryOperator
    class sxLDAPQueryOperator<T> : sxLDAPQueryNode<T>
    {
        
        #region Members
        /// <summary>
        /// Set once in the constructor; decides how Satisfies combines the children's results.
        /// </summary>
        eQueryOperator _Type;
        #endregion	

        #region Constructors

        /// <summary>
        /// The assignments must precede Parse, which reads the text and owner; the Not arity check
        /// can only run once Parse has filled the child list.
        /// </summary>
        public sxLDAPQueryOperator(string sLDAPString, sxLDAPQueryStringBase<T> Owner, eQueryOperator eType)
        {
            _Type = eType;
            _sLADPString = sLDAPString;
            _oOwner = Owner;
            this.Parse();
            if ((_Type == eQueryOperator.Not) && (_lstChildren.Count>1))
                throw new InvalidLDAPStringException("Operator NOT is Unary and may not have more then one argument.");
        }
        #endregion

        #region Internal Methods
        
        /// <summary>
        /// Text without a leading '(' becomes a single child. Otherwise it must be back-to-back
        /// parenthesized groups, each cut out with its enclosing parentheses: for "(a=1)(b=2)" the
        /// groups end at 5 and 10, and 10 equals the length, ending the loop.
        /// </summary>
        internal override void Parse()
        {

            if (string.IsNullOrEmpty(_sLADPString))
                throw new Exception("Invalid syntax. No real meaning for an empty operator.");

            //if LadpString doesn't start with '(' - the operator has only one operand
            if (_sLADPString[0] != '(')
            {
                sxLDAPQueryNode<T> child;
                child = _oOwner.root.CreateNewInstance();

                child.sLDAPString = _sLADPString;
                child.oOwner = _oOwner;
                child.Parse();
                _lstChildren.Add(child);
                return;
            }
            
            //Move over all children:
            int iCur = 0;
            int iNext;
            while (iCur < _sLADPString.Length)
            {
                
                // A character between groups, such as the space in "(a=1) (b=2)", aborts parsing
                // here.
                if (_sLADPString[iCur] != '(')
                    throw new InvalidLDAPStringException("Missing '('");
                
                iNext = GetNextChildPosition(iCur);
                // Negative means the group never closes, as in "(a=1".
                if (iNext < 0) 
                    throw new InvalidLDAPStringException("Missing '('");
                int iChildLen = iNext - iCur;
                string strChildLDAP = _sLADPString.Substring(iCur, iChildLen);

                sxLDAPQueryNode<T> child = _oOwner.root.CreateNewInstance();

                child.sLDAPString = strChildLDAP;
                child.oOwner = _oOwner;
                child.Parse();
                _lstChildren.Add(child);
                iCur = iNext;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Counts nesting depth from iStart and returns the index just past the ')' that brings it
        /// back to zero, or -1 if the string ends first. For "((a)(b))" the depth runs 1,2,1,2,1,0,
        /// giving 8, so nested groups stay in one child.
        /// </summary>
        private int GetNextChildPosition(int iStart)
        {
            int k = 0;
            for (int i = iStart; i < _sLADPString.Length; i++)
            {
                switch (_sLADPString[i])
                {
                    case '(':
                        k++;
                        break;
                    case ')':
                        k--;
                        break;
                }

                if (k == 0)
                    return i + 1;

                if (k < 0)
                    throw new InvalidLDAPStringException("Missing '(' before ')'.");                    
            }
            return -1;
        }
        #endregion	

        #region Overrides

        /// <summary>
        /// And stops at the first failing child and Or at the first passing one, so later children
        /// are not evaluated; Not negates its only child. None and unknown types give false.
        /// </summary>
        internal override bool Satisfies(T instance)
        {
            if (_lstChildren.Count == 0)
                throw new InvalidLDAPStringException("Empty Operator '" + _Type.ToString() + "'");

            switch (_Type)
            {
                case eQueryOperator.None:
                    return false;
                case eQueryOperator.And:
                    foreach (sxLDAPQueryNode<T> cur in _lstChildren)
                    {
                        if (!cur.Satisfies(instance))
                            return false;
                    }
                    return true;
                case eQueryOperator.Or:
                    foreach (sxLDAPQueryNode<T> cur in _lstChildren)
                    {
                        if (cur.Satisfies(instance))
                            return true;
                    }
                    return false;
                case eQueryOperator.Not:
                    return !_lstChildren[0].Satisfies(instance);
                default:
                    return false;
            }
        }

        protected override string  GetInstanceValue(T instance)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
    #endregion

 


}
