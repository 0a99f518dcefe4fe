namespace CalnoRix.Controls.DS
{
    partial class dsAttributeChooser
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            PureComponents.TreeView.ContextMenuStrings treeViewContextMenuStrings1 = new PureComponents.TreeView.ContextMenuStrings();
            PureComponents.TreeView.TreeViewStyle treeViewStyle1 = new PureComponents.TreeView.TreeViewStyle();
            PureComponents.TreeView.NodeStyle nodeStyle1 = new PureComponents.TreeView.NodeStyle();
            PureComponents.TreeView.CheckBoxStyle checkBoxStyle1 = new PureComponents.TreeView.CheckBoxStyle();
            PureComponents.TreeView.ExpandBoxStyle expandBoxStyle1 = new PureComponents.TreeView.ExpandBoxStyle();
            PureComponents.TreeView.NodeTooltipStyle nodeTooltipStyle1 = new PureComponents.TreeView.NodeTooltipStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dsAttributeChooser));
            this.pnlAttributeChooser = new DevComponents.DotNetBar.PanelEx();
            this.atrlstAttributeList = new CalnoRix.Controls.DS.dsAttributeList();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.txtTextFilter = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnFilter = new DevComponents.DotNetBar.ButtonX();
            this.chkHideSystem = new DevComponents.DotNetBar.CheckBoxItem();
            this.chkHideMultyValues = new DevComponents.DotNetBar.CheckBoxItem();
            this.chkShowOnlyStrings = new DevComponents.DotNetBar.CheckBoxItem();
            this.panelClose = new System.Windows.Forms.Panel();
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            this.imglstDataTypes = new System.Windows.Forms.ImageList(this.components);
            this.pnlAttributeChooser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.atrlstAttributeList)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.panelClose.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlAttributeChooser
            // 
            this.pnlAttributeChooser.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlAttributeChooser.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlAttributeChooser.Controls.Add(this.atrlstAttributeList);
            this.pnlAttributeChooser.Controls.Add(this.pnlTop);
            this.pnlAttributeChooser.Controls.Add(this.panelClose);
            this.pnlAttributeChooser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAttributeChooser.Location = new System.Drawing.Point(0, 0);
            this.pnlAttributeChooser.Name = "pnlAttributeChooser";
            this.pnlAttributeChooser.Padding = new System.Windows.Forms.Padding(3);
            this.pnlAttributeChooser.Size = new System.Drawing.Size(166, 366);
            this.pnlAttributeChooser.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlAttributeChooser.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlAttributeChooser.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlAttributeChooser.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(241)))), ((int)(((byte)(242)))));
            this.pnlAttributeChooser.Style.ForeColor.Color = System.Drawing.Color.Black;
            this.pnlAttributeChooser.Style.GradientAngle = 90;
            this.pnlAttributeChooser.TabIndex = 0;
            // 
            // atrlstAttributeList
            // 
            this.atrlstAttributeList.AllowAdding = false;
            this.atrlstAttributeList.AllowArranging = false;
            this.atrlstAttributeList.AllowDeleting = false;
            this.atrlstAttributeList.AllowEditing = false;
            this.atrlstAttributeList.AutoDragDrop = false;
            this.atrlstAttributeList.bHideMultiValues = false;
            this.atrlstAttributeList.bHideSystem = false;
            this.atrlstAttributeList.bShowOnlyStrings = false;
            this.atrlstAttributeList.ContextMenuStrings = treeViewContextMenuStrings1;
            this.atrlstAttributeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.atrlstAttributeList.ExpandOnDblClick = false;
            this.atrlstAttributeList.Location = new System.Drawing.Point(3, 53);
            this.atrlstAttributeList.Name = "atrlstAttributeList";
            this.atrlstAttributeList.Size = new System.Drawing.Size(160, 310);
            this.atrlstAttributeList.Sorted = true;
            this.atrlstAttributeList.sTextFilter = null;
            nodeStyle1.CheckBoxStyle = checkBoxStyle1;
            nodeStyle1.ExpandBoxStyle = expandBoxStyle1;
            nodeStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeTooltipStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeStyle1.TooltipStyle = nodeTooltipStyle1;
            treeViewStyle1.BackColor = System.Drawing.Color.Transparent;
            treeViewStyle1.HighlightSelectedPath = false;
            treeViewStyle1.NodeStyle = nodeStyle1;
            treeViewStyle1.ShowLines = false;
            treeViewStyle1.ShowPlusMinus = false;
            this.atrlstAttributeList.Style = treeViewStyle1;
            this.atrlstAttributeList.TabIndex = 1;
            this.atrlstAttributeList.AfterNodeSelect += new PureComponents.TreeView.TreeView.AfterNodeSelectEventHandler(this.atrlstAttributeList_AfterNodeSelect);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.txtTextFilter);
            this.pnlTop.Controls.Add(this.btnFilter);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(3, 3);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.pnlTop.Size = new System.Drawing.Size(160, 50);
            this.pnlTop.TabIndex = 0;
            // 
            // txtTextFilter
            // 
            this.txtTextFilter.Border.Class = "TextBoxBorder";
            this.txtTextFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTextFilter.Location = new System.Drawing.Point(0, 0);
            this.txtTextFilter.Name = "txtTextFilter";
            this.txtTextFilter.Size = new System.Drawing.Size(160, 20);
            this.txtTextFilter.TabIndex = 2;
            this.txtTextFilter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTextFilter_KeyPress);
            this.txtTextFilter.TextChanged += new System.EventHandler(this.txtTextFilter_TextChanged);
            // 
            // btnFilter
            // 
            this.btnFilter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFilter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnFilter.Location = new System.Drawing.Point(0, 22);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.chkHideSystem,
            this.chkHideMultyValues,
            this.chkShowOnlyStrings});
            this.btnFilter.Size = new System.Drawing.Size(160, 25);
            this.btnFilter.TabIndex = 1;
            this.btnFilter.Text = "Filter";
            this.btnFilter.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Left;
            // 
            // chkHideSystem
            // 
            this.chkHideSystem.Checked = true;
            this.chkHideSystem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHideSystem.GlobalItem = false;
            this.chkHideSystem.Name = "chkHideSystem";
            this.chkHideSystem.Text = "Hide System Attributes";
            this.chkHideSystem.Click += new System.EventHandler(this.chkHideSystem_Click_1);
            // 
            // chkHideMultyValues
            // 
            this.chkHideMultyValues.GlobalItem = false;
            this.chkHideMultyValues.Name = "chkHideMultyValues";
            this.chkHideMultyValues.Text = "Hide Multi Values Attributes";
            this.chkHideMultyValues.Click += new System.EventHandler(this.chkHideMultyValues_Click);
            // 
            // chkShowOnlyStrings
            // 
            this.chkShowOnlyStrings.Checked = true;
            this.chkShowOnlyStrings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowOnlyStrings.GlobalItem = false;
            this.chkShowOnlyStrings.Name = "chkShowOnlyStrings";
            this.chkShowOnlyStrings.Text = "Show Only String Values";
            this.chkShowOnlyStrings.Click += new System.EventHandler(this.chkShowOnlyStrings_Click);
            // 
            // panelClose
            // 
            this.panelClose.Controls.Add(this.btnClose);
            this.panelClose.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelClose.Location = new System.Drawing.Point(3, 3);
            this.panelClose.Name = "panelClose";
            this.panelClose.Size = new System.Drawing.Size(160, 0);
            this.panelClose.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnClose.FadeEffect = false;
            this.btnClose.Image = libCalnoRixCommon.Properties.Resources.RedX2_16;
            this.btnClose.Location = new System.Drawing.Point(144, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(16, 0);
            this.btnClose.TabIndex = 0;
            // 
            // imglstDataTypes
            // 
            this.imglstDataTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstDataTypes.ImageStream")));
            this.imglstDataTypes.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstDataTypes.Images.SetKeyName(0, "String");
            this.imglstDataTypes.Images.SetKeyName(1, "DWORD");
            // 
            // dsAttributeChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlAttributeChooser);
            this.Name = "dsAttributeChooser";
            this.Size = new System.Drawing.Size(166, 366);
            this.pnlAttributeChooser.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.atrlstAttributeList)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.panelClose.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx pnlAttributeChooser;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.ImageList imglstDataTypes;
        private CalnoRix.Controls.DS.dsAttributeList atrlstAttributeList;
        private DevComponents.DotNetBar.Controls.TextBoxX txtTextFilter;
        private DevComponents.DotNetBar.ButtonX btnFilter;
        private DevComponents.DotNetBar.CheckBoxItem chkHideSystem;
        private DevComponents.DotNetBar.CheckBoxItem chkHideMultyValues;
        private DevComponents.DotNetBar.CheckBoxItem chkShowOnlyStrings;
        private System.Windows.Forms.Panel panelClose;
        private DevComponents.DotNetBar.ButtonX btnClose;

    }
}
