/*
 * Wraps one Windows performance counter category, possibly on another machine, as a bindable
 * object that caches its name, type, help text and machine name. The static methods build wrappers
 * for a single category or for every category on a machine, either at once or on a thread-pool
 * thread that passes the result to a callback. Wrappers start uninitialized. Init or InitAsync
 * then fills the instance list for multi-instance categories or the counter list for
 * single-instance ones, raises a property change for that list and evntInitDone, and sets eState
 * to INITIALIZED.
 */
using System;
using System.Diagnostics;

using CalnoRix.Charts;
using CalnoRix.Collections;

namespace CalnoRix.Performance {
	public class sxPerfCategoryData : sxBindableObject {
		#region --	[Delegates]	--
		/// <summary>
		/// Raised by registerInstances or registerCounters once the list is filled, on whichever
		/// thread ran them, so handlers may run on a thread-pool thread.
		/// </summary>
		public delegate void dlgInitDone(sxPerfCategoryData oCategory);
		public event dlgInitDone evntInitDone = null;
		public delegate void dlgPerfCatDataCollectionCallBack(sxSortableBindingList<sxPerfCategoryData> lstCategories);
		public delegate void dlgPerfCatDataCallBack(sxPerfCategoryData oCategory);
		#endregion
		#region --	[Variablen]	--
		private PerformanceCounterCategory cPCC;
		private string sCategoryName = null;
		private string sPerfCategoryType = null;
		private string sPerfCounterCategoryType = null;
		private string sHelpString = null;
		private string sMachineNameValue = null;
		/// <summary>
		/// These list objects are created once and only refilled, so bindings made through
		/// lstInstances and lstCounters stay attached across initialization.
		/// </summary>
		private sxSortableBindingList<sxPerfInstance> BSlstInstances = new sxSortableBindingList<sxPerfInstance>();
		private sxSortableBindingList<sxPerfCounter> BSlstCounters = new sxSortableBindingList<sxPerfCounter>();

		private sxChartBarDesign cChartDesign;

		public enum e_State{NOT_INITIALIZED, INITIALIZING, INITIALIZED};
		private int iCollectionInterval;

		/// <summary>
		/// Stays NOT_INITIALIZED until Init or InitAsync handles a multi- or single-instance
		/// category.
		/// </summary>
		private e_State _eState = e_State.NOT_INITIALIZED;
		public e_State eState { get { return _eState; } }
		#endregion
		#region --	[StaticMethods]	--
		/// <summary>
		/// Runs on a thread-pool thread and passes wrappers that are not yet initialized to
		/// CallBack on that thread; if GetCategories throws, CallBack is never called.
		/// </summary>
		public static void GetPerfCategoriesList( string sMachine, sxChartBarDesign oDesign, 
																							int iUpdateInterval, dlgPerfCatDataCollectionCallBack CallBack) {
			System.Threading.WaitCallback ocWC = delegate( object o) {
				sxSortableBindingList<sxPerfCategoryData> vBGenericsList = new sxSortableBindingList<sxPerfCategoryData>();
				PerformanceCounterCategory[] arrCategories = PerformanceCounterCategory.GetCategories(sMachine);
				foreach (PerformanceCounterCategory oC in arrCategories) {
					vBGenericsList.Add(new sxPerfCategoryData(oC, oDesign, iUpdateInterval));
				}
				CallBack(vBGenericsList);
			};

			System.Threading.ThreadPool.QueueUserWorkItem(ocWC);
		}

		public static void GetPerfCategoryDataAsync( string sCategory, string sMachine, sxChartBarDesign oDesign,
																			 int iUpdateInterval, dlgPerfCatDataCallBack CallBack ) {
			System.Threading.WaitCallback ocWC = delegate( object o) {

				PerformanceCounterCategory oPCC = new PerformanceCounterCategory(sCategory, sMachine);
				sxPerfCategoryData cPCCData = new sxPerfCategoryData(oPCC, oDesign, iUpdateInterval);
				CallBack(cPCCData);
			};

			System.Threading.ThreadPool.QueueUserWorkItem(ocWC);
		}

		/// <summary>
		/// Synchronous and without a chart design, so oChartDesign returns null for objects made
		/// here.
		/// </summary>
		public static sxPerfCategoryData GetPerfCategoryData( string sCategory, string sMachine,
																												 int iUpdateInterval ) {
			PerformanceCounterCategory oPCC = new PerformanceCounterCategory(sCategory, sMachine);
			sxPerfCategoryData cPCCData = new sxPerfCategoryData(oPCC, iUpdateInterval);
			return cPCCData;
		}
		#endregion
		#region --	[Constructor/Destructor]	--
		private sxPerfCategoryData( PerformanceCounterCategory oPCC, int iUpdateInterval) {
			this.sCategoryName = oPCC.CategoryName;
			this.cPCC = oPCC;
			this.iCollectionInterval = iUpdateInterval;
			this._cPCCType = oPCC.CategoryType;
		}

		private sxPerfCategoryData( PerformanceCounterCategory oPCC, sxChartBarDesign oChartDesign, int iUpdateInterval ) {
			this.sCategoryName = oPCC.CategoryName;
			this.cChartDesign = oChartDesign;
			this.cPCC = oPCC;
			this._cPCCType = oPCC.CategoryType;
			this.iCollectionInterval = iUpdateInterval;
		}
		#endregion
		#region --	[get/set - Properties]	--
		public PerformanceCounterCategory oPCC {
			get {return this.cPCC;}
		}
		public sxChartBarDesign oChartDesign {
			get {return this.cChartDesign;}
		}

		private PerformanceCounterCategoryType _cPCCType = PerformanceCounterCategoryType.Unknown;
		public string sName {
			// The constructors always set the name, so the category is only queried again if the
			// field is null.
			get { return sCategoryName==null ? sCategoryName = cPCC.CategoryName : sCategoryName;}
		}
		public PerformanceCounterCategoryType oPCCType {
			// Unknown is treated as not yet read, so the category is queried again on every call
			// while its type stays Unknown.
			get { return _cPCCType==PerformanceCounterCategoryType.Unknown ? 
																_cPCCType = cPCC.CategoryType : _cPCCType;}
		}
		public string sPCCType {
			// Reads the field directly rather than oPCCType, so a type still Unknown is cached as
			// the text "Unknown".
			get { return sPerfCategoryType == null ?
																(sPerfCategoryType = this._cPCCType.ToString()) : sPerfCategoryType;}
		}
		public string sPerformanceCounterCategoryType {
			get { return sPerfCounterCategoryType == null ?
																(sPerfCounterCategoryType = this.oPCCType.ToString()) : sPerfCounterCategoryType;}
		}

		public string sHelp {
			get {
				try {
					if (sHelpString == null) 
						sHelpString = cPCC.CategoryHelp;
				
				} catch (Exception ex) {
					// The error text is stored in the cache, so later calls return it without
					// querying the category again.
					sHelpString = "Can not display category help. This could be because of " + 
												"permissions or an other internal reason...\r\nInternal message= " + ex.Message;
				}
				
				return sHelpString;
			}
		}
		public string sMachineName {
			get { return (sMachineNameValue == null) ? (sMachineNameValue = cPCC.MachineName)  : sMachineNameValue; }
		}
		/// <summary>
		///  Liefert die Counter Instances dieser Kategory
		/// </summary>
		public sxSortableBindingList<sxPerfInstance> lstInstances {
			get { return BSlstInstances; }
		}
		/// <summary>
		/// Liefert die Counters dieser Kategorie
		/// </summary>
		public sxSortableBindingList<sxPerfCounter> lstCounters {
			get { return BSlstCounters; }
		}
		#endregion
		#region --	[Internals]	--
		/// <summary>
		/// The parameter is ignored; it exists so the method matches WaitCallback for
		/// registerInstancesAsync.
		/// </summary>
		private void registerInstances(object obj) {
			try {
				// This early return still passes through finally, so the state becomes INITIALIZED
				// without the event being raised.
				if (oPCCType != PerformanceCounterCategoryType.MultiInstance)
					return;

				// Clearing first means a repeated call replaces the instances rather than adding
				// duplicates.
				BSlstInstances.Clear();
				foreach (string sI in cPCC.GetInstanceNames()) 
					BSlstInstances.Add(new sxPerfInstance(this, sI, iCollectionInterval));
			
				FirePropertyChanged( "lstInstances" );
				if (evntInitDone != null) 
					evntInitDone(this);
			} catch (Exception e) {
				// When run through registerInstancesAsync, this exception is raised on the pool
				// thread and does not reach InitAsync's caller.
				throw new Exception("Error while registering instances of category: " + sCategoryName 
																							+ ". Please check permissions and preconditions!", e);
			} finally {
				_eState = e_State.INITIALIZED;
			}

		}
		private void registerInstancesAsync() {
			System.Threading.ThreadPool.QueueUserWorkItem(this.registerInstances);
		}

		private void registerCounters(object obj) {
			try {
				// The list is not cleared here, so each call appends another set of counters.
				foreach (PerformanceCounter oPC in cPCC.GetCounters()) 
					BSlstCounters.Add(new sxPerfCounter(this, oPC, iCollectionInterval));
			
				FirePropertyChanged("lstCounters");
				if (evntInitDone != null) 
					evntInitDone(this);
			} catch (Exception e) {
				throw new Exception("Error while registering counters of category: " + sCategoryName
																							+ ". Please check permissions and preconditions!", e);
			} finally {
				_eState = e_State.INITIALIZED;
			}
		}
		private void registerCountersAsync() {
			System.Threading.ThreadPool.QueueUserWorkItem(this.registerCounters);
		}
		#endregion
		#region --	[Init-Methods]	--
		public void Init() {
			// Uses the cached field as is; an Unknown or other type matches no case and leaves
			// eState unchanged.
			switch (_cPCCType) {
				case PerformanceCounterCategoryType.MultiInstance:
					_eState = (e_State.INITIALIZING);
					registerInstances(new object());
					break;
				case PerformanceCounterCategoryType.SingleInstance:
					_eState = (e_State.INITIALIZING);
					registerCounters(new object());
					break;
			}
		}

		public void InitAsync() {
			// Going through oPCCType re-reads a type that is still Unknown before giving up.
			if (this.oPCCType == PerformanceCounterCategoryType.Unknown) {
				return;
			}
			
			// Set before queueing so that callers see INITIALIZING as soon as InitAsync returns.
			_eState = e_State.INITIALIZING;
			switch (_cPCCType) {
				case PerformanceCounterCategoryType.MultiInstance:
					registerInstancesAsync();
					break;
				case PerformanceCounterCategoryType.SingleInstance:
					registerCountersAsync();
					break;
			}
		}
		#endregion
		#region --	[Overrides]	--
		/// <summary>
		/// Returns the name captured in the constructor, not the lazily loaded sName.
		/// </summary>
		public override string ToString( ) {
			return sCategoryName;
		}
		#endregion
	}
}
