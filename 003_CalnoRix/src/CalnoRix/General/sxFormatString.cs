/*
 * Provides two string helpers used when building messages. FormatWith fills string.Format
 * placeholders and treats null arguments as empty text. AddSpaceBeforeCapital breaks a
 * run-together capitalised name into words, as is done for ping status names.
 */
using System;
using System.Linq;
using System.Text;

namespace CalnoRix.General
{
    public static class sxFormatString
    {
        public static string FormatWith(string message, params object[] args)
        {
            string msg;
            try
            {
                // With no argument array at all, empty {} placeholders are removed instead of
                // formatting.
                if (args == null)
                {
                    msg = message.Replace("{}", string.Empty);
                }
                else
                {
                    string[] arr = new string[args.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        // Null entries are replaced in the caller's own array, so string.Format
                        // prints them as empty text.
                        if (args[i] == null)
                        {
                            args[i] = string.Empty;
                        }
                        arr[i] = args[i].ToString();
                    }

                    msg = string.Format(message, args);
                }
            }
            catch (FormatException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return msg;
        }

        /// <summary>
        /// Splits a cap-style string up to words by putting a space before all Caps
        /// </summary>
        public static string AddSpaceBeforeCapital(string str)
        {
            StringBuilder oOuput = new StringBuilder();
            Boolean bFirst = false;
            int cap = 0;

            if (string.IsNullOrEmpty(str)) { return oOuput.ToString(); }

            foreach (char c in str)
            {
                if (Char.IsUpper(c))
                {
                    if (bFirst && cap == 0)
                    {
                        oOuput.Append(" ");
                    }
                    cap++;
                }
                else
                {
                    cap = 0;
                    bFirst = true;
                }
                oOuput.Append(c);
            }

            return oOuput.ToString();
        }
    }
}
