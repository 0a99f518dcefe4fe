/*
 * Sorts items of type T by one property, ascending or descending, for use wherever an IComparer<T>
 * is needed. Compare reads the property named by the descriptor from each item through reflection,
 * then orders the two values: nulls come first, IComparable values compare themselves, and
 * anything else falls back to equality or text order. Descending order is the ascending result
 * with its sign flipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CalnoRix.Collections
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private PropertyDescriptor _property;
        private ListSortDirection _direction;
        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            _property = property;
            _direction = direction;
        }

        public int Compare(T xWord, T yWord)
        {
            // The property is looked up by name on each item's runtime type, so items of a derived
            // type are read through their own property of that name.
            object xValue = GetPropertyValue(xWord, _property.Name);
            object yValue = GetPropertyValue(yWord, _property.Name);
            if (_direction == ListSortDirection.Ascending)
            {
                return CompareAscending(xValue, yValue);
            }
            else
            {
                return CompareDescending(xValue, yValue);
            }
        }

        /// <summary>
        /// Both members defer to the item's own Equals and GetHashCode; they do not look at the
        /// sorted property.
        /// </summary>
        public bool Equals(T xWord, T yWord)
        {
            return xWord.Equals(yWord);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }

        private int CompareAscending(object xValue, object yValue)
        {
            int result;
            if (xValue == null && yValue == null)
            {
                return 0;
            }
            else if (xValue == null)
            {
                // A null x sorts before any non-null y, for example (null, 5) gives -1, or 1 once
                // descending negates it.
                return -1;
            }
            else if (xValue is IComparable)
            {
                // CompareTo receives y as an object, so y's type must be one that x's comparison
                // accepts.
                result = ((IComparable)xValue).CompareTo(yValue);
            }
            else if (xValue.Equals(yValue))
            {
                result = 0;
            }
            else
            {
                // Values that are neither comparable nor equal are ordered by their ToString text,
                // with a null y sorting before x.
                result = yValue == null ? 1 : xValue.ToString().CompareTo(yValue.ToString());
            }
            return result;
        }

        private int CompareDescending(object xValue, object yValue)
        {
            return CompareAscending(xValue, yValue) * -1;
        }

        private object GetPropertyValue(T value, string property)
        {
            System.Reflection.PropertyInfo propertyInfo = value.GetType().GetProperty(property);
            object val=propertyInfo.GetValue(value, null);
            return val;
        }
    }
}
