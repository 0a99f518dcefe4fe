/*
 * Turns one file-system access rule on a scanned object into report rows: one row for the account
 * named in the rule and, when group expansion is on, one row per member of that group. The public
 * constructor checks the report instance's abort flags and resolves the rule's SID to an account.
 * It applies the explicit-list filter or the general filters, adds itself through AddACEEntry, and
 * then creates member rows through the private constructor. Member rows share the rule, object and
 * instance of their source row and point back to it through oParentGUID. Static helpers turn the
 * rule's rights mask and inheritance/propagation flags into readable text for the report.
 */
#region References

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using CalnoRix.DS.Cache;
using CalnoRix.DS;
using CalnoRix.API;
using System.Security.Principal;
using CalnoRix.General;

#endregion

namespace SecReport.Core
{
    public class sxSRACE
    {
        /// <summary>
        /// The rule being reported; the rights, allow/deny type and inheritance flags all come from
        /// it, and member rows share the same instance.
        /// </summary>
        private FileSystemAccessRule _oFSA = null;
        /// <summary>
        /// Account resolved from the rule's SID, or for a member row the group member; most
        /// properties read through it, so it must be set before they are used.
        /// </summary>
        private dsUnknownAccount _oUKAccount = null;
        private e_AceType _eAceType;
        private sxSRFSObject _oFSObject = null;
        private sxSecReportInstance _oSRInstance;
        /// <summary>
        /// Fresh per row, so each row, direct or member, has its own key that member rows can refer
        /// to.
        /// </summary>
        private Guid _oGUID = Guid.NewGuid();
        /// <summary>
        /// Stays Guid.Empty for direct rows; member rows hold the source row's oGUID here.
        /// </summary>
        private Guid _oParentGuid = Guid.Empty;
        private string _sFromGroup = string.Empty;
        /// <summary>
        /// Values are distinct powers of two, so they can be combined as bit flags.
        /// </summary>
        private enum eFilterMode
        {
            DomainAccountsOnly = 0x00000001,
            UserAccountsOnly = 0x00000002,
            HideDenyAces = 0x00000004,
            BySelectedObjectsIncludeExcludeList = 0x00000008
        }
        public enum e_AccessRightType
        {
            NORMAL,
            GENERIC,
            STANDARD
        }
        public enum e_AccountType
        {
            USER,
            GROUP,
            OTHER
        }
        public enum e_AceType
        {
            DIRECT,
            MEMBER
        }
        /// <summary>
        /// Numbered 1 to 7; GetApplyTo picks one value from the rule's inheritance and propagation
        /// flags.
        /// </summary>
        public enum e_ApplyTo
        {
            THIS_FOLDER_ONLY = 1,
            THIS_FOLDER_SUBFOLDERS_AND_FILES = 2,
            THIS_FOLDER_AND_SUBFOLDERS = 3,
            SUBFOLDERS_AND_FILES_ONLY = 4,
            SUBFOLDERS_ONLY = 5,
            FILES_ONLY = 6,
            OTHER = 7
        }

        public AccessControlType oAccessControlType
        {
            get
            {
                return _oFSA.AccessControlType;
            }
        }
        public string sFileSystemRights
        {
            get
            {
                return GetFileSystemRightString(_oFSA);
            }
        }
        public string sApplyTo
        {
            get
            {
                // Any exception from flag decoding is rethrown with the object path and both flag
                // sets in the message.
                try
                {
                    return GetApplyToString(GetApplyTo(_oFSA));
                }
                catch (Exception exp)
                {
                    throw new Exception("An unrecognized inheritance flags found for '" + _oFSObject.sPath + "'. Inheritance Flags: " + _oFSA.InheritanceFlags + " Propagation Flags: " + _oFSA.PropagationFlags + ".. " , exp);
                }

            }
        }
        public string sAccountName
        {
            get
            {
                // Domain accounts show as NETBIOS-domain\name; other accounts show the bare name.
                if (_oUKAccount.bIsDomainMember)
                    return _oUKAccount.oDom.sNETBIOSName + "\\" + _oUKAccount.sAccountName;
                else
                    return _oUKAccount.sAccountName;
            }
        }
        public string sFromGroup
        {
            get
            {
                return _sFromGroup;
            }
        }

        public SecurityIdentifier oSID
        {
            get
            {
                return _oUKAccount.oSID;
            }
        }

        public string sOwner
        {
            get
            {
                return _oFSObject.sOwner;
            }
        }
        public sxSRFSObject oFSObject
        {
            get
            {
                return _oFSObject;
            }
        }
        public e_AceType eAceType
        {
            get
            {
                return _eAceType;
            }
        }
        public e_AccountType eAccountType
        {
            get
            {
                // A user SID type is checked first, so a user is never reported as GROUP; anything
                // neither user nor group or alias becomes OTHER.
                if (_oUKAccount.eAccountType == apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeUser)
                    return e_AccountType.USER;
                else if (_oUKAccount.bIsGroupOrAlias)
                    return e_AccountType.GROUP;
                else
                    return e_AccountType.OTHER;
            }
        }
        public string sFullName
        {
            get
            {
                // Only user accounts carry a full name; groups and others give an empty string.
                if (_oUKAccount.eAccountType != apiSid2Name2Sid.e_ACCOUNT_TYPE.SidTypeUser)
                    return string.Empty;
                else
                    return _oUKAccount.sFullUserName;

            }
        }


        public Guid oGUID
        {
            get { return _oGUID; }
        }
        public Guid oParentGUID
        {
            get { return _oParentGuid; }
        }

        //Constructor
        internal sxSRACE(sxSecReportInstance oSecReportInstance, FileSystemAccessRule oFSA, sxSRFSObject oFSObject, string sRemoteMachine)
        {
            try
            {
                _oSRInstance = oSecReportInstance;
                // Abort checks come before any work so a cancelled scan stops at the next rule.
                if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();

                _oFSA = oFSA;
                _eAceType = e_AceType.DIRECT;
                _oFSObject = oFSObject;
                // Direct rows have a null source group, not an empty string; ToString then appends
                // a bare trailing comma when duplicates are shown.
                _sFromGroup = null;
                // If the SID cannot be resolved, GetUKAccount has already logged an error entry,
                // and the rule produces no row and no group expansion.
                if (!GetUKAccount()) return;

                _oSRInstance.AddMessage(string.Format("Examining {0}...[{1}]", this._oFSObject.sPath, this.sAccountName));
                //Deal with the explicit list filter separetely, as if the explicit list filter is to be applied first
                //then we must not be affected by other filters such as (no deny aces, users only, ... etc).
                //Explicit really means "display only in the list (or the reverse)".
                if (_oSRInstance.lstFilterExplicitEntries.Count > 0)
                {
                    // In this branch the user-only filter is not applied; only the explicit list,
                    // domain-only and hide-deny checks decide whether the row is added.
                    if (ShouldBeFilteredFromExplicitList()) return;
                    if (_oSRInstance.bIncludeDomainAccountsOnly && !this._oUKAccount.bIsDomainMember) return;
                    if (_oSRInstance.bHideDenyAces && this._oFSA.AccessControlType == AccessControlType.Deny) return;
                    _oSRInstance.AddACEEntry(this);
                }
                else if (!ShouldBeFiltered())
                {
                    //add the account to the report
                    _oSRInstance.AddACEEntry(this);
                }
                //expand groups
                if (!_oSRInstance.bExpandGroups) return;
                else
                {
                    // Expansion runs even when the group's own row was filtered out above, so its
                    // members can still appear.
                    if (_oUKAccount.bIsGroupOrAlias)
                    {

                        Dictionary<SecurityIdentifier, dsUnknownAccount> lstMembers = new Dictionary<SecurityIdentifier, dsUnknownAccount>();
                        lstMembers = dsCache.GroupExpander.ExpandGroup(_oUKAccount, _oSRInstance.bExpandGroups, _oSRInstance.bExpandPrimaryGroup, false);

                        // An empty member dictionary means nothing is added for this group.
                        if (lstMembers.Count > 0)
                        {

                            foreach (dsUnknownAccount oAccount in lstMembers.Values)
                            {
                                // Checked per member, since large groups can make this loop long.
                                if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                                if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();

                                // The label is the same for every member of this group: the
                                // group's display name in the same form as sAccountName.
                                string sFromGroup = null;
                                if (_oUKAccount.bIsDomainMember)
                                    sFromGroup = _oUKAccount.oDom.sNETBIOSName + "\\" + _oUKAccount.sAccountName;
                                else
                                    sFromGroup = _oUKAccount.sAccountName;
                                // Non-domain members are skipped here when domain-only is set; the
                                // created object is not kept, because the member constructor
                                // registers itself with AddACEEntry.
                                if (_oSRInstance.bIncludeDomainAccountsOnly && !oAccount.bIsDomainMember) continue;
                                else new sxSRACE(this, oAccount, sFromGroup);
                            }
                        }
                    }
                }


            }
            catch (System.Exception exp)
            {
                // Abort exceptions pass through unchanged so callers can tell a cancel from a
                // failure; other errors are wrapped with the remote machine name.
                if (exp is expAbortedByUser || exp is expAbortedByTrial) throw exp;
                throw new Exception("An error occurred while trying to create sxSRACE object." + Environment.NewLine + "Remote Machine: " + sRemoteMachine, exp);
            }
        }

        //member Constructor
        private sxSRACE(sxSRACE oSourceACE, dsUnknownAccount oUKAccount, string sFromGroup)
        {
            // Builds a member row for one account from an expanded group. It takes the source
            // row's instance, object and rule, and links to it through the parent GUID. It does
            // not expand further or check abort flags.
            _sFromGroup = sFromGroup;
            _oParentGuid = oSourceACE.oGUID;


            _oSRInstance = oSourceACE._oSRInstance;
            _oFSObject = oSourceACE._oFSObject;
            _oFSA = oSourceACE._oFSA;
            _oUKAccount = oUKAccount;
            _eAceType = e_AceType.MEMBER;

            


            // Without an explicit list, the full ShouldBeFiltered set applies to the member.
            if (_oSRInstance.lstFilterExplicitEntries.Count == 0)
            {
                if (ShouldBeFiltered()) return;
            }
            else
            {

                // With an explicit list, members are checked only against the domain-only and
                // hide-deny settings, not against the list itself.
                if (_oSRInstance.bIncludeDomainAccountsOnly && !_oUKAccount.bIsDomainMember) return;
                if (_oSRInstance.bHideDenyAces && this._oFSA.AccessControlType == AccessControlType.Deny) return;

            }

            _oSRInstance.AddACEEntry(this);
        }

        public override string ToString()
        {
            try
            {

                // Comma-joined fields in a fixed order: path, object type, account, account type,
                // allow/deny, raw rights, apply-to and owner. The source group is added only when
                // bShowDuplicatedIfExists is set.
                return _oFSObject.sPath + ","
                    + _oFSObject.eObjectType.ToString() + ","
                    + sAccountName + ","
                    + eAccountType.ToString() + ","
                    + _oFSA.AccessControlType.ToString() + ","
                    + _oFSA.FileSystemRights.ToString() + ","
                    + sApplyTo.ToString() + ","
                    + _oFSObject.sOwner
                    + (!_oSRInstance.bShowDuplicatedIfExists ? "" : "," + _sFromGroup);
            }
            catch
            {
                // Any failure, such as an unresolved account or unknown flags, falls back to the
                // default object text rather than throwing.
                return base.ToString();
            }

        }

        /// <summary>
        /// Gets the access control string for a specific FileSystemAccessRule object
        /// </summary>
        /// <param name="oFSA"></param>
        /// <returns></returns>
        public static string GetFileSystemRightString(FileSystemAccessRule oFSA)
        {
            // The rights text depends on the apply-to scope as well as the mask, because
            // folder-only scopes can rename read rights to List Folder Content.
            e_ApplyTo eApplyTo = GetApplyTo(oFSA);
            string sApplyTo = GetApplyToString(eApplyTo);
            string sFSR = GetFSRString(oFSA.FileSystemRights);
            return MergeFileSYstemRightStrings(sFSR, eApplyTo);

        }

        /// <summary>
        /// Picks a formatter by how FileSystemRights prints. Named flags are used as printed, while
        /// numeric masks go to the generic or standard decoder depending on GetAccessRightType.
        /// </summary>
        private static string GetFSRString(FileSystemRights oFSR)
        {
            e_AccessRightType eCFSR = GetAccessRightType(oFSR);

            string sRet = string.Empty;


            switch (eCFSR)
            {
                case e_AccessRightType.GENERIC:
                    sRet = GetGenericRight(oFSR);
                    break;
                case e_AccessRightType.NORMAL:
                    sRet = oFSR.ToString();
                    break;
                case e_AccessRightType.STANDARD:
                    sRet = GetSTDRight(oFSR);
                    break;
                default:
                    sRet = "Special (" + oFSR.ToString() + ")";
                    break;

            }
            return sRet;
        }

        /// <summary>
        /// Matches the exact text FileSystemRights.ToString produces, so the listed combinations
        /// must appear in that order to be renamed. Any other text that includes ", Synchronize"
        /// has that part removed, for example "Write, Synchronize" becomes "Write".
        /// </summary>
        private static string MergeFileSYstemRightStrings(string sFSR)
        {

            if (sFSR == "ReadData, Synchronize")
                return "Read Data";

            else if (sFSR == "ReadAndExecute, Synchronize")
                return "Read & Execute";

            else if (sFSR == "Modify, Synchronize")
                return "Modify";

            else if (sFSR == "ExecuteFile, ReadAttributes, ReadPermissions, Synchronize")
                return "Traverse / Execute";

            else if (sFSR.Contains(", Synchronize"))
                return sFSR.Replace(", Synchronize", "");
            else
                return sFSR;
        }

        private static string MergeFileSYstemRightStrings(string sFSR, e_ApplyTo eAT)
        {
            // For example, "ReadAndExecute, Synchronize" with THIS_FOLDER_ONLY gives "List Folder
            // Content", while the same rights with THIS_FOLDER_SUBFOLDERS_AND_FILES fall through
            // and give "Read & Execute".
            if ((sFSR == "ReadData, Synchronize" || sFSR == "ReadAndExecute, Synchronize") && (eAT == e_ApplyTo.THIS_FOLDER_AND_SUBFOLDERS || eAT == e_ApplyTo.THIS_FOLDER_ONLY))
                return "List Folder Content";
            else
                return MergeFileSYstemRightStrings(sFSR);
        }
        public static e_AccessRightType GetAccessRightType(FileSystemRights oFSR)
        {
            // ToString yields flag names when every set bit has a name, and a signed number
            // otherwise; a name fails uint.TryParse and is classed NORMAL.
            string sFSR = oFSR.ToString();
            // The minus sign is trimmed, so a negative mask is compared by its magnitude:
            // "-1610612736" becomes 1610612736, which is at least 268435456 and so is GENERIC.
            string sF = sFSR.Trim(new Char[] { '-' });
            uint ui;


            if (!uint.TryParse(sF, out ui)) return e_AccessRightType.NORMAL;
            else if (ui < 268435456)
                return e_AccessRightType.STANDARD;
            else
                return e_AccessRightType.GENERIC;
        }
        private static string GetApplyToString(e_ApplyTo eAT)
        {
            // Unlike GetApplyTo, which returns OTHER, this switch has a default, so any value
            // outside the named cases, including OTHER, prints as "Other".
            string sRet = string.Empty;

            switch (eAT)
            {
                case e_ApplyTo.FILES_ONLY:
                    sRet = "Files only";
                    break;
                case e_ApplyTo.SUBFOLDERS_AND_FILES_ONLY:
                    sRet = "Subfolders and Files only";
                    break;
                case e_ApplyTo.SUBFOLDERS_ONLY:
                    sRet = "Subfolders only.";
                    break;
                case e_ApplyTo.THIS_FOLDER_AND_SUBFOLDERS:
                    sRet = "This Folder and Subfolders";
                    break;
                case e_ApplyTo.THIS_FOLDER_ONLY:
                    sRet = "This Folder only";
                    break;
                case e_ApplyTo.THIS_FOLDER_SUBFOLDERS_AND_FILES:
                    sRet = "This Folder, Subfolders and Files";
                    break;
                default:
                    sRet = "Other";
                    break;

            }
            return sRet;
        }
        /// <summary>
        /// get the inheritance flags for this ACE
        /// </summary>
        /// <param name="oFSA"></param>
        /// <returns></returns>
        public static e_ApplyTo GetApplyTo(FileSystemAccessRule oFSA)
        {
            // Uses the .NET flag values: ContainerInherit is 1 and ObjectInherit is 2, while
            // NoPropagateInherit is 1 and InheritOnly is 2. The non-short-circuit & evaluates
            // every test, with the same result.
            if (oFSA.InheritanceFlags == InheritanceFlags.None & oFSA.PropagationFlags == PropagationFlags.None)
                return e_ApplyTo.THIS_FOLDER_ONLY;

            else if (oFSA.PropagationFlags == PropagationFlags.None & (1 & (int)oFSA.InheritanceFlags) == 1 & (2 & (int)oFSA.InheritanceFlags) == 2)
                return e_ApplyTo.THIS_FOLDER_SUBFOLDERS_AND_FILES;

            else if (oFSA.PropagationFlags == PropagationFlags.None & (1 & (int)oFSA.InheritanceFlags) == 1)
                return e_ApplyTo.THIS_FOLDER_AND_SUBFOLDERS;

            else if ((2 & (int)oFSA.PropagationFlags) == 2 & (1 & (int)oFSA.InheritanceFlags) == 1 & (2 & (int)oFSA.InheritanceFlags) == 2)
                return e_ApplyTo.SUBFOLDERS_AND_FILES_ONLY;

            else if ((1 & (int)oFSA.InheritanceFlags) == 1 & (2 & (int)oFSA.PropagationFlags) == 2)
                return e_ApplyTo.SUBFOLDERS_ONLY;

            else if ((2 & (int)oFSA.InheritanceFlags) == 2 & (2 & (int)oFSA.PropagationFlags) == 2)
                return e_ApplyTo.FILES_ONLY;

            else
                return e_ApplyTo.OTHER;

        }

        public static bool IsSpecialRights(FileSystemRights eFSR)
        {
            // True for any mask that prints as a number, standard or generic, rather than as named
            // flags.
            return !(GetAccessRightType(eFSR) == e_AccessRightType.NORMAL);
        }


        private bool GetUKAccount()
        {
            try
            {
                // The SID is rebuilt from the identity reference's string value and resolved
                // against the object's target machine and the instance's domain.
                _oUKAccount = dsCache.UnkownAccountsCache.GetAccount(new SecurityIdentifier(this._oFSA.IdentityReference.Value), _oFSObject.sTargetMachineName, _oSRInstance.sMachineDomainName);

            }
            catch (Exception exp)
            {
                // If the primary lookup fails, the SID-history cache is tried only when enabled;
                // if that also fails, the logged error still shows the first lookup's exception.
                if (_oSRInstance.bEnableSidHistory)
                {
                    try
                    {
                        _oUKAccount = _oSRInstance.oSIDHistoryCache.GetAccount(new SecurityIdentifier(_oFSA.IdentityReference.Value), _oFSObject.sTargetMachineName, _oSRInstance.sMachineDomainName);

                    }
                    catch
                    {
                        _oSRInstance.AddErrorEntry("An error occured during scanning '" + this._oFSObject.sPath +
                            "' path while initializing SID '" + this._oFSA.IdentityReference.Value + "'. Error: " +
                            sxDebug.GetRecursiveException(exp, " . "));
                        return false;
                    }
                }
                else
                {
                    _oSRInstance.AddErrorEntry("An error occured during scanning '" + this._oFSObject.sPath +
                        "' path while initializing SID '" + this._oFSA.IdentityReference.Value + "'. Error: " +
                        sxDebug.GetRecursiveException(exp, " . "));
                    return false;

                }
            }
            return true;
        }


        private bool ShouldBeFiltered()
        {
            // Checks run in order and the first match filters the row: domain-only, then user-only
            // (groups and aliases removed), then hide-deny, then the selected-objects list.
            if (_oSRInstance.bIncludeDomainAccountsOnly && !this._oUKAccount.bIsDomainMember) return true;
            else if (_oSRInstance.bIncludeUserAccountsOnly && this._oUKAccount.bIsGroupOrAlias) return true;
            else if (_oSRInstance.bHideDenyAces && this._oFSA.AccessControlType == AccessControlType.Deny) return true;
            else if (ShouldBeFilteredBySelectedObjectsList()) return true;

            else return false;
        }



        private bool ShouldBeFilteredFromExplicitList()
        {

            bool bIsListed = false;
            // No filtering when the filter is off, has no SIDs, or the explicit list is empty;
            // every account is then kept.
            if (
                    _oSRInstance.oFilter.eFilterMode == sxSecReportInstance.e_SR_FilterMode.NO_FILTER
                    || _oSRInstance.oFilter.lSids.Count == 0
                    || _oSRInstance.lstFilterExplicitEntries.Count == 0
               )
            {
                return false;
            }
            else
            {

                // The account is fetched again from the accounts cache by SID, and that result is
                // what is looked up in lstFilterExplicitEntries.
                dsUnknownAccount oAccount = dsCache.UnkownAccountsCache.GetAccount(_oUKAccount.oSID);
                bIsListed = _oSRInstance.lstFilterExplicitEntries.Contains(oAccount);
                // Include mode filters out accounts not in the list; exclude mode filters out
                // accounts that are in it.
                if (bFilterModeInclude)
                    return !bIsListed;
                else
                    return bIsListed;

            }
        }

        /// <summary>
        /// This filter method is called from the sxSRACE constructor
        /// </summary>
        /// <returns></returns>
        private bool ShouldBeFilteredBySelectedObjectsList()
        {
            bool bIsListed = false;
            if (
                    _oSRInstance.oFilter.eFilterMode == sxSecReportInstance.e_SR_FilterMode.NO_FILTER
                    || _oSRInstance.oFilter.lSids.Count == 0)
            {
                return false;
            }
            else
            {
                // Same include/exclude rule as the explicit-list check, but against
                // lstFilterEntries, and it does not look at whether the explicit list is empty.
                dsUnknownAccount oAccount = dsCache.UnkownAccountsCache.GetAccount(_oUKAccount.oSID);

                bIsListed = _oSRInstance.lstFilterEntries.Contains(oAccount);
                if (bFilterModeInclude) return !bIsListed;
                else return bIsListed;

            }
        }
        private bool bFilterModeInclude
        {
            get
            {
                // With no instance the mode counts as exclude, so only listed accounts would be
                // filtered.
                if (_oSRInstance == null) return false;
                else
                    return _oSRInstance.oFilter.eFilterMode == sxSecReportInstance.e_SR_FilterMode.INCLUDE_ONLY;
            }

        }


        #region "STRING PARSING METHODS"
        #region generic


        private static string GetGenericRight(FileSystemRights oFSR)
        {
            // Only reached for numeric masks, so the parse inside GetUIntFromFileRight does not
            // meet a flag name.
            uint ui = GetUIntFromFileRight(oFSR);
            string sGenericRight = string.Empty;

            sxKernel32.e_GENERIC_ACCESS_RIGHTS eGAR = (sxKernel32.e_GENERIC_ACCESS_RIGHTS)((int)ui);
            // GENERIC_ALL returns at once; otherwise Execute, Read and Write labels are joined
            // with commas and no spaces, and a mask with none of them gives an empty string.
            if ((eGAR & sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_ALL) == sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_ALL) return "FullControl";
            else
            {

                if ((eGAR & sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_EXECUTE) == sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_EXECUTE) sGenericRight += (sGenericRight == string.Empty) ? "ExecuteFiles" : ",ExecuteFiles";
                if ((eGAR & sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_READ) == sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_READ) sGenericRight += (sGenericRight == string.Empty) ? "ReadFiles" : ",ReadFiles";
                if ((eGAR & sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_WRITE) == sxKernel32.e_GENERIC_ACCESS_RIGHTS.GENERIC_WRITE) sGenericRight += (sGenericRight == string.Empty) ? "WriteFiles" : ",WriteFiles";

                return sGenericRight;
            }
        }
        private static UInt32 GetUIntFromFileRight(FileSystemRights oFSR)
        {
            string sFSR = oFSR.ToString();
            UInt32 ui;
            // FileSystemRights is int-based, so masks with the top bit set print as negative. They
            // are parsed as Int64 and masked to the low 32 bits, for example -1610612736 becomes
            // 2684354560.
            if (sFSR.Contains("-"))
            {
                Int64 i = Int64.Parse(sFSR);
                ui = Convert.ToUInt32(i & 0xFFFFFFFF);
            }
            else
            {
                ui = UInt32.Parse(sFSR);
            }
            return ui;
        }
        private static string GetSTDRight(FileSystemRights oFSR)
        {

            uint ui = GetUIntFromFileRight(oFSR);
            string sSTDRight = string.Empty;

            // The mask is read as standard rights; all STANDARD_RIGHTS_ALL bits together print as
            // FullControl.
            sxKernel32.e_STANDARD_ACCESS_RIGHTS estdAR = (sxKernel32.e_STANDARD_ACCESS_RIGHTS)(ui);
            if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.STANDARD_RIGHTS_ALL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.STANDARD_RIGHTS_ALL) return "FullControl";
            else
            {

                // The remaining labels are joined with commas and no spaces. READ_CONTROL adds two
                // labels and WRITE_DAC_CONTROL adds two, and a mask with none of these bits gives
                // an empty string.
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.DELETE) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.DELETE) sSTDRight += (sSTDRight == string.Empty) ? "DeleteFiles" : ",DeleteFiles";
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.FILE_DELETE_CHILD) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.FILE_DELETE_CHILD) sSTDRight += (sSTDRight == string.Empty) ? "DeleteChild" : ",DeleteChild";

                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.READ_CONTROL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.READ_CONTROL) sSTDRight += (sSTDRight == string.Empty) ? "ReadControlFiles" : ",ReadControlFiles";
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.READ_CONTROL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.READ_CONTROL) sSTDRight += (sSTDRight == string.Empty) ? "ReadRightsFiles" : ",ReadRightsFiles";


                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_DAC_CONTROL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_DAC_CONTROL) sSTDRight += (sSTDRight == string.Empty) ? "WriteRightsFiles" : ",WriteRightsFiles";
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.SYNCHRONIZE) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.SYNCHRONIZE) sSTDRight += (sSTDRight == string.Empty) ? "SynchronizeFiles" : ",SynchronizeFiles";
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_DAC_CONTROL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_DAC_CONTROL) sSTDRight += (sSTDRight == string.Empty) ? "WriteDACFiles" : ",WriteDACFiles";
                if ((estdAR & sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_OWNER_CONTROL) == sxKernel32.e_STANDARD_ACCESS_RIGHTS.WRITE_OWNER_CONTROL) sSTDRight += (sSTDRight == string.Empty) ? "WriteOwnerFiles" : ",WriteOwnerFiles"; ;

                return sSTDRight;
            }
        }
        #endregion
        #endregion


    }

}
