namespace CalnoRix.Controls.DS
{
    partial class ucDSObjectPicker
    {
        #region Event

        public event System.EventHandler evntSelectionChanged
        {
            add
            {
                this.sxSearchResultsGrid1.SelectionChanged += value;
            }

            remove
            {
                this.sxSearchResultsGrid1.SelectionChanged -= value;
            }
        }

        #endregion

        #region Class Definitions

        private delegate void dlgEnableSearchButton();
        public delegate void dlgInitDone(bool bSuccess);
        public delegate void dlgSearchAborted();
        private delegate void dlgSearchCompleted(string sText, System.Drawing.Image img);
        public delegate void dlgSearchStarted();

        #endregion

        private const int TIMEOUT_DISCOVER_DOMAIN = 20;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private dsADSearcher _oSearcher = new dsADSearcher();
        private bool _bIsSearching = false;
        private bool _bMultiSelect = true;
        private bool _bDomainFound = false;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            CalnoRix.Controls.DS.dsEmptyCustomADFilter dsEmptyCustomADFilter1 = new CalnoRix.Controls.DS.dsEmptyCustomADFilter();
            this.pnlSearchTerm = new System.Windows.Forms.Panel();
            this.chkExactTerm = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.pnlSearchTermInner = new System.Windows.Forms.Panel();
            this.txtSearchTerm = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnSearchNow = new DevComponents.DotNetBar.ButtonX();
            this.lblSearchTerm = new DevComponents.DotNetBar.LabelX();
            this.expnlSettings = new DevComponents.DotNetBar.ExpandablePanel();
            this.spltSearchOptionsInner = new System.Windows.Forms.SplitContainer();
            this.grppnlObjectTypes = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.ucObjectTypesSelection1 = new libCalnoRixCommon.CalnoRix.Controls.DS.dsObjectPicker.ucObjectTypesSelection();
            this.grppnlSearchLocations = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.ucADTransparentTreeBrowser1 = new CalnoRix.Controls.DS.ucADTransparentTreeBrowser();
            this.exSpliter = new DevComponents.DotNetBar.ExpandableSplitter();
            this.pnlSearchResults = new System.Windows.Forms.Panel();
            this.pnlResults = new DevComponents.DotNetBar.PanelEx();
            this.sxSearchResultsGrid1 = new sxSearchResultsGrid();
            this.imgIconDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDomain = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEmpty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblResults = new DevComponents.DotNetBar.LabelX();
            this.barSearchResults = new DevComponents.DotNetBar.Bar();
            this.btnCheckAll = new DevComponents.DotNetBar.ButtonItem();
            this.btnUnCheckAll = new DevComponents.DotNetBar.ButtonItem();
            this.btnInvertCheckState = new DevComponents.DotNetBar.ButtonItem();
            this.btnCheckSelected = new DevComponents.DotNetBar.ButtonItem();
            this.btnUncheckSelected = new DevComponents.DotNetBar.ButtonItem();
            this.sxSpacingFrame1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.pnlSearchTerm.SuspendLayout();
            this.pnlSearchTermInner.SuspendLayout();
            this.expnlSettings.SuspendLayout();
            this.spltSearchOptionsInner.Panel1.SuspendLayout();
            this.spltSearchOptionsInner.Panel2.SuspendLayout();
            this.spltSearchOptionsInner.SuspendLayout();
            this.grppnlObjectTypes.SuspendLayout();
            this.grppnlSearchLocations.SuspendLayout();
            this.pnlSearchResults.SuspendLayout();
            this.pnlResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sxSearchResultsGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barSearchResults)).BeginInit();
            this.SuspendLayout();
            // 
            // sxSpacingFrame1
            // 
            this.sxSpacingFrame1.Size = new System.Drawing.Size(566, 478);
            // 
            // panelEx1
            // 
            this.panelEx1.Controls.Add(this.pnlSearchResults);
            this.panelEx1.Controls.Add(this.exSpliter);
            this.panelEx1.Controls.Add(this.expnlSettings);
            this.panelEx1.Controls.Add(this.pnlSearchTerm);
            this.panelEx1.Size = new System.Drawing.Size(560, 472);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // pnlSearchTerm
            // 
            this.pnlSearchTerm.Controls.Add(this.chkExactTerm);
            this.pnlSearchTerm.Controls.Add(this.pnlSearchTermInner);
            this.pnlSearchTerm.Controls.Add(this.btnSearchNow);
            this.pnlSearchTerm.Controls.Add(this.lblSearchTerm);
            this.pnlSearchTerm.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearchTerm.Location = new System.Drawing.Point(0, 0);
            this.pnlSearchTerm.Name = "pnlSearchTerm";
            this.pnlSearchTerm.Padding = new System.Windows.Forms.Padding(5);
            this.pnlSearchTerm.Size = new System.Drawing.Size(560, 55);
            this.pnlSearchTerm.TabIndex = 0;
            // 
            // chkExactTerm
            // 
            this.chkExactTerm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkExactTerm.Location = new System.Drawing.Point(97, 27);
            this.chkExactTerm.Name = "chkExactTerm";
            this.chkExactTerm.Size = new System.Drawing.Size(358, 23);
            this.chkExactTerm.TabIndex = 3;
            this.chkExactTerm.Text = "  Search Exact Term";
            // 
            // pnlSearchTermInner
            // 
            this.pnlSearchTermInner.Controls.Add(this.txtSearchTerm);
            this.pnlSearchTermInner.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearchTermInner.Location = new System.Drawing.Point(97, 5);
            this.pnlSearchTermInner.Name = "pnlSearchTermInner";
            this.pnlSearchTermInner.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.pnlSearchTermInner.Size = new System.Drawing.Size(358, 22);
            this.pnlSearchTermInner.TabIndex = 2;
            // 
            // txtSearchTerm
            // 
            // 
            // 
            // 
            this.txtSearchTerm.Border.Class = "TextBoxBorder";
            this.txtSearchTerm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSearchTerm.Location = new System.Drawing.Point(0, 0);
            this.txtSearchTerm.Name = "txtSearchTerm";
            this.txtSearchTerm.Size = new System.Drawing.Size(352, 20);
            this.txtSearchTerm.TabIndex = 0;
            this.txtSearchTerm.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearchTerm_KeyPress);
            // 
            // btnSearchNow
            // 
            this.btnSearchNow.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSearchNow.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSearchNow.Image = global::libCalnoRixCommon.Properties.Resources.ADSearch_24;
            this.btnSearchNow.Location = new System.Drawing.Point(455, 5);
            this.btnSearchNow.Name = "btnSearchNow";
            this.btnSearchNow.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(3);
            this.btnSearchNow.Size = new System.Drawing.Size(100, 45);
            this.btnSearchNow.TabIndex = 1;
            this.btnSearchNow.Text = "  Fetch";
            this.btnSearchNow.ThemeAware = true;
            this.btnSearchNow.Tooltip = "Search Active Directory Now";
            this.btnSearchNow.Click += new System.EventHandler(this.btnSearchNow_Click);
            // 
            // lblSearchTerm
            // 
            this.lblSearchTerm.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblSearchTerm.Location = new System.Drawing.Point(5, 5);
            this.lblSearchTerm.Name = "lblSearchTerm";
            this.lblSearchTerm.PaddingTop = 5;
            this.lblSearchTerm.Size = new System.Drawing.Size(92, 45);
            this.lblSearchTerm.TabIndex = 0;
            this.lblSearchTerm.Text = " Search Term(s):";
            this.lblSearchTerm.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.lblSearchTerm.WordWrap = true;
            // 
            // expnlSettings
            // 
            this.expnlSettings.CanvasColor = System.Drawing.SystemColors.Control;
            this.expnlSettings.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expnlSettings.Controls.Add(this.spltSearchOptionsInner);
            this.expnlSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.expnlSettings.Location = new System.Drawing.Point(0, 55);
            this.expnlSettings.Name = "expnlSettings";
            this.expnlSettings.Size = new System.Drawing.Size(560, 142);
            this.expnlSettings.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expnlSettings.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expnlSettings.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expnlSettings.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expnlSettings.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expnlSettings.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expnlSettings.Style.GradientAngle = 90;
            this.expnlSettings.TabIndex = 1;
            this.expnlSettings.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.expnlSettings.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expnlSettings.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expnlSettings.TitleStyle.BackgroundImage = global::libCalnoRixCommon.Properties.Resources.AD_Config_With_WhiteSpace_16;
            this.expnlSettings.TitleStyle.BackgroundImagePosition = DevComponents.DotNetBar.eBackgroundImagePosition.Near;
            this.expnlSettings.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expnlSettings.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expnlSettings.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expnlSettings.TitleStyle.GradientAngle = 90;
            this.expnlSettings.TitleText = "Search Options";
            this.expnlSettings.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.expnlSettings_ExpandedChanged);
            // 
            // spltSearchOptionsInner
            // 
            this.spltSearchOptionsInner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltSearchOptionsInner.Location = new System.Drawing.Point(0, 26);
            this.spltSearchOptionsInner.Name = "spltSearchOptionsInner";
            // 
            // spltSearchOptionsInner.Panel1
            // 
            this.spltSearchOptionsInner.Panel1.Controls.Add(this.grppnlObjectTypes);
            this.spltSearchOptionsInner.Panel1.Padding = new System.Windows.Forms.Padding(5, 3, 3, 5);
            // 
            // spltSearchOptionsInner.Panel2
            // 
            this.spltSearchOptionsInner.Panel2.Controls.Add(this.grppnlSearchLocations);
            this.spltSearchOptionsInner.Panel2.Padding = new System.Windows.Forms.Padding(3, 3, 5, 5);
            this.spltSearchOptionsInner.Size = new System.Drawing.Size(560, 116);
            this.spltSearchOptionsInner.SplitterDistance = 275;
            this.spltSearchOptionsInner.TabIndex = 2;
            // 
            // grppnlObjectTypes
            // 
            this.grppnlObjectTypes.CanvasColor = System.Drawing.SystemColors.Control;
            this.grppnlObjectTypes.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grppnlObjectTypes.Controls.Add(this.ucObjectTypesSelection1);
            this.grppnlObjectTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grppnlObjectTypes.DrawTitleBox = false;
            this.grppnlObjectTypes.Location = new System.Drawing.Point(5, 3);
            this.grppnlObjectTypes.Name = "grppnlObjectTypes";
            this.grppnlObjectTypes.Size = new System.Drawing.Size(267, 108);
            // 
            // 
            // 
            this.grppnlObjectTypes.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grppnlObjectTypes.Style.BackColorGradientAngle = 90;
            this.grppnlObjectTypes.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grppnlObjectTypes.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlObjectTypes.Style.BorderBottomWidth = 1;
            this.grppnlObjectTypes.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grppnlObjectTypes.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlObjectTypes.Style.BorderLeftWidth = 1;
            this.grppnlObjectTypes.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlObjectTypes.Style.BorderRightWidth = 1;
            this.grppnlObjectTypes.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlObjectTypes.Style.BorderTopWidth = 1;
            this.grppnlObjectTypes.Style.CornerDiameter = 4;
            this.grppnlObjectTypes.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grppnlObjectTypes.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grppnlObjectTypes.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grppnlObjectTypes.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grppnlObjectTypes.TabIndex = 3;
            this.grppnlObjectTypes.Text = "Object Types";
            // 
            // ucObjectTypesSelection1
            // 
            this.ucObjectTypesSelection1.bHideDisabledTypes = false;
            this.ucObjectTypesSelection1.Border = DevComponents.DotNetBar.eBorderType.None;
            this.ucObjectTypesSelection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucObjectTypesSelection1.eTypesChecked = CalnoRix.DS.e_ADType.CANCEL;
            this.ucObjectTypesSelection1.eTypesEnabled = CalnoRix.DS.e_ADType.ALL;
            this.ucObjectTypesSelection1.Location = new System.Drawing.Point(0, 0);
            this.ucObjectTypesSelection1.Name = "ucObjectTypesSelection1";
            this.ucObjectTypesSelection1.Size = new System.Drawing.Size(261, 87);
            this.ucObjectTypesSelection1.TabIndex = 0;
            // 
            // grppnlSearchLocations
            // 
            this.grppnlSearchLocations.CanvasColor = System.Drawing.SystemColors.Control;
            this.grppnlSearchLocations.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grppnlSearchLocations.Controls.Add(this.ucADTransparentTreeBrowser1);
            this.grppnlSearchLocations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grppnlSearchLocations.DrawTitleBox = false;
            this.grppnlSearchLocations.Location = new System.Drawing.Point(3, 3);
            this.grppnlSearchLocations.Name = "grppnlSearchLocations";
            this.grppnlSearchLocations.Size = new System.Drawing.Size(273, 108);
            // 
            // 
            // 
            this.grppnlSearchLocations.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grppnlSearchLocations.Style.BackColorGradientAngle = 90;
            this.grppnlSearchLocations.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grppnlSearchLocations.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlSearchLocations.Style.BorderBottomWidth = 1;
            this.grppnlSearchLocations.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grppnlSearchLocations.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlSearchLocations.Style.BorderLeftWidth = 1;
            this.grppnlSearchLocations.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlSearchLocations.Style.BorderRightWidth = 1;
            this.grppnlSearchLocations.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grppnlSearchLocations.Style.BorderTopWidth = 1;
            this.grppnlSearchLocations.Style.CornerDiameter = 4;
            this.grppnlSearchLocations.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grppnlSearchLocations.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grppnlSearchLocations.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grppnlSearchLocations.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grppnlSearchLocations.TabIndex = 5;
            this.grppnlSearchLocations.Text = "Search Location(s)";
            // 
            // ucADTransparentTreeBrowser1
            // 
            this.ucADTransparentTreeBrowser1.bBtnCloseVisible = false;
            this.ucADTransparentTreeBrowser1.bDontSelectFirstLevelNodes = false;
            this.ucADTransparentTreeBrowser1.bMultiSelection = true;
            this.ucADTransparentTreeBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucADTransparentTreeBrowser1.eBorderStyle = PureComponents.TreeView.BorderStyle.None;
            this.ucADTransparentTreeBrowser1.Location = new System.Drawing.Point(0, 0);
            this.ucADTransparentTreeBrowser1.Name = "ucADTransparentTreeBrowser1";
            this.ucADTransparentTreeBrowser1.Size = new System.Drawing.Size(267, 87);
            this.ucADTransparentTreeBrowser1.TabIndex = 1;
            // 
            // exSpliter
            // 
            this.exSpliter.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.exSpliter.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.exSpliter.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.exSpliter.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.exSpliter.Dock = System.Windows.Forms.DockStyle.Top;
            this.exSpliter.ExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.exSpliter.ExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.exSpliter.ExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.exSpliter.ExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.exSpliter.GripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.exSpliter.GripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.exSpliter.GripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.exSpliter.GripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.exSpliter.HotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(151)))), ((int)(((byte)(61)))));
            this.exSpliter.HotBackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(184)))), ((int)(((byte)(94)))));
            this.exSpliter.HotBackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            this.exSpliter.HotBackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            this.exSpliter.HotExpandFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.exSpliter.HotExpandFillColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.exSpliter.HotExpandLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.exSpliter.HotExpandLineColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.exSpliter.HotGripDarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(101)))), ((int)(((byte)(147)))), ((int)(((byte)(207)))));
            this.exSpliter.HotGripDarkColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.exSpliter.HotGripLightColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.exSpliter.HotGripLightColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.exSpliter.Location = new System.Drawing.Point(0, 197);
            this.exSpliter.Name = "exSpliter";
            this.exSpliter.Size = new System.Drawing.Size(560, 10);
            this.exSpliter.Style = DevComponents.DotNetBar.eSplitterStyle.Office2007;
            this.exSpliter.TabIndex = 2;
            this.exSpliter.TabStop = false;
            // 
            // pnlSearchResults
            // 
            this.pnlSearchResults.Controls.Add(this.pnlResults);
            this.pnlSearchResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSearchResults.Location = new System.Drawing.Point(0, 207);
            this.pnlSearchResults.Name = "pnlSearchResults";
            this.pnlSearchResults.Size = new System.Drawing.Size(560, 265);
            this.pnlSearchResults.TabIndex = 3;
            // 
            // pnlResults
            // 
            this.pnlResults.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlResults.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlResults.Controls.Add(this.sxSearchResultsGrid1);
            this.pnlResults.Controls.Add(this.lblResults);
            this.pnlResults.Controls.Add(this.barSearchResults);
            this.pnlResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlResults.Location = new System.Drawing.Point(0, 0);
            this.pnlResults.Name = "pnlResults";
            this.pnlResults.Size = new System.Drawing.Size(560, 265);
            this.pnlResults.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlResults.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlResults.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlResults.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlResults.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.pnlResults.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlResults.Style.GradientAngle = 90;
            this.pnlResults.TabIndex = 6;
            this.pnlResults.Text = "panelEx2";
            // 
            // sxSearchResultsGrid1
            // 
            this.sxSearchResultsGrid1.AllowUserToAddRows = false;
            this.sxSearchResultsGrid1.AllowUserToDeleteRows = false;
            this.sxSearchResultsGrid1.AllowUserToOrderColumns = true;
            this.sxSearchResultsGrid1.AllowUserToResizeRows = false;
            this.sxSearchResultsGrid1.AutoGenerateColumns = false;
            this.sxSearchResultsGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.sxSearchResultsGrid1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.imgIconDataGridViewImageColumn,
            this.colSelected,
            this.colName,
            this.colDomain,
            this.colPath,
            this.colDescription,
            this.colEmpty});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.sxSearchResultsGrid1.DefaultCellStyle = dataGridViewCellStyle1;
            this.sxSearchResultsGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sxSearchResultsGrid1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.sxSearchResultsGrid1.HighlightSelectedColumnHeaders = false;
            this.sxSearchResultsGrid1.Location = new System.Drawing.Point(0, 48);
            this.sxSearchResultsGrid1.Name = "sxSearchResultsGrid1";
            this.sxSearchResultsGrid1.oCustomFilter = dsEmptyCustomADFilter1;
            this.sxSearchResultsGrid1.RowHeadersVisible = false;
            this.sxSearchResultsGrid1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.sxSearchResultsGrid1.Size = new System.Drawing.Size(560, 217);
            this.sxSearchResultsGrid1.TabIndex = 3;
            // 
            // imgIconDataGridViewImageColumn
            // 
            this.imgIconDataGridViewImageColumn.DataPropertyName = "imgIcon";
            this.imgIconDataGridViewImageColumn.HeaderText = "";
            this.imgIconDataGridViewImageColumn.Name = "imgIconDataGridViewImageColumn";
            this.imgIconDataGridViewImageColumn.ReadOnly = true;
            this.imgIconDataGridViewImageColumn.Width = 24;
            // 
            // colSelected
            // 
            this.colSelected.DataPropertyName = "bSelected";
            this.colSelected.HeaderText = "";
            this.colSelected.Name = "colSelected";
            this.colSelected.Width = 24;
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colName.DataPropertyName = "sObjectName";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            this.colName.Width = 60;
            // 
            // colDomain
            // 
            this.colDomain.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDomain.DataPropertyName = "sDomain";
            this.colDomain.HeaderText = "Domain";
            this.colDomain.Name = "colDomain";
            this.colDomain.ReadOnly = true;
            this.colDomain.Width = 68;
            // 
            // colPath
            // 
            this.colPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colPath.DataPropertyName = "sObjectPath";
            this.colPath.HeaderText = "Path";
            this.colPath.Name = "colPath";
            this.colPath.ReadOnly = true;
            this.colPath.Width = 54;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDescription.DataPropertyName = "sDescription";
            this.colDescription.HeaderText = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.Width = 85;
            // 
            // colEmpty
            // 
            this.colEmpty.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEmpty.HeaderText = "";
            this.colEmpty.Name = "colEmpty";
            this.colEmpty.ReadOnly = true;
            // 
            // lblResults
            // 
            this.lblResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblResults.Location = new System.Drawing.Point(0, 25);
            this.lblResults.Name = "lblResults";
            this.lblResults.PaddingLeft = 6;
            this.lblResults.PaddingTop = 1;
            this.lblResults.Size = new System.Drawing.Size(560, 23);
            this.lblResults.TabIndex = 0;
            this.lblResults.Text = "Search Results:";
            // 
            // barSearchResults
            // 
            this.barSearchResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.barSearchResults.DockSide = DevComponents.DotNetBar.eDockSide.Document;
            this.barSearchResults.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnCheckAll,
            this.btnUnCheckAll,
            this.btnInvertCheckState,
            this.btnCheckSelected,
            this.btnUncheckSelected});
            this.barSearchResults.Location = new System.Drawing.Point(0, 0);
            this.barSearchResults.Name = "barSearchResults";
            this.barSearchResults.Size = new System.Drawing.Size(560, 25);
            this.barSearchResults.Stretch = true;
            this.barSearchResults.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.barSearchResults.TabIndex = 2;
            this.barSearchResults.TabStop = false;
            this.barSearchResults.Text = "bar1";
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.Image = global::libCalnoRixCommon.Properties.Resources.CheckBox_Checked_16;
            this.btnCheckAll.ImagePaddingHorizontal = 8;
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Text = "Check All Items";
            this.btnCheckAll.Tooltip = "Check All Items";
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // btnUnCheckAll
            // 
            this.btnUnCheckAll.Image = global::libCalnoRixCommon.Properties.Resources.CheckBox_Unchecked_16;
            this.btnUnCheckAll.ImagePaddingHorizontal = 8;
            this.btnUnCheckAll.Name = "btnUnCheckAll";
            this.btnUnCheckAll.Text = "Uncheck All Items";
            this.btnUnCheckAll.Tooltip = "Uncheck All Items";
            this.btnUnCheckAll.Click += new System.EventHandler(this.btnUnCheckAll_Click);
            // 
            // btnInvertCheckState
            // 
            this.btnInvertCheckState.Image = global::libCalnoRixCommon.Properties.Resources.CheckBox_Invert_Selection;
            this.btnInvertCheckState.ImagePaddingHorizontal = 8;
            this.btnInvertCheckState.Name = "btnInvertCheckState";
            this.btnInvertCheckState.Text = "Invert Check State";
            this.btnInvertCheckState.Tooltip = "Invert Check State";
            this.btnInvertCheckState.Click += new System.EventHandler(this.btnInvertCheckState_Click);
            // 
            // btnCheckSelected
            // 
            this.btnCheckSelected.Image = global::libCalnoRixCommon.Properties.Resources.CheckBox_Check_Selected_16;
            this.btnCheckSelected.ImagePaddingHorizontal = 8;
            this.btnCheckSelected.Name = "btnCheckSelected";
            this.btnCheckSelected.Text = "Check Selected Items";
            this.btnCheckSelected.Tooltip = "Check Selected Items";
            this.btnCheckSelected.Click += new System.EventHandler(this.btnCheckSelected_Click);
            // 
            // btnUncheckSelected
            // 
            this.btnUncheckSelected.Image = global::libCalnoRixCommon.Properties.Resources.CheckBox_Unchecked_Selected_16;
            this.btnUncheckSelected.ImagePaddingHorizontal = 8;
            this.btnUncheckSelected.Name = "btnUncheckSelected";
            this.btnUncheckSelected.Text = "Uncheck Selected Items";
            this.btnUncheckSelected.Tooltip = "Uncheck Selected Items";
            this.btnUncheckSelected.Click += new System.EventHandler(this.btnUncheckSelected_Click);
            // 
            // ucDSObjectPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ucDSObjectPicker";
            this.Size = new System.Drawing.Size(566, 478);
            this.sxSpacingFrame1.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.pnlSearchTerm.ResumeLayout(false);
            this.pnlSearchTermInner.ResumeLayout(false);
            this.expnlSettings.ResumeLayout(false);
            this.spltSearchOptionsInner.Panel1.ResumeLayout(false);
            this.spltSearchOptionsInner.Panel2.ResumeLayout(false);
            this.spltSearchOptionsInner.ResumeLayout(false);
            this.grppnlObjectTypes.ResumeLayout(false);
            this.grppnlSearchLocations.ResumeLayout(false);
            this.pnlSearchResults.ResumeLayout(false);
            this.pnlResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sxSearchResultsGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barSearchResults)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSearchTerm;
        private DevComponents.DotNetBar.LabelX lblSearchTerm;
        private DevComponents.DotNetBar.ButtonX btnSearchNow;
        private System.Windows.Forms.Panel pnlSearchTermInner;
        private DevComponents.DotNetBar.Controls.TextBoxX txtSearchTerm;
        private DevComponents.DotNetBar.ExpandableSplitter exSpliter;
        private DevComponents.DotNetBar.ExpandablePanel expnlSettings;
        private System.Windows.Forms.Panel pnlSearchResults;
        private DevComponents.DotNetBar.PanelEx pnlResults;
        private DevComponents.DotNetBar.LabelX lblResults;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkExactTerm;
        private System.Windows.Forms.SplitContainer spltSearchOptionsInner;
        private DevComponents.DotNetBar.Controls.GroupPanel grppnlObjectTypes;
        private libCalnoRixCommon.CalnoRix.Controls.DS.dsObjectPicker.ucObjectTypesSelection ucObjectTypesSelection1;
        private DevComponents.DotNetBar.Controls.GroupPanel grppnlSearchLocations;
        private CalnoRix.Controls.DS.ucADTransparentTreeBrowser ucADTransparentTreeBrowser1;
        private DevComponents.DotNetBar.Bar barSearchResults;
        private DevComponents.DotNetBar.ButtonItem btnCheckAll;
        private DevComponents.DotNetBar.ButtonItem btnUnCheckAll;
        private DevComponents.DotNetBar.ButtonItem btnInvertCheckState;
        private DevComponents.DotNetBar.ButtonItem btnCheckSelected;
        private DevComponents.DotNetBar.ButtonItem btnUncheckSelected;
        private sxSearchResultsGrid sxSearchResultsGrid1;
        private System.Windows.Forms.DataGridViewImageColumn imgIconDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDomain;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEmpty;

        #region Members

        public CalnoRix.DS.e_ADType eEnabledObjectTyps
        {
            get { return this.ucObjectTypesSelection1.eTypesEnabled; } // END GET
            set
            {
                if ((value == CalnoRix.DS.e_ADType.CANCEL) && (eCheckedObjectTyps == CalnoRix.DS.e_ADType.CANCEL))
                    this.ucObjectTypesSelection1.eTypesChecked = CalnoRix.DS.e_ADType.ALL;
                else
                    this.ucObjectTypesSelection1.eTypesEnabled = value;
            } // END SET
        } // END eEnabledObjectTyps

        public CalnoRix.DS.e_ADType eCheckedObjectTyps
        {
            get { return this.ucObjectTypesSelection1.eTypesChecked; } // END GET
            set { this.ucObjectTypesSelection1.eTypesChecked = value; } // END SET
        } // END eCheckedObjectTyps

        public System.Collections.ArrayList arlSearchResults
        {
            get
            {
                System.Collections.ArrayList arl = new System.Collections.ArrayList();

                if (this.bMultiSelect)
                {
                    foreach (dsSearchResultItem item in this.sxSearchResultsGrid1.oBL)
                    {
                        if (item.bSelected == true)
                            Add2ArrayList(arl, item);
                    } // END FOREACH

                    return arl;
                }
                else
                {
                    if ((this.sxSearchResultsGrid1.SelectedRows == null) || (this.sxSearchResultsGrid1.SelectedRows.Count < 1))
                        return null;

                    Add2ArrayList(arl, this.sxSearchResultsGrid1.oBL[this.sxSearchResultsGrid1.SelectedRows[0].Index]);
                    return arl;
                } // END IF ELSE
            } // END GET
        } // END arlSearchResults

        public System.Collections.ArrayList arlAllResults
        {
            get
            {
                System.Collections.ArrayList arl = new System.Collections.ArrayList();

                foreach (dsSearchResultItem item in this.sxSearchResultsGrid1.oBL)
                {
                    try { Add2ArrayList(arl, item); }
                    catch { }
                } // END FOREACH

                return arl;
            } // END GET
        } // END arlAllResults

        public bool bMultiSelect
        {
            get { return _bMultiSelect; } // END GET
            set
            {
                _bMultiSelect = value;
                SwitchMultiSelect();
            } // END SET
        } // END bMultiSelect

        public int nTotalResults { get { return this.sxSearchResultsGrid1.Rows.Count; } } // END nTotalResults

        public bool bHideDisabledTypes
        {
            get { return this.ucObjectTypesSelection1.bHideDisabledTypes; } // END GET
            set { this.ucObjectTypesSelection1.bHideDisabledTypes = value; } // END SET
        } // END bHideDisabledTypes

        public bool AdvansedSettingsExpanded
        {
            get { return this.expnlSettings.Expanded; } // END GET
            set { this.expnlSettings.Expanded = value; } // END SET
        } // END AdvancedSettings

        public CalnoRix.Controls.DS.dsCustomADFilter oCustomFilter
        {
            get { return this.sxSearchResultsGrid1.oCustomFilter; }
            set { this.sxSearchResultsGrid1.oCustomFilter = value; }
        } // END oCustomFilter

        #endregion
	}
} // END NAMESPACE CalnoRix.Controls.DS
