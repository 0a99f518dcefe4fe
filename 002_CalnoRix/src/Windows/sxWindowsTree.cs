using System;
using System.Drawing;
using PureComponents.TreeView;

namespace CalnoRix.Windows
{
    /// <summary>
    /// Fills a tree with one node per open top-level window (visible and titled).
    /// </summary>
    public class sxWindowsTree
    {
        private Color _colorText = SystemColors.ControlText;

        /// <summary>
        /// Text colour of the nodes built from now on.
        /// </summary>
        public Color colorText
        {
            get { return _colorText; }
            set { _colorText = value; }
        }

        /// <summary>
        /// Replaces the tree's nodes with the current windows; the tree stays empty where the
        /// windows cannot be listed (no user32).
        /// </summary>
        public void BuildTree(TreeView tvw)
        {
            tvw.Nodes.Clear();
            try
            {
                foreach (sxWindow oWindow in new sxWindowsCollection())
                {
                    oWindow.ForeColor = _colorText;
                    tvw.Nodes.Add(oWindow);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("sxWindowsTree.BuildTree: " + ex.Message);
            }
        }

        public void BuildTreeAsync(TreeView tvw)
        {
            System.Threading.Thread t = new System.Threading.Thread(delegate() { BuildTree(tvw); });
            t.IsBackground = true;
            t.Start();
        }
    }
}
