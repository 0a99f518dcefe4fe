/*
 * Walks a folder tree from a root path and reports the access rules of each folder and file,
 * driven by the settings of a shared sxSecReportInstance. The root constructor sets the instance
 * to RUNNING, expands environment variables and calls Init. Each Init reads the owner; RetrieveACL
 * then loads the access rules and merges redundant pairs. Unless every rule matches one of the
 * parent's, it creates one sxSRACE per rule. Folder Init then builds a child object for each
 * subfolder, up to iMaxDepth, and for each file matching the filter, so the walk is depth first
 * with subfolders before files. Children read their parent's merged rule list, so a parent's rules
 * must be loaded before its children are built; user or trial aborts travel up through every
 * catch, while other errors are logged and the walk continues.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;
using CalnoRix.General;

namespace SecReport.Core
{
    /// <summary>
    /// Each instance stands for one folder or file; the creating folder does not keep it, and its
    /// output comes from the sxSRACE objects its RetrieveACL creates.
    /// </summary>
    public class sxSRFSObject
    {
        #region Public Enums
        public enum e_Object_Type
        {
            FOLDER = 0, FILE = 1
        }
        #endregion

        #region Public Properties
        public string sPath { get { return _sPath; } }
        public string sTargetMachineName { get { return _sTargetMachineName; } }
        public string sOwner { get { return _sOwner; } }
        public e_Object_Type eObjectType { get { return _eObjectType; } }
        public Dictionary<string, sxSRACE> dictACL { get { return _dictDACL; } }
        #endregion

        #region Private Fields
        private string _sPath, _sOwner, _sTargetMachineName = null;
        private e_Object_Type _eObjectType;
        private sxSecReportInstance _oSRInstance;
        /// <summary>
        /// Depth below the report root: 0 for the root and parent depth plus one for subfolders;
        /// file objects keep the default 0, which IsACLEqualsParentACL only checks for folders.
        /// </summary>
        private int _iCurDepth = 0;
        /// <summary>
        /// Null only for the root, which IsACLEqualsParentACL leaves before it reads the parent's
        /// rule list.
        /// </summary>
        private sxSRFSObject _oParent = null;
        /// <summary>
        /// Rules of this object as read by RetrieveACL and then reduced by merging; child objects
        /// compare against this list, so it is complete before any child is built.
        /// </summary>
        private List<FileSystemAccessRule> _lstFSA = new List<FileSystemAccessRule>();
        private Dictionary<string, sxSRACE> _dictDACL = new Dictionary<string, sxSRACE>(); 
        #endregion

        #region Constructors
        #region Root Constructor
        /// <summary>
        /// Starting Point if Recursion
        /// </summary>
        /// <param name="oSecReportInstance"></param>
        /// <param name="sPath"></param>
        internal sxSRFSObject(sxSecReportInstance oSecReportInstance, string sPath)
        {
            string sLine = string.Empty;
            try
            {
                _oSRInstance = oSecReportInstance;
                // Status goes to RUNNING before the walk and back to READY in the finally block,
                // whether the walk finishes, aborts or fails.
                _oSRInstance.ChangeStatus(sxSecReportInstance.e_SR_Status.RUNNING);
                // Only the root path is expanded; child paths come from FullName.
                _sPath = Environment.ExpandEnvironmentVariables(sPath);
                _eObjectType = e_Object_Type.FOLDER;
                DirectoryInfo oDI = new DirectoryInfo(_sPath);
                this.Init(oDI);
            }
            catch (expAbortedByUser)
            {
                // Aborts leave the constructor as new exceptions of the same type, so the caller
                // can tell them from failures; every other exception is logged below and
                // swallowed.
                throw new expAbortedByUser();
            }
            catch (expAbortedByTrial)
            {
                throw new expAbortedByTrial();
            }
            catch (Exception ex)
            {
                // Other failures go both to the Windows event log under the SecReport source and
                // to the instance's error list.
                EventLog.WriteEntry("SecReport", "An error occured (at line " + sLine + ") while generating report for '" + sPath + "'. " + ex.GetRecursiveException(" . "));
                _oSRInstance.AddErrorEntry("An error occured while generating report for '" + sPath + "'. " + ex.GetRecursiveException(" . "));
            }
            finally
            {
                _oSRInstance.ChangeStatus(sxSecReportInstance.e_SR_Status.READY);
            }
        } 
        #endregion

        #region Folder Constructor
        /// <summary>
        /// Folder Recursion
        /// </summary>
        /// <param name="oParent"></param>
        /// <param name="oDI"></param>
        /// <param name="iCurDepth"></param>
        private sxSRFSObject(sxSRFSObject oParent, DirectoryInfo oDI, int iCurDepth)
        {
            _oSRInstance = oParent._oSRInstance;
            // At the limit the object is left without a path or rules and Init is not called, so
            // nothing at that depth is reported. Example: with iMaxDepth 2 the root is depth 0,
            // its subfolders at depth 1 are examined, and their subfolders at depth 2 return here.
            if (iCurDepth >= _oSRInstance.iMaxDepth)
            {
                return;
            }
            _iCurDepth = iCurDepth;
            _oParent = oParent;
            _eObjectType = e_Object_Type.FOLDER;
            _sPath = oDI.FullName;
            this.Init(oDI);
        } 
        #endregion

        #region File Constructor
        /// <summary>
        /// File Recuerstion
        /// </summary>
        /// <param name="oParent"></param>
        /// <param name="oFI"></param>
        private sxSRFSObject(sxSRFSObject oParent, FileInfo oFI)
        {
            // No depth check here, because files are built only by a folder that already passed
            // the limit.
            _eObjectType = e_Object_Type.FILE;
            _sPath = oFI.FullName;
            _oParent = oParent;
            _oSRInstance = oParent._oSRInstance;
            this.Init(oFI);
        } 
        #endregion
        #endregion

        private void GetLocalOrRemoteMachine()
        {
            try
            {
                // A path containing a double backslash is treated as UNC, and the host is the text
                // from index 2 up to the next backslash. For \\host\share\data, IndexOf('\\', 3)
                // is 6, giving Substring(2, 4) = "host". If no backslash follows, IndexOf returns
                // -1, Substring throws and the error is wrapped below.
                if (sPath.Contains(@"\\"))
                    _sTargetMachineName = sPath.Substring(2, sPath.IndexOf('\\', 3) - 2);
                else
                    _sTargetMachineName = Environment.MachineName;
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while checking if path is local or remote.", ex);
            }
        }

        #region Initializers
        #region FileInfo Initializer
        /// <summary>
        /// Initialize File ACL Info
        /// </summary>
        /// <param name="oFI"></param>
        private void Init(FileInfo oFI)
        {
            // Abort flags are checked on entry to every Init, so a pending abort stops the walk at
            // the next object.
            if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
            if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();

            // This call sits outside any try, so its exception reaches the creating folder's
            // catch, which logs it and ends that folder's file loop.
            GetLocalOrRemoteMachine();

            FileSecurity oAccFS;

            try
            {
                _oSRInstance.AddMessage(String.Format("Examining {0}...", sPath));
                // Only the owner section is read here. If the owner can't be read or mapped to an
                // account, the error is logged and the file's rules are not examined.
                oAccFS = oFI.GetAccessControl(AccessControlSections.Owner);
                _sOwner = oAccFS.GetOwner(typeof(NTAccount)).Value;
            }
            catch (Exception ex)
            {
                _oSRInstance.AddErrorEntry("An error occured while retrieing owner information from directory " + sPath + ".. " + ex.GetRecursiveException(". "));
                return;
            }

            try
            {
                this.RetrieveACL(oFI);
            }
            catch (Exception ex)
            {
                // Aborts pass through; any other error from reading the rules is logged and this
                // file is skipped.
                if (ex is expAbortedByUser || ex is expAbortedByTrial) throw ex;
                _oSRInstance.AddErrorEntry("An unexpected error occured while initializing directory " + _sPath + ".. " + ex.GetRecursiveException(". "));
            }
        } 
        #endregion
        #region Folder Info Initializer
        /// <summary>
        /// Initialize Folder and file ACL Info
        /// </summary>
        /// <param name="oDirInfo"></param>
        private void Init(DirectoryInfo oDirInfo)
        {
            if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
            if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();

            DirectorySecurity oAccDI = null;
            try
            {
                GetLocalOrRemoteMachine();

                _oSRInstance.AddMessage(String.Format("Examining {0}...", sPath));
                oAccDI = oDirInfo.GetAccessControl(AccessControlSections.Owner);
                try
                {
                    _sOwner = oAccDI.GetOwner(typeof(NTAccount)).Value;
                }
                catch (IdentityNotMappedException)
                {
                    // An owner SID with no account mapping falls back to the SID's string form.
                    try
                    {
                        _sOwner = oAccDI.GetOwner(typeof(SecurityIdentifier)).Value;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Any owner failure, including one from the SID fallback, is logged, and the
                // folder is then neither reported nor descended into.
                _oSRInstance.AddErrorEntry("An error occured while retrieing owner information from directory " + sPath + ".. " + ex.GetRecursiveException(" . "));
                return;
            }

            try
            {
                this.RetrieveACL(oDirInfo);
                if (eObjectType != e_Object_Type.FOLDER)
                    return;
                // iMaxDepth 0 turns off descent altogether. Each child constructor runs its own
                // Init at once, so the recursion goes depth first.
                if (_oSRInstance.bIncludeSubFolders && (_oSRInstance.iMaxDepth > 0))
                    foreach (DirectoryInfo subDI in oDirInfo.GetDirectories())
                    {
                        if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                        if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();
                        // The new object is not stored; its constructor does all of its work.
                        new sxSRFSObject(this, subDI, _iCurDepth + 1);
                    }
                // An empty or null pattern lists every file, as ShouldBeFilterredByFilePattern does.
                if (_oSRInstance.bIncludeFiles)
                    foreach (FileInfo subFI in oDirInfo.GetFiles(string.IsNullOrEmpty(_oSRInstance.oFilter.sFilterPattern) ? "*" : _oSRInstance.oFilter.sFilterPattern))
                    {
                        if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                        if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();
                        // GetFiles already applies the pattern with Windows wildcard rules, and
                        // RetrieveACL(FileInfo) filters again through the regex from
                        // FindFilesPatternToRegex.
                        new sxSRFSObject(this, subFI);
                    }
            }
            catch (Exception ex)
            {
                // Aborts propagate. Any other error, for example from GetDirectories or a file
                // child, is logged and ends the rest of this folder's loops, and the parent goes
                // on with its next sibling.
                if (ex is expAbortedByUser || ex is expAbortedByTrial) throw ex;
                _oSRInstance.AddErrorEntry("An unexpected error occured while initializing directory " + _sPath + ".. " + ex.GetRecursiveException(" . "));
            }
        } 
        #endregion
        #endregion

        #region Merge FSA Methods
        /// <summary>
        /// Collapses pairs of rules for the same identity, allow or deny type and inheritance, where
        /// one gives specific rights and the other the equivalent generic or standard form, into
        /// one rule.
        /// </summary>
        private void FixLSA()
        {
            // The list can't change while it is iterated, so removals and merged rules are
            // collected first and applied after both loops.
            List<FileSystemAccessRule> lstFSAToRemove = new List<FileSystemAccessRule>();
            List<FileSystemAccessRule> lstFSAToAdd = new List<FileSystemAccessRule>();

            List<FileSystemAccessRule> lstFSAAlreadyMerged = new List<FileSystemAccessRule>();

            // Every ordered pair is tried. On a match the second rule is marked, so its own outer
            // turn is skipped and the pair isn't merged again in reverse. Example: rule A with the
            // FullControl mask and rule B whose rights string is "FullControl", for the same SID,
            // become one rule.
            foreach (FileSystemAccessRule oFSA1 in _lstFSA)
            {
                if (lstFSAAlreadyMerged.Contains(oFSA1)) continue;
                foreach (FileSystemAccessRule oFSA2 in _lstFSA)
                {
                    if (oFSA1 == oFSA2) continue;
                    if (ShouldBeMerged(oFSA1, oFSA2))
                    {
                        lstFSAToRemove.Add(oFSA1);
                        lstFSAToRemove.Add(oFSA2);

                        lstFSAAlreadyMerged.Add(oFSA2);//Add the pair to list as to prevent merging later

                        lstFSAToAdd.Add(MergeFSAPair(oFSA1, oFSA2));
                    }
                }
            }

            // Each Remove drops the first equal rule, and the merged rules are then appended at
            // the end of the list.
            foreach (FileSystemAccessRule oFSATemp in lstFSAToRemove)
            {
                FileSystemAccessRule oFSA = oFSATemp;
                _lstFSA.Remove(oFSA);
            }

            foreach (FileSystemAccessRule oFSATemp in lstFSAToAdd)
            {
                FileSystemAccessRule oFSA = oFSATemp;
                _lstFSA.Add(oFSA);
            }
        }

        /// <summary>
        /// True when the identity, type and inheritance match and either rule's specific rights
        /// equal the other's rights string. Only the three cases in
        /// IsFSREquivilentToGenericOrStandard can match.
        /// </summary>
        private bool ShouldBeMerged(FileSystemAccessRule oFSA1, FileSystemAccessRule oFSA2)
        {
            // IdentityReference overloads its equality operators, so two rules for the same SID
            // compare equal here.
            if (oFSA1.IdentityReference != oFSA2.IdentityReference) return false;
            if (oFSA1.AccessControlType != oFSA2.AccessControlType) return false;
            if (oFSA1.IsInherited != oFSA2.IsInherited) return false;
            string sFSA1Str = sxSRACE.GetFileSystemRightString(oFSA1);
            string sFSA2Str = sxSRACE.GetFileSystemRightString(oFSA2);
            // Checked both ways, so the order of the pair doesn't matter.
            return IsFSREquivilentToGenericOrStandard(oFSA1.FileSystemRights, sFSA2Str) || IsFSREquivilentToGenericOrStandard(oFSA2.FileSystemRights, sFSA1Str);
        }

        private FileSystemAccessRule MergeFSAPair(FileSystemAccessRule oFSA1, FileSystemAccessRule oFSA2)
        {
            try
            {
                if (oFSA1.IdentityReference != oFSA2.IdentityReference) throw new Exception("Identity References are not equal.");
                if (oFSA1.AccessControlType != oFSA2.AccessControlType) throw new Exception("Access Control Type are not equal.");

                IdentityReference o1 = oFSA1.IdentityReference;
                FileSystemRights o2 = GetMergedFSR(oFSA1, oFSA2);
                // Inheritance flags are combined with OR and propagation flags with AND, so the
                // merged rule reaches everything either rule reached. ContainerInherit and
                // ObjectInherit give ContainerInherit|ObjectInherit, while NoPropagateInherit
                // survives only if both rules carry it.
                InheritanceFlags o3 = oFSA1.InheritanceFlags | oFSA2.InheritanceFlags;
                PropagationFlags o4 = oFSA1.PropagationFlags & oFSA2.PropagationFlags;
                AccessControlType o5 = oFSA1.AccessControlType;

                // The factory keeps IsInherited, which the public constructors always set to false.
                return (FileSystemAccessRule)new FileSecurity().AccessRuleFactory(o1, (int)o2, oFSA1.IsInherited, o3, o4, o5);
            }
            catch (Exception ex)
            {
                throw new Exception("An error occured while merging FileSystemAccessRule pair of.", ex);
            }
        }

        private FileSystemRights GetMergedFSR(FileSystemAccessRule oFSA1, FileSystemAccessRule oFSA2)
        {
            // The rule typed NORMAL supplies the mask, and the first rule wins if both are NORMAL;
            // the other rule's rights string is the one checked.
            sxSRACE.e_AccessRightType eType1 = sxSRACE.GetAccessRightType(oFSA1.FileSystemRights);
            sxSRACE.e_AccessRightType eType2 = sxSRACE.GetAccessRightType(oFSA2.FileSystemRights);

            FileSystemRights oFSRGeneral;
            string sFSRStandard;

            if (eType1 == sxSRACE.e_AccessRightType.NORMAL)
            {
                oFSRGeneral = oFSA1.FileSystemRights;
                sFSRStandard = sxSRACE.GetFileSystemRightString(oFSA2);
            }
            else if (eType2 == sxSRACE.e_AccessRightType.NORMAL)
            {
                oFSRGeneral = oFSA2.FileSystemRights;
                sFSRStandard = sxSRACE.GetFileSystemRightString(oFSA1);
            }
            else
            {
                throw new Exception("An error occured while trying to merge FileSystemRights. Both object are of Normal rights.");
            }

            // Each branch returns the very mask it tested, so the result is the NORMAL rule's
            // rights whenever its string partner agrees. Any other pairing throws, which
            // MergeFSAPair wraps.
            if (oFSRGeneral == FileSystemRights.FullControl && sFSRStandard == "FullControl")
            {
                return FileSystemRights.FullControl;
            }
            else if (oFSRGeneral == (FileSystemRights.ReadData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize) && sFSRStandard == "ExecuteFiles,ReadFiles")
            {
                return FileSystemRights.ReadData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize;
            }
            else if (oFSRGeneral == (FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize) && sFSRStandard == "ExecuteFiles,ReadFiles,WriteFiles")
            {
                return FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize;
            }
            else
            {
                throw new Exception("An error occured while trying to merge FileSystemRights. FileSystemRights pair does not match any of the pairs in list.");
            }
        }

        private bool IsFSREquivilentToGenericOrStandard(FileSystemRights eFSR, string sGenericOrStandardRights)
        {
            // Only three masks are recognised: FullControl, ReadAndExecute plus Synchronize, and
            // Modify plus Synchronize. Each is paired with one exact rights string, and any other
            // mask returns false, so no other rules are ever merged.
            if (eFSR == FileSystemRights.FullControl)
            {
                return sGenericOrStandardRights == "FullControl";
            }
            else if (eFSR == (FileSystemRights.ReadData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize))
            {
                return sGenericOrStandardRights == "ExecuteFiles,ReadFiles";
            }
            else if (eFSR == (FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize))
            {
                return sGenericOrStandardRights == "ExecuteFiles,ReadFiles,WriteFiles";
            }
            else return false;
        }
        #endregion

        #region RetrieveACL Methods
        /// <summary>
        /// Retrieve ACL of the specified folder
        /// </summary>
        /// <param name="oDI"></param>
        private void RetrieveACL(DirectoryInfo oDI)
        {
            try
            {

                // Only the access section is read here; the owner was read in Init.
                DirectorySecurity oAccDI = oDI.GetAccessControl(AccessControlSections.Access);
                // Explicit and inherited rules are both returned, with identities as SIDs rather
                // than account names, so every later comparison works on SID values.
                AuthorizationRuleCollection oRules = oAccDI.GetAccessRules(true, true, typeof(SecurityIdentifier));
                FileSystemAccessRule oFSA;

                foreach (object oFSATemp in oRules)
                {
                    oFSA = (FileSystemAccessRule)oFSATemp;
                    _lstFSA.Add(oFSA);
                }

                // Merging comes before the parent comparison and before any sxSRACE is created, so
                // both see the reduced list.
                FixLSA();

                // A folder whose rules all match its parent's is left out unless bShowAllAces is
                // set. The root folder is always reported, because IsACLEqualsParentACL returns
                // false at depth 0.
                if (_oSRInstance.bShowAllAces || !this.IsACLEqualsParentACL())
                {
                    foreach (FileSystemAccessRule oFSATemp in _lstFSA)
                    {
                        oFSA = oFSATemp;
                        // Each sxSRACE receives this object and the machine name found by
                        // GetLocalOrRemoteMachine.
                        new sxSRACE(_oSRInstance, oFSA, this, sTargetMachineName);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is expAbortedByUser || ex is expAbortedByTrial) throw ex;
                // Other errors are wrapped with the folder name for the error entry written by
                // Init.
                if (oDI != null) throw new Exception("An error occurred while trying to Retrieve ACL of " + oDI.Name, ex);
                throw new Exception("An error occurred while trying to Retrieve ACL. Null DirectoryInfo was passed.", ex);
            }
        }

        /// <summary>
        /// Retrieve ACL of the specified file
        /// </summary>
        /// <param name="oFI"></param>
        private void RetrieveACL(FileInfo oFI)
        {
            // A file outside the pattern adds no rules and no entries; its object is still built
            // but reports nothing.
            if (this.ShouldBeFilterredByFilePattern(oFI)) return;
            // No catch here, so errors reach Init(FileInfo), which logs them.
            FileSecurity oAccFS = oFI.GetAccessControl(AccessControlSections.Access);
            AuthorizationRuleCollection oRules = oAccFS.GetAccessRules(true, true, typeof(SecurityIdentifier));
            FileSystemAccessRule oFSA;

            foreach (object oFSATemp in oRules)
            {
                oFSA = (FileSystemAccessRule)oFSATemp;
                _lstFSA.Add(oFSA);
            }

            FixLSA();

            // A file's parent is always its folder, so its list is compared with that folder's
            // merged rules, with no depth check.
            if (_oSRInstance.bShowAllAces || !this.IsACLEqualsParentACL())
            {
                foreach (FileSystemAccessRule oFSATemp in _lstFSA)
                {
                    oFSA = oFSATemp;
                    new sxSRACE(_oSRInstance, oFSA, this, _sTargetMachineName);
                }
            }
        }

        /// <summary>
        /// Filters file according to search pattern
        /// This Filterring is performed to reduce memory usage before it is added to tree
        /// </summary>
        /// <param name="oFI"></param>
        /// <returns></returns>
        private bool ShouldBeFilterredByFilePattern(FileInfo oFI)
        {
            try
            {
                // A missing filter, or a pattern that is empty or "*.*", keeps every file. Any
                // other pattern, including a lone "*", goes through the regex, and "*" becomes
                // ^.*$.
                if (_oSRInstance.oFilter == null) return false;

                string sPattern = _oSRInstance.oFilter.sFilterPattern;

                if (!string.IsNullOrEmpty(sPattern) && sPattern != "*.*")
                    return !this.IsFileMatchToPattern(oFI.Name, sPattern);
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error was occured during ShouldBeFilterredByFilePattern.", ex);
            }
        }

        /// <summary>
        /// Compare this object ACL to parent ACL
        /// </summary>
        /// <returns>The comparison result as a System.Bollean</returns>
        private bool IsACLEqualsParentACL()
        {
            //For [this]FOLDER and [parent]FOLDER
            if (eObjectType == e_Object_Type.FOLDER)
                if (_iCurDepth == 0) return false;//Report Root check
            // Each list must cover the other: every child rule needs a matching parent rule, then
            // every parent rule a matching child rule, and each inner scan stops at its first
            // match. If both lists are empty the method returns true.
            foreach (FileSystemAccessRule oFSAChild in _lstFSA)
            {
                bool bFSACheckFlag = false;
                foreach (FileSystemAccessRule oFSAParent in _oParent._lstFSA)
                {
                    if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                    if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();
                    // CompareACE counts any inherited child rule as a match, so a child holding
                    // only inherited rules equals any parent that has at least one rule.
                    if (bFSACheckFlag |= CompareACE(oFSAParent, oFSAChild)) { break; }
                }
                if (!bFSACheckFlag) return false;
            }
            // The reverse pass catches parent rules the child lacks. A child with no rules passes
            // the first loop trivially but fails here.
            foreach (FileSystemAccessRule oFSAParent in _oParent._lstFSA)
            {
                bool bFSACheckFlag = false;
                FileSystemAccessRule oFSAChild;
                foreach (FileSystemAccessRule oFSATemp in _lstFSA)
                {
                    oFSAChild = oFSATemp;
                    if (_oSRInstance.bAbortExecutionTrial) throw new expAbortedByTrial();
                    if (_oSRInstance.bAbortExecution) throw new expAbortedByUser();
                    if (bFSACheckFlag |= CompareACE(oFSAParent, oFSAChild)) { break; }
                }
                if (!bFSACheckFlag) return false;
            }
            return true;
        }

        /// <summary>
        /// Compare parent and child FileSystemAccessRule
        /// </summary>
        /// <param name="oFSAParent"></param>
        /// <param name="oFSAChild"></param>
        /// <returns></returns>
        private bool CompareACE(FileSystemAccessRule oFSAParent, FileSystemAccessRule oFSAChild)
        {
            // Inherited child rules match without further checks.
            if (oFSAChild.IsInherited) return true;
            // Explicit rules must agree on SID, on allow or deny, and on the rights string.
            if (oFSAParent.IdentityReference.Value != oFSAChild.IdentityReference.Value) return false;
            if (oFSAParent.AccessControlType != oFSAChild.AccessControlType) return false;
            if (sxSRACE.GetFileSystemRightString(oFSAParent) != sxSRACE.GetFileSystemRightString(oFSAChild)) return false;

            sxSRACE.e_ApplyTo eParentApplyTo = sxSRACE.GetApplyTo(oFSAParent);
            sxSRACE.e_ApplyTo eChildApplyTo = sxSRACE.GetApplyTo(oFSAChild);
            // Different scopes still match when the parent's scope covers this object's kind.
            // Example: a parent FILES_ONLY rule matches a file's equal explicit rule of any scope,
            // but a subfolder's only if that rule is FILES_ONLY too.
            if (eParentApplyTo == eChildApplyTo) return true;
            if (eParentApplyTo == sxSRACE.e_ApplyTo.THIS_FOLDER_SUBFOLDERS_AND_FILES) return true;
            if ((eParentApplyTo == sxSRACE.e_ApplyTo.THIS_FOLDER_AND_SUBFOLDERS || eParentApplyTo == sxSRACE.e_ApplyTo.SUBFOLDERS_ONLY) && _eObjectType == e_Object_Type.FOLDER) return true;
            if ((eParentApplyTo == sxSRACE.e_ApplyTo.SUBFOLDERS_AND_FILES_ONLY || eParentApplyTo == sxSRACE.e_ApplyTo.FILES_ONLY) && _eObjectType == e_Object_Type.FILE) return true;
            return false;
        }
        #endregion

        public override string ToString()
        {
            // The root's path comes back expanded; every other path is the FullName it was built
            // from.
            return this._sPath;
        }

        private bool IsFileMatchToPattern(string sFileName, string pattern)
        {
            // Only the last path segment is matched, and a new compiled Regex is built for every
            // file checked.
            sFileName = Path.GetFileName(sFileName);
            Regex regex = FindFilesPatternToRegex.Convert(pattern);
            return regex.IsMatch(sFileName);
        }

        /// <summary>
        /// Turns a Windows search pattern into an anchored, case-insensitive regex, in which a
        /// three-character extension after a dot also matches longer extensions.
        /// </summary>
        internal static class FindFilesPatternToRegex
        {
            private static Regex HasQuestionMarkRegEx = new Regex("\\?", RegexOptions.Compiled);
            private static Regex HasAsteriskRegex = new Regex("\\*", RegexOptions.Compiled);
            /// <summary>
            /// Rejects '/', ':', '&lt;', '&gt;', '|' and the double quote; the backslash only
            /// escapes the slash inside the class.
            /// </summary>
            private static Regex IlegalCharactersRegex = new Regex("[" + @"\/:<>|" + "\"]", RegexOptions.Compiled);
            /// <summary>
            /// Needs at least one character before the last dot, and group 1 is the extension after
            /// it: "*.txt" yields "txt", while ".txt" does not match.
            /// </summary>
            private static Regex CatchExtentionRegex = new Regex(@"^\s*.+\.([^\.]+)\s*$", RegexOptions.Compiled);
            private static string NonDotCharacters = @"[^.]*";
            public static Regex Convert(string pattern)
            {
                if (pattern == null)
                {
                    throw new ArgumentNullException();
                }
                pattern = pattern.Trim();
                if (pattern.Length == 0)
                {
                    throw new ArgumentException("Pattern is empty.");
                }
                if (IlegalCharactersRegex.IsMatch(pattern))
                {
                    throw new ArgumentException("Patterns contains ilegal characters.");
                }
                // Example: for "*.cs" the extension has 2 characters, so matchExact is true and
                // the result is ^.*\.cs$. A '?' anywhere also forces exact matching.
                bool hasExtension = CatchExtentionRegex.IsMatch(pattern);
                bool matchExact = false;
                if (HasQuestionMarkRegEx.IsMatch(pattern))
                {
                    matchExact = true;
                }
                else if (hasExtension)
                {
                    matchExact = CatchExtentionRegex.Match(pattern).Groups[1].Length != 3;
                }
                // Escape turns * into \* and ? into \?, which the two replacements rewrite as .*
                // and . while dots and other characters stay literal.
                string regexString = Regex.Escape(pattern);
                regexString = "^" + Regex.Replace(regexString, @"\\\*", ".*");
                regexString = Regex.Replace(regexString, @"\\\?", ".");
                // Example: "*.txt" becomes ^.*\.txt[^.]*$, which matches report.txt and
                // report.txtx but not report.txt.bak.
                if (!matchExact && hasExtension)
                {
                    regexString += NonDotCharacters;
                }
                regexString += "$";
                // IgnoreCase makes "*.TXT" and "*.txt" select the same files.
                Regex regex = new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                return regex;

            }
        }
    } 
}
