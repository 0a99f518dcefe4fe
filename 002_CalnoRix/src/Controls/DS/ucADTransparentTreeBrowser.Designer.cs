namespace CalnoRix.Controls.DS {
    partial class ucADTransparentTreeBrowser {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            PureComponents.TreeView.ContextMenuStrings contextMenuStrings1 = new PureComponents.TreeView.ContextMenuStrings();
            PureComponents.TreeView.TreeViewStyle treeViewStyle1 = new PureComponents.TreeView.TreeViewStyle();
            PureComponents.TreeView.NodeStyle nodeStyle1 = new PureComponents.TreeView.NodeStyle();
            PureComponents.TreeView.CheckBoxStyle checkBoxStyle1 = new PureComponents.TreeView.CheckBoxStyle();
            PureComponents.TreeView.ExpandBoxStyle expandBoxStyle1 = new PureComponents.TreeView.ExpandBoxStyle();
            PureComponents.TreeView.NodeTooltipStyle nodeTooltipStyle1 = new PureComponents.TreeView.NodeTooltipStyle();
            this.pnlBKG = new DevComponents.DotNetBar.PanelEx();
            this.tvwBrowser = new PureComponents.TreeView.TreeView();
            this.panelTop = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picRefresh = new System.Windows.Forms.PictureBox();
            this.pnlBKG.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tvwBrowser)).BeginInit();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBKG
            // 
            this.pnlBKG.CanvasColor = System.Drawing.SystemColors.Control;
            this.pnlBKG.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.pnlBKG.Controls.Add(this.tvwBrowser);
            this.pnlBKG.Controls.Add(this.panelTop);
            this.pnlBKG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBKG.Location = new System.Drawing.Point(0, 0);
            this.pnlBKG.Name = "pnlBKG";
            this.pnlBKG.Size = new System.Drawing.Size(502, 398);
            this.pnlBKG.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.pnlBKG.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.pnlBKG.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.pnlBKG.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlBKG.Style.BorderColor.Color = System.Drawing.Color.DimGray;
            this.pnlBKG.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.pnlBKG.Style.GradientAngle = 90;
            this.pnlBKG.TabIndex = 1;
            // 
            // tvwBrowser
            // 
            this.tvwBrowser.AllowAdding = false;
            this.tvwBrowser.AllowArranging = false;
            this.tvwBrowser.AllowDeleting = false;
            this.tvwBrowser.AllowEditing = false;
            this.tvwBrowser.AutoDragDrop = false;
            this.tvwBrowser.ContextMenuStrings = contextMenuStrings1;
            this.tvwBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwBrowser.Location = new System.Drawing.Point(0, 24);
            this.tvwBrowser.Name = "tvwBrowser";
            checkBoxStyle1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            checkBoxStyle1.HoverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            nodeStyle1.CheckBoxStyle = checkBoxStyle1;
            nodeStyle1.ExpandBoxStyle = expandBoxStyle1;
            nodeStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeTooltipStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeStyle1.TooltipStyle = nodeTooltipStyle1;
            treeViewStyle1.BackColor = System.Drawing.Color.Transparent;
            treeViewStyle1.BorderColor = System.Drawing.Color.Transparent;
            treeViewStyle1.BorderStyle = PureComponents.TreeView.BorderStyle.None;
            treeViewStyle1.HighlightSelectedPath = false;
            treeViewStyle1.NodeStyle = nodeStyle1;
            treeViewStyle1.TrackNodeHover = false;
            this.tvwBrowser.Style = treeViewStyle1;
            this.tvwBrowser.Size = new System.Drawing.Size(502, 374);
            this.tvwBrowser.TabIndex = 0;
            this.tvwBrowser.BeforeNodeExpand += new PureComponents.TreeView.TreeView.BeforeNodeExpandEventHandler(this.tvwBrowser_BeforeNodeExpand);
            this.tvwBrowser.AfterNodeSelect += new PureComponents.TreeView.TreeView.AfterNodeSelectEventHandler(this.tvwBrowser_AfterNodeSelect);
            this.tvwBrowser.AfterNodeCheck += new PureComponents.TreeView.TreeView.AfterNodeCheckEventHandler(this.tvwBrowser_AfterNodeCheck);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.picRefresh);
            this.panelTop.Controls.Add(this.picClose);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(502, 24);
            this.panelTop.TabIndex = 1;
            // 
            // picClose
            // 
            this.picClose.Dock = System.Windows.Forms.DockStyle.Right;
            this.picClose.Image = global::libCalnoRixCommon.Properties.Resources._16__Circle__Chrome__Red__Close;
            this.picClose.Location = new System.Drawing.Point(484, 0);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(18, 24);
            this.picClose.TabIndex = 0;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picRefresh
            // 
            this.picRefresh.Dock = System.Windows.Forms.DockStyle.Right;
            this.picRefresh.Image = global::libCalnoRixCommon.Properties.Resources.refresh_16;
            this.picRefresh.Location = new System.Drawing.Point(466, 0);
            this.picRefresh.Name = "picRefresh";
            this.picRefresh.Size = new System.Drawing.Size(18, 24);
            this.picRefresh.TabIndex = 1;
            this.picRefresh.TabStop = false;
            this.picRefresh.Click += new System.EventHandler(this.picRefresh_Click);
            // 
            // ucADTransparentTreeBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlBKG);
            this.Name = "ucADTransparentTreeBrowser";
            this.Size = new System.Drawing.Size(502, 398);
            this.pnlBKG.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tvwBrowser)).EndInit();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx pnlBKG;
        public PureComponents.TreeView.TreeView tvwBrowser;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.PictureBox picRefresh;
    }
}
