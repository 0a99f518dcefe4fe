using System;
using System.Windows.Forms;

namespace CalnoRix.Controls.DS.dsTreeBrowser
{
    /// <summary>
    /// Delegate for handling the selected node is changed in the ds tree view.
    /// </summary>
    public delegate void ADTreeNodesChangedEventHandler(object sender,
        ADTreeNodesChangedEventArgs e);
}
