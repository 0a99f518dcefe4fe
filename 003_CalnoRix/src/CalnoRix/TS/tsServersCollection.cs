using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Management;
using System.Resources;

namespace CalnoRix.TS
{
	public class tsServersCollection : System.Collections.CollectionBase 
	{
		#region Public Methods

		[DebuggerStepThrough()]
		public tsServersCollection() { } 

		[DebuggerStepThrough()]
		public void Add(tsServer oTS) 
		{
			List.Add(oTS);
		}

        [DebuggerStepThrough()]
        public void Remove(tsServer oTS) 
		{
			// Removing a server not in the list does nothing.
			List.Remove(oTS);
		}

		[DebuggerStepThrough()]
        public void Remove(Guid oGuid) 
		{
			// Ids are compared as strings against the stored Guid text.
			foreach (tsServer oTS in List)
			{
                if (oTS.sGuid == oGuid.ToString())
				{
					Remove(oTS);
					// Leaving at once is required: removing changes the list, and continuing the
					// foreach would throw.
					break;
				}
			}
		}

		#endregion

		#region Public Properties

        public tsServer this[int index] 
		{
			[DebuggerStepThrough()]
			get 
			{
				return (tsServer)List[index];
			}
		}

		#endregion
	}
}
