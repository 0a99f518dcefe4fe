using System.Runtime.CompilerServices;

namespace CalnoRix.Servers
{
	/// <summary>
	/// Holds the settings passed when registering a background system service. Only the display
	/// name, the desired access and the dependencies can be changed after construction.
	/// </summary>
	public class ServiceConfigurationParameters
	{
		private string serviceName;
		private string displayName;
		private int desiredAccess;
		private e_Service_Type serviceType;
		private e_Service_Start_Type startType;
		private string path;
		private string dependencies;
		private string serviceStartName;
		private string password;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServiceConfigurationParameters(string ServiceName, e_Service_Type ServiceType, e_Service_Start_Type StartType, string Path, string User, string Password)
		{
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
            // Dependencies start as null, which means no dependencies, until the setter is used.
            dependencies = null;
			serviceName = ServiceName;
			// The display name defaults to the service name until sDisplayName is set.
			displayName = ServiceName;
			serviceType = ServiceType;
			startType = StartType;
			path = Path;
			serviceStartName = User;
			password = Password;
		}

		/// <summary>
		/// Defaults to an own-process interactive service with manual start, and passes null for
		/// the user and the password.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServiceConfigurationParameters(string ServiceName, string Path) : this(ServiceName, e_Service_Type.SERVICE_TYPE_OWN_PROCESS_ITERACTIVE, e_Service_Start_Type.SERVICE_START_MANUAL, Path, null, null)
		{
            // Runs again after the chained constructor has already run it, so each construction
            // through this overload runs it twice.
            VZ8F7Dm1HrbiYRKRqAf.gte0bNmEHMTW1irIZ5l.V7Jgd98zH10vo();
        }

        public string sServiceName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return serviceName;
			}
		}

        public string sDisplayName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return displayName;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				displayName = value;
			}
		}

        /// <summary>
        /// Left at zero unless it is set; no constructor assigns it.
        /// </summary>
        public int iDesiredAccess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return desiredAccess;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				desiredAccess = value;
			}
		}

        public e_Service_Type eServiceType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return serviceType;
			}
		}

        public e_Service_Start_Type eStartType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return startType;
			}
		}

        public string sPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return path;
			}
		}

        public string sDependencies
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dependencies;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dependencies = value;
			}
		}

        public string sServiceStartName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return serviceStartName;
			}
		}

        public string sPassword
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return password;
			}
		}
	}
}
