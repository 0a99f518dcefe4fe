/*
 * Wraps one named instance of a multi-instance performance counter category and loads its counters
 * into a bindable list plus a lookup keyed by sxCaseInsensitiveString. Init loads on the calling
 * thread, and InitAsync loads on a thread pool thread where failures are only traced. Each load
 * clears and refills both collections, then notifies listeners. The indexer throws until a load
 * has filled them.
 */
using CalnoRix.Collections;
using CalnoRix.General;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace CalnoRix.Performance
{
	public class sxPerfInstance : sxBindableObject
	{
		public enum e_State
		{
			NOT_INITIALIZED,
			INITIALIZING,
			INITIALIZED
		}

		public delegate void dlgInitDone(sxPerfInstance oInstance);

		private string instanceName;

		private sxPerfCategoryData category;

		private sxSortableBindingList<sxPerfCounter> counters;

		private Dictionary<sxCaseInsensitiveString, sxPerfCounter> counterMap;
		private int updateInterval;

		private bool exists;

		private e_State state;

		public event dlgInitDone evntInitDone;

		public sxPerfCategoryData oCategory
		{
			get
			{
				sxPerfCategoryData result = category;
				return result;
			}
		}

		public sxSortableBindingList<sxPerfCounter> lstCounters
		{
			get
			{
				sxSortableBindingList<sxPerfCounter> result = counters;
				return result;
			}
		}

		public bool bExists
		{
			get
			{
				// Asks the category on every read and caches the answer in exists, so each read
				// costs a call to the counter API.
				exists = category.oPCC.InstanceExists(instanceName);
				bool result = exists;
				return result;
			}
		}

		public string sName
		{
			get
			{
				string result = instanceName;
				return result;
			}
		}

		public e_State eState
		{
			get
			{
				e_State result = state;
				return result;
			}
		}

		public void Init()
		{
			InitInstance(new object());
		}

		public void InitAsync()
		{
			ThreadPool.QueueUserWorkItem(delegate(object oVoid)
			{
				try
				{
					InitInstance(oVoid);
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex.ToString());
				}
			});
		}

		private void InitInstance(object oVoid)
		{
			try
			{
				state = e_State.INITIALIZING;
				// This check throws before the collections are cleared, so a rejected category
				// leaves the earlier counters in place.
				if (category.oPCCType != PerformanceCounterCategoryType.MultiInstance)
				{
					throw new Exception("Category must be multi instance...");
				}
				counters.Clear();
				counterMap.Clear();
				PerformanceCounter[] instanceCounters = category.oPCC.GetCounters(instanceName);
				for (int i = 0; i < instanceCounters.Length; i++)
				{
					PerformanceCounter oPC = instanceCounters[i];
					sxPerfCounter sxPerfCounter = new sxPerfCounter(this, oPC, updateInterval);
					counters.Add(sxPerfCounter);
					// Dictionary.Add throws on a key already present, so two counters with equal
					// keys abort the load with the list only partly filled.
					counterMap.Add(new sxCaseInsensitiveString(sxPerfCounter.sCounterName), sxPerfCounter);
				}
			}
			catch (Exception ex)
			{
				// The instance is marked as gone only when the category no longer lists it, and
				// the error is rethrown with the original as inner exception.
				if (!category.oPCC.InstanceExists(instanceName))
				{
					exists = false;
				}
				throw new Exception("sxPerfInstance.Init_Instance() for instance " + instanceName + " failed.\r\n\r\nCategory: " + oCategory.sName + "\r\nMachine: " + oCategory.sMachineName + "\r\n", ex);
			}
			finally
			{
				// This block runs after success and failure alike, so listeners are notified and
				// state reaches INITIALIZED even after an exception. The event fires before the
				// state changes, so a handler still sees INITIALIZING.
				FirePropertyChanged("lstCounters");
				if (evntInitDone != null)
				{
					evntInitDone(this);
				}
				state = e_State.INITIALIZED;
			}
		}

		internal sxPerfInstance(sxPerfCategoryData oCategory, string sInstanceName, int iUpdateInterval)
		{
			counters = new sxSortableBindingList<sxPerfCounter>();
			counterMap = new Dictionary<sxCaseInsensitiveString, sxPerfCounter>();
			state = e_State.NOT_INITIALIZED;
			updateInterval = iUpdateInterval;
			instanceName = sInstanceName;
			category = oCategory;
		}

		public sxPerfCounter this[string sCounterName]
		{
			get
			{
				try
				{
					if (sCounterName == null)
					{
						throw new Exception("Counter name cannot be null...");
					}
					if (lstCounters == null || lstCounters.Count == 0)
					{
						throw new Exception("No counters found in instance");
					}
					sxCaseInsensitiveString key = new sxCaseInsensitiveString(sCounterName);
					if (counterMap.ContainsKey(key))
					{
						return counterMap[key];
					}
					throw new Exception("Can't find counter in instance counter list");
				}
				catch (Exception ex)
				{
					// Every failure is rewrapped here, including the exceptions thrown above, so
					// callers get one outer message plus the cause as inner exception.
					throw new Exception("sxPerfInstance.get_Item() failed.\r\nPerformance instance can't find counter " + sCounterName + ".\r\nCounter list register :\r\n" + ToString() + "\r\n", ex);
				}
			}
		}

		public override string ToString()
		{
			string result = instanceName;
			return result;
		}
	}
}
