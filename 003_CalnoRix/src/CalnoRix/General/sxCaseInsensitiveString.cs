/*
 * Wraps a string so that comparisons ignore letter case: == and != lower both sides' text before
 * comparing, Equals does the same against any object's ToString, and GetHashCode hashes the
 * lowered value. Implicit conversions from string and int let plain values stand where the wrapper
 * is expected. The instance is its own enumerator: GetEnumerator stores a character enumerator
 * over val and returns this, so Current, MoveNext and Reset need GetEnumerator to have been called
 * first, or mEnumerator is still null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalnoRix.General
{
    public class sxCaseInsensitiveString : IEnumerable, IEnumerator
    {
        // Internal value
        public string val;

        // Internal enumerator
        IEnumerator mEnumerator;

        // Constructor
        public sxCaseInsensitiveString(string Val)
        {
            val = "";
            mEnumerator = null;

            // Null and empty input both store String.Empty, so val holds a non-null string after
            // construction.
            if (!String.IsNullOrEmpty(Val))
                val = Val;
            else
                val = String.Empty;
        }

        // ==

        public static implicit operator sxCaseInsensitiveString(string str)
        {
            sxCaseInsensitiveString res = new sxCaseInsensitiveString(str);
            return res;
        }

        public static implicit operator sxCaseInsensitiveString(int str)
        {
            // The number goes through ToString, so 42 becomes "42" and then compares equal to the
            // string "42".
            sxCaseInsensitiveString res = new sxCaseInsensitiveString(str.ToString());
            return res;
        }

        public static bool operator==(sxCaseInsensitiveString source, Object other)
        {
            try
            {
                // A null other gives true only when source is also null, without calling ToString on it.
                // If source is null and other is not, the exception from source.val is caught below and gives false.
                if(other == null)
                    return (object)source == null;

                // The other side is compared through its ToString, so a wrapper holding "ABC"
                // equals the string "abc" and also another wrapper holding "aBc", since ToString
                // returns val.
                return source.val.ToLower() == other.ToString().ToLower();
            }
            catch
            {
                return false;
            }
        }

        public static bool operator !=(sxCaseInsensitiveString source, Object other)
        {
            // Nulls are handled here without a catch: two nulls give false, and a null source
            // against a non-null other gives true.
            if ((object)source == null)
                return other != null;

            if (other == null && (object)source != null)
                return true;

            return source.val.ToLower() != other.ToString().ToLower();
        }

        public override int GetHashCode()
        {
            int ret = val.ToLower().GetHashCode();
            return ret;
        }

        public override bool Equals(object obj)
        {
            // A null obj is treated as an empty string, so a wrapper holding "" equals null here.
            string otr = obj == null ? "" : obj.ToString();
            return val.ToLower() == otr.ToLower();
        }

        // String functions

        public string ToLower()
        {
            string ret = val.ToLower();
            return ret;
        }

        public string ToUpper()
        {
            string ret = val.ToUpper();
            return ret;
        }

        public string SubString(int start, int length)
        {
            string ret = val.Substring(start, length);
            return ret;
        }

        public string SubString(int startIndex)
        {
            string ret = val.Substring(startIndex);
            return ret;
        }

        public int Length
        {
            get
            {
                int ret = val.Length;
                return ret;
            }
        }

        public char this[int Index]
        {
            get
            {
                char ret = val[Index];
                return ret;
            }
        }

        public override string ToString()
        {
            string ret = val;
            return ret;
        }

        // IEnumerator, IEnumerable interface

        public object Current
        {
            get
            { 
                object ret = mEnumerator.Current;
                return ret;
            }
        }

        public bool MoveNext()
        {
            bool ret = mEnumerator.MoveNext();
            return ret;
        }

        public void Reset()
        {
            mEnumerator.Reset();
        }

        public IEnumerator GetEnumerator()
        {
            // Each call replaces the stored enumerator and restarts from the first character, and
            // every loop over the same instance shares this one enumerator.
            mEnumerator = val.GetEnumerator();
            IEnumerator ret = this;
            return ret;
        }
    }
}
