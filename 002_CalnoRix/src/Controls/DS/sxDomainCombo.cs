using System.Collections.Generic;
using System.Windows.Forms;
using System.DirectoryServices;

namespace CalnoRix.Controls.DS
{
    /// <summary>
    /// Called Combobox to enumerates domains where user needs to login to.
    /// </summary>
    public class sxDomainCombo : DevComponents.DotNetBar.Controls.ComboBoxEx
    {
        private Dictionary<string,CalnoRix.DS.dsDomain> _dictDomains = new Dictionary<string, CalnoRix.DS.dsDomain>();

        /// <summary>
        /// empty constructor
        /// </summary>
        public sxDomainCombo():base()
        {
            this.Items.Clear();
            // The list is filled once, at construction, from the domain cache. A null result
            // leaves the combo empty.
            // Without a directory (no domain trust can be listed) the list stays empty.
            try { _dictDomains = CalnoRix.DS.Cache.dsCache.Domains.EnumTrustedDomains(); }
            catch (System.Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); return; }
            if (_dictDomains == null)
                return;
            foreach (CalnoRix.DS.dsDomain domain in _dictDomains.Values)
            {
                // Only the domain name is stored as an item, and oSelectedDomain looks the domain
                // up again by this text.
                this.Items.Add(domain.DomainName);

            }
        }

        /// <summary>
        /// Gets the domain for the selected item
        /// </summary>
       public CalnoRix.DS.dsDomain  oSelectedDomain
        {
            get
            {
                // Looks the name up in the cache rather than in _dictDomains. With nothing
                // selected, it returns null.
                if(this.SelectedItem !=null)
                    return CalnoRix.DS.Cache.dsCache.Domains.GetDomain( this.SelectedItem.ToString());
                return null;
            }
        }
    }
}
