/*
 * Search preference IDs numbered 0 through 12 in declaration order, so ADSIFLAG is 12; inserting
 * or reordering members would shift every later value sent to native code.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_PREFERENCES_ENUM
	{
		ADSIPROP_ASYNCHRONOUS,
		ADSIPROP_DEREF_ALIASES,
		ADSIPROP_SIZE_LIMIT,
		ADSIPROP_TIME_LIMIT,
		ADSIPROP_ATTRIBTYPES_ONLY,
		ADSIPROP_SEARCH_SCOPE,
		ADSIPROP_TIMEOUT,
		ADSIPROP_PAGESIZE,
		ADSIPROP_PAGED_TIME_LIMIT,
		ADSIPROP_CHASE_REFERRALS,
		ADSIPROP_SORT_ON,
		ADSIPROP_CACHE_RESULTS,
		ADSIPROP_ADSIFLAG
	}
}
