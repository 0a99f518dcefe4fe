/*
 * Declares managed views of three ADSI COM interfaces, for a file service, a file share and
 * file-service control, so a caller can cast an ADSI object to one of them and call it through COM
 * interop. Each interface is marked ComImport, so the runtime supplies every member at call time
 * and none has a managed body. A ComImport interface's vtable holds only the members it declares
 * itself, so each one first repeats its base interface's members in native vtable order and then
 * adds its own. Properties are read from and written to a property cache, so changes made through
 * setters or Put reach the directory only after SetInfo.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ActiveDs
{
    /// <summary>
    /// The GUID must match the native interface ID exactly, or casting a COM object to this
    /// interface fails. The TypeLibType value combines the dual and dispatchable flags, so members
    /// can be reached by vtable slot or by the DispId on each one.
    /// </summary>
    [ComImport, Guid("A89D1900-31CA-11CF-A98A-00AA006BC149"), TypeLibType((short)4160)]
    public interface IADsFileService : ActiveDs.IADsService
    {
        /// <summary>
        /// DispIds 2 through 14 repeat IADs and must stay in this order. Moving or removing one
        /// shifts every later vtable slot, and calls then land on the wrong native method. BStr
        /// return marshaling converts the native BSTR to a managed string.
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
        /// <summary>
        /// GetInfo reloads the whole property cache from the directory and discards values that
        /// were set but not yet committed. SetInfo writes the cache back, so a caller sets
        /// properties first and then calls SetInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        void GetInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void SetInfo();
        /// <summary>
        /// Struct marshaling on object passes the value as a VARIANT. Get returns a single value or
        /// an array, depending on how many values the property holds, while GetEx always returns an
        /// array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        /// <summary>
        /// The control code chooses how vProp is applied to a multi-valued property. In ADSI, 1
        /// clears it, 2 replaces its values, 3 appends and 4 deletes the given values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        /// <summary>
        /// vProperties is a VARIANT array of property names to load into the cache, so a caller can
        /// fetch only those properties instead of the whole object. lnReserved is passed as zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// DispIds 15 through 26 repeat IADsService. Each getter and setter pair shares one DispId,
        /// as the get and put halves of a single COM property.
        /// </summary>
        [DispId(15)]
        string HostComputer { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(16)]
        string DisplayName { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(17)]
        string Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(18)]
        int ServiceType { [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] [param: In] set; }
        [DispId(19)]
        int StartType { [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] [param: In] set; }
        [DispId(20)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(20)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(21)]
        string StartupParameters { [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(22)]
        int ErrorControl { [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] [param: In] set; }
        [DispId(23)]
        string LoadOrderGroup { [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(23)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(24)]
        string ServiceAccountName { [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(24)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(25)]
        string ServiceAccountPath { [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Dependencies is passed as a VARIANT, so it can carry either one name or an array of
        /// names.
        /// </summary>
        [DispId(26)]
        object Dependencies { [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(26)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        /// <summary>
        /// DispIds jump from 26 to 33 here because 27 through 32 belong to the operations members
        /// (Status through SetPassword) declared in the interface below. The file-service members
        /// begin at 33, and MaxUserCount follows at 34.
        /// </summary>
        [DispId(33)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(33)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(34)]
        int MaxUserCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(34)] [param: In] set; }
    }

    /// <summary>
    /// Unlike the file service, this interface derives directly from IADs, so its own members start
    /// at DispId 15 right after the repeated IADs members.
    /// </summary>
    [ComImport, Guid("EB6DCAF0-4B83-11CF-A995-00AA006BC149"), TypeLibType((short)4160)]
    public interface IADsFileShare : ActiveDs.IADs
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
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// CurrentUserCount has only a getter here, so code can read it but any assignment fails to
        /// compile.
        /// </summary>
        [DispId(15)]
        int CurrentUserCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; }
        [DispId(16)]
        string Description { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(17)]
        string HostComputer { [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(17)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(18)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(18)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// MaxUserCount has the same name as the file-service property but uses DispId 19 in this
        /// interface. A late-bound caller must use the DispId of the interface it actually holds.
        /// </summary>
        [DispId(19)]
        int MaxUserCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(19)] [param: In] set; }
    }

    /// <summary>
    /// These attributes are in a different order from the other interfaces. That has no effect,
    /// because attribute order does not matter.
    /// </summary>
    [ComImport, TypeLibType((short)4160), Guid("A02DED10-31CA-11CF-A98A-00AA006BC149")]
    public interface IADsFileServiceOperations : ActiveDs.IADsServiceOperations
    {
        #region Interface
        /// <summary>
        /// As in the other interfaces, the members up to DispId 14 repeat IADs. Status through
        /// SetPassword then repeat IADsServiceOperations in vtable order, before Sessions and
        /// Resources. The region markers do not affect layout.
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
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Get([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        void Put([In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetEx([In, MarshalAs(UnmanagedType.BStr)] string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        void PutEx([In] int lnControlCode, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In, MarshalAs(UnmanagedType.Struct)] object vProp);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void GetInfoEx([In, MarshalAs(UnmanagedType.Struct)] object vProperties, [In] int lnReserved);
        /// <summary>
        /// Status is read-only and returns the service's current state as an int.
        /// </summary>
        [DispId(27)]
        int Status { [MethodImpl(MethodImplOptions.InternalCall), DispId(27)] get; }
        /// <summary>
        /// Start, Stop, Pause and Continue each send one control request to the service and take no
        /// arguments. A failed HRESULT from the native side surfaces as an exception, not as a
        /// return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(28)]
        void Start();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(29)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        void Pause();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(31)]
        void Continue();
        /// <summary>
        /// The new password is passed in as a BSTR, and nothing is returned to confirm the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(32)]
        void SetPassword([MarshalAs(UnmanagedType.BStr), In] string bstrNewPassword);
        #endregion

        #region Sessions
        /// <summary>
        /// Sessions returns an IADsCollection; enumerating it lists the sessions open on the file
        /// service. Resources works the same way for open resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(35)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ActiveDs.IADsCollection Sessions();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ActiveDs.IADsCollection Resources();
        #endregion
    }
}
