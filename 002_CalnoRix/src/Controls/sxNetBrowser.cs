/*
 * A WinForms user control for browsing the network at two levels: a list of domains, and then the
 * machines in one chosen domain. A filter panel lists server types, each tagged with its
 * SV_101_TYPES flag, and the flags the user has selected decide which machines a domain lists. An
 * sxNetworkBrowser supplies the domains, and a domain it discovers later is added to the top-level
 * list on the UI thread. The fields _bIsTopLevel, _sSelectedDomain and _SelectedComputers record
 * which level is shown and what is picked there, and every level change resets them. Opening a
 * machine raises evntMacineSelected with its ServerInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix.API;
using SV_101_TYPES = CalnoRix.API.apiNet.SV_101_TYPES;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Network browser control
    /// </summary>
    public class sxNetBrowser : System.Windows.Forms.UserControl
    {
        /// <summary>
        ///  Event called when the user changes the filter options selection
        /// </summary>
        public event EventHandler evntSelectedOptionsChanged;

        /// <summary>
        /// Event called when machine is selected
        /// </summary>
        public event MachineSelectedEventHandler evntMacineSelected;

        /// <summary>
        /// The browser logic
        /// </summary>
        private sxNetworkBrowser _oBrowser;

        /// <summary>
        /// Goes back to the domains
        /// </summary>
        ListViewItem oBackToDomains;

        /// <summary>
        /// The selected domain
        /// </summary>
        private string _sSelectedDomain;

        /// <summary>
        /// Mask of the types offered in the filter list, computed by InitOptions as the browser's
        /// AllOptions minus the excluded types; SelectedOptions returns it when "All" is chosen.
        /// </summary>
        SV_101_TYPES excepatable;

        /// <summary>
        /// computers selected from the list 
        /// </summary>
        private List<ServerInfo> _SelectedComputers;

        /// <summary>
        /// Types excluded from the options
        /// </summary>
        private SV_101_TYPES _eExcluded;

        /// <summary>
        /// Filter options, one tile per type; each item's Tag holds its SV_101_TYPES value.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ListViewEx lstOptions;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel1;
        /// <summary>
        /// Shows domain names at the top level, or the back item followed by machines whose Tag is
        /// their ServerInfo.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ListViewEx lstItems;
        private ImageList imgListItems;

        /// <summary>
        /// Returns the live list kept in step with selection in lstItems; it is emptied whenever
        /// the view switches level or is refreshed.
        /// </summary>
        public List<ServerInfo> SelectedComputers
        {
            get
            {
                return _SelectedComputers;
            }
        }

        /// <summary>
        /// Empty while the domain list is shown, otherwise the name of the domain being browsed.
        /// </summary>
        public string sSelectedDomain
        {
            get
            {
                return _sSelectedDomain;
            }
        }

        /// <summary>
        /// True while the domain list is shown; the selection, double-click and listing methods
        /// branch on it.
        /// </summary>
        bool _bIsTopLevel=true;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// _eExcluded must be set before Init, because InitOptions reads ExcludedOptions to build
        /// the filter list.
        /// </summary>
        public sxNetBrowser()
        {
            InitializeComponent();

            _eExcluded = SV_101_TYPES.DEFAULT;
            Init();
        }

        /// <summary>
        /// Order matters here: the browser must exist before InitOptions reads AllOptions, and the
        /// selection list must exist before ShowTopLevel clears it. The back item can be created
        /// last, since only EnterDomain uses it.
        /// </summary>
        private void Init()
        {
            _SelectedComputers = new List<ServerInfo>();
            _oBrowser = new sxNetworkBrowser();
            _oBrowser.DomainDiscovered += new DomainDiscoveredEventHandler(_oBrowser_DomainDiscovered);

            InitOptions();

            ShowTopLevel();
            oBackToDomains = new ListViewItem();
            oBackToDomains.Text = "";
            oBackToDomains.ImageIndex = 0;
            oBackToDomains.ToolTipText = "Back to domain list";
        }

        /// <summary>
        /// The browser may raise this from another thread. In that case the handler queues itself
        /// onto the UI thread with BeginInvoke, or drops the event if the control has no window
        /// handle yet. A domain found while a domain is open is not shown then, but ShowTopLevel
        /// lists it again from _oBrowser.Domains on return.
        /// </summary>
        void _oBrowser_DomainDiscovered(object sender, DomainDiscoveredEventArgs e)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated)
                {
                    DomainDiscoveredEventHandler oFunction=new DomainDiscoveredEventHandler(_oBrowser_DomainDiscovered);
                    this.BeginInvoke(oFunction,sender,e);
                }
                return;
            }

            if (_bIsTopLevel)
            {
                ListViewItem oItem = new ListViewItem();
                oItem.Text = e.oDomain.Name;
                oItem.ImageIndex = 0;
                lstItems.Items.Add(oItem);
            }
        }

        /// <summary>
        /// Rebuilds the filter list, which also drops any current option selection. For example, if
        /// AllOptions contains SERVER and XENIX_SERVER, the default mask removes XENIX_SERVER and
        /// only SERVER is listed after "All".
        /// </summary>
        private void InitOptions()
        {
            lstOptions.Items.Clear();

            Array oOptions = Enum.GetValues(typeof(SV_101_TYPES));
            // Excluding unknown or unused options
            SV_101_TYPES mask = GetDefaultExcludeTypes() | ExcludedOptions;

            excepatable = _oBrowser.AllOptions & ~mask;

            // "All" is always listed first, whatever the mask leaves.
            AddOption(SV_101_TYPES.ALL);

            foreach (SV_101_TYPES oOption in oOptions)
            {
                // A value made of several flags is listed only when every one of its bits survives
                // the mask.
                if ((excepatable & oOption) == oOption)
                {
                    AddOption(oOption);
                }
            }
        }

        private void AddOption(SV_101_TYPES item)
        {
            ListViewItem oItem = new ListViewItem();
            oItem.Text = GetOptionString(item);
            oItem.ToolTipText = GetOptionToolTip(item);
            oItem.Tag = item;

            lstOptions.Items.Add(oItem);
        }

        /// <summary>
        /// Resets to the domain list: it clears the selected domain and the picked machines, and
        /// allows single selection only, since entering works on one domain.
        /// </summary>
        private void ShowTopLevel()
        {
            _sSelectedDomain = "";
            _SelectedComputers.Clear();
            _bIsTopLevel = true;
            lstItems.MultiSelect = false;
            lstItems.Items.Clear();
            foreach (sxDomainBrowser oDomain in _oBrowser.Domains.SafeIterator())
            {
                ListViewItem oItem = new ListViewItem();
                oItem.Text = oDomain.Name;
                oItem.ImageIndex = 0;
                lstItems.Items.Add(oItem);
            }
        }

        /// <summary>
        /// Rebuilds the list for one domain using the current filter flags. The back item sits
        /// first and has no Tag, which is why the selection and listing methods skip it. Machines
        /// use image index 1 and domains use 0, so a replacement image list must keep those
        /// positions.
        /// </summary>
        private void EnterDomain(string sDomain)
        {
            _sSelectedDomain = sDomain;
            _bIsTopLevel = false;
            lstItems.MultiSelect = true;
            lstItems.Items.Clear();
            _SelectedComputers.Clear();
            lstItems.Items.Add(oBackToDomains);
            sxDomainBrowser oDomain = _oBrowser.Domains[sDomain];
            foreach (ServerInfo oInfo in oDomain.Select(SelectedOptions))
            {
                ListViewItem oItem = new ListViewItem();
                oItem.Text = oInfo.sName;
                oItem.ImageIndex = 1;
                oItem.Tag = oInfo;
                oItem.ToolTipText = GetToolTip(oInfo);
                lstItems.Items.Add(oItem);
            }
        }

        /// <summary>
        /// Builds a three-line tooltip of name, comment, and OS with its version. With major 5 and
        /// minor 1, the last line ends in "(5.1)", directly after the OS text.
        /// </summary>
        private string GetToolTip(ServerInfo oInfo)
        {
            string sRet = oInfo.sName + System.Environment.NewLine;
            sRet += oInfo.sComment + System.Environment.NewLine;
            sRet += oInfo.sOS + "(" + oInfo.iVersionMajor.ToString() + "." + oInfo.iVersionMinor.ToString() + ")";
            return sRet;
        }

        /// <summary>
        /// The types excluded from the options
        /// </summary>
        /// <value>The <see cref="SV_101_TYPES"/></value>
        public SV_101_TYPES ExcludedOptions
        {
            get
            {
                return _eExcluded;
            }
            // Rebuilds the options only on a real change, so setting the same value keeps the
            // user's current filter selection.
            set
            {
                bool bReDo = _eExcluded != value;
                _eExcluded = value;
                if (bReDo)
                    InitOptions();
            }
        }

        /// <summary>
        /// Maps each flag to its label; a value with no case gets an empty string.
        /// </summary>
        private string GetOptionString(SV_101_TYPES eOption)
        {
            string sText = "";
            switch (eOption)
            {
                case SV_101_TYPES.WORKSTATION:
                    sText = "All workstations";
                    break;
                case SV_101_TYPES.SERVER:
                    sText = "Server";
                    break;
                case SV_101_TYPES.SQLSERVER:
                    sText = "SQL Server";
                    break;
                case SV_101_TYPES.DOMAIN_CTRL:
                    sText = "Primary domain controller";
                    break;
                case SV_101_TYPES.DOMAIN_BAKCTRL:
                    sText = "Backup domain controller";
                    break;
                case SV_101_TYPES.TIME_SOURCE:
                    sText = "Timesource Server";
                    break;
                case SV_101_TYPES.AFP:
                    sText = "AFP Server";
                    break;
                case SV_101_TYPES.NOVELL:
                    sText = "Novell server";
                    break;
                case SV_101_TYPES.DOMAIN_MEMBER:
                    sText = "Domain Member";
                    break;
                case SV_101_TYPES.PRINTQ_SERVER:
                    sText = "Print queue";
                    break;
                case SV_101_TYPES.DIALIN_SERVER:
                    sText = "Dial-in Server";
                    break;
                case SV_101_TYPES.XENIX_SERVER:
                    sText = "Xenix Server";
                    break;
                case SV_101_TYPES.NT:
                    sText = "NT";
                    break;
                case SV_101_TYPES.WFW:
                    sText = "Windows for Workgroups";
                    break;
                case SV_101_TYPES.SERVER_NT:
                    sText = "NT Server";
                    break;
                case SV_101_TYPES.POTENTIAL_BROWSER:
                    sText = "Potential browser";
                    break;
                case SV_101_TYPES.BACKUP_BROWSER:
                    sText = "Backup Browser";
                    break;
                case SV_101_TYPES.MASTER_BROWSER:
                    sText = "Master browser";
                    break;
                case SV_101_TYPES.DOMAIN_MASTER:
                    sText = "Domain Master";
                    break;
                case SV_101_TYPES.SERVER_OSF:
                    sText = "Server OSF";
                    break;
                case SV_101_TYPES.SERVER_VMS:
                    sText = "Server VMS";
                    break;
                case SV_101_TYPES.WINDOWS:
                    sText = "Windows";
                    break;
                case SV_101_TYPES.DFS:
                    sText = "DFS";
                    break;
                case SV_101_TYPES.CLUSTER_NT:
                    sText = "Server clusters";
                    break;
                case SV_101_TYPES.TERMINALSERVER:
                    sText = "Terminal Server";
                    break;
                case SV_101_TYPES.MFPN_SERVER:
                    sText = "MFPN Server";
                    break;
                case SV_101_TYPES.LOCAL_LIST_ONLY:
                    sText = "Local List Only";
                    break;
                case SV_101_TYPES.ALTERNATE_XPORT:
                    sText = "Alternate Xport";
                    break;
                case SV_101_TYPES.DCE:
                    sText = "DCE";
                    break;
                case SV_101_TYPES.CLUSTER_VS_NT:
                    sText = "Cluster virtual servers";
                    break;
                case SV_101_TYPES.DOMAINENUM:
                    sText = "The primary domain";
                    break;
                case SV_101_TYPES.ALL:
                    sText = "All";
                    break;
                default:
                    break;
            }
            return sText;
        }

        /// <summary>
        /// Longer text shown as the tooltip of each option tile; "All" is described as no filter.
        /// </summary>
        private string GetOptionToolTip(SV_101_TYPES eOption)
        {
            string sText = "";
            switch (eOption)
            {
                case SV_101_TYPES.WORKSTATION:
                    sText = "All workstations";
                    break;
                case SV_101_TYPES.SERVER:
                    sText = "All computers that run the Server service";
                    break;
                case SV_101_TYPES.SQLSERVER:
                    sText = "Any server that runs Microsoft SQL Server";
                    break;
                case SV_101_TYPES.DOMAIN_CTRL:
                    sText = "A server that is primary domain controller";
                    break;
                case SV_101_TYPES.DOMAIN_BAKCTRL:
                    sText = "Any server that is a backup domain controller";
                    break;
                case SV_101_TYPES.TIME_SOURCE:
                    sText = "Any server that runs the Timesource service";
                    break;
                case SV_101_TYPES.AFP:
                    sText = "Any server that runs the Apple Filing Protocol (AFP) file service";
                    break;
                case SV_101_TYPES.NOVELL:
                    sText = "Any server that is a Novell server";
                    break;
                case SV_101_TYPES.DOMAIN_MEMBER:
                    sText = "Any computer that is LAN Manager 2.x domain member";
                    break;
                case SV_101_TYPES.PRINTQ_SERVER:
                    sText = "Any computer that shares a print queue";
                    break;
                case SV_101_TYPES.DIALIN_SERVER:
                    sText = "Any server that runs a dial-in service";
                    break;
                case SV_101_TYPES.XENIX_SERVER:
                    sText = "Any server that is a Xenix server";
                    break;
                case SV_101_TYPES.NT:
                    sText = "A workstation or server";
                    break;
                case SV_101_TYPES.WFW:
                    sText = "Any computer that runs Windows for Workgroups";
                    break;
                case SV_101_TYPES.SERVER_NT:
                    sText = "Any server that is not a domain controller";
                    break;
                case SV_101_TYPES.POTENTIAL_BROWSER:
                    sText = "Any computer that can run the browser service";
                    break;
                case SV_101_TYPES.BACKUP_BROWSER:
                    sText = "A computer that runs a browser service as backup";
                    break;
                case SV_101_TYPES.MASTER_BROWSER:
                    sText = "A computer that runs the master browser service";
                    break;
                case SV_101_TYPES.DOMAIN_MASTER:
                    sText = "A computer that runs the domain master browser";
                    break;
                case SV_101_TYPES.SERVER_OSF:
                    sText = "Server OSF";
                    break;
                case SV_101_TYPES.SERVER_VMS:
                    sText = "Server VMS";
                    break;
                case SV_101_TYPES.WINDOWS:
                    sText = "A computer that runs Windows";
                    break;
                case SV_101_TYPES.DFS:
                    sText = "DFS";
                    break;
                case SV_101_TYPES.CLUSTER_NT:
                    sText = "Server clusters available in the domain";
                    break;
                case SV_101_TYPES.TERMINALSERVER:
                    sText = "A server running the Terminal Server service";
                    break;
                case SV_101_TYPES.MFPN_SERVER:
                    sText = "Any server that runs the Microsoft File and Print for NetWare service";
                    break;
                case SV_101_TYPES.LOCAL_LIST_ONLY:
                    sText = "Any computer maintained in a list by the browser. This has meaning only on the master browser (or on a computer that has been the master browser in the past). The master browser is the computer that currently has rights to determine which computers can be servers or workstations on the network";
                    break;
                case SV_101_TYPES.ALTERNATE_XPORT:
                    sText = "Alternate Xport";
                    break;
                case SV_101_TYPES.DCE:
                    sText = "DCE";
                    break;
                case SV_101_TYPES.CLUSTER_VS_NT:
                    sText = "Cluster virtual servers available in the domain";
                    break;
                case SV_101_TYPES.DOMAINENUM:
                    sText = "The primary domain";
                    break;
                case SV_101_TYPES.ALL:
                    sText = "No Filter";
                    break;
                default:
                    break;
            }
            return sText;
        }

        /// <summary>
        /// Six types that are always hidden from the filter list, on top of ExcludedOptions.
        /// </summary>
        private SV_101_TYPES GetTypesNotInMSDN()
        {
            return SV_101_TYPES.XENIX_SERVER | SV_101_TYPES.SERVER_OSF | SV_101_TYPES.SERVER_VMS | SV_101_TYPES.DFS | SV_101_TYPES.DCE | SV_101_TYPES.ALTERNATE_XPORT;
        }

        private SV_101_TYPES GetDefaultExcludeTypes()
        {
            return GetTypesNotInMSDN();
        }

        /// <summary>
        /// ORs together the flags of the selected tiles, starting from DEFAULT. For example, SERVER
        /// plus SQLSERVER gives SERVER | SQLSERVER. If "All" is among the selected tiles, the full
        /// offered mask is returned at once, so "All" never adds types that the list excludes.
        /// </summary>
        public SV_101_TYPES SelectedOptions
        {
            get
            {
                SV_101_TYPES eRet = SV_101_TYPES.DEFAULT;

                foreach (ListViewItem oItem in lstOptions.Items)
                {
                    if (!oItem.Selected) continue;
                    SV_101_TYPES eOption = (SV_101_TYPES)oItem.Tag;
                    if (eOption == SV_101_TYPES.ALL) return excepatable;
                    eRet |= eOption;
                }
                return eRet;
            }
        }

        private void lstOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only selection events count, so deselecting a tile neither refreshes the list nor raises
        /// the event. When a domain is open, it is re-entered to apply the new filter, which also
        /// clears the picked machines.
        /// </summary>
        private void lstOptions_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (!e.IsSelected) return;
            if (!string.IsNullOrEmpty(_sSelectedDomain))
                EnterDomain(_sSelectedDomain);
            if (evntSelectedOptionsChanged != null)
                evntSelectedOptionsChanged(this, EventArgs.Empty);
        }

        private void lstItems_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            EnterItem(lstItems.GetItemAt(e.X, e.Y));
        }

        /// <summary>
        /// At the top level the item text serves as the domain key. Inside a domain, the back item
        /// returns to the domain list and any other item raises the machine event with its
        /// ServerInfo; a null item (a click on empty space) is ignored.
        /// </summary>
        private void EnterItem(ListViewItem oItem)
        {
            if (oItem == null) return;
            if (_bIsTopLevel)
                EnterDomain(oItem.Text);
            else
            {
                if (oItem == oBackToDomains)
                    ShowTopLevel();
                else
                {
                    if (evntMacineSelected != null)
                        evntMacineSelected(this, new MachineSelectedEventArgs((ServerInfo)oItem.Tag));
                }
            }
        }
        private void lstItems_KeyDown(object sender, KeyEventArgs e)
        {
            // Return or Ctrl+A acts on the first selected item only.
            if (e.KeyCode != Keys.Return && !(e.Control && e.KeyCode == Keys.A)) return;

            if(this.lstItems.SelectedItems != null && this.lstItems.SelectedItems.Count>0)
                EnterItem(this.lstItems.SelectedItems[0]);
        }

        public Size ItemsImageSize
        {
            get
            {
                return this.imgListItems.ImageSize;
            }
            set
            {
                this.imgListItems.ImageSize = value;
            }
        }

        /// <summary>
        /// The setter assigns the same list to both large and small icons, while the getter reports
        /// the large one.
        /// </summary>
        public ImageList ItemsImageList
        {
            get
            {
                return this.lstItems.LargeImageList;
            }
            set
            {
                this.lstItems.LargeImageList = this.lstItems.SmallImageList = value;
            }
        }

        /// <summary>
        /// Keeps _SelectedComputers in step with the list selection inside a domain. Selection at
        /// the top level is not tracked, and the back item and any untagged item are skipped.
        /// </summary>
        private void lstItems_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (_bIsTopLevel) return;
            if (e.Item == null || e.Item == oBackToDomains) return;

            ServerInfo oServer = e.Item.Tag as ServerInfo;
            if (oServer == null) return;
            if (e.IsSelected)
                _SelectedComputers.Add(oServer);
            else
                _SelectedComputers.Remove(oServer);
        }

        /// <summary>
        /// Returns a new list each call: it is empty at the top level, and otherwise holds every
        /// listed machine except the back item.
        /// </summary>
        public List<ServerInfo> GetDisplayedMachines()
        {
            List<ServerInfo> oRet = new List<ServerInfo>();
            if (_bIsTopLevel) return oRet;

            foreach (ListViewItem oItem in lstItems.Items)
            {
                if (oItem == oBackToDomains) continue;
                oRet.Add((ServerInfo)oItem.Tag);
            }
            return oRet;
        }

        /// <summary>
        /// Keeps the option tiles 20 pixels narrower than the list, so they fill one column; a
        /// width of 148 gives 128-wide tiles. The check skips widths of 20 or less and a zero tile
        /// height.
        /// </summary>
        private void lstOptions_Resize(object sender, EventArgs e)
        {
            if (this.lstOptions.Width - 20 > 0 && this.lstOptions.TileSize.Height > 0)
                this.lstOptions.TileSize = new Size(this.lstOptions.Width - 20,
                        this.lstOptions.TileSize.Height);
        }

        /// <summary>
        /// Disposes the designer container, which owns imgListItems.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The filter panel starts collapsed at 30 pixels wide and expands to 148. lstItems is
        /// added before the panel, so docking places the panel on the left and lets lstItems fill
        /// the rest. The image list comes from resources with two images, at indexes 0 and 1, which
        /// the listing methods refer to by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(sxNetBrowser));
            this.lstOptions = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.expandablePanel1 = new DevComponents.DotNetBar.ExpandablePanel();
            this.lstItems = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.imgListItems = new System.Windows.Forms.ImageList(this.components);
            this.expandablePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstOptions
            // 
            this.lstOptions.Border.Class = "ListViewBorder";
            this.lstOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstOptions.Location = new System.Drawing.Point(0, 26);
            this.lstOptions.Name = "lstOptions";
            this.lstOptions.ShowItemToolTips = true;
            this.lstOptions.Size = new System.Drawing.Size(30, 325);
            this.lstOptions.TabIndex = 1;
            this.lstOptions.TileSize = new System.Drawing.Size(120, 25);
            this.lstOptions.UseCompatibleStateImageBehavior = false;
            this.lstOptions.View = System.Windows.Forms.View.Tile;
            this.lstOptions.Resize += new System.EventHandler(this.lstOptions_Resize);
            this.lstOptions.SelectedIndexChanged += new System.EventHandler(this.lstOptions_SelectedIndexChanged);
            this.lstOptions.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstOptions_ItemSelectionChanged);
            // 
            // expandablePanel1
            // 
            this.expandablePanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.expandablePanel1.CollapseDirection = DevComponents.DotNetBar.eCollapseDirection.TopToBottom;
            this.expandablePanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expandablePanel1.Controls.Add(this.lstOptions);
            this.expandablePanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.expandablePanel1.Expanded = false;
            this.expandablePanel1.ExpandedBounds = new System.Drawing.Rectangle(0, 0, 148, 351);
            this.expandablePanel1.Location = new System.Drawing.Point(0, 0);
            this.expandablePanel1.Name = "expandablePanel1";
            this.expandablePanel1.Size = new System.Drawing.Size(30, 351);
            this.expandablePanel1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expandablePanel1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expandablePanel1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandablePanel1.Style.GradientAngle = 90;
            this.expandablePanel1.TabIndex = 2;
            this.expandablePanel1.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expandablePanel1.TitleStyle.GradientAngle = 90;
            this.expandablePanel1.TitleText = "Filter";
            // 
            // lstItems
            // 
            this.lstItems.Border.Class = "ListViewBorder";
            this.lstItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstItems.LargeImageList = this.imgListItems;
            this.lstItems.Location = new System.Drawing.Point(30, 0);
            this.lstItems.Name = "lstItems";
            this.lstItems.ShowItemToolTips = true;
            this.lstItems.Size = new System.Drawing.Size(508, 351);
            this.lstItems.SmallImageList = this.imgListItems;
            this.lstItems.TabIndex = 3;
            this.lstItems.UseCompatibleStateImageBehavior = false;
            this.lstItems.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstItems_MouseDoubleClick);
            this.lstItems.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstItems_ItemSelectionChanged);
            this.lstItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstItems_KeyDown);
            // 
            // imgListItems
            // 
            this.imgListItems.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListItems.ImageStream")));
            this.imgListItems.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListItems.Images.SetKeyName(0, "SHELL32_19.ico");
            this.imgListItems.Images.SetKeyName(1, "Explorer_100.ico");
            // 
            // sxNetBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.expandablePanel1);
            this.Name = "sxNetBrowser";
            this.Size = new System.Drawing.Size(538, 351);
            this.expandablePanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
