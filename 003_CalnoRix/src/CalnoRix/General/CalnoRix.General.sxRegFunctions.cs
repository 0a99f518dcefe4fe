/*
 * Reads, defaults, copies and probes registry data on keys the caller has already opened. Name
 * matching lowercases both sides. CopyRegisryKey can empty the target first, then
 * recCopyRegisryKey walks the source depth first. No state is kept between calls.
 */
using System;
using Microsoft.Win32;
using System.Runtime.CompilerServices;

namespace CalnoRix.General
{
    public class sxRegFunctions
    {


        /// <summary>
        /// An unreadable key returns false, the same as an absent value. sValueName must be
        /// non-null, because ToLower runs on it outside the try.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ValueExists(RegistryKey oKey, string sValueName)
        {

            string[] ValueNames = null;
            
            try
            {
                ValueNames = oKey.GetValueNames();
                

            }
            
            catch
            {
                
                return false;
            }

            foreach (string sName in ValueNames)
            {
                if (sName.ToLower() == sValueName.ToLower())
                {

                
                    return true;
                }

            }

            return false;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetRegValueWithDefault(RegistryKey oRegKey, string ValueName, object Default, Microsoft.Win32.RegistryValueKind ValKind)
        {
            // returns Default value if not found.
            try
            {
                object MyReg = null;

                MyReg = oRegKey.GetValue(ValueName, null);

                // A null result means the value is missing, so Default is stored under ValKind and
                // later reads find it. Any failure, such as writing to a key opened without write
                // access, still yields Default.
                if (MyReg == null)
                {

                    oRegKey.SetValue(ValueName, Default, ValKind);
                    return Default;

                }

                return MyReg;

            }
            catch (Exception)
            {

                return Default;

            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopyRegisryKey(RegistryKey oSource, RegistryKey oTarget, bool OverrideTarget)
        {
            try
            {
                // Emptying the target first makes it mirror the source; otherwise target entries
                // absent from the source survive. Errors are swallowed, so a failure part way can
                // leave a partial copy.
                if (OverrideTarget == true)
                {
                    foreach (string sValueName in oTarget.GetValueNames())
                    {
                        oTarget.DeleteValue(sValueName);
                    }

                    foreach (string sSubKey in oTarget.GetSubKeyNames())
                    {
                        oTarget.DeleteSubKeyTree(sSubKey);
                    }
                }

                recCopyRegisryKey(oSource, oTarget);

            }
            catch (Exception) { }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void recCopyRegisryKey(RegistryKey oSource, RegistryKey oTarget)
        {
            try
            {
                foreach (string sValueName in oSource.GetValueNames())
                {
                    // DoNotExpandEnvironmentNames keeps expandable strings in their stored form,
                    // and the kind read next keeps the type, so the copy is literal.
                    object oValue = oSource.GetValue(sValueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    RegistryValueKind ValKind = oSource.GetValueKind(sValueName);
                    oTarget.SetValue(sValueName, oValue, ValKind);
                }

                foreach (string sSubKey in oSource.GetSubKeyNames())
                {
                    // Source subkeys are opened read-only and target subkeys are created or opened
                    // for writing, then copied recursively.
                    RegistryKey oSource1 = oSource.OpenSubKey(sSubKey);
                    RegistryKey oTarget1 = oTarget.CreateSubKey(sSubKey);
                    recCopyRegisryKey(oSource1, oTarget1);
                }
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetNonExistingKey(RegistryKey oKey, string sPrefix, int iStartFrom, int iMax)
        {
            bool flgFound = false;


            // Tries sPrefix plus each number from iStartFrom to iMax, rereading the subkey names
            // each round. Example: prefix Item with subkeys item1 and ITEM2 and range 1 to 5 gives
            // Item3, which keeps sPrefix's casing. Null means every candidate is taken or the
            // range is empty.
            while (iStartFrom <= iMax)
            {
                flgFound = false;

                foreach (string sName in oKey.GetSubKeyNames())
                {
                    if (sName.ToLower() == sPrefix.ToLower() + iStartFrom.ToString())
                    {
                        flgFound = true;
                        break;
                    }


                }

                if (flgFound)
                {
                    iStartFrom = iStartFrom + 1;
                }
                else
                {
                    return sPrefix + iStartFrom.ToString();
                }
            }

            return null;

        }

        


    }
}
