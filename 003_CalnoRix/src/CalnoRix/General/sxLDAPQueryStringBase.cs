/*
 * Base class for types that keep a tree of sxLDAPQueryNode<T>. The constructor creates an empty
 * string-keyed dictionary of atomic nodes, and root stays null until a derived class assigns it.
 */
using System;
using System.Collections.Generic;

namespace CalnoRix.General
{
    public abstract class sxLDAPQueryStringBase<T>
    {
        protected Dictionary<String, sxLDAPQueryNode<T>> _oAtomicNodes;
        protected sxLDAPQueryNode<T> _root;
        public Dictionary<String, sxLDAPQueryNode<T>> oAtomicNodes { get { return _oAtomicNodes; } }
        public sxLDAPQueryNode<T> root { get { return _root; } }

        protected sxLDAPQueryStringBase() 
        { 
            _oAtomicNodes = new Dictionary<string, sxLDAPQueryNode<T>>();
        }
    }
}
