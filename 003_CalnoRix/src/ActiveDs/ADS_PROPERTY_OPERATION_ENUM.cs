/*
 * Property change operations numbered from 1: CLEAR 1, UPDATE 2, APPEND 3, DELETE 4; no member has
 * the value 0.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_PROPERTY_OPERATION_ENUM
	{
		ADS_PROPERTY_CLEAR = 1,
		ADS_PROPERTY_UPDATE,
		ADS_PROPERTY_APPEND,
		ADS_PROPERTY_DELETE
	}
}
