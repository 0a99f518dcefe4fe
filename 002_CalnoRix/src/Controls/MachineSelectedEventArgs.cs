using System;
using CalnoRix.API;

namespace CalnoRix.Controls
{
    /// <summary>
    /// Event args for when a machine was selected
    /// </summary>
    public class MachineSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The server info defined in the xml file
        /// </summary>
        public ServerInfo oServerInfo;

        /// <summary>
        /// Our c'tor wich initializes and empty object with no data at all
        /// </summary>
        internal MachineSelectedEventArgs()
        { 
        }

        /// <summary>
        /// Our c'tor
        /// </summary>
        /// <param name="oInfo">The selected machine</param>
        internal MachineSelectedEventArgs(ServerInfo oInfo)
        {
            // Only this overload sets oServerInfo; after the parameterless constructor the field
            // stays null until a caller assigns it.
            oServerInfo = oInfo;
        }
    }
}
