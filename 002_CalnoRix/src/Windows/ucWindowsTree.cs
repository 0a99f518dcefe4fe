/*
 * Shows open windows in a tree control. RefreshTree and RefreshTreeAsync both hand the inherited
 * tvw tree to one sxWindowsTree helper, which builds the nodes, and ApplyTextColor passes a text
 * color to that same helper.
 */
using System.Windows.Forms;
using System.Drawing;
using CalnoRix.Controls;

namespace CalnoRix.Windows{
    /// <summary>
    /// User Control to show a tree of opened windows.
    /// </summary>
    public class ucWindowsTree : sxExpandedTreeView {
        private sxWindowsTree _oWinTree = new sxWindowsTree();

        private System.ComponentModel.IContainer components = null;
        private PureComponents.TreeView.TreeView tvwWindows;
        /// <summary>
        /// constructor
        /// </summary>
        public ucWindowsTree(){
            InitializeComponent();
        }
        /// <summary>
        /// Refreshes All Tree Nodes.
        /// </summary>
        public void RefreshTree(){
            // Fills tvw, the inherited tree, not the tvwWindows tree created in
            // InitializeComponent.
            _oWinTree.BuildTree(tvw);
        }
        /// <summary>
        /// Refreshes All Tree Nodes Asynchrously.
        /// </summary>
        public void RefreshTreeAsync(){
            _oWinTree.BuildTreeAsync(tvw);
        }

        /// <summary>
        /// A color to apply to all nodes.
        /// </summary>
        public Color ApplyTextColor{
            set { _oWinTree.colorText = value; }
        }

        protected override void Dispose(bool disposing){
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds tvwWindows, then moves tvw to child index 0 after it, so tvw ends up in front of
        /// the docked tvwWindows.
        /// </summary>
        private void InitializeComponent(){
            PureComponents.TreeView.ContextMenuStrings contextMenuStrings1 = new PureComponents.TreeView.ContextMenuStrings();
            PureComponents.TreeView.TreeViewStyle treeViewStyle1 = new PureComponents.TreeView.TreeViewStyle();
            PureComponents.TreeView.NodeStyle nodeStyle1 = new PureComponents.TreeView.NodeStyle();
            PureComponents.TreeView.CheckBoxStyle checkBoxStyle1 = new PureComponents.TreeView.CheckBoxStyle();
            PureComponents.TreeView.ExpandBoxStyle expandBoxStyle1 = new PureComponents.TreeView.ExpandBoxStyle();
            PureComponents.TreeView.NodeTooltipStyle nodeTooltipStyle1 = new PureComponents.TreeView.NodeTooltipStyle();
            this.tvwWindows = new PureComponents.TreeView.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this.tvw)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvwWindows)).BeginInit();
            this.SuspendLayout();
            // 
            // tvwWindows
            // 
            this.tvwWindows.AllowAdding = false;
            this.tvwWindows.AllowArranging = false;
            this.tvwWindows.AllowDeleting = false;
            this.tvwWindows.AllowEditing = false;
            this.tvwWindows.AutoDragDrop = false;
            this.tvwWindows.CheckBoxes = true;
            this.tvwWindows.ContextMenuStrings = contextMenuStrings1;
            this.tvwWindows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwWindows.Location = new System.Drawing.Point(0, 0);
            this.tvwWindows.Name = "tvwWindows";
            this.tvwWindows.Size = new System.Drawing.Size(428, 379);
            treeViewStyle1.BackColor = System.Drawing.Color.Transparent;
            treeViewStyle1.BorderStyle = PureComponents.TreeView.BorderStyle.None;
            treeViewStyle1.HighlightSelectedPath = false;
            nodeStyle1.CheckBoxStyle = checkBoxStyle1;
            nodeStyle1.ExpandBoxStyle = expandBoxStyle1;
            nodeStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeTooltipStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeStyle1.TooltipStyle = nodeTooltipStyle1;
            treeViewStyle1.NodeStyle = nodeStyle1;
            this.tvwWindows.Style = treeViewStyle1;
            this.tvwWindows.TabIndex = 1;
            // 
            // ucWindowsTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tvwWindows);
            this.Name = "ucWindowsTree";
            this.Controls.SetChildIndex(this.tvwWindows, 0);
            this.Controls.SetChildIndex(this.tvw, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tvw)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvwWindows)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
