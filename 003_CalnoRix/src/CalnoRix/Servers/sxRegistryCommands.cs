/*
 * Performs registry operations (open, rename, move, copy and write) on the LOCAL_MACHINE or USERS
 * hive of the server named by the RPC protocol, opening the hive remotely each time through
 * getKey. Each public method first calls bIsRegistryAvailable, which resets _sLastError and
 * refreshes the protocol's availability status synchronously. The method then splits its path at
 * the last backslash into a parent path and a final name. That name is treated as a value if the
 * parent has a value of that name, and as a subkey otherwise. Subkey trees are copied by the
 * recursive RegistryKeyCopy, followed by DeleteSubKeyTree when renaming or moving. Failures are
 * recorded in _sLastError, except in the four-argument RenameSubKey, which throws.
 */
using System;
using Microsoft.Win32;
using CalnoRix.General;
using libCalnoRixCommon.Properties; 

namespace CalnoRix.Servers
{
    /// <summary>
    /// Thrown by the four-argument RegistryKeyCopy when the source subkey is absent; the overriding
    /// RenameSubKey turns it into RenameRegistryKeyException.
    /// </summary>
    public class MissingRegistryKeyException : Exception
    {
        public MissingRegistryKeyException(string Message) : base(Message) { }
    }
    /// <summary>
    /// Carries only the message of the MissingRegistryKeyException it replaces.
    /// </summary>
    public class RenameRegistryKeyException : Exception
    {
        public RenameRegistryKeyException(string Message) : base(Message) { }
    }
    //---------------------------------------------------------------
    //
    // class: sxRegistryCommands
    //
    public class sxRegistryCommands : sxCommandsBase
    {
        /// <summary>
        /// Chooses the remote hive that getKey opens: LOCAL_MACHINE gives HKEY_LOCAL_MACHINE and
        /// USERS gives HKEY_USERS.
        /// </summary>
        public enum e_RegistryPath
        {
            LOCAL_MACHINE,
            USERS
        }

        public sxRegistryCommands(CalnoRix.sxRPCProtocol oRPCProtocol) : base(oRPCProtocol) { }
        /// <summary>
        /// Reads the protocol back by casting _oProtocolBase to sxRPCProtocol.
        /// </summary>
        private sxRPCProtocol rpc { get { return (sxRPCProtocol) _oProtocolBase; } }
        /// <summary>
        /// The machine whose registry OpenRemoteBaseKey connects to.
        /// </summary>
        private string sServerName { get { return rpc.sServerName; } }
        //---------------------------------------------------------------
        //
        // method: GetSubKey
        //
        public Microsoft.Win32.RegistryKey GetSubKey(e_RegistryPath eRoot, string sPath, bool bWritable)
        {
            try
            {
                // Returns null when the server is not ONLINE, when the root is not a known enum
                // value, or on an exception; only the last case and unavailability leave text in
                // _sLastError.
                if (!bIsRegistryAvailable()) return null;

                Microsoft.Win32.RegistryKey oKey = null;
				switch(eRoot)
				{
					case e_RegistryPath.LOCAL_MACHINE:
						oKey = getLocalMachineKey();
						break;
					case e_RegistryPath.USERS:
						oKey = getUsersKey();
						break;
				}

                if (oKey == null) return null;

                // OpenSubKey returns null for a path that does not exist, without any error text.
                // With bWritable false the key is read-only, and writes through it throw.
                oKey = oKey.OpenSubKey(sPath, bWritable);
                return oKey;
            }
            catch (Exception ex)
            {
                // The message names the full location, for example "LOCAL_MACHINE\Software\App".
                _sLastError = string.Format(Resources.ErrorGettingSubKey, new object[] { eRoot.ToString() + @"\" + sPath, ex.Message });
                return null;
            }
        }
        //---------------------------------------------------------------
        //
        // method: RenameSubKey
        //
        public void RenameSubKey(e_RegistryPath root, string sPath, string sNewName)
        {
            if (!bIsRegistryAvailable()) return;
            try
            {           
                Microsoft.Win32.RegistryKey oKey = getKey(root);

                if (oKey == null) return ;

                // Example: "Software\App\Old" gives iIndex 12, so parent "Software\App" is opened
                // writable and the name is "Old". For "Old", iIndex is -1, so Substring(0) gives
                // "Old" and the hive root acts as parent.
                int iIndex = sPath.LastIndexOf(@"\");
                if (iIndex > 0)
                {
                    string s = sPath.Substring(0, iIndex);
                    // Opened writable because SetValue, DeleteValue and DeleteSubKeyTree need
                    // write access. A missing parent makes oKey null, so the next call throws and
                    // the catch records the error.
                    oKey = oKey.OpenSubKey(s, true);
                }
                string sKeyName = sPath.Substring(iIndex + 1);
                
                //a value with this name is renamed, otherwise the key tree is copied and the old key deleted
                if (bValueExists(oKey, sKeyName))
                {
                    // A value of that name wins over a subkey of the same name; its data and kind
                    // move to the new name under the same parent.
                    RenameValue(oKey, sKeyName, sNewName);
                    return;
                }
                // The tree is copied to a sibling named sNewName and the old key is deleted
                // afterwards. If sNewName already exists, the source is merged into it.
                this.RegistryKeyCopy(oKey, sKeyName, sNewName);
                oKey.DeleteSubKeyTree(sKeyName);      
                return;
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorRenamigRegKey, ex.Message);
            }
        }
        //---------------------------------------------------------------
        //
        // method: MoveSubKey
        //
        public void MoveSubKey(e_RegistryPath source, string sSourcePath, e_RegistryPath target, string sTargetParentPath)
        {
            // The item keeps its name but ends up under sTargetParentPath in the target hive, or
            // directly under the target hive root when that path is null. The source and target
            // hives may differ.
            if (!bIsRegistryAvailable()) return;
            try
            {
                Microsoft.Win32.RegistryKey oSourceKey = getKey(source);
                Microsoft.Win32.RegistryKey oTargetKey = getKey(target);

                if ((oSourceKey == null)||(oTargetKey == null)) return;

                int index = sSourcePath.LastIndexOf(@"\");
                if (index > 0)
                {
                    string sParent = sSourcePath.Substring(0, index);
                    oSourceKey = oSourceKey.OpenSubKey(sParent, true);
                }
                string sKeyName = sSourcePath.Substring(index + 1);
                if(sTargetParentPath != null)
                {
                    // Opened writable so the value or subkey can be created there. A missing
                    // parent leaves null, and the resulting exception is recorded below.
                    oTargetKey = oTargetKey.OpenSubKey(sTargetParentPath, true);
                }
                
                //a value with this name is moved, otherwise the key tree is copied and the old key deleted
                if (bValueExists(oSourceKey, sKeyName))
                {
                    // del true makes CopyValue delete the source value after writing the copy.
                    CopyValue(oSourceKey, sKeyName, oTargetKey, true);
                    return;
                }

                Microsoft.Win32.RegistryKey t1 = oSourceKey.OpenSubKey(sKeyName);
                // CreateSubKey reuses an existing key of the same name, so the moved tree merges
                // into it.
                Microsoft.Win32.RegistryKey t2 = oTargetKey.CreateSubKey(sKeyName);

                RegistryKeyCopy(t1, t2);
                // The source is deleted only after the copy finishes, so a failure part way leaves
                // the source intact and the target partly filled.
                oSourceKey.DeleteSubKeyTree(sKeyName);      
                
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorMovingRegKey, ex.Message);
            }
        }
        
        //-------------------------------------------------------------------------
        //
        // method: CopySubKey
        //
        public void CopySubKey(e_RegistryPath source, string sSourcePath, e_RegistryPath target, string sTargetParentPath)
        {
            // Same resolution as MoveSubKey, but the source is never deleted.
            if (!bIsRegistryAvailable()) return;
            try
            {
                Microsoft.Win32.RegistryKey oSourceKey = getKey(source);
                Microsoft.Win32.RegistryKey oTargetKey = getKey(target);

                if ((oSourceKey == null) || (oTargetKey == null)) return;

                int index = sSourcePath.LastIndexOf(@"\");
                string sKeyName = sSourcePath.Substring(index + 1);
                if (sTargetParentPath != null)
                {
                    oTargetKey = oTargetKey.OpenSubKey(sTargetParentPath, true);
                }

                if (index > 0)
                {
                    string sParent = sSourcePath.Substring(0, index);
                    // The value test has to use the parent key, because the value lives there and
                    // not under the full path.
                    Microsoft.Win32.RegistryKey oParentKey = oSourceKey.OpenSubKey(sParent, true);
                    if (bValueExists(oParentKey, sKeyName))
                    {
                        CopyValue(oParentKey, sKeyName, oTargetKey, false);
                        return;
                    }
                }
                else
                {
                    if (bValueExists(oSourceKey, sKeyName))
                    {
                        CopyValue(oSourceKey, sKeyName, oTargetKey, false);
                        return;
                    }
                }

                // The source subkey is opened read-only by its full path from the hive root.
                oSourceKey = oSourceKey.OpenSubKey(sSourcePath);
                // Reuses an existing target subkey, so copied data merges into it.
                oTargetKey = oTargetKey.CreateSubKey(sKeyName);
                RegistryKeyCopy(oSourceKey, oTargetKey);
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorCopyRegKey, ex.Message);
            }
        }
        //---------------------------------------------------------------
        //
        // method: WriteToRegistry
        //
        public void WriteToRegistry(e_RegistryPath root, string sSubPath, string sKeyName, string sVal)
        {
            // sKeyName is the value name. sSubPath must already exist, because OpenSubKey does not
            // create it; a null sSubPath writes at the hive root.
            if (!bIsRegistryAvailable()) return;
            try
            {
                Microsoft.Win32.RegistryKey oKey = getKey(root);
				if(oKey == null) return;

                if (sSubPath != null)
                {
                    oKey = oKey.OpenSubKey(sSubPath, true);
                }
                oKey.SetValue(sKeyName, sVal, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorWritingRegVal, ex.Message);
            }
        }
        //---------------------------------------------------------------
        //
        // method: WriteToRegistry
        //
        public void WriteToRegistry(e_RegistryPath root, string sSubPath, string sKeyName, string sVal, bool bCreateSub)
        {
            // Same as the four-argument overload, except that CreateSubKey here builds any missing
            // levels of sSubPath.
            if (!bIsRegistryAvailable()) return;
            try
            {
                Microsoft.Win32.RegistryKey oKey = getKey(root);
                if (oKey == null) return;

                if (sSubPath != null)
                {
                    oKey = oKey.CreateSubKey(sSubPath);
                }
                oKey.SetValue(sKeyName, sVal, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorWritingRegVal, ex.Message);
            }
        }
        //---------------------------------------------------------------
        //
        // method: WriteToRegistry
        //
        public void WriteToRegistry(e_RegistryPath root, string sSubPath, string sKeyName, object sVal, bool bCreateSub, Microsoft.Win32.RegistryValueKind eValKind )
        {
            // Writes any object with the given kind. Data that SetValue cannot store as eValKind
            // throws, and the error is recorded below.
            if (!bIsRegistryAvailable()) return;
            try
            {
                Microsoft.Win32.RegistryKey oKey = getKey(root);
                if (oKey == null) return;

                if (sSubPath != null)
                {
                    oKey = oKey.CreateSubKey(sSubPath);
                }
                oKey.SetValue(sKeyName, sVal, eValKind);
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorWritingRegVal, ex.Message);
            }
        }
        //---------------------------------------------------------------
        //
        // method: RenameSubKey
        //
        public void RenameSubKey(e_RegistryPath root, string sPath, string sNewName, bool bOverride)
        {
            // Unlike the other public methods, unavailability is thrown as a plain Exception
            // instead of being recorded.
            if (!bIsRegistryAvailable()) throw (new Exception(Resources.ErrorAvailability));
            try
            {
                Microsoft.Win32.RegistryKey oKey = getKey(root);

                if (oKey == null) return;

                int iIndex = sPath.LastIndexOf(@"\");
                if (iIndex > 0)
                {
                    string s = sPath.Substring(0, iIndex);
                    oKey = oKey.OpenSubKey(s, true);
                }
                string sKeyName = sPath.Substring(iIndex + 1);

                //a value with this name is renamed, otherwise the key tree is copied and the old key deleted
                if (bValueExists(oKey, sKeyName))
                {
                    RenameValue(oKey, sKeyName, sNewName);
                    return;
                }
                // With bOverride, an existing target tree is replaced; without it, the source is
                // merged into the target. A missing source throws before the delete below, so
                // nothing is removed.
                this.RegistryKeyCopy(oKey, sKeyName, sNewName, bOverride);
                oKey.DeleteSubKeyTree(sKeyName);
                
            }
            catch (MissingRegistryKeyException mex)
            {
                // The only failure that reaches the caller as an exception; all others are
                // recorded in _sLastError.
                throw new RenameRegistryKeyException(mex.Message);
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorRenamigRegKey, ex.Message);
            }
        }
        //-------------------------------------------------------------------
        //
        // method: RenameValue
        //
        private void RenameValue(Microsoft.Win32.RegistryKey baseKey, String sValueName, String sNewName)
        {
            try
            {
                // The new value is written before the old one is deleted, so a failure while
                // writing leaves the original value in place.
                object oRegVal = baseKey.GetValue(sValueName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                Microsoft.Win32.RegistryValueKind regValKind = baseKey.GetValueKind(sValueName);
                baseKey.SetValue(sNewName, oRegVal, regValKind);
                baseKey.DeleteValue(sValueName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //-------------------------------------------------------------------------------------
        //
        // method: RegistryKeyCopy: copies the sub key keyToCopyName of baseKey 
        // to the sub key newKeyName of baseKey
        //
        private void RegistryKeyCopy(Microsoft.Win32.RegistryKey baseKey, String keyToCopyName, String newKeyName)
        {
            try
            {
                // CreateSubKey opens newKeyName if it already exists, so the copy merges into it.
                RegistryKey newKey = baseKey.CreateSubKey(newKeyName);
                RegistryKey subKey = baseKey.OpenSubKey(keyToCopyName);

                if ((newKey == null) || (subKey == null))
                {
                    // Records the error without throwing, so callers such as RenameSubKey continue
                    // with their next step.
                    _sLastError = Resources.ErrorCopyRegKey;
                    return;
                }

                RegistryKeyCopy(subKey, newKey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //-------------------------------------------------------------------------------------
        //
        // method: RegistryKeyCopy: copies the sub key keyToCopyName of baseKey 
        // to the sub key newKeyName of baseKey
        // - the source key must exist
        // - an existing target key is replaced only if bOverride is set
        //
        private void RegistryKeyCopy(Microsoft.Win32.RegistryKey baseKey, String keyToCopyName, String newKeyName, bool bOverride)
        {
            try
            {
                // The source is checked before the target is touched, so a missing source leaves
                // the target unchanged.
                RegistryKey subKey = baseKey.OpenSubKey(keyToCopyName);
                if(subKey == null)
                {
                     throw new MissingRegistryKeyException(Resources.ErrorCopyRegKeyMissing);
                }
                // Opening the target writable doubles as the test for whether it already exists.
                RegistryKey newKey = baseKey.OpenSubKey(newKeyName, true);

                //key exist
                if (newKey != null)
                {
                    //delete key
                    if (bOverride == true)
                    {                    
                        // Deleting and recreating gives an empty key, so the copy replaces the old
                        // tree instead of merging into it.
                        baseKey.DeleteSubKeyTree(newKeyName);
                        newKey = baseKey.CreateSubKey(newKeyName);
                    }
                }
                //create new key
                else
                {
                    newKey = baseKey.CreateSubKey(newKeyName);
                }

                if ((newKey == null)||(subKey == null))
                {
                    _sLastError = Resources.ErrorCopyRegKey;
                    return;
                }

                RegistryKeyCopy(subKey, newKey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //---------------------------------------------------------------
        //
        // method: RegistryKeyCopy RECURSIV subfunction
        //
        // base function for: copy reg keys , move, rename,  etc.
        //
        // --------------------------------------------------------------
        private void RegistryKeyCopy(Microsoft.Win32.RegistryKey oSourceKey, Microsoft.Win32.RegistryKey oTargetKey)
        {       
            try
            {
                 // Copies every value with its kind and then recreates each subkey under the
                 // target, recursing depth first. Target data that is not in the source is left in
                 // place.
                 String[] valueNames = oSourceKey.GetValueNames();
                 foreach (string sValueName in valueNames)
                 {
                    // DoNotExpandEnvironmentNames keeps "%VAR%" text in ExpandString values rather
                    // than copying the expanded path.
                    object oRegVal = oSourceKey.GetValue(sValueName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                    Microsoft.Win32.RegistryValueKind regValKind = oSourceKey.GetValueKind(sValueName);
                    oTargetKey.SetValue(sValueName, oRegVal, regValKind);
                 }
                

                //get all subkeys of this key and write them to target 
                String[] keyNames = oSourceKey.GetSubKeyNames();
                foreach (string keyName in keyNames)
                {
                     RegistryKey t1 = oSourceKey.OpenSubKey(keyName);
                     // CreateSubKey returns an existing key as well, so existing subtrees are
                     // merged into rather than replaced.
                     RegistryKey t2 = oTargetKey.CreateSubKey(keyName);
                     RegistryKeyCopy(t1, t2);
	            }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            
        }


        //---------------------------------------------------------------
        //
        // method: getLocalMachineKey
        //
        private Microsoft.Win32.RegistryKey getLocalMachineKey()
        {
			try
			{
				// Opens a new remote handle to the server's hive on every call. Connection or
				// access failures are recorded with the hive name, and null is returned for
				// callers to check.
				return Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, sServerName);
			}
			catch (Exception ex)
			{
                _sLastError = string.Format(Resources.ErrorGetRegistryHive, Microsoft.Win32.RegistryHive.LocalMachine, ex.Message);
				return null;
			}
        }
        //---------------------------------------------------------------
        //
        // method: getUsersKey
        //
        private Microsoft.Win32.RegistryKey getUsersKey()
        {
			try
			{
				return Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.Users, sServerName);
			}
			catch (Exception ex)
			{
				_sLastError = string.Format(Resources.ErrorGetRegistryHive,Microsoft.Win32.RegistryHive.Users, ex.Message);
				return null;
			}
        }
        //---------------------------------------------------------------
        //
        // method: getKey
        //
        private Microsoft.Win32.RegistryKey getKey(e_RegistryPath ePath)
        {
            // An enum value other than the two listed leaves oKey null, which callers treat as
            // "nothing to do".
            Microsoft.Win32.RegistryKey oKey;

            switch (ePath)
            {
                case e_RegistryPath.LOCAL_MACHINE:
                    oKey = getLocalMachineKey();
                    break;
                case e_RegistryPath.USERS:
                    oKey = getUsersKey();
                    break;
                default:
                    oKey = null;
                    break;

            }
            return oKey;
        }

        //----------------------------------------------------------------------
        //
        // method: bIsRegistryAvailable()
        //
        // Check if regitry is reachable, used for network
        // 
        bool bIsRegistryAvailable()
		{
            // Resets the error to an empty string, so after a successful operation _sLastError is
            // "" rather than null.
            _sLastError = "";

			if (rpc == null)
			{
				_sLastError = Resources.ErrorAvailability;
				return false;
			}
            // The status is refreshed synchronously before every operation instead of using a
            // cached value.
            rpc.UpdateAvailabilityStatusNow_NotAsync();
            // Only ONLINE counts as available; any other status rejects the operation.
            if(rpc.eAvailabilityStatus ==  sxProtocolBase.e_Availability_Status.ONLINE)
            {
                return true;
            }
            else
            {
                _sLastError = Resources.ErrorAvailability;
                return false;
            }
        }

        //----------------------------------------------------
        //
        // method: bValueExists
        //
        private bool bValueExists(Microsoft.Win32.RegistryKey oKey, string sValueName)
        {
            // Case-insensitive through ToLower. Exceptions from a null or closed key are not
            // caught here and reach the caller's catch.
            string[] valueNames = oKey.GetValueNames();
            foreach (string s in valueNames)
            {
                if (s.ToLower() == sValueName.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        //----------------------------------------------------
        //
        // method: CopyValue
        //
        // used for copy and move only
        //
        private void CopyValue(Microsoft.Win32.RegistryKey baseKey, String sValueName, Microsoft.Win32.RegistryKey newKey, bool del)
        { 
            try
            {
                // Keeps the value name and kind; ExpandString data is copied unexpanded.
                object oRegVal = baseKey.GetValue(sValueName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
                Microsoft.Win32.RegistryValueKind regValKind = baseKey.GetValueKind(sValueName);
                newKey.SetValue(sValueName, oRegVal, regValKind);
                // del true turns the copy into a move. The delete happens only after the write
                // succeeds, so a failed write keeps the source value.
                if (del == true)
                {
                    baseKey.DeleteValue(sValueName);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
