/*
 * Edits a weekly schedule as seven ucDay rows, one per day of the week, plus a shared time input
 * whose value can be copied to every checked row. On Load each row is given its DayOfWeek and the
 * stored increment, and setting iIncrement later pushes the new value to all rows. oWeekly builds
 * a schedule from the rows in Sunday-to-Saturday order, while InitWithData sends each selected day
 * to the row matching its eDay. A change in any row, and each successful Apply, is re-raised as
 * this control's evntDataChanged with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevComponents.DotNetBar;

namespace CalnoRix.Controls.Schedule.SubControls
{
	internal partial class ucWeekly : UserControl
	{
		#region Events

		EventHandler _evntDataChanged;
		public event System.EventHandler evntDataChanged
		{
			add
			{
				// Lock-free subscribe: read the current delegate, combine it with the new handler,
				// and swap only if the field still holds what was read. If another thread changed
				// it meanwhile, retry from the newer value so neither subscription is lost.
				EventHandler eventHandler = this._evntDataChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)System.Delegate.Combine(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._evntDataChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				// Same compare-and-swap loop as add, with Delegate.Remove in place of Combine.
				EventHandler eventHandler = this._evntDataChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)System.Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this._evntDataChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		#endregion

		/// <summary>
		/// Starts at 1 and is read on Load and whenever oWeekly is built, so a value set before the
		/// control loads still reaches every row.
		/// </summary>
		private int _iIncrement = 1;

		public ucWeekly()
		{
			InitializeComponent();

			// With Format set to Custom, Text reads as a 24-hour time such as 14:05. Apply copies
			// this string into the checked rows.
			dateTimeInputAll.CustomFormat = "HH:mm";
			dateTimeInputAll.Format = DateTimePickerFormat.Custom;
		}

		#region Interface

		/// <summary>
		/// Write-only. The value is stored for later use and is also pushed right away to rows that
		/// already exist.
		/// </summary>
		internal int iIncrement
		{
			set
			{
				_iIncrement = value;
				SetIncrements(value);
			}
		}
		/// <summary>
		/// Builds a new object on each get and keeps no cache. The array order Sunday..Saturday
		/// matches DayOfWeek values 0..6.
		/// </summary>
		internal sxSchedWeekly oWeekly
		{
			get
			{
				int iInc = _iIncrement;

				return new sxSchedWeekly(iInc, new sxDay[] {
					ucDaySunday.oDay,
					ucDayMonday.oDay,
					ucDayTuesday.oDay,
					ucDayWednesday.oDay,
					ucDayThursday.oDay,
					ucDayFriday.oDay,
					ucDaySaturday.oDay});
			}
		}
		/// <summary>
		/// Calls each row's Validate in Sunday-to-Saturday order. Any outcome is left to the rows.
		/// </summary>
		internal void Validate()
		{
			ucDaySunday.Validate();
			ucDayMonday.Validate();
			ucDayTuesday.Validate();
			ucDayWednesday.Validate();
			ucDayThursday.Validate();
			ucDayFriday.Validate();
			ucDaySaturday.Validate();
		}

		private void SetIncrements(int iInc)
		{
			ucDaySunday.iIncrement = iInc;
			ucDayMonday.iIncrement = iInc;
			ucDayTuesday.iIncrement = iInc;
			ucDayWednesday.iIncrement = iInc;
			ucDayThursday.iIncrement = iInc;
			ucDayFriday.iIncrement = iInc;
			ucDaySaturday.iIncrement = iInc;
		}
		/// <summary>
		/// Days with bSelected false are skipped, so their rows keep their current contents; call
		/// ClearData first for a full reset. If two days share an eDay, the later one wins. Any
		/// failure, including a null argument, is rethrown with the original as the inner
		/// exception.
		/// </summary>
		internal void InitWithData(sxSchedWeekly oWeekly)
		{
			try
			{
				foreach (sxDay oDay in oWeekly.lDays)
				{
					if (!oDay.bSelected)
						continue;

					switch (oDay.eDay)
					{
						case DayOfWeek.Sunday:
							ucDaySunday.InitWithData(oDay);
							break;
						case DayOfWeek.Monday:
							ucDayMonday.InitWithData(oDay);
							break;
						case DayOfWeek.Tuesday:
							ucDayTuesday.InitWithData(oDay);
							break;
						case DayOfWeek.Wednesday:
							ucDayWednesday.InitWithData(oDay);
							break;
						case DayOfWeek.Thursday:
							ucDayThursday.InitWithData(oDay);
							break;
						case DayOfWeek.Friday:
							ucDayFriday.InitWithData(oDay);
							break;
						case DayOfWeek.Saturday:
							ucDaySaturday.InitWithData(oDay);
							break;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("An error occurred while trying to init the ucWeekly with data.", ex);
			}
		}
		internal void ClearData()
		{
			// Resets the shared input first, then each row clears itself.
			dateTimeInputAll.Value = DateTime.MinValue;

			ucDaySunday.ClearData();
			ucDayMonday.ClearData();
			ucDayTuesday.ClearData();
			ucDayWednesday.ClearData();
			ucDayThursday.ClearData();
			ucDayFriday.ClearData();
			ucDaySaturday.ClearData();
		}

		#endregion

		#region Events Handling

		#region Set For All

		private void dateTimeInputAll_ValueChanged(object sender, EventArgs e)
		{
			// Every change handler forwards the change the same way: this control as sender and
			// null event args.
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Sunday

		private void ucDaySunday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Monday

		private void ucDayMonday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Tuesday

		private void ucDayTuesday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Wednesday

		private void ucDayWednesday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Thursday

		private void ucDayThursday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Friday

		private void ucDayFriday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);

		}

		#endregion

		#region Saturday

		private void ucDaySaturday_evntDataChanged(object sender, EventArgs e)
		{
			if (_evntDataChanged != null) _evntDataChanged(this, null);
		}

		#endregion

		#endregion

        /// <summary>
        /// Runs after the constructor, so rows receive the increment stored by any earlier
        /// iIncrement set.
        /// </summary>
        private void ucWeekly_Load_1(object sender, EventArgs e)
        {
			ucDaySunday.Init(DayOfWeek.Sunday, _iIncrement);
			ucDayMonday.Init(DayOfWeek.Monday, _iIncrement);
			ucDayTuesday.Init(DayOfWeek.Tuesday, _iIncrement);
			ucDayWednesday.Init(DayOfWeek.Wednesday, _iIncrement);
			ucDayThursday.Init(DayOfWeek.Thursday, _iIncrement);
			ucDayFriday.Init(DayOfWeek.Friday, _iIncrement);
			ucDaySaturday.Init(DayOfWeek.Saturday, _iIncrement);
        }

        private void btnApply_Click_1(object sender, EventArgs e)
        {
			try
			{
				// An empty Text stops the operation with an error box titled with the host form's
				// caption, and no row is changed.
				if (string.IsNullOrEmpty(dateTimeInputAll.Text))
				{
					MessageBoxEx.Show(this, "The value can't be empty.", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, true);
					return;
				}

				// Only checked rows take the shared time; unchecked rows keep their own. One
				// evntDataChanged follows all the copies.
				if (ucDaySunday.bChecked) ucDaySunday.sText = dateTimeInputAll.Text;
				if (ucDayMonday.bChecked) ucDayMonday.sText = dateTimeInputAll.Text;
				if (ucDayTuesday.bChecked) ucDayTuesday.sText = dateTimeInputAll.Text;
				if (ucDayWednesday.bChecked) ucDayWednesday.sText = dateTimeInputAll.Text;
				if (ucDayThursday.bChecked) ucDayThursday.sText = dateTimeInputAll.Text;
				if (ucDayFriday.bChecked) ucDayFriday.sText = dateTimeInputAll.Text;
				if (ucDaySaturday.bChecked) ucDaySaturday.sText = dateTimeInputAll.Text;

				if (_evntDataChanged != null) _evntDataChanged(this, null);
			}
			catch (Exception ex)
			{
				// Only the inner message text is kept, appended after a newline; the original
				// exception is not attached.
				throw new Exception("An unexpected error occurred while trying to set the time for all days." + System.Environment.NewLine + ex.Message);
			}

        }
	}
}
