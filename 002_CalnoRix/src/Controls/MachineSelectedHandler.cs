using System;
using System.DirectoryServices;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Delegate for handling machine selection event.
    /// </summary>
    public delegate void MachineSelectedEventHandler(object sender, MachineSelectedEventArgs e);
}
