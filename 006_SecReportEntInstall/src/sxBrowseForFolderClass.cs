using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SecReportEnt.Install
{
    /// <summary>
    /// Summary description for sxBrowseForFolderClass.
    /// </summary>
    /// 
    public class sxBrowseForFolderClass : FolderNameEditor
    {
        /// <summary>
        /// The browser is kept in a field so the finalizer can dispose it. Each call replaces it
        /// with a new one.
        /// </summary>
        FolderNameEditor.FolderBrowser myFolderBrowser;

        /// <summary>
        /// Browses for a folder for the current program.
        /// </summary>
        /// <param name="title"> Title for the INPUT BOX.</param>
        /// <param name="owner"> Owner form of the message box.new ItemList1.Form1().</param>
        /// <returns> selected Directory.</returns>
        public string BrowseForFolder(string title, IWin32Window owner, string sDirectoryPath)
        {
            // Any failure, including an invalid start directory, returns an empty string. A
            // cancelled dialog returns whatever DirectoryPath holds.
            string retVal = string.Empty;

            try
            {
                myFolderBrowser = new FolderBrowser();
                myFolderBrowser.Style = FolderNameEditor.FolderBrowserStyles.ShowTextBox;
                myFolderBrowser.Description = title; // setting the INPUT BOx title.
                // This changes the working directory for the whole process while the dialog is
                // shown, and it is restored before the method returns.
                string previousDirectory = System.IO.Directory.GetCurrentDirectory();
                if (!string.IsNullOrEmpty(sDirectoryPath))
                    System.IO.Directory.SetCurrentDirectory(sDirectoryPath);
                try
                {
                    myFolderBrowser.ShowDialog(owner);
                    retVal = myFolderBrowser.DirectoryPath;
                }
                finally
                {
                    System.IO.Directory.SetCurrentDirectory(previousDirectory);
                }
            }
            catch {}

            return retVal;
        }

        ~sxBrowseForFolderClass()
        {
            if (myFolderBrowser != null)
                myFolderBrowser.Dispose();
        }
    }
}
