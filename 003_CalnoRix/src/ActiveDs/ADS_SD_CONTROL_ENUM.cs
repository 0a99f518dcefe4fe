/*
 * Security descriptor control bits, each a single bit combined with OR; bits 0x40 and 0x80 have no
 * name here, and SELF_RELATIVE is 0x8000.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	public enum ADS_SD_CONTROL_ENUM
	{
		ADS_SD_CONTROL_SE_OWNER_DEFAULTED = 1,
		ADS_SD_CONTROL_SE_GROUP_DEFAULTED = 2,
		ADS_SD_CONTROL_SE_DACL_PRESENT = 4,
		ADS_SD_CONTROL_SE_DACL_DEFAULTED = 8,
		ADS_SD_CONTROL_SE_SACL_PRESENT = 0x10,
		ADS_SD_CONTROL_SE_SACL_DEFAULTED = 0x20,
		/// <summary>
		/// 256 is 0x100; for example, DACL_PRESENT | DACL_AUTO_INHERITED is 0x404, or 1028.
		/// </summary>
		ADS_SD_CONTROL_SE_DACL_AUTO_INHERIT_REQ = 256,
		ADS_SD_CONTROL_SE_SACL_AUTO_INHERIT_REQ = 512,
		ADS_SD_CONTROL_SE_DACL_AUTO_INHERITED = 0x400,
		ADS_SD_CONTROL_SE_SACL_AUTO_INHERITED = 0x800,
		ADS_SD_CONTROL_SE_DACL_PROTECTED = 0x1000,
		ADS_SD_CONTROL_SE_SACL_PROTECTED = 0x2000,
		ADS_SD_CONTROL_SE_SELF_RELATIVE = 32768
	}
}
