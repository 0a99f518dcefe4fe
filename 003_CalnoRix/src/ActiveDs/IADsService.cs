/*
 * Declares the COM dual interface through which managed code reads and changes a Windows service
 * entry exposed by Active Directory Service Interfaces. A caller casts an ADSI object to this
 * interface, and the runtime forwards each call to the native object through its vtable, or
 * through IDispatch using the DispId values. Writable properties, Put and PutEx edit a local
 * property cache that GetInfo fills and SetInfo commits, so changes stay local until SetInfo
 * succeeds.
 */
namespace ActiveDs 
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    /// The dual and dispatchable flags allow calls either by vtable slot or by DispId, and the Guid
    /// must match the native interface identifier or the cast fails at QueryInterface.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("68AF66E0-31CA-11CF-A98A-00AA006BC149")]
    public interface IADsService : IADs
    {
        /// <summary>
        /// Name through GetInfoEx repeat the inherited IADs members in their native order because a
        /// ComImport interface does not carry its base interface's vtable slots; reordering or
        /// removing any of them shifts every later slot and calls the wrong native method.
        /// </summary>
        [DispId(2)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3)]
        string Class { [return: MarshalAs(UnmanagedType.BStr)] [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)]
        string GUID { [return: MarshalAs(UnmanagedType.BStr)] [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(5)]
        string ADsPath { [return: MarshalAs(UnmanagedType.BStr)] [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(6)]
        string Parent { [return: MarshalAs(UnmanagedType.BStr)] [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(7)]
        string Schema { [return: MarshalAs(UnmanagedType.BStr)] [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Reloads the property cache from the directory, which discards any uncommitted Put
        /// changes.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfo();
        /// <summary>
        /// Commits cached changes; until this succeeds, the property setters below do not affect
        /// the service.
        /// </summary>
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void SetInfo();
        /// <summary>
        /// Struct marshalling passes the value as a VARIANT, so the result may be a string, number
        /// or array depending on the property.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Put([MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        /// <summary>
        /// lnControlCode selects whether a multi-valued property is cleared, updated, appended to
        /// or deleted from, and the change still waits for SetInfo.
        /// </summary>
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void PutEx([In] int lnControlCode, [MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        /// <summary>
        /// vProperties names the properties to load, so a caller can refresh a subset instead of
        /// the whole cache.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfoEx([MarshalAs(UnmanagedType.Struct), In] object vProperties, [In] int lnReserved);
        /// <summary>
        /// Service-specific DispIds continue at 15, after the last IADs one at 14; hex and decimal
        /// forms are mixed, so the 20 used by Path equals 0x14 and keeps the sequence unbroken.
        /// </summary>
        [DispId(15)]
        string HostComputer { [return: MarshalAs(UnmanagedType.BStr)] [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x10)]
        string DisplayName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x11)]
        string Version { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// ServiceType, StartType and ErrorControl pass raw integer codes rather than enums, so
        /// callers must supply values the service manager accepts.
        /// </summary>
        [DispId(0x12)]
        int ServiceType { [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x13)]
        int StartType { [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x15)]
        string StartupParameters { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x16)]
        int ErrorControl { [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x17)]
        string LoadOrderGroup { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x18)]
        string ServiceAccountName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x19)]
        string ServiceAccountPath { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Dependencies travels as a VARIANT, so it may hold a single name or an array of names.
        /// </summary>
        [DispId(0x1a)]
        object Dependencies { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)] get; [param: MarshalAs(UnmanagedType.Struct), In] [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
