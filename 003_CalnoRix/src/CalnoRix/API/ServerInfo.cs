/*
 * Wraps one server's details, copied from either a SERVER_INFO_101 or a SERVER_INFO_100 record by
 * one of two internal constructors. Afterwards the fields are exposed only through read-only
 * properties, so an instance does not change. The sOS property combines the platform ID with the
 * major and minor version to give a readable system name. When no known combination matches, sOS
 * falls back to the platform name followed by "major.minor".
 */
namespace CalnoRix.API //Begin namespace CalnoRix
{
	//Begin class ServerInfo
	public class ServerInfo
	{
		private string m_sName;
		/// <summary>
		/// Stays null when the instance was built from a SERVER_INFO_100 record, because that
		/// constructor never sets it.
		/// </summary>
		private string m_sComment;
		private apiNet.PLATFORM_ID m_ePlatformID;
		private apiNet.SV_101_TYPES m_eType;
		/// <summary>
		/// Both version fields stay 0 when built from a SERVER_INFO_100 record, so sOS then returns
		/// the fallback text.
		/// </summary>
		private uint m_iVersionMajor;
		private uint m_iVersionMinor;
		
		#region "props"///////////////////////////
		public string sName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_sName;
			}
		}
		//Property End Function
		public string sComment
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_sComment;
			}
		}
		//Property End Function
		public apiNet.PLATFORM_ID ePlatformID
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_ePlatformID;
			}
		}
		//Property End Function
		public apiNet.SV_101_TYPES eType
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_eType;
			}
		}
		//Property End Function
		public uint iVersionMajor
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_iVersionMajor;
			}
		}
		//Property End Function
		public uint iVersionMinor
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				return m_iVersionMinor;
			}
		}
		//Property End Function
		public string sOS
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get //Property Begin Function
			{
				string sRet = null;
				string sTmp0 = null;

				// The fallback is built before the switch so that every unmatched branch can reuse
				// it. For example, NT with version 6.2 gives "PLATFORM_ID_NT 6.2", and an enum
				// value with no named member shows as its number.
				sTmp0 = m_ePlatformID.ToString() + " " + m_iVersionMajor + "." + m_iVersionMinor;

				switch (m_ePlatformID)
				{
					// On the DOS platform only major version 4 is recognized, with minors 0, 10
					// and 90; any other combination takes the fallback.
					case apiNet.PLATFORM_ID.PLATFORM_ID_DOS:
						if (m_iVersionMajor == 4)
						{
							switch (m_iVersionMinor)
							{
								case 0:
									sRet = "Windows 95";
									break;
								case 10:
									sRet = "Windows 98";
									break;
								case 90:
									sRet = "Windows ME";
									break;
								default:
									sRet = sTmp0;
									break;
							}
						}
						else
						{
							sRet = sTmp0;
						}
						break;
					case apiNet.PLATFORM_ID.PLATFORM_ID_NT:
						switch (m_iVersionMajor)
						{
							case 4:
								if (m_iVersionMinor == 0)
								{
									sRet = "Windows NT";
								}
								else
								{
									sRet = sTmp0;
								}
								break;
							case 5:
								switch (m_iVersionMinor)
								{
									case 0:
										sRet = "Windows 2000";
										break;
									case 1:
										sRet = "Windows XP";
										break;
									case 2:
										sRet = "Windows 2003";
										break;
									default:
										sRet = sTmp0;
										break;
								}
								break;
							case 6:
								switch (m_iVersionMinor)
								{
									case 0:
										// A client and a server release share this same version
										// pair, so both names are returned together.
										sRet = "Windows Vista or Windows 2008";
										break;
									case 1:
										sRet = "Windows 7 or Windows 2008 R2";
										break;
									default:
										sRet = sTmp0;
										break;
								}
								break;
							default:
								sRet = sTmp0;
								break;
						}
						break;
					default:
						sRet = sTmp0;
						break;
				}
				return sRet;
			}
		}

		#endregion

		//End Property

		#region "constructor"///////////////////////////
		//Class constructor
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal ServerInfo(apiNet.SERVER_INFO_101 oInfo) //Begin Constructor
		{
			//Move information
			m_sName = oInfo.sv101_name;
			m_sComment = oInfo.sv101_comment;
			// The platform ID goes through int before the enum cast, while the SERVER_INFO_100
			// constructor casts it directly.
			m_ePlatformID = (apiNet.PLATFORM_ID)(int)oInfo.sv101_platform_id;
			m_eType = (apiNet.SV_101_TYPES)oInfo.sv101_type;
			m_iVersionMajor = oInfo.sv101_version_major;
			m_iVersionMinor = oInfo.sv101_version_minor;
		}

		//Class constructor
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal ServerInfo(apiNet.SERVER_INFO_100 oInfo) //Begin Constructor
		{
			//Move information
			m_sName = oInfo.sv100_name;
			// Only the name and platform are copied, so the comment is null and the type and
			// versions are default. sOS therefore gives fallback text such as "PLATFORM_ID_NT
			// 0.0".
			m_ePlatformID = (apiNet.PLATFORM_ID)oInfo.sv100_platform_id;
		}

		//End Constructor
		#endregion
	}//End Class

}//End Namespace
