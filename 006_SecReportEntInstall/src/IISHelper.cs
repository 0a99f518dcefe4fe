/*
 * Wraps System.DirectoryServices calls that edit IIS metabase entries by path. CreateApplication
 * calls the entry's AppCreate2 method with the isolation flag as an integer, sets the friendly
 * name and commits. CreateWebDirectory first calls EntryExists, so repeated calls do nothing, and
 * EntryExists treats any failure to bind an entry as absent.
 */
using System;
using System.DirectoryServices;
using System.Security.Principal;
using System.Security.AccessControl;

namespace SecReportEnt.Install
{

    public enum IIsInProcessFlags
    {
        InProcess = 0,
        OutOfProcess = 1,
        Pooled = 2
    }

    public static class IIsHelper
    {
        /// <summary>
        /// The flag's integer value goes straight to AppCreate2. The friendly name is written only
        /// after that call, and CommitChanges saves it.
        /// </summary>
        public static void CreateApplication(string path, string name, IIsInProcessFlags flag)
        {
            using (DirectoryEntry og_cOfWebServerSettings = new DirectoryEntry(path))
            {
                og_cOfWebServerSettings.Invoke("AppCreate2", new object[] { (int)flag });
                og_cOfWebServerSettings.Properties["AppFriendlyName"].Value = name;
                og_cOfWebServerSettings.CommitChanges();
            }
        }

        /// <summary>
        /// Returns without doing anything when parentPath + "/" + name already exists; otherwise it
        /// creates an IIsWebDirectory child and commits it.
        /// </summary>
        public static void CreateWebDirectory(string parentPath, string name)
        {
            if (EntryExists(parentPath + "/" + name))
                return;

            using (DirectoryEntry root = new DirectoryEntry(parentPath))
            {
                DirectoryEntry newDirEntry = (DirectoryEntry)root.Invoke("Create", new object[] { "IIsWebDirectory", name });
                newDirEntry.CommitChanges();
            }
        }

        /// <summary>
        /// Binding to an entry that does not exist throws, so any exception means false.
        /// </summary>
        public static bool EntryExists(String path)
        {
            try
            {
                using (DirectoryEntry site = new DirectoryEntry(path))
                {
                    // if the entry does not exist, this will throw an exception
                    return site.Guid != Guid.Empty;
                }
            }
            catch { return false; }
        }
    }
}
