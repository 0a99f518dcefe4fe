/*
 * Wraps a directory entry as a base object of type Other.
 */
using System.DirectoryServices;

namespace CalnoRix.DS
{
    public class dsOtherObject : dsBaseObject
    {
        public dsOtherObject(DirectoryEntry oDE) : base(e_ADType.Other, oDE) { }
    }
}
