/*
 * Lists the domains from the domain cache's trusted-domain enumeration as items with a domain
 * icon, and maps the selected items back to domain objects. Init fills both the item list and the
 * dictionary that arrSelectedDomains reads, so it must run before selections are read. The item
 * text is the domain name, and that text is the key used to look each selected domain up again.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Collections.Generic;
using CalnoRix.DS;
using CalnoRix.DS.Cache;
using System.DirectoryServices;
using System.Windows.Forms;

namespace CalnoRix.Controls.DS
{
    public class sxDomainListView : ListViewEx
    {
        private ImageList _imgSmallImageList = new ImageList();
        public sxDomainListView()
        {

        }
        private Dictionary<string, dsDomain> _dictDomains = null;
        public void Init()
        {
            Items.Clear();
            _imgSmallImageList.Images.Add("domain", libCalnoRixCommon.Properties.Resources.ADDomain_16);
            this.SmallImageList = _imgSmallImageList;
            View = System.Windows.Forms.View.List;

            // If enumeration returns null, the list stays empty and _dictDomains stays null.
            // Without a directory (no domain trust can be listed) the list stays empty.
            try { _dictDomains = dsCache.Domains.EnumTrustedDomains(); }
            catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex.Message); return; }
            if (_dictDomains == null) return;
            Items.Clear();
            foreach (dsDomain oDom in _dictDomains.Values)
            {
                // The item text is the domain name and the image key is "domain".
                // arrSelectedDomains uses this text as the dictionary key.
                Items.Add(oDom.DomainName, "domain");
            }

            this.Refresh();
        }

        public dsDomain[] arrSelectedDomains
        {
            get
            {
                dsDomain[] arrRet = new dsDomain[0];
                int iCount = 0;
                foreach (ListViewItem oLvItem in Items)
                {
                    if (oLvItem.Selected)
                    {
                        // The array grows by one for each selected item, so its length equals the
                        // selection count. With nothing selected, an empty array is returned
                        // rather than null.
                        Array.Resize(ref arrRet, iCount + 1);
                        arrRet[iCount] = _dictDomains[oLvItem.Text];
                        iCount++;
                    }
                }
                return arrRet;
            }
        }
    }
}
