/*
 * Wraps a PureComponents TreeView, docked to fill the control with checkboxes shown, and relays
 * its select and check events through the control's own events. With bRecursiveCheckStyle on,
 * checking a node also checks its whole subtree before the check event is raised. Checked nodes
 * are collected, and text searches run, as depth-first walks from the root nodes, where parents
 * come before their children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using PureComponents.TreeView;

namespace CalnoRix.Controls
{
    public class sxExpandedTreeView : System.Windows.Forms.UserControl
    {
        public delegate void dlgAfterNodeSelect(Node oNode);
        public event dlgAfterNodeSelect evntAfterNodeSelect;

        public delegate void dlgAfterNodeChecked(Node oNode);
        public event dlgAfterNodeChecked evntAfterNodeChecked;

        /// <summary>
        /// When true, checking a node cascades to all its descendants; unchecking never cascades,
        /// so descendants keep their state.
        /// </summary>
        private bool _bRecursiveCheckStyle = false;

        public PureComponents.TreeView.TreeView tvw;

        private System.ComponentModel.IContainer components = null;

        public sxExpandedTreeView()
        {
            InitializeComponent();
        }
        public bool bRecursiveCheckStyle
        {
            get
            {
                return _bRecursiveCheckStyle;
            }
            set
            {
                _bRecursiveCheckStyle = value;
            }
        }

        public Node SelectedNodes
        {
            get
            {
                return tvw.SelectedNode;
            }
        }

        /// <summary>
        /// Builds a new list on every read, in pre-order, so a checked parent comes before its
        /// checked children.
        /// </summary>
        public List<Node> CheckedNodes
        {
            get
            {
                List<Node> olNodes = new List<Node>();
                GetCheckedNodes(tvw, olNodes);
                return olNodes;
            }
        }

        private void GetCheckedNodes(PureComponents.TreeView.TreeView oTree, List<Node> CheckedNodes)
        {
            foreach (Node oNode in oTree.Nodes)
            {
                GetCheckedNodesRecurs(oNode, CheckedNodes);
            }
        }

        private void GetCheckedNodesRecurs(Node oNode, List<Node> CheckedNodes)
        {
            if (oNode.Checked) CheckedNodes.Add(oNode);

            foreach (Node osubNode in oNode.Nodes)
            {
                GetCheckedNodesRecurs(osubNode, CheckedNodes);
            }
        }


        private void tvw_AfterNodeSelect(Node oNode)
        {
            if (evntAfterNodeSelect != null) evntAfterNodeSelect(oNode);
        }

        /// <summary>
        /// Marks the node and every descendant, setting each one even if it is already checked.
        /// </summary>
        private void CheckNodesRecurs(Node oNode)
        {
            oNode.Checked = true;
            foreach (Node n in oNode.Nodes)
            {
                CheckNodesRecurs(n);
            }
        }

        private void tvw_AfterNodeCheck(Node oNode)
        {

            // Detached while descendants are being checked, so any AfterNodeCheck raised during
            // the cascade does not come back into this handler.
            tvw.AfterNodeCheck -= tvw_AfterNodeCheck;

            if (_bRecursiveCheckStyle && oNode.Checked)
            {
                foreach (Node n in oNode.Nodes)
                {
                    CheckNodesRecurs(n);
                }
            }

            tvw.AfterNodeCheck += tvw_AfterNodeCheck;

            // Raised once, for the node the user checked, after its subtree has been updated, and
            // only if something subscribed.
            if (evntAfterNodeChecked != null) evntAfterNodeChecked(oNode);
        }

        /// <summary>
        /// Returns the first match in depth-first order, so a parent wins over its children and
        /// earlier roots win over later ones. Returns null when nothing matches.
        /// </summary>
        public Node SearchNodeByText(string sText)
        {
            Node objSearchedNode = null;

            foreach (Node ChildNode in tvw.Nodes)
            {
                objSearchedNode = SearchNodeByTextRecurs(ChildNode, sText);
                if (objSearchedNode != null)
                    return objSearchedNode;
            }
            return null;
        }

        private Node SearchNodeByTextRecurs(Node oNode, string sText)
        {
            // Both sides are lowercased, so "Item" matches "ITEM".
            if (oNode.Text.ToLower() == sText.ToLower())
                return oNode;

            Node objFoundedNode = null;
            foreach (Node ChildNode in oNode.Nodes)
            {
                objFoundedNode = SearchNodeByTextRecurs(ChildNode, sText);
                if (objFoundedNode != null)
                    return objFoundedNode;
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            PureComponents.TreeView.ContextMenuStrings contextMenuStrings1 = new PureComponents.TreeView.ContextMenuStrings();
            PureComponents.TreeView.TreeViewStyle treeViewStyle1 = new PureComponents.TreeView.TreeViewStyle();
            PureComponents.TreeView.NodeStyle nodeStyle1 = new PureComponents.TreeView.NodeStyle();
            PureComponents.TreeView.CheckBoxStyle checkBoxStyle1 = new PureComponents.TreeView.CheckBoxStyle();
            PureComponents.TreeView.ExpandBoxStyle expandBoxStyle1 = new PureComponents.TreeView.ExpandBoxStyle();
            PureComponents.TreeView.NodeTooltipStyle nodeTooltipStyle1 = new PureComponents.TreeView.NodeTooltipStyle();
            this.tvw = new PureComponents.TreeView.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this.tvw)).BeginInit();
            this.SuspendLayout();
            // 
            // tvw
            // 
            this.tvw.AllowAdding = false;
            this.tvw.AllowArranging = false;
            this.tvw.AllowDeleting = false;
            this.tvw.AllowEditing = false;
            this.tvw.AutoDragDrop = false;
            this.tvw.CheckBoxes = true;
            this.tvw.ContextMenuStrings = contextMenuStrings1;
            this.tvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvw.Location = new System.Drawing.Point(0, 0);
            this.tvw.Name = "tvw";
            this.tvw.Size = new System.Drawing.Size(428, 379);
            treeViewStyle1.BackColor = System.Drawing.Color.Transparent;
            treeViewStyle1.BorderStyle = default(PureComponents.TreeView.BorderStyle);
            treeViewStyle1.HighlightSelectedPath = false;
            nodeStyle1.CheckBoxStyle = checkBoxStyle1;
            nodeStyle1.ExpandBoxStyle = expandBoxStyle1;
            nodeStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeTooltipStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            nodeStyle1.TooltipStyle = nodeTooltipStyle1;
            treeViewStyle1.NodeStyle = nodeStyle1;
            this.tvw.Style = treeViewStyle1;
            this.tvw.TabIndex = 1;
            this.tvw.AfterNodeSelect += new PureComponents.TreeView.TreeView.AfterNodeSelectEventHandler(this.tvw_AfterNodeSelect);
            this.tvw.AfterNodeCheck += new PureComponents.TreeView.TreeView.AfterNodeCheckEventHandler(this.tvw_AfterNodeCheck);
            // 
            // sxExpandedTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tvw);
            this.Name = "sxExpandedTreeView";
            this.Size = new System.Drawing.Size(428, 379);
            ((System.ComponentModel.ISupportInitialize)(this.tvw)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
