/*
 * Runtime-callable wrapper for the ADSI security utility COM class: constructing it activates the
 * COM object whose CLSID is the Guid, and each extern method forwards through COM interop to the
 * dispatch member with its DispId. Paths, descriptors and results travel as VARIANTs, and a
 * failing HRESULT surfaces as an exception.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.CustomMarshalers;
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace ActiveDs
{
	[ComImport]
	[TypeLibType((short)2)]
	[Guid("f270c64a-ffb8-4ae4-85fe-3a75e5347966")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ADsSecurityUtilityClass : IADsSecurityUtility, ADsSecurityUtility
	{
		/// <summary>
		/// lPathFormat takes an ADS_PATHTYPE_ENUM value and lFormat an ADS_SD_FORMAT_ENUM value,
		/// both cast to int.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern object GetSecurityDescriptor([In] [MarshalAs(UnmanagedType.Struct)] object varPath, [In] int lPathFormat, [In] int lFormat);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetSecurityDescriptor([In] [MarshalAs(UnmanagedType.Struct)] object varPath, [In] int lPathFormat, [In] [MarshalAs(UnmanagedType.Struct)] object varData, [In] int lDataFormat);

		/// <summary>
		/// lDataFormat gives the encoding of varSD and lOutFormat the encoding to return, both
		/// ADS_SD_FORMAT_ENUM values.
		/// </summary>
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern object ConvertSecurityDescriptor([In] [MarshalAs(UnmanagedType.Struct)] object varSD, [In] int lDataFormat, [In] int lOutFormat);
	}
}
