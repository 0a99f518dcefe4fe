/*
 * Carries a dsUser to event handlers; it is set once and read-only afterwards.
 */
using System;

namespace CalnoRix.Controls
{
	public class evntValidatedEventArgs : EventArgs
	{
		private CalnoRix.DS.dsUser _oUser;

		public CalnoRix.DS.dsUser oUser
		{
			get { return _oUser; }
		}

		public evntValidatedEventArgs(CalnoRix.DS.dsUser oUser)
		{
			_oUser = oUser;
		}
	}
}
