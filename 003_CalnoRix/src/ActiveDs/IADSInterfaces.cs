/*
 * Declares COM interop views of three directory-service interfaces so managed code can call native
 * objects through their vtables or by dispatch ID. Each interface is marked ComImport, so the
 * runtime creates no managed implementation, and every call is passed to the underlying COM
 * object. Each interface extends IADs and re-declares its members (dispatch IDs 2 to 14) before
 * its own members, because a .NET COM interface takes its vtable layout only from its own
 * declarations, in declaration order. Strings cross as BSTRs and object values cross as VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ActiveDs
{
    #region Miscellaneous Interfaces

    /// <summary>
    /// TypeLibType 0x1040 combines the FDispatchable (0x1000) and FDual (0x40) flags, so callers
    /// can use either early-bound vtable calls or IDispatch. The Guid must match the native
    /// interface ID, or the QueryInterface cast fails with InvalidCastException.
    /// </summary>
    [ComImport, TypeLibType((short)0x1040), Guid("5D7B33F0-31CA-11CF-A98A-00AA006BC149")]
    public interface IADsServiceOperations : IADs
    {
        /// <summary>
        /// These six read-only properties and the seven methods after them repeat IADs in the same
        /// order. Moving, removing or adding a member above Status shifts every later vtable slot,
        /// and early-bound calls would then land on the wrong native method.
        /// </summary>
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void GetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void SetInfo();
        /// <summary>
        /// UnmanagedType.Struct marshals the returned object as a VARIANT, so the caller receives a
        /// boxed value or an array, depending on what the native side puts in it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        /// <summary>
        /// lnControlCode is passed through as a raw int. The code here defines no named values for
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        /// <summary>
        /// vProperties is sent as a VARIANT, and the native object decides which shapes it accepts.
        /// lnReserved is forwarded unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// The dispatch IDs jump from 14 to 27. That matters only for IDispatch lookups, because
        /// the vtable slot still follows declaration order, so Status comes straight after
        /// GetInfoEx. Status comes back as a raw int, with no mapping to named states in this code.
        /// </summary>
        [DispId(27)]
        int Status { [DispId(27), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Start, Stop, Pause and Continue take no arguments and return nothing. Any failure shows
        /// up as the COMException that interop raises from the native HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(28)]
        void Start();
        [DispId(29), MethodImpl(MethodImplOptions.InternalCall)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        void Pause();
        [DispId(31), MethodImpl(MethodImplOptions.InternalCall)]
        void Continue();
        /// <summary>
        /// The new password is marshalled as a BSTR. It is not held as a managed SecureString at
        /// any point in this path.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(32)]
        void SetPassword([MarshalAs(UnmanagedType.BStr), In] string bstrNewPassword);
    }

    /// <summary>
    /// Carries the same IADs prefix as the other interfaces, followed by read-only session
    /// properties with dispatch IDs 15 to 20. All members are getters, so a session cannot be
    /// changed through this view.
    /// </summary>
    [ComImport, TypeLibType((short)0x1040), Guid("398B7DA0-4AAB-11CF-AE2C-00AA006EBFB9")]
    public interface IADsSession : IADs
    {
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void GetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void SetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([MarshalAs(UnmanagedType.BStr), In] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [MarshalAs(UnmanagedType.BStr), In] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// User and Computer come as pairs with UserPath and ComputerPath. Each pair is two
        /// separate getters with their own dispatch IDs, so reading both means two native calls.
        /// </summary>
        [DispId(15)]
        string User { [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(16)]
        string UserPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(17)]
        string Computer { [DispId(17), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(18)]
        string ComputerPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// ConnectTime and IdleTime are returned as plain ints with no unit conversion applied
        /// here.
        /// </summary>
        [DispId(19)]
        int ConnectTime { [DispId(19), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(20)]
        int IdleTime { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] get; }
    }

    /// <summary>
    /// Follows the same pattern: the IADs prefix, then a single member of its own. The GUID
    /// attribute differs from the other two interfaces, so each cast selects a separate native
    /// interface.
    /// </summary>
    [ComImport, TypeLibType((short)0x1040), Guid("C8F93DD2-4AE0-11CF-9E73-00AA004A5691")]
    public interface IADsSyntax : IADs
    {
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Class { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string GUID { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string ADsPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string Schema { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfo();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void SetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([MarshalAs(UnmanagedType.BStr), In] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [MarshalAs(UnmanagedType.BStr), In] string bstrName, [MarshalAs(UnmanagedType.Struct), In] object vProp);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfoEx([MarshalAs(UnmanagedType.Struct), In] object vProperties, [In] int lnReserved);
        /// <summary>
        /// The getter and setter share dispatch ID 15 but take two consecutive vtable slots, get
        /// first and then set, so their order inside the property must stay as declared.
        /// </summary>
        [DispId(15)]
        int OleAutoDataType { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [param: In] set; }
    }

    #endregion
}
