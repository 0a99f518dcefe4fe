using System.DirectoryServices;

namespace CalnoRix.DS
{
    /// <summary>
    /// Base of the keys and values of the settings tree stored in the directory.
    /// </summary>
    public class dsDirectoryItem
    {
        protected DirectoryEntry _oDE;

        protected dsDirectoryItem()
        {
        }

        protected dsDirectoryItem(DirectoryEntry oDE)
        {
            _oDE = oDE;
        }

        public DirectoryEntry oDE
        {
            get { return _oDE; }
        }

        /// <summary>
        /// The entry's name without its "OU="/"CN=" prefix.
        /// </summary>
        public string Name
        {
            get
            {
                string sName = _oDE.Name;
                return sName.Substring(sName.IndexOf('=') + 1);
            }
        }

        public virtual string Path
        {
            get { return _oDE.Path; }
        }
    }
}
