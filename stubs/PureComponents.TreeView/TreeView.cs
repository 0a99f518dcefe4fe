// Stand-in for PureComponents TreeView (namespace PureComponents.TreeView): a tree control whose
// Node objects are mirrored into a System.Windows.Forms.TreeView that shows them and reports the
// user's selecting, checking and expanding back as AfterNodeSelect, AfterNodeCheck and BeforeNodeExpand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using WinForms = System.Windows.Forms;

namespace PureComponents.TreeView
{
    public enum BorderStyle { None = 1, Solid, Fixed3D }

    public static class Licensing
    {
        public static string RunTimeLicenseKey { get; set; }
    }

    public class ContextMenuStrings { }
    public class ExpandBoxStyle { }
    public class NodeTooltipStyle { public Font Font { get; set; } }

    public class CheckBoxStyle
    {
        public Color BorderColor { get; set; }
        public Color HoverBackColor { get; set; }
    }

    public class NodeStyle
    {
        public CheckBoxStyle CheckBoxStyle { get; set; }
        public ExpandBoxStyle ExpandBoxStyle { get; set; }
        public Font Font { get; set; }
        public NodeTooltipStyle TooltipStyle { get; set; }
    }

    public class TreeViewStyle
    {
        internal Action Changed;
        private Color _oBackColor = SystemColors.Window;
        private BorderStyle _eBorderStyle = BorderStyle.Solid;
        private bool _bShowLines = true, _bShowPlusMinus = true;
        private NodeStyle _oNodeStyle;

        public Color BackColor { get { return _oBackColor; } set { _oBackColor = value; Changed?.Invoke(); } }
        public Color BorderColor { get; set; }
        public BorderStyle BorderStyle { get { return _eBorderStyle; } set { _eBorderStyle = value; Changed?.Invoke(); } }
        public bool HighlightSelectedPath { get; set; }
        public NodeStyle NodeStyle { get { return _oNodeStyle; } set { _oNodeStyle = value; Changed?.Invoke(); } }
        public bool ShowLines { get { return _bShowLines; } set { _bShowLines = value; Changed?.Invoke(); } }
        public bool ShowPlusMinus { get { return _bShowPlusMinus; } set { _bShowPlusMinus = value; Changed?.Invoke(); } }
        public bool TrackNodeHover { get; set; }
    }

    public class Node
    {
        internal readonly WinForms.TreeNode oMirror = new WinForms.TreeNode();
        internal TreeView oRootTree;
        private readonly NodeCollection _oNodes;
        private string _sText = string.Empty;
        private bool _bChecked;
        private Image _oImage;

        public Node()
        {
            oMirror.Tag = this;
            _oNodes = new NodeCollection(this, null);
        }
        public Node(string sText) : this() { Text = sText; }

        public string Text
        {
            get { return _sText; }
            set { _sText = value; Run(() => oMirror.Text = value ?? string.Empty); }
        }
        public bool Checked
        {
            get { return _bChecked; }
            set
            {
                if (_bChecked == value) return;
                _bChecked = value;
                Run(() => oMirror.Checked = value);
                TreeView?.RaiseAfterNodeCheck(this);
            }
        }
        public Image Image
        {
            get { return _oImage; }
            set { _oImage = value; TreeView tvw = TreeView; if (tvw != null) Run(() => tvw.ApplyImage(this)); }
        }
        public Color ForeColor
        {
            get { return oMirror.ForeColor; }
            set { Run(() => oMirror.ForeColor = value); }
        }
        public string Key { get { return oMirror.Name; } set { oMirror.Name = value; } }
        public object Tag { get; set; }
        public bool ShowPlusMinus { get; set; } = true;
        public bool IsExpanded { get { return oMirror.IsExpanded; } }
        public NodeCollection Nodes { get { return _oNodes; } }
        public Node Parent { get; internal set; }
        public TreeView TreeView { get { return Parent != null ? Parent.TreeView : oRootTree; } }

        public override string ToString() { return Text; }

        internal void Run(Action a)
        {
            TreeView tvw = TreeView;
            if (tvw != null && tvw.IsHandleCreated && tvw.InvokeRequired) tvw.BeginInvoke(a);
            else a();
        }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly List<Node> _lNodes = new List<Node>();
        private readonly Node _oOwnerNode;
        private readonly TreeView _oOwnerTree;

        internal NodeCollection(Node oOwnerNode, TreeView oOwnerTree)
        {
            _oOwnerNode = oOwnerNode;
            _oOwnerTree = oOwnerTree;
        }

        private TreeView Tree { get { return _oOwnerNode != null ? _oOwnerNode.TreeView : _oOwnerTree; } }
        private WinForms.TreeNodeCollection Mirror { get { return _oOwnerNode != null ? _oOwnerNode.oMirror.Nodes : _oOwnerTree.oInner.Nodes; } }

        public int Count { get { lock (_lNodes) return _lNodes.Count; } }
        public Node this[int i] { get { lock (_lNodes) return _lNodes[i]; } }

        public Node Add(Node oNode)
        {
            if (oNode.Parent != null) oNode.Parent.Nodes.Remove(oNode);
            else if (oNode.oRootTree != null) oNode.oRootTree.Nodes.Remove(oNode);
            lock (_lNodes) _lNodes.Add(oNode);
            oNode.Parent = _oOwnerNode;
            oNode.oRootTree = _oOwnerTree;
            Run(() =>
            {
                oNode.oMirror.Remove();
                Mirror.Add(oNode.oMirror);
                Tree?.ApplyImages(oNode);
            });
            return oNode;
        }
        public Node Add(string sText) { return Add(new Node(sText)); }
        public void AddRange(string[] arrTexts) { foreach (string s in arrTexts) Add(s); }

        public void Remove(Node oNode)
        {
            lock (_lNodes) if (!_lNodes.Remove(oNode)) return;
            Run(() => oNode.oMirror.Remove());
            oNode.Parent = null;
            oNode.oRootTree = null;
        }
        public void Clear()
        {
            Node[] arr;
            lock (_lNodes) { arr = _lNodes.ToArray(); _lNodes.Clear(); }
            foreach (Node n in arr) { n.Parent = null; n.oRootTree = null; }
            Run(() => Mirror.Clear());
        }

        private void Run(Action a)
        {
            TreeView tvw = Tree;
            if (tvw != null && tvw.IsHandleCreated && tvw.InvokeRequired) tvw.BeginInvoke(a);
            else a();
        }

        public IEnumerator<Node> GetEnumerator()
        {
            Node[] arr;
            lock (_lNodes) arr = _lNodes.ToArray();
            return ((IEnumerable<Node>)arr).GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class TreeView : WinForms.Control, ISupportInitialize
    {
        public delegate void AfterNodeSelectEventHandler(Node oNode);
        public delegate void AfterNodeCheckEventHandler(Node oNode);
        public delegate void BeforeNodeExpandEventHandler(Node oNode, CancelEventArgs e);

        public event AfterNodeSelectEventHandler AfterNodeSelect;
        public event AfterNodeCheckEventHandler AfterNodeCheck;
        public event BeforeNodeExpandEventHandler BeforeNodeExpand;

        internal readonly WinForms.TreeView oInner = new WinForms.TreeView();
        private readonly WinForms.ImageList _oImages = new WinForms.ImageList();
        private readonly NodeCollection _oNodes;
        private TreeViewStyle _oStyle;
        private Node _oSelected;

        public TreeView()
        {
            _oNodes = new NodeCollection(null, this);
            oInner.Dock = WinForms.DockStyle.Fill;
            oInner.HideSelection = false;
            oInner.AfterSelect += (s, e) => SetSelected(e.Node == null ? null : (Node)e.Node.Tag);
            oInner.AfterCheck += (s, e) => { ((Node)e.Node.Tag).Checked = e.Node.Checked; };
            oInner.BeforeExpand += (s, e) =>
            {
                CancelEventArgs ce = new CancelEventArgs();
                BeforeNodeExpand?.Invoke((Node)e.Node.Tag, ce);
                e.Cancel = ce.Cancel;
            };
            Controls.Add(oInner);
            Style = new TreeViewStyle();
        }

        public bool AllowAdding { get; set; }
        public bool AllowArranging { get; set; }
        public bool AllowDeleting { get; set; }
        public bool AllowEditing { get { return oInner.LabelEdit; } set { oInner.LabelEdit = value; } }
        public bool AutoDragDrop { get; set; }
        public bool ExpandOnDblClick { get; set; } = true;
        public ContextMenuStrings ContextMenuStrings { get; set; }
        public bool CheckBoxes { get { return oInner.CheckBoxes; } set { oInner.CheckBoxes = value; } }
        public bool Sorted { get { return oInner.Sorted; } set { oInner.Sorted = value; } }
        public NodeCollection Nodes { get { return _oNodes; } }

        public Node SelectedNode
        {
            get { return _oSelected; }
            set
            {
                SetSelected(value);
                oInner.SelectedNode = value == null ? null : value.oMirror;
            }
        }

        public TreeViewStyle Style
        {
            get { return _oStyle; }
            set
            {
                if (_oStyle != null) _oStyle.Changed = null;
                _oStyle = value ?? new TreeViewStyle();
                _oStyle.Changed = ApplyStyle;
                ApplyStyle();
            }
        }

        public void BeginInit() { }
        public void EndInit() { ApplyStyle(); }

        private void SetSelected(Node oNode)
        {
            if (oNode == _oSelected) return;
            _oSelected = oNode;
            AfterNodeSelect?.Invoke(oNode);
        }

        internal void RaiseAfterNodeCheck(Node oNode) { AfterNodeCheck?.Invoke(oNode); }

        private void ApplyStyle()
        {
            BorderStyle eBorder = _oStyle.BorderStyle;
            oInner.BorderStyle = eBorder == BorderStyle.None ? WinForms.BorderStyle.None
                : eBorder == BorderStyle.Fixed3D ? WinForms.BorderStyle.Fixed3D : WinForms.BorderStyle.FixedSingle;
            // the Windows Forms tree has no transparent background: it takes its parent's colour
            Color c = _oStyle.BackColor;
            if (c.A < 255) c = Parent != null ? Parent.BackColor : SystemColors.Window;
            if (c.A == 255) oInner.BackColor = c;
            oInner.ShowLines = _oStyle.ShowLines;
            oInner.ShowPlusMinus = _oStyle.ShowPlusMinus;
            if (_oStyle.NodeStyle != null && _oStyle.NodeStyle.Font != null) oInner.Font = _oStyle.NodeStyle.Font;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            ApplyStyle();
        }

        internal void ApplyImages(Node oNode)
        {
            ApplyImage(oNode);
            foreach (Node n in oNode.Nodes) ApplyImages(n);
        }

        internal void ApplyImage(Node oNode)
        {
            if (oNode.Image == null) return;
            string sKey = "i" + RuntimeHelpers.GetHashCode(oNode.Image);
            if (!_oImages.Images.ContainsKey(sKey)) _oImages.Images.Add(sKey, oNode.Image);
            if (oInner.ImageList == null) oInner.ImageList = _oImages;
            oNode.oMirror.ImageKey = oNode.oMirror.SelectedImageKey = sKey;
        }
    }
}
