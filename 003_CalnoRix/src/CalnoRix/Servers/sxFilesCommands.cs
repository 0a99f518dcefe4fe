using System;

using System.Threading;
using System.IO;

using CalnoRix.Servers;
using libCalnoRixCommon.Properties;

namespace CalnoRix.Servers
{
    /// <summary>
    /// Copies folder trees to the server named by the protocol over admin shares such as C$. The
    /// source and target are held in fields, so one instance handles only one copy at a time.
    /// </summary>
    public class sxFilesCommands : sxCommandsBase
    {
        private Thread m_oCopyThread;
        private string m_TargetFile;
        private string m_SourceFile;
        
        /// <summary>
        /// Constructor for sxFilesCommands
        /// </summary>
        /// <param name="oProtocol">RPC-Protocol for function-calls</param>        
        public sxFilesCommands(sxRPCProtocol oProtocol)
            : base(oProtocol)
        { }
        #region Properties
        private sxRPCProtocol oProtocol
        {
            get { return (sxRPCProtocol)_oProtocolBase; }
        }

        private string sServerName
        {
            get { return oProtocol.sServerName; }
        }
        #endregion Properties

        #region Private Methods        
        /// <summary>
        /// Clears the last error first. A null protocol returns false and leaves the error empty.
        /// </summary>
        private bool ValidateProtocol()
        {
            _sLastError = "";
            if (oProtocol == null)
            {
                return false;
            }
            if (oProtocol.eAvailabilityStatus != sxRPCProtocol.e_Availability_Status.ONLINE)
            {
                _sLastError = Resources.ErrorAvailability;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies files synchronous
        /// </summary>
        /// <returns>true if copying succeed</returns>
        private bool CopyFilesSynchronous()
        {
            if (!ValidateProtocol())
            {
                return false;
            }

            bool bSuccess = true;

            try
            {
                //Check, if target directory exist
                if (!System.IO.Directory.Exists(m_TargetFile))
                    System.IO.Directory.CreateDirectory(m_TargetFile);

                //SourceFile is Path of file on Server under oProtocol.sServerName
                //collect all files of src-tree
                string[] files1 = System.IO.Directory.GetFiles(m_SourceFile, "*.*", SearchOption.AllDirectories);

                //collect all files of dest-tree
                string[] files2 = System.IO.Directory.GetFiles(m_TargetFile, "*.*", SearchOption.AllDirectories);

                foreach (string rootfile in files1)
                {
                    // Uses &= so every file is still tried after a failure. The result is false if
                    // any copy failed.
                    bSuccess &= copyFile(rootfile, files2);
                }

                return bSuccess;
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorEnumFiles, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies files asynchronous
        /// </summary>
        private void CopyFilesAsynchronousCore()
        {            
            // The background thread's result is discarded, so failures can be read only through
            // the last error afterwards.
            m_oCopyThread = new Thread(new ThreadStart(thrdCopyFiles));
            m_oCopyThread.Start();
        }

        /// <summary>
        /// Copies a file only when it is missing on the target or its write time differs in either
        /// direction. Identical timestamps are skipped.
        /// </summary>
        private bool copyFile(string sFullPath, string[] destfiles)
        {
            string sFile = sFullPath.Substring(m_SourceFile.Length);
            // Relative directory of the file under the source root. It is empty for files that sit
            // directly in the root, with or without a backslash after the root.
            string sPathLeft = sFile.Substring(0, Math.Max(0, sFile.LastIndexOf(@"\")));

            if (sPathLeft != "" && !System.IO.Directory.Exists(m_TargetFile + sPathLeft))
            {
                System.IO.Directory.CreateDirectory(m_TargetFile + sPathLeft);
            }

            foreach (string destfile in destfiles)
            {
                //Replace server:\ with IPC$-Path                
                string path = destfile.Replace(':', '$');
                if (!path.Contains(@"\\"))
                {
                    path = @"\\" + sServerName + @"\" + path;
                }

                // Matches the files by their path relative to each root. The comparison is
                // case-sensitive.
                if (sFile == destfile.Substring(m_TargetFile.Length))
                {
                    if (System.IO.File.GetLastWriteTime(path) !=
                        System.IO.File.GetLastWriteTime(sFullPath))
                    {
                        return copyFileCore(sFullPath, path);
                    }
                    return true;
                }
            }

            return copyFileCore(sFullPath, m_TargetFile + sFile);
        }

        private bool copyFileCore(string sSource, string sTarget)
        {
            try
            {
                File.Copy(sSource, sTarget, true);
                return true;
            }
            catch (Exception ex)
            {
                _sLastError = string.Format(Resources.ErrorCopyFile, ex.Message);
                return false;
            }
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// This thread copys all files from this directory 
        /// and all files from subdirectories
        /// </summary>
        private void thrdCopyFiles()
        {
            CopyFilesSynchronous();            
        }

        /// <summary>
        /// Copy files Synchronous
        /// </summary>
        public bool CopyFiles(string sSourceTransferDir, string sTargetTransferDir)
        {
            m_SourceFile = sSourceTransferDir;

            //Add Store if not local Client            
            if (sTargetTransferDir.LastIndexOf(":") >= 0)
            {
                m_TargetFile = "\\\\" + oProtocol.sServerName + "\\" + sTargetTransferDir.Replace(':', '$');
            }
            else
            {
                m_TargetFile = sTargetTransferDir;
            }

            return CopyFilesSynchronous();            
        }

        /// <summary>
        /// Copy files asynchronous
        /// </summary>
        public void CopyFilesAsync(string sSourceTransferDir, string sTargetTransferDir)
        {
            m_SourceFile = sSourceTransferDir;
            // Unlike CopyFiles, the target is taken as given, with no server share added.
            m_TargetFile = sTargetTransferDir;

            CopyFilesAsynchronousCore();
        }

        /// <summary>
        /// Checks if there exists a file.
        /// </summary>
        public bool exist(string sFile, bool onServer)
        {
            string src;            
            if (!onServer)
            {
                return File.Exists(sFile);
            }
            else
            { 
               // Maps a local drive path on the server to its admin share, for example "C:\a.txt"
               // becomes "\\server\C$\a.txt".
               src = "\\\\" + oProtocol.sServerName + "\\" + sFile.Replace(':', '$');
               return File.Exists(src);
            }
        }
        #endregion Public methods
    }
}
