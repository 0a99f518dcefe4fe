/*
 * Wraps a Microsoft.Win32.RegistryKey so callers can test for values case-insensitively, read a
 * value while writing back a default when it is missing, and copy a key's values and whole subkey
 * tree to another key. The static methods take the key as a parameter and either return a fallback
 * or rethrow. The instance methods work on the wrapped key and record failures as text instead of
 * throwing. Each instance method starts with sCheckParamOnNull, which moves the previous error
 * into the history list and clears it. As a result, sLastError describes only the latest call, and
 * sErrorHistory lists every earlier error followed by that one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace CalnoRix.General
{
    //---------------------------------------------------------------
    //
    // class: sxRegistryKey
    //
    public class sxRegistryKey
    {
        /// <summary>
        /// The wrapped key, which may be null; in that case every instance method stops at
        /// sCheckParamOnNull and records an error.
        /// </summary>
        private Microsoft.Win32.RegistryKey m_oRegKey;
        /// <summary>
        /// Error text from the latest instance call, or null if that call succeeded; the next
        /// instance call moves it into m_oErrorHistory.
        /// </summary>
        private string m_sLastError;
        /// <summary>
        /// Earlier error messages, oldest first; only ClearErrorHistory empties it.
        /// </summary>
        private List<string> m_oErrorHistory;

        public string sErrorHistory 
        {
            get
            {
                // Joins the history with CRLF and then appends the current error. Example: history
                // ["A"] and last error "B" give "A\r\nB". With both empty the result is null. With
                // an empty history and last error "B", null concatenates as an empty string,
                // giving "\r\nB".
                string s = null;
                foreach (string sMessage in m_oErrorHistory)
                {
                    if (s == null)
                    {
                        s = sMessage;
                    }
                    else
                    {
                        s = s + "\r\n" + sMessage;
                    }
                }
                if (m_sLastError != null)
                {
                    s = s + "\r\n" + m_sLastError;
                }
                return s;
            } 
        }
        public string sLastError 
        {
            get
            {
                string s = m_sLastError;
                return s;
            } 
        }
        public Microsoft.Win32.RegistryKey oRegKey
        {
            get
            {
                // Returns the same RegistryKey object the wrapper uses, not a new handle.
                Microsoft.Win32.RegistryKey oKey = m_oRegKey;
                return oKey;
            }
        }
        //--------------------------------------------------------------------------
        //
        // method: ValueExists
        //
        public static bool ValueExists(Microsoft.Win32.RegistryKey oKey, string sValueName)
        {
            // Any exception from GetValueNames is reported as false, so a missing value and an
            // unreadable key look the same to the caller.
            string[] ValueNames = null;
            try
            {
                ValueNames = oKey.GetValueNames();
            }
            catch
            {
                return false;
            }

            foreach (string s in ValueNames)
            {
                // ToLower on both sides makes the match case-insensitive, so "Path" matches
                // "PATH".
                if (s.ToLower() == sValueName.ToLower())
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        //
        // method: GetRegValueWithDefault
        //
        // parameter: RegValKind:  Microsoft.Win32.RegistryValueKind.String 
        //                 
        //
        public static object GetRegValueWithDefault(Microsoft.Win32.RegistryKey oRegKey, 
                                                    string sValueName, 
                                                    object oDefault, 
                                                    Microsoft.Win32.RegistryValueKind RegValKind)
        {
            try
            {
                object oRet = null;
                // Passing null as the fallback makes a missing value come back as null, which is
                // the only signal used to trigger the write-back below.
                oRet = oRegKey.GetValue(sValueName, null );
                if (oRet == null)
                {
                    // Stores the default with the requested kind so that later reads find it. A
                    // null oDefault, or a key not opened writable, makes SetValue throw; the catch
                    // then returns oDefault without writing anything.
                    oRegKey.SetValue(sValueName, oDefault, RegValKind);
                    return oDefault;
                }
                return oRet;
            }
            catch (Exception)
            {
                return oDefault;
            }
        }
        //--------------------------------------------------------------------------
        //
        // method: CopyRegisryKey 
        //  Copy from Reg to Reg
        //
        public static void CopyRegisryKey(Microsoft.Win32.RegistryKey oSource, Microsoft.Win32.RegistryKey oTarget, bool bOverrideTarget)
        {
            try
            {
                // When overriding, the target is emptied first (its values, then its whole subkey
                // trees), so afterwards it mirrors the source. Otherwise the source is merged on
                // top: same-named values are overwritten and the target's other data is kept.
                if (bOverrideTarget ==  true)
                {
                    //delete all values
                    String[] valueNames = oTarget.GetValueNames();
                    foreach (string sValueName in valueNames)
                    {
                        // Deleting values and subkey trees requires oTarget to have been opened
                        // writable.
                        oTarget.DeleteValue(sValueName);
                    }
                    //get all subkeys of this key and write them to target 
                    String[] keyNames = oTarget.GetSubKeyNames();
                    foreach (string keyName in keyNames)
                    {
                       oTarget.DeleteSubKeyTree(keyName); 
                    }
                }

                // An exception raised part way through leaves the target partly cleared or partly
                // copied before it reaches the caller.
                RegistryKeyCopy(oSource, oTarget);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
        //---------------------------------------------------------------
        //
        // method: RegistryKeyCopy recursiv trampline function
        //
        private static void RegistryKeyCopy(Microsoft.Win32.RegistryKey oSourceKey, Microsoft.Win32.RegistryKey oTargetKey)
        {
            try
            {
                 // Copies every value of this key and then recurses into each subkey, depth first,
                 // so the whole tree below oSourceKey is reproduced under oTargetKey.
                 String[] valueNames = oSourceKey.GetValueNames();
                 foreach (string sValueName in valueNames)
                 {
                    // DoNotExpandEnvironmentNames keeps ExpandString data such as "%SystemRoot%\x"
                    // unexpanded, so writing it back with the same kind stores the original text
                    // rather than an expanded path.
                    object oRegVal = oSourceKey.GetValue(sValueName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                    Microsoft.Win32.RegistryValueKind regValKind = oSourceKey.GetValueKind(sValueName);
                    oTargetKey.SetValue(sValueName, oRegVal, regValKind);
                 }
                //get all subkeys of this key and write them to target 
                String[] keyNames = oSourceKey.GetSubKeyNames();
                foreach (string keyName in keyNames)
                {
                     // The source subkey is opened read-only because it is only read.
                     RegistryKey t1 = oSourceKey.OpenSubKey(keyName);
                     // CreateSubKey opens an existing subkey if there is one, so copied data
                     // merges into it.
                     RegistryKey t2 = oTargetKey.CreateSubKey(keyName);
                     RegistryKeyCopy(t1, t2);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //----------------------------------------------------------------------
        //
        // constructor: sxRegistryKey
        //
        public sxRegistryKey(Microsoft.Win32.RegistryKey oRegistryKey)
        {
           // A null key is accepted here; the failure only appears when an instance method is
           // called.
           m_sLastError = null;
           m_oRegKey = oRegistryKey;
           m_oErrorHistory = new List<string>();
        }
        //---------------------------------------------------------
        //
        // method:  ValueExists
        //
        public bool ValueExists(string sValueName)
        {
            // A null wrapped key yields false, with "No Registry Key selected" left in sLastError.
            if ( sCheckParamOnNull() == false )
            {
                return false;
            }

            string[] ValueNames = null;
            try
            {
                ValueNames = m_oRegKey.GetValueNames();
            }
            catch (Exception ex)
            {
                // The failure is recorded rather than thrown, so a caller can tell "not present"
                // from "could not read" only by checking sLastError.
                m_sLastError = "Error in ValueExists(): " + ex.Message;
                return false;
            }

            foreach (string s in ValueNames)
            {
                if (s.ToLower() == sValueName.ToLower())
                {
                    return true;
                }
            }
            
            return false;
        }
        //--------------------------------------------------------------------------
        //
        // method: GetRegValueWithDefault
        //
        public object GetRegValueWithDefault(string sValueName, 
                                                    object oDefault, 
                                                    Microsoft.Win32.RegistryValueKind RegValKind)
        {
            if (sCheckParamOnNull() == false)
            {
                return oDefault;
            }

            try
            {
                object oRet = null;
                oRet = m_oRegKey.GetValue(sValueName, null);
                
                // Unlike the static version, a null default is never written: a missing value with
                // a null default returns null and leaves the registry unchanged.
                if ((oRet == null) && (oDefault != null))
                {
                    m_oRegKey.SetValue(sValueName, oDefault, RegValKind);
                    return oDefault;
                }
                return oRet;
            }
            catch (Exception ex )
            {
                // A failure, for example writing to a key that is not writable, still returns
                // oDefault, and the reason is kept in sLastError.
                m_sLastError = "Error in GetRegValueWithDefault(): " + ex.Message; 
                return oDefault;
            }
        }
        //--------------------------------------------------------------------------
        //
        // method: CopyTo 
        //  Copy from Reg to Reg
        //
        public void CopyTo(Microsoft.Win32.RegistryKey oTarget, bool bOverrideTarget)
        {
            if (sCheckParamOnNull() == false)
            {
                return;
            }        

            try
            {
                // Same clearing and merging rules as CopyRegisryKey, but with the wrapped key as
                // the source.
                if (bOverrideTarget == true)
                {
                    //delete all values
                    String[] valueNames = oTarget.GetValueNames();
                    foreach (string sValueName in valueNames)
                    {
                        oTarget.DeleteValue(sValueName);
                    }
                    //get all subkeys of this key and write them to target 
                    String[] keyNames = oTarget.GetSubKeyNames();
                    foreach (string keyName in keyNames)
                    {
                        oTarget.DeleteSubKeyTree(keyName);
                    }
                }

                RegistryKeyCopy(m_oRegKey, oTarget);
            }
            catch (Exception exp)
            {
                // The error is recorded instead of rethrown; the target may already be partly
                // cleared or partly copied.
                m_sLastError = "Error in CopyTo(): " + exp.Message;
            }
        }
        //---------------------------------------------------------
        //
        // method:  ClearErrorHistory
        //
        public void ClearErrorHistory()
        {
            // Leaves m_sLastError in place, so sErrorHistory still shows the latest error after
            // this call.
            m_oErrorHistory.Clear();
        }
        //----------------------------------------------------------
        //
        // method: sCheckParamOnNull
        //
        private bool sCheckParamOnNull()
        {
            // Example: one call fails with "X"; when the next call starts, "X" moves to the
            // history and sLastError becomes null until that call fails.
            if (m_sLastError != null)
            {
                m_oErrorHistory.Add(m_sLastError);
            }
            m_sLastError = null;

            if (m_oRegKey == null)
            {
                m_sLastError = "ERROR: No Registry Key selected!";
                return false;
            }

            return true;
        }
    }
}
