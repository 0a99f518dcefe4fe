/*
 * Access-right bits for ACE masks, combined with OR; standard rights use bits 16 to 20 and 24,
 * generic rights bits 28 to 31, and directory rights bits 0 to 8.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_RIGHTS_ENUM
	{
		ADS_RIGHT_DELETE = 0x10000,
		ADS_RIGHT_READ_CONTROL = 131072,
		ADS_RIGHT_WRITE_DAC = 262144,
		ADS_RIGHT_WRITE_OWNER = 524288,
		ADS_RIGHT_SYNCHRONIZE = 1048576,
		ADS_RIGHT_ACCESS_SYSTEM_SECURITY = 16777216,
		/// <summary>
		/// Bit 31 is the sign bit of int, hence the negative literal; for example, DS_READ_PROP |
		/// GENERIC_READ is -2147483632.
		/// </summary>
		ADS_RIGHT_GENERIC_READ = -2147483648,
		ADS_RIGHT_GENERIC_WRITE = 1073741824,
		ADS_RIGHT_GENERIC_EXECUTE = 536870912,
		ADS_RIGHT_GENERIC_ALL = 268435456,
		ADS_RIGHT_DS_CREATE_CHILD = 1,
		ADS_RIGHT_DS_DELETE_CHILD = 2,
		ADS_RIGHT_ACTRL_DS_LIST = 4,
		ADS_RIGHT_DS_SELF = 8,
		ADS_RIGHT_DS_READ_PROP = 16,
		ADS_RIGHT_DS_WRITE_PROP = 32,
		ADS_RIGHT_DS_DELETE_TREE = 64,
		ADS_RIGHT_DS_LIST_OBJECT = 128,
		ADS_RIGHT_DS_CONTROL_ACCESS = 256
	}
}
