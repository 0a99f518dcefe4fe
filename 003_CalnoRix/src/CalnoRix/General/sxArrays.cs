using System;
using System.Collections.Generic;
using System.Text;

namespace CalnoRix.General
{
    /// <summary>
    /// Array helpers for string lists and 2D string grids.
    /// </summary>
    public static class sxArrays
    {
        /// <summary>
        /// True when the array holds the value; strings compare case-insensitively.
        /// </summary>
        public static bool ExistInArray<T>(T oValue, T[] arr)
        {
            if (arr == null)
                return false;
            foreach (T o in arr)
            {
                if (o is string && oValue is string)
                {
                    if (string.Compare(o as string, oValue as string, StringComparison.OrdinalIgnoreCase) == 0)
                        return true;
                }
                else if (Equals(o, oValue))
                    return true;
            }
            return false;
        }

        public static void AddValueToStringArray(ref string[] arr, string sValue)
        {
            if (arr == null)
                arr = new string[0];
            Array.Resize(ref arr, arr.Length + 1);
            arr[arr.Length - 1] = sValue;
        }

        /// <summary>
        /// A copy of the array without every entry equal (case-insensitively) to the value.
        /// </summary>
        public static string[] RemoveValueFromStringArray(string[] arr, string sValue)
        {
            if (arr == null)
                return null;
            List<string> lst = new List<string>();
            foreach (string s in arr)
            {
                if (string.Compare(s, sValue, StringComparison.OrdinalIgnoreCase) != 0)
                    lst.Add(s);
            }
            return lst.ToArray();
        }

        /// <summary>
        /// The items joined by the separator ("a;b;c"); null gives an empty string.
        /// </summary>
        public static string ConvertArrayToString(object[] arr, char cSeperator)
        {
            if (arr == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                if (i > 0)
                    sb.Append(cSeperator);
                sb.Append(Convert.ToString(arr[i]));
            }
            return sb.ToString();
        }

        public static string GetStringFromArray(object[] arr)
        {
            return ConvertArrayToString(arr, ',');
        }

        /// <summary>
        /// Column iCol of a [row, column] grid, all rows included.
        /// </summary>
        public static string[] GetSingleColumn(string[,] arr, int iCol)
        {
            string[] arrCol = new string[arr.GetLength(0)];
            for (int i = 0; i < arrCol.Length; i++)
                arrCol[i] = arr[i, iCol];
            return arrCol;
        }
    }
}
