/*
 * Security descriptor encodings used as format arguments of ADsSecurityUtilityClass: IID 1, RAW 2,
 * HEXSTRING 3.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SD_FORMAT_ENUM
	{
		ADS_SD_FORMAT_IID = 1,
		ADS_SD_FORMAT_RAW,
		ADS_SD_FORMAT_HEXSTRING
	}
}
