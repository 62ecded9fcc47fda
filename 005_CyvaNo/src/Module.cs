/*
 * Gives managed code typed access to native structures and to a native numerical engine. The
 * extern declarations expose engine array operations, text and stream helpers, and ml_ routines
 * that take a leading int followed by a run of array pointers. The remaining methods read and
 * write struct fields at fixed byte offsets, and they handle every address as a 32-bit int. Array
 * setters on Input structs copy data into embedded arrays through array_ref_set, skip
 * self-assignment and call RaiseError on -1. Array setters on Calculator structs only store the
 * caller's address. Directors' Build methods move Input fields into a Calculator, which then
 * exposes its results as embedded arrays next to a calculated flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using CyvaNo;

internal partial class Module
{
    /// <summary>
    /// Win32 volume query, imported with CharSet.Auto, so the wide-character form is bound on
    /// NT-based Windows. The serial number, maximum component length and file-system flags are
    /// written through the three uint pointers, which must point at writable storage. The two
    /// StringBuilder buffers receive the volume label and the file-system name, and each must have
    /// at least the capacity passed in its matching size argument.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    extern public static unsafe bool GetVolumeInformation(string lpRootPathName, StringBuilder lpVolumeNameBuffer,
        [MarshalAs(UnmanagedType.U4)] int nVolumeNameSize, uint* lpVolumeSerialNumber,
        uint* lpMaximumComponentLength, uint* lpFileSystemFlags,
        StringBuilder lpFileSystemNameBuffer, [MarshalAs(UnmanagedType.U4)] int nFileSystemNameSize);
    /// <summary>
    /// Win32 call that sets or replaces a variable in this process's environment block only. It
    /// returns nonzero on success and zero on failure. Because SetLastError is true, the failure
    /// code can be read with Marshal.GetLastWin32Error right after the call. Passing a null value
    /// deletes the variable.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    extern public static int SetEnvironmentVariable(string name, string value);
    /// <summary>
    /// From here on the declarations carry MethodImplOptions.Unmanaged instead of DllImport, so
    /// their bodies are native code and no DLL lookup happens. PreserveSig makes each return its
    /// native result unchanged, so status codes such as the -1 from array_ref_set must be checked
    /// by the caller.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int mclcppCreateError(void** p0, sbyte* p1);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe exception* ConstructException(exception* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int ref_count_obj_addref(ref_count_obj* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe sbyte* error_info_get_message(error_info* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int mclcppGetLastError(void** p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DestroyException(exception* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int ref_count_obj_release(ref_count_obj* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void delete(void* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DeleteArray(void* p0);
    /// <summary>
    /// Fills p0 with a new empty engine array. Like the other mcl calls here, it reports its status
    /// through the int result, which the caller has to check.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int mclGetEmptyArray(void** p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void* @new(uint p0);
    /// <summary>
    /// Assignment between two native array handles. The helpers in this class treat a -1 result as
    /// failure and call RaiseError().
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_set(array_ref* p0, array_ref* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static int __CxxQueryExceptionSize();
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int __CxxDetectRethrow(void* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe array_ref* array_ref_get_dimensions(array_ref* p0);
    /// <summary>
    /// The U1 return attribute marshals a one-byte native bool. Without it, the default four-byte
    /// BOOL marshalling would read the wrong width. IsEmpty, HasSeries and the IsValid checks all
    /// depend on this declaration.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static unsafe bool array_ref_is_empty(array_ref* p0);
    /// <summary>
    /// Writes p2 doubles taken from p1 into the array behind the handle; p1 must hold at least p2
    /// values. The Int32 counterpart is the one SetData wraps, and SetData treats a -1 result as
    /// failure.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_set_numeric_mxDouble(array_ref* p0, double* p1, int p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_get_numeric_mxDouble(array_ref* p0, double* p1, int p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_get_numeric_mxInt32(array_ref* p0, int* p1, int p2);
    /// <summary>
    /// Returns the engine's NaN value. The InitializeNaN methods cache it in m_nan, and the row
    /// initialisers then use m_nan to mark unset doubles.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static double mclGetNaN();
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int mclGetMatrix(void** p0, int p1, int p2, int p3, int p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void* NewArray(uint p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe array_ref* array_ref_deep_copy(array_ref* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_get_numeric_mxUint32(array_ref* p0, uint* p1, int p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_get_logical(array_ref* p0, bool* p1, int p2);
    /// <summary>
    /// ANSI message box. The caption and text are null-terminated single-byte strings, p3 holds the
    /// style flags, and the int result identifies the button that was pressed.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);
    /// <summary>
    /// The ml_ entry points share one shape: an int, then mwArray pointers. Calculate passes 1 as
    /// that int, then the calculator's own result array, then the input arrays. So outputs come
    /// before inputs in these argument lists, and the output slots must be writable arrays.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_utilityplot(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe sbyte* char_buffer_get_buffer(char_buffer* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteToStream(std.cq* p0, sbyte* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int mclGetString(void** p0, sbyte* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe char_buffer* array_ref_to_string(array_ref* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DestroyError(std.ex* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe sbyte* GetStringText(std.c* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DestroyString(std.c* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.c* AssignString(std.c* p0, std.c* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.c* GetErrorText(std.ex* p0, std.c* p1);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.c* ConstructString(std.c* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteValue(std.cq* p0, bool p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteValue(std.cq* p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteValue(std.cq* p0, double p1);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.ex* ConstructError(std.ex* p0, int p1, int p2);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.c* ConstructString(std.c* p0, std.c* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.c* AssignText(std.c* p0, sbyte* p1);
    /// <summary>
    /// ANSI SendMessage. wParam and lParam are declared as 32-bit values, which matches the
    /// int-sized addresses used throughout this class.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int SendMessageA(HWND__* p0, uint p1, uint p2, int p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static bool mclTerminateApplication();
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static void liboptmatlabTerminate();
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static bool liboptmatlabInitialize();
    /// <summary>
    /// Starts the runtime with p1 option strings read from the array at p0, and returns false if
    /// start-up fails. It has to run before liboptmatlabInitialize, and Terminate undoes the two in
    /// reverse order.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static unsafe bool mclInitializeApplication(sbyte** p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_aftertaxreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_betareturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_betaviewsreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_blacklitterman(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_historicalreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_historicalviewsreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_impliedreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mlehistoricalreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_portfolioreturn(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_relativeportfolioreturn(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_nominaltoreal(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    /// <summary>
    /// Int32 counterpart of the double setter above. SetData routes its buffer through this call
    /// and turns a -1 status into RaiseError().
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int array_ref_set_numeric_mxInt32(array_ref* p0, int* p1, int p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_basecurrencyconvert(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_aftertaxrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_equilibriumrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_exponentialrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_corr2cov(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mlehistoricalrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_matrixpsd(int p0, mwArray* p1, mwArray* p2);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_matrixpsdfix(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_outlierrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13, mwArray* p14, mwArray* p15);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_portfoliorisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_relativeportfoliorisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_thresholdrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_findabsoluterelativerisktradeoff(int p0, mwArray* p1, mwArray* p2,
        mwArray* p3, mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10,
        mwArray* p11, mwArray* p12, mwArray* p13, mwArray* p14, mwArray* p15);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_efficientfrontier(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13, mwArray* p14, mwArray* p15, mwArray* p16, mwArray* p17, mwArray* p18);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_fso_optimize(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13, mwArray* p14, mwArray* p15, mwArray* p16, mwArray* p17, mwArray* p18, mwArray* p19,
        mwArray* p20, mwArray* p21, mwArray* p22);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_optimize(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13, mwArray* p14, mwArray* p15, mwArray* p16, mwArray* p17, mwArray* p18, mwArray* p19,
        mwArray* p20);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe sbyte WidenChar(std.l* p0, sbyte p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DestroyOutputFile(std.ch* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void DestroyInputFile(std.cf* p0);
    /// <summary>
    /// C runtime file deletion for the null-terminated path in p0. It returns 0 on success and
    /// nonzero if the file could not be removed.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int remove(sbyte* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void CloseInputFile(std.cf* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static unsafe bool IsInputFileOpen(std.cf* p0);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cf* ConstructInputFile(std.cf* p0, sbyte* p1, int p2, int p3, int p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void CloseOutputFile(std.ch* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteDouble(std.cq* p0, double p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.gf* ConstructManipulator(std.gf* p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.cq* WriteToStream(std.cq* p0, sbyte p1);
    /// <summary>
    /// Formats a broken-down time as text ending in a newline. The returned pointer refers to a
    /// static buffer that the next call overwrites, so the text must be copied before asctime is
    /// called again.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe sbyte* asctime(tm* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int SetStreamFlags(std.ios_base* p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int UnsetStreamFlags(std.ios_base* p0, int p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe tm* localtime(int* p0);
    /// <summary>
    /// Returns the current time in seconds as a 32-bit int, and also stores it through p0 when p0
    /// is not null. localtime turns such a value into the broken-down form that asctime expects.
    /// </summary>
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe int time(int* p0);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    extern public static unsafe bool IsOutputFileOpen(std.ch* p0);
    [SuppressUnmanagedCodeSecurity, SpecialName, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe std.ch* ConstructOutputFile(std.ch* p0, sbyte* p1, int p2, int p3, int p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_utility(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13, mwArray* p14, mwArray* p15, mwArray* p16, mwArray* p17, mwArray* p18);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_componentcontinuousvalueatrisk(int p0, mwArray* p1, mwArray* p2,
        mwArray* p3, mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mccomponentcontinuousvalueatrisk(int p0, mwArray* p1, mwArray* p2,
        mwArray* p3, mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_componentvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mccomponentvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_incrementalvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcincrementalvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_continuousvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_valueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mccontinuousvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_continuousprobabilityofloss(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_probabilityofloss(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mccontinuousprobabilityofloss(int p0, mwArray* p1, mwArray* p2,
        mwArray* p3, mwArray* p4, mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcprobabilityofloss(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_normdistplot(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11, mwArray* p12,
        mwArray* p13, mwArray* p14, mwArray* p15);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_jointprobabilityofloss(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcnormdistplot(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcjointprobabilityofloss(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mccontinuousriskbudget(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcriskbudget(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_continuousriskbudget(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_riskbudget(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_matrix_find_valid_data_row(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_matrix_row_extract(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_pcgcomp(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_writetoexcel(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_savetomat(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_loadfrommat(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_checkmatrix(int p0, mwArray* p1, mwArray* p2, mwArray* p3);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_contiguousmemory(int p0, mwArray* p1);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_bootstrapreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_mcreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_empiricalvalueatrisk(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_histogram(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_probability_less_than(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_highermoments(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_successrate(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4,
        mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_incomedistribution(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_incomepotential(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13, mwArray* p14);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_targetincomeprobability(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13, mwArray* p14);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_targetwealthprobability(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_cashflows2wealth(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9, mwArray* p10, mwArray* p11,
        mwArray* p12, mwArray* p13, mwArray* p14, mwArray* p15, mwArray* p16, mwArray* p17);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_wealthdistribution(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_wealthpotential(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_effectivetaxrate(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7, mwArray* p8, mwArray* p9);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_cumulateportfolioreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_maximumdrawdown(int p0, mwArray* p1, mwArray* p2, mwArray* p3,
        mwArray* p4, mwArray* p5, mwArray* p6, mwArray* p7);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static unsafe void ml_trailingreturns(int p0, mwArray* p1, mwArray* p2, mwArray* p3, mwArray* p4);
    [SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
    extern public static uint _WinMainCRTStartup();
    /// <summary>
    /// Copies source's contents into target and returns target, so calls can be chained. Each
    /// mwArray here occupies 8 bytes and keeps its engine handle at offset 4, which is why both
    /// sides are read at +4 before array_ref_set is called. When both pointers are the same
    /// address, the native call is skipped and the method returns target unchanged.
    /// </summary>
    public static unsafe mwArray* AssignArray(mwArray* target, mwArray* source)
    {
        // The addresses are compared, not the contents, so two distinct arrays holding equal data
        // are still copied. The cast to int matches the 32-bit pointer width that every offset in
        // this class assumes.
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                // A -1 status from the engine is routed to RaiseError() instead of being ignored.
                RaiseError();
            }
        }
        return target;
    }
    /// <summary>
    /// Asks the engine whether the array has no elements, using the handle at offset 4.
    /// IsEmptyArray reaches its answer by a different route, through MatrixIsEmpty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsEmpty(mwArray* array)
    {
        // The handle is read from inside the mwArray object, so array must point at a constructed
        // array. A null or dangling pointer is dereferenced here without any check.
        return array_ref_is_empty((array_ref*)*(int*)((ulong)(int)array + (ulong)4));
    }
    /// <summary>
    /// Writes a complete default cash-flow analysis row in place. It sets doubles from 0x00 to
    /// 0x38, an int flag at 0x40, doubles from 0x48 to 0x60, three byte flags at 0x68 to 0x6A,
    /// doubles from 0x70 to 0x98, and six ints from 160 (0xA0) to 0xB4. The doubles at 0x10 and
    /// 0x18 take m_nan, so they only read as unset if an InitializeNaN method ran beforehand.
    /// </summary>
    public static unsafe void InitializeRow(CyvaNo.BinaryDocumentMirror.CashFlowAnalysisRowStruct* row)
    {
        *(double*)row = 10000.0;
        *(double*)((ulong)(int)row + (ulong)0x8) = 0.0;
        *(double*)((ulong)(int)row + (ulong)0x10) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x18) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x20) = 0.03;
        *(double*)((ulong)(int)row + (ulong)0x28) = 0.0;
        *(double*)((ulong)(int)row + (ulong)0x30) = 0.0;
        *(double*)((ulong)(int)row + (ulong)0x38) = 0.0;
        // The two horizon fields hold OLE Automation dates, which are doubles counting whole days,
        // so 0x58 and 0x60 store day numbers rather than DateTime values. Because DateTime.Today
        // has no time part, both numbers are whole.
        double today = DateTime.Today.ToOADate();
        DateTime start = DateTime.Today;
        // 120 months is ten years. AddMonths clamps the day to the length of the target month, so
        // a start on 29 February lands on 28 February when the end year is not a leap year.
        DateTime end = start.AddMonths(120);
        double horizonEnd = end.ToOADate();
        *(double*)((ulong)(int)row + (ulong)0x48) = 10.0;
        *(double*)((ulong)(int)row + (ulong)0x50) = 20.0;
        *(double*)((ulong)(int)row + (ulong)0x58) = today;
        *(double*)((ulong)(int)row + (ulong)0x60) = horizonEnd;
        *(sbyte*)((ulong)(int)row + (ulong)0x68) = 1;
        *(sbyte*)((ulong)(int)row + (ulong)0x69) = 0;
        *(sbyte*)((ulong)(int)row + (ulong)0x6A) = 1;
        *(int*)((ulong)(int)row + (ulong)0x40) = 1;
        *(double*)((ulong)(int)row + (ulong)0x70) = 10000.0;
        *(double*)((ulong)(int)row + (ulong)0x78) = 200000.0;
        *(double*)((ulong)(int)row + (ulong)0x80) = 0.5;
        *(double*)((ulong)(int)row + (ulong)0x88) = 0.035;
        *(double*)((ulong)(int)row + (ulong)0x90) = 0.0;
        *(double*)((ulong)(int)row + (ulong)0x98) = 100000.0;
        *(int*)((ulong)(int)row + (ulong)160) = 0;
        *(int*)((ulong)(int)row + (ulong)0xA4) = 0;
        *(int*)((ulong)(int)row + (ulong)0xA8) = 0;
        *(int*)((ulong)(int)row + (ulong)0xAC) = 0;
        *(int*)((ulong)(int)row + (ulong)0xB0) = 0;
        *(int*)((ulong)(int)row + (ulong)0xB4) = 0;
    }
    /// <summary>
    /// Caches the engine's NaN in m_nan. Rows initialised afterwards use m_nan as the "unset" marker, so
    /// one of these must run first or m_nan stays at its default 0.0.
    /// </summary>
    public static void InitializeNaN1()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Same body as InitializeNaN1. Every one of the fifteen numbered variants stores the same
    /// engine NaN into m_nan, so calling several of them in any order leaves the same result.
    /// </summary>
    public static void InitializeNaN2()
    {
        // Reads the engine's NaN afresh rather than using double.NaN. This keeps the marker's bit
        // pattern identical to whatever the engine produces.
        m_nan = mclGetNaN();
    }
    public static void InitializeNaN3()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Resets an optimal-portfolio row. The doubles become NaN (from m_nan) and the three ints at 40,
    /// 0x2C and 0x30 become -1, so later code can tell unset from zero. Offset 0x38 gets 1, and the
    /// byte at 0x80 is cleared.
    /// </summary>
    public static unsafe void InitializeRow(CyvaNo.BinaryDocumentMirror.OptimalPortfolioRowStruct* row)
    {
        *(double*)((ulong)(int)row + (ulong)0x8) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x10) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x18) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x20) = m_nan;
        *(int*)((ulong)(int)row + (ulong)40) = -1;
        *(int*)((ulong)(int)row + (ulong)0x2C) = -1;
        *(int*)((ulong)(int)row + (ulong)0x30) = -1;
        *(int*)((ulong)(int)row + (ulong)0x34) = 0;
        *(int*)((ulong)(int)row + (ulong)0x38) = 1;
        *(double*)((ulong)(int)row + (ulong)0x40) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x48) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x50) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x58) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x60) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x68) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x70) = m_nan;
        *(double*)((ulong)(int)row + (ulong)0x78) = m_nan;
        *(sbyte*)((ulong)(int)row + (ulong)0x80) = 0;
    }
    /// <summary>
    /// Another identical entry point. After it returns, rows initialised later get a real NaN in
    /// their unset fields instead of 0.0.
    /// </summary>
    public static void InitializeNaN4()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Copy constructor for the analytics block. It copies six doubles at 0x00 to 0x28 and the byte
    /// at 0x30 by value. No arrays are involved, so unlike AssignRow there is no engine call and no
    /// failure path, and target needs no prior construction.
    /// </summary>
    [SpecialName]
    public static unsafe void CopyConstruct(
        CyvaNo.HelperPortfolioAnalysis.PortfolioAnalytics* target,
        CyvaNo.HelperPortfolioAnalysis.PortfolioAnalytics* source)
    {
        *(double*)target = *(double*)source;
        *(double*)((ulong)(int)target + (ulong)0x8) = *(double*)((ulong)(int)source + (ulong)0x8);
        *(double*)((ulong)(int)target + (ulong)0x10) = *(double*)((ulong)(int)source + (ulong)0x10);
        *(double*)((ulong)(int)target + (ulong)0x18) = *(double*)((ulong)(int)source + (ulong)0x18);
        *(double*)((ulong)(int)target + (ulong)0x20) = *(double*)((ulong)(int)source + (ulong)0x20);
        *(double*)((ulong)(int)target + (ulong)0x28) = *(double*)((ulong)(int)source + (ulong)40);
        *(sbyte*)((ulong)(int)target + (ulong)0x30) = *(sbyte*)((ulong)(int)source + (ulong)0x30);
    }
    /// <summary>
    /// Same assignment as the other InitializeNaN variants. It writes only m_nan and touches no
    /// row.
    /// </summary>
    public static void InitializeNaN5()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant. Until one of these runs, m_nan holds its default of 0.0, which
    /// double.IsNaN reports as a real value.
    /// </summary>
    public static void InitializeNaN6()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant, reading the engine NaN into the shared m_nan field.
    /// </summary>
    public static void InitializeNaN7()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant. Because m_nan is a static field of Module, the value it stores is seen by
    /// every InitializeRow call that follows.
    /// </summary>
    public static void InitializeNaN8()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant. Repeated calls cost one native call each and change nothing once m_nan is
    /// already NaN.
    /// </summary>
    public static void InitializeNaN9()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Fills a tax-analysis row with four fixed default rates at 0x00 to 0x18 and a zero int at
    /// 0x20, then returns the same pointer so the method can act as a constructor. None of its
    /// fields use m_nan, so unlike the other row initialisers it does not depend on InitializeNaN
    /// having run.
    /// </summary>
    [SpecialName]
    public static unsafe CyvaNo.BinaryDocumentMirror.TaxAnalysisRowStruct* InitializeRow(
        CyvaNo.BinaryDocumentMirror.TaxAnalysisRowStruct* row)
    {
        *(double*)row = 0.35;
        *(double*)((ulong)(int)row + (ulong)0x8) = 0.05;
        *(double*)((ulong)(int)row + (ulong)0x10) = 0.15;
        *(double*)((ulong)(int)row + (ulong)0x18) = 0.2;
        *(int*)((ulong)(int)row + (ulong)0x20) = Convert.ToInt16(0);
        // Returning the incoming pointer lets callers construct and use the row in one expression.
        return row;
    }
    /// <summary>
    /// Identical variant that refreshes m_nan from the engine.
    /// </summary>
    public static void InitializeNaN10()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant. The value stored is the same on every call.
    /// </summary>
    public static void InitializeNaN11()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Copies the array at offset 0x18 of the display-results block into the three arrays in front
    /// of it, at 0x00, 0x08 and 0x10. Afterwards all four hold the same contents. Each copy has its
    /// own guard and RaiseError path, so if RaiseError throws during the second copy, the first
    /// target has already been overwritten and the third has not.
    /// </summary>
    public static unsafe void FillFromLastResult(AlnoBex.FormCashFlowAnalysis.ResultsHolder holder)
    {
        // display_results points at four consecutive 8-byte arrays. The fourth one is the source
        // for every copy below.
        mwArray* results = holder.display_results;
        // 0x18 is 3 × 8, so this is the fourth array in the block. Its handle sits at 0x1C.
        mwArray* source = (mwArray*)((ulong)(int)results + (ulong)0x18);
        // The first target is the block itself, at offset 0, so its handle is read from results +
        // 4 and not from a separate pointer.
        if ((int)source != (int)results)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)results + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Second array, at 0x08 with its handle at 0x0C. It is overwritten with the same source
        // data.
        mwArray* target = (mwArray*)((ulong)(int)results + (ulong)8);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Third array, at 0x10 with its handle at 0x14. This copy finishes the fill, leaving the
        // source at 0x18 untouched.
        target = (mwArray*)((ulong)(int)results + (ulong)0x10);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Identical variant storing the engine NaN in m_nan.
    /// </summary>
    public static void InitializeNaN12()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Identical variant. None of these methods takes arguments or reads the row structures.
    /// </summary>
    public static void InitializeNaN13()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Returns the raw single-byte character buffer of a string object. Unlike mwArray, whose
    /// handle sits at offset 4, the string keeps its handle at offset 8. The returned pointer
    /// refers into the string object's storage, not into a managed copy.
    /// </summary>
    public static unsafe sbyte* GetBuffer(mwString* text)
    {
        return char_buffer_get_buffer((char_buffer*)*(int*)((ulong)(int)text + (ulong)8));
    }
    /// <summary>
    /// Identical variant refreshing m_nan.
    /// </summary>
    public static void InitializeNaN14()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Assigns one optimal-portfolio row to another and returns row. The array at offset 0 is
    /// copied through the engine. Then every scalar field from 0x08 to 0x80 is copied by value:
    /// doubles 0x08 to 0x20, ints 40 to 0x38, doubles 0x40 to 0x78 and the byte at 0x80. These are
    /// the same fields InitializeRow resets.
    /// </summary>
    public static unsafe CyvaNo.BinaryDocumentMirror.OptimalPortfolioRowStruct* AssignRow(
        CyvaNo.BinaryDocumentMirror.OptimalPortfolioRowStruct* row,
        CyvaNo.BinaryDocumentMirror.OptimalPortfolioRowStruct* other)
    {
        // The self-assignment guard covers only the array copy. When row and other are the same,
        // the scalar copies below still run, each copying a field onto itself, which changes
        // nothing.
        if ((int)other != (int)row)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)row + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)other + (ulong)4)))
            {
                RaiseError();
            }
        }
        *(double*)((ulong)(int)row + (ulong)0x8) = *(double*)((ulong)(int)other + (ulong)0x8);
        *(double*)((ulong)(int)row + (ulong)0x10) = *(double*)((ulong)(int)other + (ulong)0x10);
        *(double*)((ulong)(int)row + (ulong)0x18) = *(double*)((ulong)(int)other + (ulong)0x18);
        *(double*)((ulong)(int)row + (ulong)0x20) = *(double*)((ulong)(int)other + (ulong)0x20);
        *(int*)((ulong)(int)row + (ulong)40) = *(int*)((ulong)(int)other + (ulong)40);
        *(int*)((ulong)(int)row + (ulong)0x2C) = *(int*)((ulong)(int)other + (ulong)0x2C);
        *(int*)((ulong)(int)row + (ulong)0x30) = *(int*)((ulong)(int)other + (ulong)0x30);
        *(int*)((ulong)(int)row + (ulong)0x34) = *(int*)((ulong)(int)other + (ulong)0x34);
        *(int*)((ulong)(int)row + (ulong)0x38) = *(int*)((ulong)(int)other + (ulong)0x38);
        *(double*)((ulong)(int)row + (ulong)0x40) = *(double*)((ulong)(int)other + (ulong)0x40);
        *(double*)((ulong)(int)row + (ulong)0x48) = *(double*)((ulong)(int)other + (ulong)0x48);
        *(double*)((ulong)(int)row + (ulong)0x50) = *(double*)((ulong)(int)other + (ulong)0x50);
        *(double*)((ulong)(int)row + (ulong)0x58) = *(double*)((ulong)(int)other + (ulong)0x58);
        *(double*)((ulong)(int)row + (ulong)0x60) = *(double*)((ulong)(int)other + (ulong)0x60);
        *(double*)((ulong)(int)row + (ulong)0x68) = *(double*)((ulong)(int)other + (ulong)0x68);
        *(double*)((ulong)(int)row + (ulong)0x70) = *(double*)((ulong)(int)other + (ulong)0x70);
        *(double*)((ulong)(int)row + (ulong)0x78) = *(double*)((ulong)(int)other + (ulong)0x78);
        *(sbyte*)((ulong)(int)row + (ulong)0x80) = *(sbyte*)((ulong)(int)other + (ulong)0x80);
        return row;
    }
    /// <summary>
    /// Assigns a return-estimation row and returns row. Five embedded arrays, at 0x00, 0x08, 0x38,
    /// 0x40 and 0x48, are copied through the engine. Doubles at 0x10 to 0x30 and 0x50 and the byte
    /// at 0x58 are copied by value. The copies run in layout order, so if RaiseError throws, the
    /// fields before the failing array already hold other's values.
    /// </summary>
    public static unsafe CyvaNo.BinaryDocumentMirror.ReturnEstimationRowStruct* AssignRow(
        CyvaNo.BinaryDocumentMirror.ReturnEstimationRowStruct* row,
        CyvaNo.BinaryDocumentMirror.ReturnEstimationRowStruct* other)
    {
        if ((int)other != (int)row)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)row + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)other + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Second array pair, at 0x08 in both rows. The handles are read at 0x0C.
        mwArray* source = (mwArray*)((ulong)(int)other + (ulong)8);
        mwArray* target = (mwArray*)((ulong)(int)row + (ulong)8);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        *(double*)((ulong)(int)row + (ulong)0x10) = *(double*)((ulong)(int)other + (ulong)0x10);
        *(double*)((ulong)(int)row + (ulong)0x18) = *(double*)((ulong)(int)other + (ulong)0x18);
        *(double*)((ulong)(int)row + (ulong)0x20) = *(double*)((ulong)(int)other + (ulong)0x20);
        *(double*)((ulong)(int)row + (ulong)40) = *(double*)((ulong)(int)other + (ulong)40);
        *(double*)((ulong)(int)row + (ulong)0x30) = *(double*)((ulong)(int)other + (ulong)0x30);
        // Third array pair, at 0x38, which follows the five doubles ending at 0x30. Its handle is
        // at 0x3C.
        source = (mwArray*)((ulong)(int)other + (ulong)0x38);
        target = (mwArray*)((ulong)(int)row + (ulong)0x38);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Fourth array pair at 0x40, with its handle at 0x44.
        source = (mwArray*)((ulong)(int)other + (ulong)0x40);
        target = (mwArray*)((ulong)(int)row + (ulong)0x40);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Fifth array pair at 0x48, with its handle at 0x4C. After this one only the double at
        // 0x50 and the byte at 0x58 remain.
        source = (mwArray*)((ulong)(int)other + (ulong)0x48);
        target = (mwArray*)((ulong)(int)row + (ulong)0x48);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        *(double*)((ulong)(int)row + (ulong)0x50) = *(double*)((ulong)(int)other + (ulong)0x50);
        *(sbyte*)((ulong)(int)row + (ulong)0x58) = *(sbyte*)((ulong)(int)other + (ulong)0x58);
        return row;
    }
    /// <summary>
    /// Assigns a risk-estimation row and returns row. The arrays at 0x00 and 0x08 go through the
    /// engine. Then a byte at 0x10, doubles at 0x18, 0x20, 40 and 0x38, ints at 0x30, 0x34 and
    /// 0x40, and a byte at 0x44 are copied by value.
    /// </summary>
    public static unsafe CyvaNo.BinaryDocumentMirror.RiskEstimationRowStruct* AssignRow(
        CyvaNo.BinaryDocumentMirror.RiskEstimationRowStruct* row,
        CyvaNo.BinaryDocumentMirror.RiskEstimationRowStruct* other)
    {
        if ((int)other != (int)row)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)row + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)other + (ulong)4)))
            {
                RaiseError();
            }
        }
        // Second array pair at 0x08. The first pair is the array at offset 0 of each row, already
        // handled above.
        mwArray* source = (mwArray*)((ulong)(int)other + (ulong)8);
        mwArray* target = (mwArray*)((ulong)(int)row + (ulong)8);
        if ((int)source != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)source + (ulong)4)))
            {
                RaiseError();
            }
        }
        *(sbyte*)((ulong)(int)row + (ulong)0x10) = *(sbyte*)((ulong)(int)other + (ulong)0x10);
        *(double*)((ulong)(int)row + (ulong)0x18) = *(double*)((ulong)(int)other + (ulong)0x18);
        *(double*)((ulong)(int)row + (ulong)0x20) = *(double*)((ulong)(int)other + (ulong)0x20);
        *(double*)((ulong)(int)row + (ulong)40) = *(double*)((ulong)(int)other + (ulong)40);
        *(int*)((ulong)(int)row + (ulong)0x30) = *(int*)((ulong)(int)other + (ulong)0x30);
        *(int*)((ulong)(int)row + (ulong)0x34) = *(int*)((ulong)(int)other + (ulong)0x34);
        *(double*)((ulong)(int)row + (ulong)0x38) = *(double*)((ulong)(int)other + (ulong)0x38);
        *(int*)((ulong)(int)row + (ulong)0x40) = *(int*)((ulong)(int)other + (ulong)0x40);
        *(sbyte*)((ulong)(int)row + (ulong)0x44) = *(sbyte*)((ulong)(int)other + (ulong)0x44);
        return row;
    }
    /// <summary>
    /// Identical variant, and the last of the fifteen.
    /// </summary>
    public static void InitializeNaN15()
    {
        m_nan = mclGetNaN();
    }
    /// <summary>
    /// Shuts down in the reverse order of start-up: the library first, then the runtime
    /// application. The bool returned by mclTerminateApplication is discarded, so a failed shutdown
    /// is not reported to the caller. After this call none of the ml_ routines can be used.
    /// </summary>
    public static unsafe void Terminate(CyvaNo.MatlabManager* manager)
    {
        liboptmatlabTerminate();
        mclTerminateApplication();
    }
    /// <summary>
    /// Runs the beta-views return calculation and marks the calculator as done. The output goes
    /// into the array embedded at 0x5C, the one GetFirstResult returns. The four inputs are array
    /// addresses stored earlier in the calculator at 0x38, 0x18, 40 and 0x2C, so those slots must
    /// already point at live arrays.
    /// </summary>
    public static unsafe void Calculate(BetaViewsReturnsCalculator* calculator)
    {
        // The statements after this call set byte 4 to 1, which IsCalculated reads, and clear the
        // int at 8. If the native call throws, neither statement runs, so the calculator is not
        // marked as calculated.
        ml_betaviewsreturns(
            1,
            (mwArray*)((ulong)(int)calculator + (ulong)0x5C),
            (mwArray*)*(int*)((ulong)(int)calculator + (ulong)0x38),
            (mwArray*)*(int*)((ulong)(int)calculator + (ulong)0x18),
            (mwArray*)*(int*)((ulong)(int)calculator + (ulong)40),
            (mwArray*)*(int*)((ulong)(int)calculator + (ulong)0x2C));
        *(sbyte*)((ulong)(int)calculator + (ulong)4) = 1;
        *(int*)((ulong)(int)calculator + (ulong)8) = 0;
    }
    public static unsafe void Destroy(MLEHistoricalReturnsCalculator* calculator)
    {
    }
    /// <summary>
    /// Writes len int32 values from buffer into the array, using the handle at offset 4. buffer
    /// must hold at least len ints. A -1 status from the engine calls RaiseError(); any other
    /// result is accepted.
    /// </summary>
    public static unsafe void SetData(mwArray* array, int* buffer, int len)
    {
        if ((array_ref_set_numeric_mxInt32((array_ref*)*(int*)((ulong)(int)array + (ulong)4), buffer, len)) == -1)
        {
            RaiseError();
        }
    }
    /// <summary>
    /// Byte 4 is the done flag that Calculate sets to 1. Any nonzero byte counts as calculated.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(ReturnsCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores the two array addresses at 80 and 84 without copying them. The caller keeps
    /// ownership, and both arrays must stay alive until the calculation has run. Input setters
    /// behave differently: they copy data through array_ref_set.
    /// </summary>
    public static unsafe void SetAfterTaxInputs(
        ReturnsCalculator* calculator, mwArray* pretax_returns, mwArray* effective_tax_rates)
    {
        *(int*)((ulong)(int)calculator + (ulong)80) = (int)pretax_returns;
        *(int*)((ulong)(int)calculator + (ulong)0x54) = (int)effective_tax_rates;
    }
    /// <summary>
    /// Points into the calculator's own storage at 0x5C (92). The array lives as long as the
    /// calculator does, and Calculate fills it.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(ReturnsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x5C);
    }
    /// <summary>
    /// Second embedded result, at 0x6C (108), 16 bytes after the first. The pointer is only
    /// meaningful while the calculator exists.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(ReturnsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x6C);
    }
    public static unsafe void Destroy(ReturnsDirector* director)
    {
    }
    /// <summary>
    /// Frequency is an int in this input. The VaR, probability-of-loss and risk-budget inputs keep
    /// theirs as a double.
    /// </summary>
    public static unsafe int GetFrequency(ReturnsInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Plain int store at offset 8. No range check is made, so zero or negative frequencies pass
    /// through unchanged.
    /// </summary>
    public static unsafe void SetFrequency(ReturnsInput* input, int frequency)
    {
        *(int*)((ulong)(int)input + (ulong)8) = frequency;
    }
    /// <summary>
    /// The flag is read as a byte, so any nonzero value counts as true. This matches the one-byte
    /// bool that SetRealReturns writes at 0x20.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetRealReturns(ReturnsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x20) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x20, the same byte GetRealReturns reads.
    /// </summary>
    public static unsafe void SetRealReturns(ReturnsInput* input, [MarshalAs(UnmanagedType.U1)] bool indicator_realreturns)
    {
        *(bool*)((ulong)(int)input + (ulong)0x20) = indicator_realreturns;
    }
    /// <summary>
    /// Returns a pointer into the input at 0x30 (48), not a copy. Writing through it changes the
    /// input itself.
    /// </summary>
    public static unsafe mwArray* GetSecondSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// This series lies at offset 40, eight bytes before the one GetSecondSeries returns at 48.
    /// </summary>
    public static unsafe mwArray* GetFirstSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Embedded array at 0x38. SetThirdSeries writes into this same slot.
    /// </summary>
    public static unsafe mwArray* GetThirdSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Copies value's data into the input's own array at 0x38, passing the handle at 0x3C to
    /// array_ref_set. value itself is not stored. When value is already the embedded array, nothing
    /// happens.
    /// </summary>
    public static unsafe void SetThirdSeries(ReturnsInput* input, mwArray* value)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x38);
        if ((int)value != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)value + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Plain double at 0x10. No NaN or range check is made on read or write.
    /// </summary>
    public static unsafe double GetRiskFreeRate(ReturnsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the rate by value. Later reads return exactly this double.
    /// </summary>
    public static unsafe void SetRiskFreeRate(ReturnsInput* input, double riskfree_rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = riskfree_rate;
    }
    /// <summary>
    /// Double at 0x18, right after the risk-free rate.
    /// </summary>
    public static unsafe double GetMarketReturnRate(ReturnsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the market return rate by value at 0x18.
    /// </summary>
    public static unsafe void SetMarketReturnRate(ReturnsInput* input, double marketreturn_rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = marketreturn_rate;
    }
    /// <summary>
    /// Embedded array at 0x40 (64). SetFourthSeries copies into the same place.
    /// </summary>
    public static unsafe mwArray* GetFourthSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x40);
    }
    /// <summary>
    /// Copies into the array at 0x40 through its handle at 0x44. Self-assignment is skipped, and -1
    /// calls RaiseError.
    /// </summary>
    public static unsafe void SetFourthSeries(ReturnsInput* input, mwArray* value)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x40);
        if ((int)value != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)value + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded array at 0x48, directly after the fourth series.
    /// </summary>
    public static unsafe mwArray* GetFifthSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x48);
    }
    /// <summary>
    /// Copies into the array at 0x48, whose handle sits at 0x4C. The guard and error handling are
    /// the same as in the other setters.
    /// </summary>
    public static unsafe void SetFifthSeries(ReturnsInput* input, mwArray* value)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x48);
        if ((int)value != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)value + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded views-indicator array at offset 80 (0x50).
    /// </summary>
    public static unsafe mwArray* GetViewsIndicator(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Copies the indicator's data into the array at 80, reading the target handle at 84. The
    /// parameter keeps its own spelling, views_indiciator.
    /// </summary>
    public static unsafe void SetViewsIndicator(ReturnsInput* input, mwArray* views_indiciator)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)80);
        if ((int)views_indiciator != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)views_indiciator + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded covariance array at 0x58 (88) of the returns input.
    /// </summary>
    public static unsafe mwArray* GetCovariance(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x58);
    }
    /// <summary>
    /// Copies the covariance data into the array at 0x58 through the handle at 0x5C.
    /// </summary>
    public static unsafe void SetCovariance(ReturnsInput* input, mwArray* covariance)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x58);
        if ((int)covariance != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)covariance + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded prior-returns array at 0x60 (96).
    /// </summary>
    public static unsafe mwArray* GetPriorReturns(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x60);
    }
    /// <summary>
    /// Copies into the prior-returns array at 0x60, whose handle is at 0x64.
    /// </summary>
    public static unsafe void SetPriorReturns(ReturnsInput* input, mwArray* prior_returns)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x60);
        if ((int)prior_returns != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)prior_returns + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded array at 0x68. No matching setter is declared in this class.
    /// </summary>
    public static unsafe mwArray* GetSixthSeries(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x68);
    }
    /// <summary>
    /// Embedded indicator array at 0x70 (112).
    /// </summary>
    public static unsafe mwArray* GetIndicator(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x70);
    }
    /// <summary>
    /// Copies into the indicator array at 0x70 through the handle at 0x74.
    /// </summary>
    public static unsafe void SetIndicator(ReturnsInput* input, mwArray* indicator)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x70);
        if ((int)indicator != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)indicator + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Double at 0x78, which follows the indicator array.
    /// </summary>
    public static unsafe double GetRiskAversion(ReturnsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x78);
    }
    /// <summary>
    /// Stores risk aversion by value at 0x78, with no range check.
    /// </summary>
    public static unsafe void SetRiskAversion(ReturnsInput* input, double risk_aversion)
    {
        *(double*)((ulong)(int)input + (ulong)0x78) = risk_aversion;
    }
    /// <summary>
    /// Double at 0x80 (128). Despite the name, it is read as a double and not as an int.
    /// </summary>
    public static unsafe double GetIndex(ReturnsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x80);
    }
    /// <summary>
    /// Stores the value at 0x80 as given, so fractional values are kept.
    /// </summary>
    public static unsafe void SetIndex(ReturnsInput* input, double index)
    {
        *(double*)((ulong)(int)input + (ulong)0x80) = index;
    }
    /// <summary>
    /// Double at 0x88 (136).
    /// </summary>
    public static unsafe double GetValue(ReturnsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x88);
    }
    /// <summary>
    /// Stores a double at 0x88 by value.
    /// </summary>
    public static unsafe void SetValue(ReturnsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x88) = value;
    }
    /// <summary>
    /// Embedded pretax array at 0x90 (144).
    /// </summary>
    public static unsafe mwArray* GetPretax(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x90);
    }
    /// <summary>
    /// Copies into the pretax array at 0x90, whose handle is at 0x94.
    /// </summary>
    public static unsafe void SetPretax(ReturnsInput* input, mwArray* pretax)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x90);
        if ((int)pretax != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)pretax + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded rates array at 0x98 (152), the last field of the returns input reached here.
    /// </summary>
    public static unsafe mwArray* GetRates(ReturnsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x98);
    }
    /// <summary>
    /// Copies into the rates array at 0x98 through the handle at 0x9C.
    /// </summary>
    public static unsafe void SetRates(ReturnsInput* input, mwArray* rates)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x98);
        if ((int)rates != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)rates + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Int at offset 8 of the correlation-to-covariance calculator. The value is returned as
    /// stored.
    /// </summary>
    public static unsafe int GetState(CorrToCovCalculator* calculator)
    {
        return *(int*)((ulong)(int)calculator + (ulong)8);
    }
    /// <summary>
    /// Stores the address of expected_risk at offset 12 without copying it. The array has to
    /// outlive the calculation.
    /// </summary>
    public static unsafe void SetExpectedRisk(CorrToCovCalculator* calculator, mwArray* expected_risk)
    {
        *(int*)((ulong)(int)calculator + (ulong)12) = (int)expected_risk;
    }
    /// <summary>
    /// Stores the correlation array's address at 0x10 (16). As with the other calculator setters,
    /// the caller still owns the array.
    /// </summary>
    public static unsafe void SetCorrelation(CorrToCovCalculator* calculator, mwArray* correlation)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x10) = (int)correlation;
    }
    /// <summary>
    /// Embedded covariance result at offset 20. It is part of the calculator's storage, not a
    /// pointer held in a field.
    /// </summary>
    public static unsafe mwArray* GetCovariance(CorrToCovCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)20);
    }
    public static unsafe void Destroy(CorrToCovDirector* director)
    {
    }
    /// <summary>
    /// The expected-risk array sits at offset 0, so the input's address is also the array's
    /// address.
    /// </summary>
    public static unsafe mwArray* GetExpectedRisk(CorrToCovInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Copies into the array at offset 0, whose handle sits at input + 4. When expected_risk is the
    /// input's own address, the copy is skipped.
    /// </summary>
    public static unsafe void SetExpectedRisk(CorrToCovInput* input, mwArray* expected_risk)
    {
        if ((int)expected_risk != (int)input)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)input + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)expected_risk + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded correlation array at offset 8, right after the expected-risk array.
    /// </summary>
    public static unsafe mwArray* GetCorrelation(CorrToCovInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Copies into the correlation array at 8 through the handle at 12.
    /// </summary>
    public static unsafe void SetCorrelation(CorrToCovInput* input, mwArray* correlation)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)8);
        if ((int)correlation != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)correlation + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Byte 4 is the calculator's done flag. Any nonzero value counts as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(MatrixPSDCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores the matrix's address at 12. The matrix is not copied, so it must stay alive until the
    /// calculation runs.
    /// </summary>
    public static unsafe void SetInputMatrix(MatrixPSDCalculator* calculator, mwArray* input_matrix)
    {
        *(int*)((ulong)(int)calculator + (ulong)12) = (int)input_matrix;
    }
    /// <summary>
    /// Stores the flag array's address at 0x10. GetFlag on the input returns this kind of pointer.
    /// </summary>
    public static unsafe void SetFlag(MatrixPSDCalculator* calculator, mwArray* flag)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x10) = (int)flag;
    }
    /// <summary>
    /// Embedded result array at offset 20. The result flag follows at 28, right after its 8 bytes.
    /// </summary>
    public static unsafe mwArray* GetResult(MatrixPSDCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)20);
    }
    /// <summary>
    /// Reads the byte at 0x1C (28), directly after the result array at 20. Any nonzero value is
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetResultFlag(MatrixPSDCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)0x1C) != 0;
    }
    public static unsafe void Destroy(MatrixPSDDirector* director)
    {
    }
    /// <summary>
    /// The input matrix is embedded at offset 0, so the input's address is returned as is.
    /// </summary>
    public static unsafe mwArray* GetInputMatrix(MatrixPSDInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Unlike most getters here, this one dereferences: it returns the array address stored at
    /// offset 8 rather than a pointer into the input. The result is whatever address was put there,
    /// and may be null.
    /// </summary>
    public static unsafe mwArray* GetFlag(MatrixPSDInput* input)
    {
        return (mwArray*)*(int*)((ulong)(int)input + (ulong)8);
    }
    public static unsafe void Destroy(MLEHistoricalRiskCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MLMatrixPSDCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MLMatrixPSDFixCalculator* calculator)
    {
    }
    /// <summary>
    /// Byte 4 is the risk calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(RiskCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores the pretax and rates addresses at 0x30 and 0x34. Neither array is copied.
    /// </summary>
    public static unsafe void SetAfterTaxInputs(RiskCalculator* calculator, mwArray* pretax, mwArray* rates)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x30) = (int)pretax;
        *(int*)((ulong)(int)calculator + (ulong)0x34) = (int)rates;
    }
    /// <summary>
    /// Embedded result at 60 (0x3C). Together with the ones below, these form the risk calculator's
    /// eight result arrays.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)60);
    }
    /// <summary>
    /// Second result at 0x44 (68), directly after the first.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x44);
    }
    /// <summary>
    /// Third result at 0x54 (84). It lies 16 bytes after the second, not 8.
    /// </summary>
    public static unsafe mwArray* GetThirdResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x54);
    }
    /// <summary>
    /// Fourth result at offset 100 (0x64).
    /// </summary>
    public static unsafe mwArray* GetFourthResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)100);
    }
    /// <summary>
    /// Fifth result at offset 92 (0x5C), which lies in memory just before the fourth at 100.
    /// </summary>
    public static unsafe mwArray* GetFifthResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)92);
    }
    /// <summary>
    /// Sixth result at 0x6C (108).
    /// </summary>
    public static unsafe mwArray* GetSixthResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x6C);
    }
    /// <summary>
    /// Seventh result at 0x74 (116).
    /// </summary>
    public static unsafe mwArray* GetSeventhResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x74);
    }
    /// <summary>
    /// Eighth result at 0x7C (124), the highest offset of the eight.
    /// </summary>
    public static unsafe mwArray* GetEighthResult(RiskCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x7C);
    }
    public static unsafe void Destroy(RiskDirector* director)
    {
    }
    /// <summary>
    /// Int at offset 0 of the risk input. No setter for it is declared here.
    /// </summary>
    public static unsafe int GetFirstCount(RiskInput* input)
    {
        return *(int*)input;
    }
    /// <summary>
    /// Int at offset 4, right after the first count. Like the first, it is read only.
    /// </summary>
    public static unsafe int GetSecondCount(RiskInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)4);
    }
    /// <summary>
    /// In the risk input, frequency is an int at offset 8.
    /// </summary>
    public static unsafe int GetFrequency(RiskInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the frequency at 8 as given, with no range check.
    /// </summary>
    public static unsafe void SetFrequency(RiskInput* input, int frequency)
    {
        *(int*)((ulong)(int)input + (ulong)8) = frequency;
    }
    /// <summary>
    /// Double at 0x10.
    /// </summary>
    public static unsafe double GetDecayFactor(RiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the decay factor by value at 0x10.
    /// </summary>
    public static unsafe void SetDecayFactor(RiskInput* input, double decay_factor)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = decay_factor;
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetOutlierThreshold(RiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the outlier threshold at 0x18 by value.
    /// </summary>
    public static unsafe void SetOutlierThreshold(RiskInput* input, double outlier_threshold)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = outlier_threshold;
    }
    /// <summary>
    /// Double at 0x20.
    /// </summary>
    public static unsafe double GetOutlierProbability(RiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Stores the outlier probability at 0x20. No check keeps it between 0 and 1.
    /// </summary>
    public static unsafe void SetOutlierProbability(RiskInput* input, double outlier_probability)
    {
        *(double*)((ulong)(int)input + (ulong)0x20) = outlier_probability;
    }
    /// <summary>
    /// Embedded indicator matrix at 0x3C (60). It sits after the threshold fields, not next to the
    /// other arrays.
    /// </summary>
    public static unsafe mwArray* GetIndicatorMatrix(RiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x3C);
    }
    /// <summary>
    /// Copies into the matrix at 0x3C, passing the handle at 0x40 to array_ref_set.
    /// </summary>
    public static unsafe void SetIndicatorMatrix(RiskInput* input, mwArray* indicator_matrix)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x3C);
        if ((int)indicator_matrix != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)indicator_matrix + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Int at 40 (0x28), the first of the threshold fields.
    /// </summary>
    public static unsafe int GetThresholdIndex(RiskInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Stores the threshold index at offset 40.
    /// </summary>
    public static unsafe void SetThresholdIndex(RiskInput* input, int threshold_index)
    {
        *(int*)((ulong)(int)input + (ulong)40) = threshold_index;
    }
    /// <summary>
    /// Int at 0x2C, between the threshold index and the threshold value.
    /// </summary>
    public static unsafe int GetThresholdOperator(RiskInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x2C);
    }
    /// <summary>
    /// Stores the operator code at 0x2C as given. No check limits it to a set of values.
    /// </summary>
    public static unsafe void SetThresholdOperator(RiskInput* input, int threshold_operator)
    {
        *(int*)((ulong)(int)input + (ulong)0x2C) = threshold_operator;
    }
    /// <summary>
    /// Double at 0x30 (48).
    /// </summary>
    public static unsafe double GetThresholdValue(RiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Stores the threshold value by value at 0x30.
    /// </summary>
    public static unsafe void SetThresholdValue(RiskInput* input, double threshold_value)
    {
        *(double*)((ulong)(int)input + (ulong)0x30) = threshold_value;
    }
    /// <summary>
    /// Int at 0x38 (56), the last threshold field before the indicator matrix.
    /// </summary>
    public static unsafe int GetThresholdType(RiskInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Stores the threshold type at 0x38.
    /// </summary>
    public static unsafe void SetThresholdType(RiskInput* input, int threshold_type)
    {
        *(int*)((ulong)(int)input + (ulong)0x38) = threshold_type;
    }
    /// <summary>
    /// Embedded pretax array at 0x44 (68).
    /// </summary>
    public static unsafe mwArray* GetPretax(RiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x44);
    }
    /// <summary>
    /// Copies into the pretax array at 0x44 through the handle at 0x48.
    /// </summary>
    public static unsafe void SetPretax(RiskInput* input, mwArray* pretax)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x44);
        if ((int)pretax != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)pretax + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded rates array at 0x4C (76).
    /// </summary>
    public static unsafe mwArray* GetRates(RiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x4C);
    }
    /// <summary>
    /// Copies into the rates array at 0x4C, whose handle is at 0x50.
    /// </summary>
    public static unsafe void SetRates(RiskInput* input, mwArray* rates)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x4C);
        if ((int)rates != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)rates + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded series array at offset 88 (0x58), directly after the rates array.
    /// </summary>
    public static unsafe mwArray* GetSeries(RiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)88);
    }
    /// <summary>
    /// First of three consecutive result arrays, at 0x160 (352). The other two follow at 360 and
    /// 368.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(AbsRelTradeoffOptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x160);
    }
    /// <summary>
    /// Second result at 360 (0x168).
    /// </summary>
    public static unsafe mwArray* GetSecondResult(AbsRelTradeoffOptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)360);
    }
    /// <summary>
    /// Third result at 0x170 (368).
    /// </summary>
    public static unsafe mwArray* GetThirdResult(AbsRelTradeoffOptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x170);
    }
    public static unsafe void Destroy(AbsRelTradeoffOptimizerCalculator* calculator)
    {
    }
    public static unsafe void Destroy(EfficientFrontierCalculator* calculator)
    {
    }
    public static unsafe void Destroy(OptimizerFSOCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MTOptimizerCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MTTOptimizerCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MVOptimizerCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MVTOptimizerCalculator* calculator)
    {
    }
    /// <summary>
    /// Int at 0xE0 (224) in the optimizer calculator, just before the done flag at 0xE4.
    /// </summary>
    public static unsafe int GetState(OptimizerCalculator* calculator)
    {
        return *(int*)((ulong)(int)calculator + (ulong)0xE0);
    }
    /// <summary>
    /// Done flag byte at 0xE4. It is not at 4 as in the smaller calculators, because this layout
    /// begins with many input fields.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(OptimizerCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)0xE4) != 0;
    }
    /// <summary>
    /// Stores the iteration count as an int at 0x10 and the starting-points address at 0x70. The
    /// array is not copied.
    /// </summary>
    public static unsafe void SetIterationInputs(OptimizerCalculator* calculator, int max_iterations, mwArray* starting_points)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x10) = max_iterations;
        *(int*)((ulong)(int)calculator + (ulong)0x70) = (int)starting_points;
    }
    /// <summary>
    /// Stores the asset count as an int at 8 and the addresses of expected returns and covariance
    /// at 0x5C and 0x7C. The FSO SetSampleInputs later writes to the same 0x5C slot.
    /// </summary>
    public static unsafe void SetAssetInputs(
        OptimizerCalculator* calculator, int num_assets, mwArray* expected_returns, mwArray* covariance)
    {
        *(int*)((ulong)(int)calculator + (ulong)8) = num_assets;
        *(int*)((ulong)(int)calculator + (ulong)0x5C) = (int)expected_returns;
        *(int*)((ulong)(int)calculator + (ulong)0x7C) = (int)covariance;
    }
    /// <summary>
    /// Stores the risk and correlation addresses at 0x80 and 0x84, both by address only.
    /// </summary>
    public static unsafe void SetRiskInputs(OptimizerCalculator* calculator, mwArray* risk, mwArray* correlation)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x80) = (int)risk;
        *(int*)((ulong)(int)calculator + (ulong)0x84) = (int)correlation;
    }
    /// <summary>
    /// Stores three weight-array addresses: benchmark 1 at 0x60, benchmark 2 at 100 (0x64) and
    /// current weights at 0x68. The FSO SetWeights reuses the 0x68 slot.
    /// </summary>
    public static unsafe void SetWeightInputs(
        OptimizerCalculator* calculator, mwArray* benchmark1_weights, mwArray* benchmark2_weights,
        mwArray* current_weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x60) = (int)benchmark1_weights;
        *(int*)((ulong)(int)calculator + (ulong)100) = (int)benchmark2_weights;
        *(int*)((ulong)(int)calculator + (ulong)0x68) = (int)current_weights;
    }
    /// <summary>
    /// Stores the constraint count as an int at 12 and the required weight sum as a double at 80
    /// (0x50). It also stores five array addresses: transaction costs at 0x6C, min and max weights
    /// at 0x74 and 120, constraints at 0x88 and nonlinear constraints at 0x8C. None of the arrays
    /// is copied.
    /// </summary>
    public static unsafe void SetConstraintInputs(
        OptimizerCalculator* calculator, int num_constraints, double sum_weights, mwArray* transaction_costs,
        mwArray* min_weights, mwArray* max_weights, mwArray* constraints,
        mwArray* nonlin_constraints)
    {
        *(int*)((ulong)(int)calculator + (ulong)12) = num_constraints;
        *(double*)((ulong)(int)calculator + (ulong)80) = sum_weights;
        *(int*)((ulong)(int)calculator + (ulong)0x6C) = (int)transaction_costs;
        *(int*)((ulong)(int)calculator + (ulong)0x74) = (int)min_weights;
        *(int*)((ulong)(int)calculator + (ulong)120) = (int)max_weights;
        *(int*)((ulong)(int)calculator + (ulong)0x88) = (int)constraints;
        *(int*)((ulong)(int)calculator + (ulong)0x8C) = (int)nonlin_constraints;
    }
    /// <summary>
    /// First optimizer result, embedded at 0xE8.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(OptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0xE8);
    }
    /// <summary>
    /// Second result at 0x100. In memory it comes after the third result at 0xF8.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(OptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x100);
    }
    /// <summary>
    /// Third result at 0xF8, between the first at 0xE8 and the second at 0x100.
    /// </summary>
    public static unsafe mwArray* GetThirdResult(OptimizerCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0xF8);
    }
    public static unsafe void Destroy(OptimizerDirector* director)
    {
    }
    /// <summary>
    /// Stores the sample series address at 0x9C and the expected returns address at 0x5C. 0x5C is
    /// the same slot SetAssetInputs fills, so the call made last decides which array is used.
    /// </summary>
    public static unsafe void SetSampleInputs(
        OptimizerFSOCalculator* calculator, mwArray* sample_series, mwArray* expected_returns)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x9C) = (int)sample_series;
        *(int*)((ulong)(int)calculator + (ulong)0x5C) = (int)expected_returns;
    }
    /// <summary>
    /// Stores three addresses in the slots the base SetConstraintInputs uses: constraints at 0x88,
    /// min weights at 0x74 and max weights at 120. The constraint count and weight sum are left
    /// untouched.
    /// </summary>
    public static unsafe void SetConstraintInputs(
        OptimizerFSOCalculator* calculator, mwArray* constraints_matrix, mwArray* min_weights,
        mwArray* max_weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x88) = (int)constraints_matrix;
        *(int*)((ulong)(int)calculator + (ulong)0x74) = (int)min_weights;
        *(int*)((ulong)(int)calculator + (ulong)120) = (int)max_weights;
    }
    /// <summary>
    /// Stores the weights address at 0x68, the slot the base calculator uses for current weights.
    /// </summary>
    public static unsafe void SetWeights(OptimizerFSOCalculator* calculator, mwArray* weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x68) = (int)weights;
    }
    public static unsafe void Clear(OptimizerFSOCalculator* calculator)
    {
    }
    /// <summary>
    /// Embedded FSO result at 0x120 (288), after all the base optimizer results.
    /// </summary>
    public static unsafe mwArray* GetResult(OptimizerFSOCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x120);
    }
    /// <summary>
    /// Constructs the OptimizerInput part in place and returns the same pointer. An FSO input is
    /// therefore an OptimizerInput with extra fields after it, and the cast is only valid because
    /// the base fields start at offset 0.
    /// </summary>
    [SpecialName]
    public static unsafe OptimizerFSOInput* Construct(OptimizerFSOInput* input)
    {
        ConstructOptimizerInput((OptimizerInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base OptimizerInput destructor, mirroring Construct.
    /// </summary>
    public static unsafe void Destruct(OptimizerFSOInput* input)
    {
        DestructOptimizerInput((OptimizerInput*)input);
    }
    /// <summary>
    /// Embedded series at 0xA8 (168). It follows the base input's last array, the constraints at
    /// 0xA0.
    /// </summary>
    public static unsafe mwArray* GetSeries(OptimizerFSOInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0xA8);
    }
    /// <summary>
    /// Copies into the series array at 0xA8 through the handle at 0xAC.
    /// </summary>
    public static unsafe void SetSeries(OptimizerFSOInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0xA8);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Int at 0xE8, the first field after the eight utility doubles.
    /// </summary>
    public static unsafe void SetUtilityType(OptimizerFSOInput* input, int type)
    {
        *(int*)((ulong)(int)input + (ulong)0xE8) = type;
    }
    /// <summary>
    /// Returns the int stored at 0xE8.
    /// </summary>
    public static unsafe int GetUtilityType(OptimizerFSOInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0xE8);
    }
    /// <summary>
    /// Int at 0xEC, right after the utility type.
    /// </summary>
    public static unsafe void SetUtilityPeriodicity(OptimizerFSOInput* input, int utility_periodicity)
    {
        *(int*)((ulong)(int)input + (ulong)0xEC) = utility_periodicity;
    }
    /// <summary>
    /// Returns the periodicity int at 0xEC.
    /// </summary>
    public static unsafe int GetUtilityPeriodicity(OptimizerFSOInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0xEC);
    }
    /// <summary>
    /// Double at 176 (0xB0), the first of the utility parameters.
    /// </summary>
    public static unsafe void SetGamma1(OptimizerFSOInput* input, double gamma1)
    {
        *(double*)((ulong)(int)input + (ulong)176) = gamma1;
    }
    /// <summary>
    /// Reads gamma1 back from 176.
    /// </summary>
    public static unsafe double GetGamma1(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)176);
    }
    /// <summary>
    /// Double at 0xB8 (184).
    /// </summary>
    public static unsafe void SetGamma2(OptimizerFSOInput* input, double gamma2)
    {
        *(double*)((ulong)(int)input + (ulong)0xB8) = gamma2;
    }
    /// <summary>
    /// Reads gamma2 from 0xB8.
    /// </summary>
    public static unsafe double GetGamma2(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xB8);
    }
    /// <summary>
    /// Double at 0xC0 (192).
    /// </summary>
    public static unsafe void SetTheta(OptimizerFSOInput* input, double theta)
    {
        *(double*)((ulong)(int)input + (ulong)0xC0) = theta;
    }
    /// <summary>
    /// Reads theta from 0xC0.
    /// </summary>
    public static unsafe double GetTheta(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xC0);
    }
    /// <summary>
    /// Double at 200 (0xC8).
    /// </summary>
    public static unsafe void SetA(OptimizerFSOInput* input, double A)
    {
        *(double*)((ulong)(int)input + (ulong)200) = A;
    }
    /// <summary>
    /// Reads A from offset 200.
    /// </summary>
    public static unsafe double GetA(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)200);
    }
    /// <summary>
    /// Double at 0xD0 (208).
    /// </summary>
    public static unsafe void SetB(OptimizerFSOInput* input, double B)
    {
        *(double*)((ulong)(int)input + (ulong)0xD0) = B;
    }
    /// <summary>
    /// Reads B from 0xD0.
    /// </summary>
    public static unsafe double GetB(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xD0);
    }
    /// <summary>
    /// Double at 0xD8 (216).
    /// </summary>
    public static unsafe void SetLambda1(OptimizerFSOInput* input, double lambda1)
    {
        *(double*)((ulong)(int)input + (ulong)0xD8) = lambda1;
    }
    /// <summary>
    /// Reads lambda1 from 0xD8.
    /// </summary>
    public static unsafe double GetLambda1(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xD8);
    }
    /// <summary>
    /// Double at 0xE0 (224), the last utility double before the int fields at 0xE8.
    /// </summary>
    public static unsafe void SetLambda2(OptimizerFSOInput* input, double lambda2)
    {
        *(double*)((ulong)(int)input + (ulong)0xE0) = lambda2;
    }
    /// <summary>
    /// Reads lambda2 from 0xE0.
    /// </summary>
    public static unsafe double GetLambda2(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xE0);
    }
    /// <summary>
    /// Writes gamma1, gamma2, theta, A and B to the same offsets the individual setters use, 176 to
    /// 0xD0. lambda1 and lambda2 at 0xD8 and 0xE0 are left as they were.
    /// </summary>
    public static unsafe void SetUtilityParameters(
        OptimizerFSOInput* input, double gamma1, double gamma2, double theta, double A, double B)
    {
        *(double*)((ulong)(int)input + (ulong)176) = gamma1;
        *(double*)((ulong)(int)input + (ulong)0xB8) = gamma2;
        *(double*)((ulong)(int)input + (ulong)0xC0) = theta;
        *(double*)((ulong)(int)input + (ulong)200) = A;
        *(double*)((ulong)(int)input + (ulong)0xD0) = B;
    }
    /// <summary>
    /// In the FSO input, frequency is a double at 240 (0xF0), unlike the int frequency of some
    /// other inputs.
    /// </summary>
    public static unsafe void SetFrequency(OptimizerFSOInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)240) = frequency;
    }
    /// <summary>
    /// Reads the frequency double from 240.
    /// </summary>
    public static unsafe double GetFrequency(OptimizerFSOInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)240);
    }
    /// <summary>
    /// Writes a one-byte bool at 0xF8 (248).
    /// </summary>
    public static unsafe void SetFlag(OptimizerFSOInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0xF8) = flag;
    }
    /// <summary>
    /// Reads the byte at 0xF8. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(OptimizerFSOInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0xF8) != 0;
    }
    /// <summary>
    /// Asset count, an int at offset 0 of the optimizer input.
    /// </summary>
    public static unsafe int GetNumAssets(OptimizerInput* input)
    {
        return *(int*)input;
    }
    /// <summary>
    /// Overwrites the asset count at offset 0. No check is made against the size of the arrays
    /// already held.
    /// </summary>
    public static unsafe void SetNumAssets(OptimizerInput* input, int num_assets)
    {
        *(int*)input = num_assets;
    }
    /// <summary>
    /// Int at offset 4. No setter for it is declared in this class.
    /// </summary>
    public static unsafe int GetNumConstraints(OptimizerInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)4);
    }
    /// <summary>
    /// Int at offset 8.
    /// </summary>
    public static unsafe int GetMaxIterations(OptimizerInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the iteration limit at 8 as given. Zero and negative values are not rejected.
    /// </summary>
    public static unsafe void SetMaxIterations(OptimizerInput* input, int max_iterations)
    {
        *(int*)((ulong)(int)input + (ulong)8) = max_iterations;
    }
    /// <summary>
    /// Double at 0x10.
    /// </summary>
    public static unsafe double GetRiskAversion(OptimizerInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores risk aversion at 0x10 by value.
    /// </summary>
    public static unsafe void SetRiskAversion(OptimizerInput* input, double risk_aversion)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = risk_aversion;
    }
    /// <summary>
    /// Selects one of two doubles: 0x18 when benchmark is 1, 0x20 otherwise. For example, benchmark
    /// 1 reads 0x18, while 2, 0 or -5 all read 0x20.
    /// </summary>
    public static unsafe double GetTrackingError(OptimizerInput* input, int benchmark)
    {
        double trackingError;
        if (1 == benchmark)
        {
            trackingError = *(double*)((ulong)(int)input + (ulong)0x18);
        }
        else
        {
            trackingError = *(double*)((ulong)(int)input + (ulong)0x20);
        }
        return trackingError;
    }
    /// <summary>
    /// Single-value overload: it writes only the first slot at 0x18 and leaves the second tracking
    /// error at 0x20 unchanged.
    /// </summary>
    public static unsafe void SetTrackingError(OptimizerInput* input, double tracking_err1)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = tracking_err1;
    }
    /// <summary>
    /// Writes both tracking errors at once, at 0x18 and 0x20.
    /// </summary>
    public static unsafe void SetTrackingError(OptimizerInput* input, double tracking_err1, double tracking_err2)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = tracking_err1;
        *(double*)((ulong)(int)input + (ulong)0x20) = tracking_err2;
    }
    /// <summary>
    /// Double at 40 (0x28). No getter for it is declared here.
    /// </summary>
    public static unsafe void SetTrackingRatio(OptimizerInput* input, double tracking_ratio)
    {
        *(double*)((ulong)(int)input + (ulong)40) = tracking_ratio;
    }
    /// <summary>
    /// Int at 0x30. Stored as given, with no check against a set of objectives.
    /// </summary>
    public static unsafe void SetObjective(OptimizerInput* input, int objective)
    {
        *(int*)((ulong)(int)input + (ulong)0x30) = objective;
    }
    /// <summary>
    /// Double at 0x38. No setter for it is declared here.
    /// </summary>
    public static unsafe double GetTargetValue(OptimizerInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Embedded expected-returns array at 0x40, the first array of the optimizer input.
    /// </summary>
    public static unsafe mwArray* GetExpectedReturns(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x40);
    }
    /// <summary>
    /// Copies into the array at 0x40 through its handle at 0x44.
    /// </summary>
    public static unsafe void SetExpectedReturns(OptimizerInput* input, mwArray* expected_returns)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x40);
        if ((int)expected_returns != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)expected_returns + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Returns the embedded array at 0x48 for benchmark 1 and the one at 80 for every other value.
    /// For example, 2 and 0 both yield offset 80.
    /// </summary>
    public static unsafe mwArray* GetBenchmarkWeights(OptimizerInput* input, int benchmark)
    {
        ulong address;
        if (1 == benchmark)
        {
            address = (ulong)(int)input + (ulong)0x48;
        }
        else
        {
            address = (ulong)(int)input + (ulong)80;
        }
        return (mwArray*)address;
    }
    /// <summary>
    /// Copies into one of the two benchmark arrays. Benchmark 1 writes into 0x48 and returns once
    /// the copy succeeds or the source already is that array. Every other value writes into the
    /// second array at 80.
    /// </summary>
    public static unsafe void SetBenchmarkWeights(OptimizerInput* input, int benchmark, mwArray* benchmark_weights)
    {
        if (1 == benchmark)
        {
            mwArray* first = (mwArray*)((ulong)(int)input + (ulong)0x48);
            // Short-circuit evaluation means array_ref_set is not called when benchmark_weights
            // already is the first array. A -1 result skips the return and reaches RaiseError.
            if ((int)benchmark_weights == (int)first ||
                -1 != array_ref_set(
                    (array_ref*)*(int*)((ulong)(int)first + (ulong)4),
                    (array_ref*)*(int*)((ulong)(int)benchmark_weights + (ulong)4)))
            {
                return;
            }
            RaiseError();
        }
        // Second benchmark array at 80, with its handle at 84.
        mwArray* second = (mwArray*)((ulong)(int)input + (ulong)80);
        if ((int)benchmark_weights != (int)second)
        {
            if (-1 == array_ref_set(
                (array_ref*)*(int*)((ulong)(int)second + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)benchmark_weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded current-weights array at 88 (0x58).
    /// </summary>
    public static unsafe mwArray* GetCurrentWeights(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)88);
    }
    /// <summary>
    /// Copies into the current-weights array at 88 through the handle at 92.
    /// </summary>
    public static unsafe void SetCurrentWeights(OptimizerInput* input, mwArray* current_weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)88);
        if ((int)current_weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)current_weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded transaction-costs array at 0x60.
    /// </summary>
    public static unsafe mwArray* GetTransactionCosts(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x60);
    }
    /// <summary>
    /// Copies into the array at 0x60, whose handle is at 0x64.
    /// </summary>
    public static unsafe void SetTransactionCosts(OptimizerInput* input, mwArray* transaction_costs)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x60);
        if ((int)transaction_costs != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)transaction_costs + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded starting-points array at 0x68.
    /// </summary>
    public static unsafe mwArray* GetStartingPoints(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x68);
    }
    /// <summary>
    /// Copies into the starting-points array at 0x68 through the handle at 0x6C.
    /// </summary>
    public static unsafe void SetStartingPoints(OptimizerInput* input, mwArray* starting_points)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x68);
        if ((int)starting_points != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)starting_points + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded minimum-weights array at 0x70.
    /// </summary>
    public static unsafe mwArray* GetMinWeights(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x70);
    }
    /// <summary>
    /// Copies into the array at 0x70 through the handle at 0x74.
    /// </summary>
    public static unsafe void SetMinWeights(OptimizerInput* input, mwArray* min_weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x70);
        if ((int)min_weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)min_weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded maximum-weights array at 120 (0x78).
    /// </summary>
    public static unsafe mwArray* GetMaxWeights(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)120);
    }
    /// <summary>
    /// Copies into the array at 120 through the handle at 124.
    /// </summary>
    public static unsafe void SetMaxWeights(OptimizerInput* input, mwArray* max_weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)120);
        if ((int)max_weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)max_weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded covariance array at 0x80.
    /// </summary>
    public static unsafe mwArray* GetCovariance(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x80);
    }
    /// <summary>
    /// Copies into the covariance array at 0x80 through the handle at 0x84.
    /// </summary>
    public static unsafe void SetCovariance(OptimizerInput* input, mwArray* covariance)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x80);
        if ((int)covariance != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)covariance + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded correlation array at 0x88.
    /// </summary>
    public static unsafe mwArray* GetCorrelation(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x88);
    }
    /// <summary>
    /// Copies into the correlation array at 0x88 through the handle at 0x8C.
    /// </summary>
    public static unsafe void SetCorrelation(OptimizerInput* input, mwArray* correlation)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x88);
        if ((int)correlation != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)correlation + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded risk array at 0x90.
    /// </summary>
    public static unsafe mwArray* GetRisk(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x90);
    }
    /// <summary>
    /// Copies into the risk array at 0x90 through the handle at 0x94.
    /// </summary>
    public static unsafe void SetRisk(OptimizerInput* input, mwArray* risk)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x90);
        if ((int)risk != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)risk + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded array at 0x98. No setter for it is declared here.
    /// </summary>
    public static unsafe mwArray* GetNonlinearConstraints(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x98);
    }
    /// <summary>
    /// Embedded constraints array at 0xA0. It is the last array of the base input; the FSO series
    /// starts right after it at 0xA8.
    /// </summary>
    public static unsafe mwArray* GetConstraints(OptimizerInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0xA0);
    }
    /// <summary>
    /// Copies into the constraints array at 0xA0 through the handle at 0xA4.
    /// </summary>
    public static unsafe void SetConstraints(OptimizerInput* input, mwArray* constraints)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0xA0);
        if ((int)constraints != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)constraints + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    public static unsafe void Destroy(IncrementalVaRSampleCalculator* calculator)
    {
    }
    public static unsafe void Destroy(SampleContinuousVaRCalculator* calculator)
    {
    }
    /// <summary>
    /// Stores the series address at 0x30 of the sample VaR calculator. The series is not copied.
    /// </summary>
    public static unsafe void SetSeries(SampleValueAtRiskCalculator* calculator, mwArray* series)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x30) = (int)series;
    }
    public static unsafe void Destroy(SampleVaRCalculator* calculator)
    {
    }
    /// <summary>
    /// Byte 4 is the VaR calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(ValueAtRiskCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores three addresses: portfolio return at 0x24, risk at 40 and weights at 0x2C. They are
    /// held, not copied.
    /// </summary>
    public static unsafe void SetPortfolioInputs(
        ValueAtRiskCalculator* calculator, mwArray* portfolio_return, mwArray* portfolio_risk, mwArray* weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x24) = (int)portfolio_return;
        *(int*)((ulong)(int)calculator + (ulong)40) = (int)portfolio_risk;
        *(int*)((ulong)(int)calculator + (ulong)0x2C) = (int)weights;
    }
    public static unsafe void Destroy(ValueAtRiskDirector* director)
    {
    }
    /// <summary>
    /// Configures the calculator from the input's six scalar fields, then hands it three arrays.
    /// The arrays passed to SetPortfolioInputs are addresses inside Input, so the calculator ends
    /// up pointing into the input, and the input must stay alive and unchanged until the
    /// calculation has run.
    /// </summary>
    public static unsafe void Build(
        ValueAtRiskDirector* director, ValueAtRiskInput* Input, ValueAtRiskCalculator* Calculator)
    {
        ConfigureValueAtRiskCalculator(
            Calculator, GetPortfolioValue(Input), GetHorizon(Input), GetVarConfidence(Input), GetFrequency(Input),
            GetRebalancingFrequency(Input), GetFlag(Input));
        SetPortfolioInputs(Calculator, GetPortfolioReturn(Input), GetPortfolioRisk(Input), GetWeights(Input));
    }
    /// <summary>
    /// Portfolio value is the double at offset 0.
    /// </summary>
    public static unsafe double GetPortfolioValue(ValueAtRiskInput* input)
    {
        return *(double*)input;
    }
    /// <summary>
    /// Stores the portfolio value at offset 0 by value.
    /// </summary>
    public static unsafe void SetPortfolioValue(ValueAtRiskInput* input, double portfolio_value)
    {
        *(double*)input = portfolio_value;
    }
    /// <summary>
    /// Double at 8. IsValid requires it to be non-NaN and at least 0.
    /// </summary>
    public static unsafe double GetHorizon(ValueAtRiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the horizon as given. A negative value is kept here and only rejected later by
    /// IsValid.
    /// </summary>
    public static unsafe void SetHorizon(ValueAtRiskInput* input, double horizon)
    {
        *(double*)((ulong)(int)input + (ulong)8) = horizon;
    }
    /// <summary>
    /// Double at 0x18, after the confidence level at 0x10.
    /// </summary>
    public static unsafe double GetFrequency(ValueAtRiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the frequency at 0x18 by value.
    /// </summary>
    public static unsafe void SetFrequency(ValueAtRiskInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = frequency;
    }
    /// <summary>
    /// Double at 0x20.
    /// </summary>
    public static unsafe double GetRebalancingFrequency(ValueAtRiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Stores the rebalancing frequency at 0x20.
    /// </summary>
    public static unsafe void SetRebalancingFrequency(ValueAtRiskInput* input, double rebalancing_frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x20) = rebalancing_frequency;
    }
    /// <summary>
    /// Confidence level at 0x10, between the horizon and the frequency.
    /// </summary>
    public static unsafe double GetVarConfidence(ValueAtRiskInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the confidence at 0x10. No check keeps it between 0 and 1.
    /// </summary>
    public static unsafe void SetVarConfidence(ValueAtRiskInput* input, double var_confidence)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = var_confidence;
    }
    /// <summary>
    /// Embedded return array at 0x2C. It begins right after the 4-byte slot at 40 that holds the
    /// flag.
    /// </summary>
    public static unsafe mwArray* GetPortfolioReturn(ValueAtRiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x2C);
    }
    /// <summary>
    /// Embedded risk array at 0x34, 8 bytes after the return array.
    /// </summary>
    public static unsafe mwArray* GetPortfolioRisk(ValueAtRiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x34);
    }
    /// <summary>
    /// Embedded weights array at 0x44. Its handle at 0x48 is the one IsValid tests for emptiness.
    /// </summary>
    public static unsafe mwArray* GetWeights(ValueAtRiskInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x44);
    }
    /// <summary>
    /// Copies into the weights array at 0x44 through the handle at 0x48.
    /// </summary>
    public static unsafe void SetWeights(ValueAtRiskInput* input, mwArray* weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x44);
        if ((int)weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Writes a one-byte bool at offset 40 (0x28).
    /// </summary>
    public static unsafe void SetFlag(ValueAtRiskInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)40) = flag;
    }
    /// <summary>
    /// Reads the byte at 40. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(ValueAtRiskInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)40) != 0;
    }
    /// <summary>
    /// Valid means every scalar is non-NaN, the horizon is at least 0, the return and risk arrays
    /// are not NaN according to FirstValue(), and the weights are non-empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsValid(ValueAtRiskInput* input)
    {
        int valid;
        // Every test must pass for the input to be valid, and evaluation stops at the first
        // failure. For example, a horizon of 0 passes, a horizon of -1 fails, and a NaN horizon
        // fails the IsNaN test before the comparison runs. The last test reads offset 0x48, the
        // handle of the weights array at 0x44.
        if (!double.IsNaN(*(double*)input) && !double.IsNaN(*(double*)((ulong)(int)input + (ulong)8)) &&
            *(double*)((ulong)(int)input + (ulong)8) >= 0.0 &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x18)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x20)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x10)) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)0x2C))) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)0x34))) &&
            !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)0x48)))
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        return valid != 0;
    }
    /// <summary>
    /// Constructs the base ValueAtRiskInput in place and returns the same pointer. The sample
    /// fields begin at 80, after the base layout.
    /// </summary>
    [SpecialName]
    public static unsafe ValueAtRiskSampleInput* Construct(ValueAtRiskSampleInput* input)
    {
        ConstructValueAtRiskInput((ValueAtRiskInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base ValueAtRiskInput destructor.
    /// </summary>
    public static unsafe void Destruct(ValueAtRiskSampleInput* input)
    {
        DestructValueAtRiskInput((ValueAtRiskInput*)input);
    }
    /// <summary>
    /// Embedded series array at 80 (0x50).
    /// </summary>
    public static unsafe mwArray* GetSeries(ValueAtRiskSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Copies into the series array at 80 through the handle at 84.
    /// </summary>
    public static unsafe void SetSeries(ValueAtRiskSampleInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)80);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Reads offset 84, the handle of the series array at 80. It returns true only when that array
    /// has at least one element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool HasSeries(ValueAtRiskSampleInput* input)
    {
        return !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)84));
    }
    /// <summary>
    /// Byte 4 is the VaR-tools calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(VaRToolsCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Embedded result array at 0x44 (68).
    /// </summary>
    public static unsafe mwArray* GetResult(VaRToolsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x44);
    }
    public static unsafe void Destroy(VaRToolsDirector* director)
    {
    }
    /// <summary>
    /// The calculator is configured from all input fields, then SetVaRToolsCalculated is called with false.
    /// </summary>
    public static unsafe void Build(VaRToolsDirector* director, VaRToolsInput* input, VaRToolsCalculator* calculator)
    {
        // All twelve arguments are read at call time. The array arguments are addresses inside
        // input, so the calculator refers to input's arrays rather than to copies of them.
        ConfigureVaRToolsCalculator(calculator, GetPortfolioValue(input), GetReturns(input), GetRisks(input), GetWeights(input),
            GetCorrelation(input), GetHorizon(input), GetFrequency(input), GetRebalancingFrequency(input),
            GetVarConfidence(input), GetDelta(input), GetIndicator(input), GetFlag(input));
        SetVaRToolsCalculated(calculator, false);
    }
    /// <summary>
    /// Portfolio value is a double at 8. Unlike the VaR input, this input uses no accessor at
    /// offset 0.
    /// </summary>
    public static unsafe double GetPortfolioValue(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the portfolio value at 8.
    /// </summary>
    public static unsafe void SetPortfolioValue(VaRToolsInput* input, double portfolio_value)
    {
        *(double*)((ulong)(int)input + (ulong)8) = portfolio_value;
    }
    /// <summary>
    /// Embedded indicator array at 0x5C (92), the last of the five arrays.
    /// </summary>
    public static unsafe mwArray* GetIndicator(VaRToolsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x5C);
    }
    /// <summary>
    /// Copies into the indicator array at 0x5C through the handle at 0x60.
    /// </summary>
    public static unsafe void SetIndicator(VaRToolsInput* input, mwArray* indicator)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x5C);
        if ((int)indicator != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)indicator + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded returns array at 60 (0x3C), the first of the five arrays.
    /// </summary>
    public static unsafe mwArray* GetReturns(VaRToolsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)60);
    }
    /// <summary>
    /// Copies into the returns array at 60 through the handle at 64.
    /// </summary>
    public static unsafe void SetReturns(VaRToolsInput* input, mwArray* returns)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)60);
        if ((int)returns != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)returns + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded risks array at 68 (0x44).
    /// </summary>
    public static unsafe mwArray* GetRisks(VaRToolsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)68);
    }
    /// <summary>
    /// Copies into the risks array at 68 through the handle at 72.
    /// </summary>
    public static unsafe void SetRisks(VaRToolsInput* input, mwArray* risks)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)68);
        if ((int)risks != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)risks + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded weights array at 0x4C (76). Its handle at 80 is one that IsValid tests.
    /// </summary>
    public static unsafe mwArray* GetWeights(VaRToolsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x4C);
    }
    /// <summary>
    /// Copies into the weights array at 0x4C through the handle at 80.
    /// </summary>
    public static unsafe void SetWeights(VaRToolsInput* input, mwArray* weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x4C);
        if ((int)weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded correlation array at 84 (0x54). Its handle at 0x58 is the other one IsValid tests.
    /// </summary>
    public static unsafe mwArray* GetCorrelation(VaRToolsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)84);
    }
    /// <summary>
    /// Copies into the correlation array at 84 through the handle at 88.
    /// </summary>
    public static unsafe void SetCorrelation(VaRToolsInput* input, mwArray* correlation)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)84);
        if ((int)correlation != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)correlation + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Double at 0x10. IsValid requires it to be non-NaN and at least 0.
    /// </summary>
    public static unsafe double GetHorizon(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the horizon by value at 0x10.
    /// </summary>
    public static unsafe void SetHorizon(VaRToolsInput* input, double horizon)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = horizon;
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetVarConfidence(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the confidence level at 0x18.
    /// </summary>
    public static unsafe void SetVarConfidence(VaRToolsInput* input, double var_confidence)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = var_confidence;
    }
    /// <summary>
    /// Double at 0x20.
    /// </summary>
    public static unsafe double GetDelta(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Stores delta at 0x20 by value.
    /// </summary>
    public static unsafe void SetDelta(VaRToolsInput* input, double delta)
    {
        *(double*)((ulong)(int)input + (ulong)0x20) = delta;
    }
    /// <summary>
    /// Double at 40 (0x28).
    /// </summary>
    public static unsafe double GetFrequency(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Stores the frequency at 40.
    /// </summary>
    public static unsafe void SetFrequency(VaRToolsInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)40) = frequency;
    }
    /// <summary>
    /// Double at 0x30.
    /// </summary>
    public static unsafe double GetRebalancingFrequency(VaRToolsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Stores the rebalancing frequency at 0x30.
    /// </summary>
    public static unsafe void SetRebalancingFrequency(VaRToolsInput* input, double rebalancing_frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x30) = rebalancing_frequency;
    }
    /// <summary>
    /// Reads the byte at 0x38. Any nonzero value is true. No setter for it is declared here.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(VaRToolsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x38) != 0;
    }
    /// <summary>
    /// Valid means a non-NaN portfolio value, a non-NaN horizon of at least 0, a non-NaN
    /// confidence, non-NaN first elements in the returns and risks arrays, and non-empty weights
    /// and correlation arrays. Frequency, rebalancing frequency and delta are not checked. The
    /// emptiness tests read offsets 80 and 0x58, the handles of the arrays at 0x4C and 84.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsValid(VaRToolsInput* input)
    {
        int valid;
        if (!double.IsNaN(*(double*)((ulong)(int)input + (ulong)8)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x10)) &&
            *(double*)((ulong)(int)input + (ulong)0x10) >= 0.0 &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x18)) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)0x3C))) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)0x44))) &&
            !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)80)) &&
            !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)0x58)))
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        return valid != 0;
    }
    /// <summary>
    /// Stores the series address at 0x40 without copying it.
    /// </summary>
    public static unsafe void SetSeries(VaRToolsSampleCalculator* calculator, mwArray* series)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x40) = (int)series;
    }
    /// <summary>
    /// Constructs the base VaRToolsInput in place and returns the same pointer.
    /// </summary>
    [SpecialName]
    public static unsafe VaRToolsSampleInput* Construct(VaRToolsSampleInput* input)
    {
        ConstructVaRToolsInput((VaRToolsInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base VaRToolsInput destructor.
    /// </summary>
    public static unsafe void Destruct(VaRToolsSampleInput* input)
    {
        DestructVaRToolsInput((VaRToolsInput*)input);
    }
    /// <summary>
    /// Embedded series array at 100 (0x64), after the base indicator array at 0x5C.
    /// </summary>
    public static unsafe mwArray* GetSeries(VaRToolsSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)100);
    }
    /// <summary>
    /// Copies into the series array at 100 through the handle at 104 (0x68).
    /// </summary>
    public static unsafe void SetSeries(VaRToolsSampleInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)100);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Reads 0x68, the handle of the series at 100. It returns true only when that series is
    /// non-empty.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool HasSeries(VaRToolsSampleInput* input)
    {
        return !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)0x68));
    }
    /// <summary>
    /// Byte 4 is the probability-of-loss calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(ProbabilityOfLossCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores three addresses at 0x1C, 0x20 and 0x24. None of the arrays is copied.
    /// </summary>
    public static unsafe void SetPortfolioInputs(
        ProbabilityOfLossCalculator* calculator, mwArray* portfolio_return, mwArray* portfolio_risk,
        mwArray* weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x1C) = (int)portfolio_return;
        *(int*)((ulong)(int)calculator + (ulong)0x20) = (int)portfolio_risk;
        *(int*)((ulong)(int)calculator + (ulong)0x24) = (int)weights;
    }
    public static unsafe void Destroy(ProbabilityOfLossDirector* director)
    {
    }
    /// <summary>
    /// Configures the calculator from four doubles and the flag, then stores the addresses of three
    /// arrays embedded in Input. As in the VaR Build, the calculator points into the input
    /// afterwards.
    /// </summary>
    public static unsafe void Build(
        ProbabilityOfLossDirector* director, ProbabilityOfLossInput* Input,
        ProbabilityOfLossCalculator* Calculator)
    {
        // The flag byte at 0x20 is read directly because this input has no flag accessor. Any
        // nonzero byte becomes true.
        byte flag = *(byte*)((ulong)(int)Input + (ulong)0x20);
        ConfigureProbabilityOfLossCalculator(Calculator, GetHorizon(Input), GetPercentageLoss(Input), GetFrequency(Input),
            GetRebalancingFrequency(Input), flag != 0);
        SetPortfolioInputs(Calculator, GetPortfolioReturn(Input), GetPortfolioRisk(Input), GetWeights(Input));
    }
    /// <summary>
    /// Horizon is the double at offset 0 of this input.
    /// </summary>
    public static unsafe double GetHorizon(ProbabilityOfLossInput* input)
    {
        return *(double*)input;
    }
    /// <summary>
    /// Stores the horizon at offset 0.
    /// </summary>
    public static unsafe void SetHorizon(ProbabilityOfLossInput* input, double horizon)
    {
        *(double*)input = horizon;
    }
    /// <summary>
    /// Double at 8.
    /// </summary>
    public static unsafe double GetPercentageLoss(ProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the loss percentage at 8. The parameter keeps its own spelling, pecentage_loss.
    /// </summary>
    public static unsafe void SetPercentageLoss(ProbabilityOfLossInput* input, double pecentage_loss)
    {
        *(double*)((ulong)(int)input + (ulong)8) = pecentage_loss;
    }
    /// <summary>
    /// Double at 0x10.
    /// </summary>
    public static unsafe double GetFrequency(ProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the frequency at 0x10.
    /// </summary>
    public static unsafe void SetFrequency(ProbabilityOfLossInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = value;
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetRebalancingFrequency(ProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the rebalancing frequency at 0x18.
    /// </summary>
    public static unsafe void SetRebalancingFrequency(ProbabilityOfLossInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = value;
    }
    /// <summary>
    /// Embedded return array at 0x2C.
    /// </summary>
    public static unsafe mwArray* GetPortfolioReturn(ProbabilityOfLossInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x2C);
    }
    /// <summary>
    /// Embedded risk array at 0x34.
    /// </summary>
    public static unsafe mwArray* GetPortfolioRisk(ProbabilityOfLossInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x34);
    }
    /// <summary>
    /// Embedded weights array at 0x44.
    /// </summary>
    public static unsafe mwArray* GetWeights(ProbabilityOfLossInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x44);
    }
    /// <summary>
    /// Copies into the weights array at 0x44 through the handle at 0x48.
    /// </summary>
    public static unsafe void SetWeights(ProbabilityOfLossInput* input, mwArray* weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x44);
        if ((int)weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Stores the series address at offset 40 without copying it.
    /// </summary>
    public static unsafe void SetSeries(ProbabilityOfLossSampleCalculator* calculator, mwArray* series)
    {
        *(int*)((ulong)(int)calculator + (ulong)40) = (int)series;
    }
    /// <summary>
    /// Constructs the base ProbabilityOfLossInput in place and returns the same pointer.
    /// </summary>
    [SpecialName]
    public static unsafe ProbabilityOfLossSampleInput* Construct(ProbabilityOfLossSampleInput* input)
    {
        ConstructProbabilityOfLossInput((ProbabilityOfLossInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base ProbabilityOfLossInput destructor.
    /// </summary>
    public static unsafe void Destruct(ProbabilityOfLossSampleInput* input)
    {
        DestructProbabilityOfLossInput((ProbabilityOfLossInput*)input);
    }
    /// <summary>
    /// Embedded series at 0x24. It sits between the flag byte at 0x20 and the return array at 0x2C.
    /// </summary>
    public static unsafe mwArray* GetSeries(ProbabilityOfLossSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x24);
    }
    /// <summary>
    /// Copies into the series at 0x24 through the handle at 40 (0x28).
    /// </summary>
    public static unsafe void SetSeries(ProbabilityOfLossSampleInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x24);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Reads offset 40, the handle of the series at 0x24. It returns true only when the series has
    /// elements.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool HasSeries(ProbabilityOfLossSampleInput* input)
    {
        return !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)40));
    }
    public static unsafe void Destroy(SampleCPOLCalculator* calculator)
    {
    }
    public static unsafe void Destroy(SamplePOLCalculator* calculator)
    {
    }
    /// <summary>
    /// Embedded mesh array at 0x54 (84).
    /// </summary>
    public static unsafe mwArray* GetMeshX(BivariateNormalMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x54);
    }
    /// <summary>
    /// Embedded mesh array at 0x5C (92).
    /// </summary>
    public static unsafe mwArray* GetMeshY(BivariateNormalMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x5C);
    }
    /// <summary>
    /// Embedded mesh array at 100. The three mesh arrays lie 8 bytes apart.
    /// </summary>
    public static unsafe mwArray* GetMeshZ(BivariateNormalMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)100);
    }
    /// <summary>
    /// Byte 4 is the joint probability-of-loss calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(JointProbabilityOfLossCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores the historical returns address at 0x48 without copying it.
    /// </summary>
    public static unsafe void SetHistoricalReturns(JointProbabilityOfLossCalculator* calculator, mwArray* hist_ret)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x48) = (int)hist_ret;
    }
    public static unsafe void Destroy(JointProbabilityOfLossDirector* director)
    {
    }
    /// <summary>
    /// Double at offset 0 of the joint input.
    /// </summary>
    public static unsafe double GetPortfolioReturn(JointProbabilityOfLossInput* input)
    {
        return *(double*)input;
    }
    /// <summary>
    /// Stores the portfolio return at offset 0.
    /// </summary>
    public static unsafe void SetPortfolioReturn(JointProbabilityOfLossInput* input, double portfolio_return)
    {
        *(double*)input = portfolio_return;
    }
    /// <summary>
    /// Double at 8.
    /// </summary>
    public static unsafe double GetPortfolioRisk(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the portfolio risk at 8.
    /// </summary>
    public static unsafe void SetPortfolioRisk(JointProbabilityOfLossInput* input, double portfolio_risk)
    {
        *(double*)((ulong)(int)input + (ulong)8) = portfolio_risk;
    }
    /// <summary>
    /// Double at 0x10.
    /// </summary>
    public static unsafe double GetRelativeReturn(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the relative return at 0x10.
    /// </summary>
    public static unsafe void SetRelativeReturn(JointProbabilityOfLossInput* input, double relative_return)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = relative_return;
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetRelativeRisk(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the relative risk at 0x18.
    /// </summary>
    public static unsafe void SetRelativeRisk(JointProbabilityOfLossInput* input, double relative_risk)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = relative_risk;
    }
    /// <summary>
    /// Double at 0x20.
    /// </summary>
    public static unsafe double GetBenchmarkRisk(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Stores the benchmark risk at 0x20.
    /// </summary>
    public static unsafe void SetBenchmarkRisk(JointProbabilityOfLossInput* input, double benchmark_risk)
    {
        *(double*)((ulong)(int)input + (ulong)0x20) = benchmark_risk;
    }
    /// <summary>
    /// Double at 40. IsValid requires it to be non-NaN and at least 0.
    /// </summary>
    public static unsafe double GetHorizon(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Stores the horizon at 40.
    /// </summary>
    public static unsafe void SetHorizon(JointProbabilityOfLossInput* input, double horizon)
    {
        *(double*)((ulong)(int)input + (ulong)40) = horizon;
    }
    /// <summary>
    /// Double at 0x30.
    /// </summary>
    public static unsafe double GetAbsoluteThreshold(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Stores the absolute threshold at 0x30.
    /// </summary>
    public static unsafe void SetAbsoluteThreshold(JointProbabilityOfLossInput* input, double absolute_threshold)
    {
        *(double*)((ulong)(int)input + (ulong)0x30) = absolute_threshold;
    }
    /// <summary>
    /// Double at 0x38.
    /// </summary>
    public static unsafe double GetRelativeThreshold(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Stores the relative threshold at 0x38.
    /// </summary>
    public static unsafe void SetRelativeThreshold(JointProbabilityOfLossInput* input, double relative_threshold)
    {
        *(double*)((ulong)(int)input + (ulong)0x38) = relative_threshold;
    }
    /// <summary>
    /// Returns the weight for portfolio 1 from 0x40 or for portfolio 2 from 0x48. Any other index
    /// returns 1.0 without reading memory, so for example an index of 0 or 3 yields 1.0.
    /// </summary>
    public static unsafe double GetPortfolioWeight(JointProbabilityOfLossInput* input, int portfolio_index)
    {
        double weight = 1.0;
        if (1 == portfolio_index)
        {
            weight = *(double*)((ulong)(int)input + (ulong)0x40);
        }
        else if (2 == portfolio_index)
        {
            weight = *(double*)((ulong)(int)input + (ulong)0x48);
        }
        return weight;
    }
    /// <summary>
    /// Writes the weight for index 1 or 2. Any other index is ignored and nothing is stored.
    /// </summary>
    public static unsafe void SetPortfolioWeight(JointProbabilityOfLossInput* input, int portfolio_index, double weight)
    {
        if (1 == portfolio_index)
        {
            *(double*)((ulong)(int)input + (ulong)0x40) = weight;
        }
        else if (2 == portfolio_index)
        {
            *(double*)((ulong)(int)input + (ulong)0x48) = weight;
        }
    }
    /// <summary>
    /// Embedded historical returns array at 120 (0x78).
    /// </summary>
    public static unsafe mwArray* GetHistoricalReturns(JointProbabilityOfLossInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)120);
    }
    /// <summary>
    /// Copies into the historical returns array at 120 through the handle at 124.
    /// </summary>
    public static unsafe void SetHistoricalReturns(JointProbabilityOfLossInput* input, mwArray* hist_ret)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)120);
        if ((int)hist_ret != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)hist_ret + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Double at 0x68.
    /// </summary>
    public static unsafe double GetFrequency(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x68);
    }
    /// <summary>
    /// Stores the frequency at 0x68.
    /// </summary>
    public static unsafe void SetFrequency(JointProbabilityOfLossInput* input, double freq)
    {
        *(double*)((ulong)(int)input + (ulong)0x68) = freq;
    }
    /// <summary>
    /// Double at 0x70.
    /// </summary>
    public static unsafe double GetRebalancingFrequency(JointProbabilityOfLossInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x70);
    }
    /// <summary>
    /// Stores the rebalancing frequency at 0x70.
    /// </summary>
    public static unsafe void SetRebalancingFrequency(JointProbabilityOfLossInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x70) = value;
    }
    /// <summary>
    /// Valid means a non-NaN horizon of at least 0, plus non-NaN frequency, rebalancing frequency
    /// and the seven doubles from offset 0 to 0x38. The two portfolio weights and the historical
    /// returns array are not examined.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsValid(JointProbabilityOfLossInput* input)
    {
        int valid;
        if (!double.IsNaN(*(double*)((ulong)(int)input + (ulong)40)) &&
            *(double*)((ulong)(int)input + (ulong)40) >= 0.0 &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x68)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x70)) &&
            !double.IsNaN(*(double*)input) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)8)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x10)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x18)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x20)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)48)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x38)))
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        return valid != 0;
    }
    /// <summary>
    /// Stores the series address at 0x34 without copying it.
    /// </summary>
    public static unsafe void SetSeries(JointProbabilityOfLossSampleCalculator* calculator, mwArray* series)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x34) = (int)series;
    }
    /// <summary>
    /// Stores the first weights array's address at 0x38.
    /// </summary>
    public static unsafe void SetWeights1(JointProbabilityOfLossSampleCalculator* calculator, mwArray* weights1)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x38) = (int)weights1;
    }
    /// <summary>
    /// Stores the second weights array's address at 60 (0x3C). The parameter keeps its own
    /// spelling, wieghts2.
    /// </summary>
    public static unsafe void SetWeights2(JointProbabilityOfLossSampleCalculator* calculator, mwArray* wieghts2)
    {
        *(int*)((ulong)(int)calculator + (ulong)60) = (int)wieghts2;
    }
    /// <summary>
    /// Constructs the base JointProbabilityOfLossInput in place and returns the same pointer.
    /// </summary>
    [SpecialName]
    public static unsafe JointProbabilityOfLossSampleInput* Construct(
        JointProbabilityOfLossSampleInput* input)
    {
        ConstructJointProbabilityOfLossInput((JointProbabilityOfLossInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base JointProbabilityOfLossInput destructor.
    /// </summary>
    public static unsafe void Destruct(JointProbabilityOfLossSampleInput* input)
    {
        DestructJointProbabilityOfLossInput((JointProbabilityOfLossInput*)input);
    }
    /// <summary>
    /// Embedded series at 80 (0x50). It sits between the base weight at 0x48 and the base frequency
    /// at 0x68.
    /// </summary>
    public static unsafe mwArray* GetSeries(JointProbabilityOfLossSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Copies into the series at 80 through the handle at 84.
    /// </summary>
    public static unsafe void SetSeries(JointProbabilityOfLossSampleInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)80);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded first weights array at 0x58.
    /// </summary>
    public static unsafe mwArray* GetWeights1(JointProbabilityOfLossSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x58);
    }
    /// <summary>
    /// Copies into the array at 0x58 through the handle at 0x5C.
    /// </summary>
    public static unsafe void SetWeights1(JointProbabilityOfLossSampleInput* input, mwArray* weights1)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x58);
        if ((int)weights1 != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights1 + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded second weights array at 0x60. It ends at 0x68, where the base frequency begins.
    /// </summary>
    public static unsafe mwArray* GetWeights2(JointProbabilityOfLossSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x60);
    }
    /// <summary>
    /// Copies into the array at 0x60 through the handle at 0x64.
    /// </summary>
    public static unsafe void SetWeights2(JointProbabilityOfLossSampleInput* input, mwArray* wieghts2)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x60);
        if ((int)wieghts2 != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)wieghts2 + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// This sample frequency is a separate double at 128, distinct from the base frequency at 0x68.
    /// </summary>
    public static unsafe double GetFrequency(JointProbabilityOfLossSampleInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)128);
    }
    /// <summary>
    /// Stores the sample frequency at 128 and leaves the base frequency at 0x68 unchanged.
    /// </summary>
    public static unsafe void SetFrequency(JointProbabilityOfLossSampleInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)128) = frequency;
    }
    /// <summary>
    /// Valid means the series is non-empty (its handle is at 0x54), the sample frequency at 128 is
    /// not NaN, and the double at 0x70, the base layout's rebalancing frequency, is not NaN.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsValid(JointProbabilityOfLossSampleInput* input)
    {
        int valid;
        if (!array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)0x54)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)128)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x70)))
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        return valid != 0;
    }
    /// <summary>
    /// Embedded mesh array at 84, the same offset as in the normal mesh calculator.
    /// </summary>
    public static unsafe mwArray* GetMeshX(SampleBivariateMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)84);
    }
    /// <summary>
    /// Embedded mesh array at 92.
    /// </summary>
    public static unsafe mwArray* GetMeshY(SampleBivariateMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)92);
    }
    /// <summary>
    /// Embedded mesh array at 100.
    /// </summary>
    public static unsafe mwArray* GetMeshZ(SampleBivariateMeshCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)100);
    }
    public static unsafe void Destroy(MCContinuousRiskBudgetCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MCRiskBudgetCalculator* calculator)
    {
    }
    /// <summary>
    /// Byte 4 is the risk-budget calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(RiskBudgetCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores three addresses at 0x20, 0x24 and 40. None of the arrays is copied.
    /// </summary>
    public static unsafe void SetPortfolioInputs(
        RiskBudgetCalculator* calculator, mwArray* portfolio_return, mwArray* portfolio_risk,
        mwArray* asset_weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x20) = (int)portfolio_return;
        *(int*)((ulong)(int)calculator + (ulong)0x24) = (int)portfolio_risk;
        *(int*)((ulong)(int)calculator + (ulong)40) = (int)asset_weights;
    }
    public static unsafe void Destroy(RiskBudgetDirector* director)
    {
    }
    /// <summary>
    /// Configures the calculator from five doubles, then stores the addresses of three arrays
    /// embedded in Input. Unlike the VaR Build, no flag is passed.
    /// </summary>
    public static unsafe void Build(
        RiskBudgetDirector* director, RiskBudgetInput* Input, RiskBudgetCalculator* Calculator)
    {
        ConfigureRiskBudgetCalculator(
            Calculator, GetPortfolioValue(Input), GetHorizon(Input), GetFrequency(Input),
            GetRebalancingFrequency(Input), GetVarConfidence(Input));
        SetPortfolioInputs(Calculator, GetPortfolioReturn(Input), GetPortfolioRisk(Input), GetAssetWeights(Input));
    }
    /// <summary>
    /// Portfolio value is the double at offset 0.
    /// </summary>
    public static unsafe double GetPortfolioValue(RiskBudgetInput* input)
    {
        return *(double*)input;
    }
    /// <summary>
    /// Stores the portfolio value at 0.
    /// </summary>
    public static unsafe void SetPortfolioValue(RiskBudgetInput* input, double portfolio_value)
    {
        *(double*)input = portfolio_value;
    }
    /// <summary>
    /// Double at 8. IsValid requires it to be at least 0.
    /// </summary>
    public static unsafe double GetHorizon(RiskBudgetInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the horizon at 8.
    /// </summary>
    public static unsafe void SetHorizon(RiskBudgetInput* input, double horizon)
    {
        *(double*)((ulong)(int)input + (ulong)8) = horizon;
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetFrequency(RiskBudgetInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the frequency at 0x18.
    /// </summary>
    public static unsafe void SetFrequency(RiskBudgetInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = value;
    }
    /// <summary>
    /// Double at 0x20.
    /// </summary>
    public static unsafe double GetRebalancingFrequency(RiskBudgetInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Stores the rebalancing frequency at 0x20.
    /// </summary>
    public static unsafe void SetRebalancingFrequency(RiskBudgetInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x20) = value;
    }
    /// <summary>
    /// Confidence level at 0x10.
    /// </summary>
    public static unsafe double GetVarConfidence(RiskBudgetInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the confidence at 0x10.
    /// </summary>
    public static unsafe void SetVarConfidence(RiskBudgetInput* input, double var_confidence)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = var_confidence;
    }
    /// <summary>
    /// Embedded return array at 40. This input has no flag at 40, so its arrays start 4 bytes
    /// earlier than in the VaR input.
    /// </summary>
    public static unsafe mwArray* GetPortfolioReturn(RiskBudgetInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Copies into the return array at 40 through the handle at 0x2C.
    /// </summary>
    public static unsafe void SetPortfolioReturn(RiskBudgetInput* input, mwArray* portfolio_return)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)40);
        if ((int)portfolio_return != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)portfolio_return + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded risk array at 0x30.
    /// </summary>
    public static unsafe mwArray* GetPortfolioRisk(RiskBudgetInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Copies into the risk array at 0x30 through the handle at 0x34.
    /// </summary>
    public static unsafe void SetPortfolioRisk(RiskBudgetInput* input, mwArray* portfolio_risk)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x30);
        if ((int)portfolio_risk != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)portfolio_risk + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded asset weights array at 0x38.
    /// </summary>
    public static unsafe mwArray* GetAssetWeights(RiskBudgetInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Copies into the weights array at 0x38 through the handle at 60.
    /// </summary>
    public static unsafe void SetAssetWeights(RiskBudgetInput* input, mwArray* asset_weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x38);
        if ((int)asset_weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)asset_weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Applies the same tests as the VaR IsValid, shifted to this layout. The first elements of the
    /// arrays at 40 and 0x30 must not be NaN, and the handle at 60 (weights at 0x38) must point at
    /// a non-empty array.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsValid(RiskBudgetInput* input)
    {
        int valid;
        if (!double.IsNaN(*(double*)input) && !double.IsNaN(*(double*)((ulong)(int)input + (ulong)8)) &&
            *(double*)((ulong)(int)input + (ulong)8) >= 0.0 &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x18)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x20)) &&
            !double.IsNaN(*(double*)((ulong)(int)input + (ulong)0x10)) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)40))) &&
            !double.IsNaN(FirstValue((mwArray*)((ulong)(int)input + (ulong)0x30))) &&
            !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)60)))
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        return valid != 0;
    }
    /// <summary>
    /// Stores the series address at 0x2C without copying it.
    /// </summary>
    public static unsafe void SetSeries(RiskBudgetSampleCalculator* calculator, mwArray* series)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x2C) = (int)series;
    }
    /// <summary>
    /// Constructs the base RiskBudgetInput in place and returns the same pointer.
    /// </summary>
    [SpecialName]
    public static unsafe RiskBudgetSampleInput* Construct(RiskBudgetSampleInput* input)
    {
        ConstructRiskBudgetInput((RiskBudgetInput*)input);
        return input;
    }
    /// <summary>
    /// Destroys through the base RiskBudgetInput destructor.
    /// </summary>
    public static unsafe void Destruct(RiskBudgetSampleInput* input)
    {
        DestructRiskBudgetInput((RiskBudgetInput*)input);
    }
    /// <summary>
    /// Embedded series array at 0x48, after the base weights at 0x38.
    /// </summary>
    public static unsafe mwArray* GetSeries(RiskBudgetSampleInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x48);
    }
    /// <summary>
    /// Copies into the series at 0x48 through the handle at 0x4C.
    /// </summary>
    public static unsafe void SetSeries(RiskBudgetSampleInput* input, mwArray* series)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x48);
        if ((int)series != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)series + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Reads 0x4C, the handle of the series at 0x48.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool HasSeries(RiskBudgetSampleInput* input)
    {
        return !array_ref_is_empty((array_ref*)*(int*)((ulong)(int)input + (ulong)0x4C));
    }
    /// <summary>
    /// Defers to MatrixIsEmpty with false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsEmptyArray(mwArray* input)
    {
        return MatrixIsEmpty(input, false);
    }
    public static unsafe void Destroy(BootstrapReturnsSimulationCalculator* calculator)
    {
    }
    public static unsafe void Destroy(MonteCarloReturnsSimulationCalculator* calculator)
    {
    }
    /// <summary>
    /// Byte 4 is the simulation calculator's done flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(SimulationCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)4) != 0;
    }
    /// <summary>
    /// Stores four addresses at 0x24, 40, 0x2C and 0x30. The arrays are held, not copied.
    /// </summary>
    public static unsafe void SetInputs(
        SimulationCalculator* calculator, mwArray* expected_return, mwArray* expected_risk,
        mwArray* correlation, mwArray* indicator)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x24) = (int)expected_return;
        *(int*)((ulong)(int)calculator + (ulong)40) = (int)expected_risk;
        *(int*)((ulong)(int)calculator + (ulong)0x2C) = (int)correlation;
        *(int*)((ulong)(int)calculator + (ulong)0x30) = (int)indicator;
    }
    /// <summary>
    /// Stores the series address at 0x34, directly after the indicator slot.
    /// </summary>
    public static unsafe void SetSeries(SimulationCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x34) = (int)@in;
    }
    public static unsafe void Destroy(SimulationDirector* director)
    {
    }
    /// <summary>
    /// Horizon is the double at offset 0.
    /// </summary>
    public static unsafe double GetHorizon(SimulationInput* input)
    {
        return *(double*)input;
    }
    /// <summary>
    /// Stores the horizon at offset 0.
    /// </summary>
    public static unsafe void SetHorizon(SimulationInput* input, double horizon)
    {
        *(double*)input = horizon;
    }
    /// <summary>
    /// Time step, a double at 8.
    /// </summary>
    public static unsafe double GetTimeStep(SimulationInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores dt at 8. No check rejects zero.
    /// </summary>
    public static unsafe void SetTimeStep(SimulationInput* input, double dt)
    {
        *(double*)((ulong)(int)input + (ulong)8) = dt;
    }
    /// <summary>
    /// Path count, an int at 0x18.
    /// </summary>
    public static unsafe int GetPathCount(SimulationInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores the path count at 0x18. HasPaths treats values of 0 or below as no paths.
    /// </summary>
    public static unsafe void SetPathCount(SimulationInput* input, int npaths)
    {
        *(int*)((ulong)(int)input + (ulong)0x18) = npaths;
    }
    /// <summary>
    /// Double at 0x10. No setter for it is declared here.
    /// </summary>
    public static unsafe double GetFrequency(SimulationInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Embedded expected return array at 0x30.
    /// </summary>
    public static unsafe mwArray* GetExpectedReturn(SimulationInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Copies into the array at 0x30 through the handle at 0x34.
    /// </summary>
    public static unsafe void SetExpectedReturn(SimulationInput* input, mwArray* expected_return)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x30);
        if ((int)expected_return != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)expected_return + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded expected risk array at 0x38.
    /// </summary>
    public static unsafe mwArray* GetExpectedRisk(SimulationInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Copies into the array at 0x38 through the handle at 0x3C.
    /// </summary>
    public static unsafe void SetExpectedRisk(SimulationInput* input, mwArray* expected_risk)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x38);
        if ((int)expected_risk != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)expected_risk + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded correlation array at 0x40.
    /// </summary>
    public static unsafe mwArray* GetCorrelation(SimulationInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x40);
    }
    /// <summary>
    /// Copies into the array at 0x40 through the handle at 0x44.
    /// </summary>
    public static unsafe void SetCorrelation(SimulationInput* input, mwArray* correlation)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x40);
        if ((int)correlation != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)correlation + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded indicator array at 0x48. No setter for it is declared here.
    /// </summary>
    public static unsafe mwArray* GetIndicator(SimulationInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x48);
    }
    /// <summary>
    /// Embedded series array at 80.
    /// </summary>
    public static unsafe mwArray* GetSeries(SimulationInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Copies into the series at 80 through the handle at 84.
    /// </summary>
    public static unsafe void SetSeries(SimulationInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)80);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Reads the byte at 0x58. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(SimulationInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x58) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x58.
    /// </summary>
    public static unsafe void SetFlag(SimulationInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x58) = flag;
    }
    /// <summary>
    /// Reads the byte at 0x59, right after the first flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetSecondFlag(SimulationInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x59) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x59.
    /// </summary>
    public static unsafe void SetSecondFlag(SimulationInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x59) = flag;
    }
    /// <summary>
    /// True only for a strictly positive path count. For example, 1000 gives true, while 0 or -1
    /// gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool HasPaths(SimulationInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x18) > 0;
    }
    /// <summary>
    /// This calculator's done flag is at byte 40, not 4, because its input addresses occupy offsets
    /// 4 to 0x0C.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(HigherMomentsCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)40) != 0;
    }
    /// <summary>
    /// Stores the sample series address at offset 4.
    /// </summary>
    public static unsafe void SetSampleSeries(HigherMomentsCalculator* calculator, mwArray* sample_series)
    {
        *(int*)((ulong)(int)calculator + (ulong)4) = (int)sample_series;
    }
    /// <summary>
    /// Stores the weights address at 8.
    /// </summary>
    public static unsafe void SetWeights(HigherMomentsCalculator* calculator, mwArray* weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)8) = (int)weights;
    }
    /// <summary>
    /// Stores the expected returns address at 0x0C.
    /// </summary>
    public static unsafe void SetExpectedReturns(HigherMomentsCalculator* calculator, mwArray* expected_returns)
    {
        *(int*)((ulong)(int)calculator + (ulong)0xC) = (int)expected_returns;
    }
    /// <summary>
    /// First of nine result arrays, at 0x2C. Each following one lies 8 bytes further on.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x2C);
    }
    /// <summary>
    /// Second result at 0x34.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x34);
    }
    /// <summary>
    /// Third result at 0x3C.
    /// </summary>
    public static unsafe mwArray* GetThirdResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x3C);
    }
    /// <summary>
    /// Fourth result at 0x44.
    /// </summary>
    public static unsafe mwArray* GetFourthResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x44);
    }
    /// <summary>
    /// Fifth result at 0x4C.
    /// </summary>
    public static unsafe mwArray* GetFifthResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x4C);
    }
    /// <summary>
    /// Sixth result at 0x54.
    /// </summary>
    public static unsafe mwArray* GetSixthResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x54);
    }
    /// <summary>
    /// Seventh result at 0x5C.
    /// </summary>
    public static unsafe mwArray* GetSeventhResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x5C);
    }
    /// <summary>
    /// Eighth result at 100 (0x64).
    /// </summary>
    public static unsafe mwArray* GetEighthResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)100);
    }
    /// <summary>
    /// Ninth and last result at 0x6C.
    /// </summary>
    public static unsafe mwArray* GetNinthResult(HigherMomentsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x6C);
    }
    public static unsafe void Destroy(HigherMomentsCalculator* calculator)
    {
    }
    public static unsafe void Destroy(HigherMomentsDirector* director)
    {
    }
    /// <summary>
    /// The sample series is embedded at offset 0, so the input's address is returned as the
    /// array's.
    /// </summary>
    public static unsafe mwArray* GetSampleSeries(HigherMomentsInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Copies into the array at offset 0, reading its handle at input + 4.
    /// </summary>
    public static unsafe void SetSampleSeries(HigherMomentsInput* input, mwArray* @in)
    {
        if ((int)@in != (int)input)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)input + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded weights at 8.
    /// </summary>
    public static unsafe mwArray* GetWeights(HigherMomentsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Copies into the weights at 8 through the handle at 12.
    /// </summary>
    public static unsafe void SetWeights(HigherMomentsInput* input, mwArray* weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)8);
        if ((int)weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded expected returns at 0x10.
    /// </summary>
    public static unsafe mwArray* GetExpectedReturns(HigherMomentsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Copies into the array at 0x10 through the handle at 0x14.
    /// </summary>
    public static unsafe void SetExpectedReturns(HigherMomentsInput* input, mwArray* expected_returns)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x10);
        if ((int)expected_returns != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)expected_returns + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Double at 0x18.
    /// </summary>
    public static unsafe double GetAlpha(HigherMomentsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Stores alpha at 0x18.
    /// </summary>
    public static unsafe void SetAlpha(HigherMomentsInput* input, double alpha)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = alpha;
    }
    /// <summary>
    /// Reads the byte at 0x20. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(HigherMomentsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x20) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x20.
    /// </summary>
    public static unsafe void SetFlag(HigherMomentsInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x20) = flag;
    }
    /// <summary>
    /// Double at 40.
    /// </summary>
    public static unsafe double GetM(HigherMomentsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Stores m at 40.
    /// </summary>
    public static unsafe void SetM(HigherMomentsInput* input, double m)
    {
        *(double*)((ulong)(int)input + (ulong)40) = m;
    }
    /// <summary>
    /// Double at 0x30.
    /// </summary>
    public static unsafe double GetFrequency(HigherMomentsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Stores the frequency at 0x30.
    /// </summary>
    public static unsafe void SetFrequency(HigherMomentsInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x30) = frequency;
    }
    /// <summary>
    /// Int at 0x38.
    /// </summary>
    public static unsafe int GetUtilityPeriodicity(HigherMomentsInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Stores the periodicity int at 0x38.
    /// </summary>
    public static unsafe void SetUtilityPeriodicity(HigherMomentsInput* input, int utility_periodicity)
    {
        *(int*)((ulong)(int)input + (ulong)0x38) = utility_periodicity;
    }
    /// <summary>
    /// The cash-flows calculator keeps its done flag at 0x6C, after its input addresses and
    /// cash-flow slot.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(CashFlowsCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)0x6C) != 0;
    }
    /// <summary>
    /// Stores the return series address at 4.
    /// </summary>
    public static unsafe void SetReturnSeries(CashFlowsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)4) = (int)@in;
    }
    /// <summary>
    /// Stores the risk series address at 8.
    /// </summary>
    public static unsafe void SetRiskSeries(CashFlowsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)8) = (int)@in;
    }
    /// <summary>
    /// Stores the weights address at 0x0C.
    /// </summary>
    public static unsafe void SetWeights(CashFlowsCalculator* calculator, mwArray* weights)
    {
        *(int*)((ulong)(int)calculator + (ulong)0xC) = (int)weights;
    }
    /// <summary>
    /// Stores the income allocation address at 0x10.
    /// </summary>
    public static unsafe void SetIncomeAllocation(CashFlowsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x10) = (int)@in;
    }
    /// <summary>
    /// Stores the capital allocation address at 20.
    /// </summary>
    public static unsafe void SetCapitalAllocation(CashFlowsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)20) = (int)@in;
    }
    /// <summary>
    /// Stores the cash flows address at 92 (0x5C), separate from the other input slots.
    /// </summary>
    public static unsafe void SetCashFlows(CashFlowsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)92) = (int)@in;
    }
    public static unsafe void Destroy(CashFlowsCalculator* calculator)
    {
    }
    /// <summary>
    /// First result at 0x70, just after the done flag.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x70);
    }
    /// <summary>
    /// Result at 120.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)120);
    }
    /// <summary>
    /// Result at 0x80.
    /// </summary>
    public static unsafe mwArray* GetThirdResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x80);
    }
    /// <summary>
    /// Result at 0x88.
    /// </summary>
    public static unsafe mwArray* GetFourthResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x88);
    }
    /// <summary>
    /// Result at 0x90.
    /// </summary>
    public static unsafe mwArray* GetFifthResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x90);
    }
    public static unsafe mwArray* GetSixthResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)120);
    }
    public static unsafe mwArray* GetSeventhResult(CashFlowsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x80);
    }
    public static unsafe void Destroy(CashFlowsDirector* director)
    {
    }
    /// <summary>
    /// The return series is embedded at offset 0, so the input's address is returned.
    /// </summary>
    public static unsafe mwArray* GetReturnSeries(CashFlowsInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Copies into the array at offset 0 through the handle at input + 4.
    /// </summary>
    public static unsafe void SetReturnSeries(CashFlowsInput* input, mwArray* @in)
    {
        if ((int)@in != (int)input)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)input + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Copies into the risk series at 8 through the handle at 12.
    /// </summary>
    public static unsafe void SetRiskSeries(CashFlowsInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)8);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded risk series at 8.
    /// </summary>
    public static unsafe mwArray* GetRiskSeries(CashFlowsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Embedded weights at 0x10.
    /// </summary>
    public static unsafe mwArray* GetWeights(CashFlowsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Copies into the weights at 0x10 through the handle at 0x14.
    /// </summary>
    public static unsafe void SetWeights(CashFlowsInput* input, mwArray* weights)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x10);
        if ((int)weights != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)weights + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded income allocation at 0x18.
    /// </summary>
    public static unsafe mwArray* GetIncomeAllocation(CashFlowsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Copies into the array at 0x18 through the handle at 0x1C.
    /// </summary>
    public static unsafe void SetIncomeAllocation(CashFlowsInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x18);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded capital allocation at 0x20.
    /// </summary>
    public static unsafe mwArray* GetCapitalAllocation(CashFlowsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Copies into the array at 0x20 through the handle at 0x24.
    /// </summary>
    public static unsafe void SetCapitalAllocation(CashFlowsInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x20);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Double at 0x30, right after the cash flows array at 0x28.
    /// </summary>
    public static unsafe double GetInitialValue(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// Stores the initial value at 0x30.
    /// </summary>
    public static unsafe void SetInitialValue(CashFlowsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x30) = value;
    }
    /// <summary>
    /// Stores cf0 at 0x38.
    /// </summary>
    public static unsafe void SetCf0(CashFlowsInput* input, double cf0)
    {
        *(double*)((ulong)(int)input + (ulong)0x38) = cf0;
    }
    /// <summary>
    /// Reads cf0 from 0x38.
    /// </summary>
    public static unsafe double GetCf0(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Stores df0 at 0x40.
    /// </summary>
    public static unsafe void SetDf0(CashFlowsInput* input, double df0)
    {
        *(double*)((ulong)(int)input + (ulong)0x40) = df0;
    }
    /// <summary>
    /// Reads df0 from 0x40.
    /// </summary>
    public static unsafe double GetDf0(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x40);
    }
    /// <summary>
    /// Stores growth at 0x48.
    /// </summary>
    public static unsafe void SetGrowth(CashFlowsInput* input, double growth)
    {
        *(double*)((ulong)(int)input + (ulong)0x48) = growth;
    }
    /// <summary>
    /// Reads growth from 0x48.
    /// </summary>
    public static unsafe double GetGrowth(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x48);
    }
    /// <summary>
    /// Stores dispersion at 80.
    /// </summary>
    public static unsafe void SetDispersion(CashFlowsInput* input, double disperse)
    {
        *(double*)((ulong)(int)input + (ulong)80) = disperse;
    }
    /// <summary>
    /// Reads dispersion from 80.
    /// </summary>
    public static unsafe double GetDispersion(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Stores inflation at 0x58.
    /// </summary>
    public static unsafe void SetInflation(CashFlowsInput* input, double inflation)
    {
        *(double*)((ulong)(int)input + (ulong)0x58) = inflation;
    }
    /// <summary>
    /// Reads inflation from 0x58.
    /// </summary>
    public static unsafe double GetInflation(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x58);
    }
    /// <summary>
    /// Stores the first rate at 96 (0x60).
    /// </summary>
    public static unsafe void SetFirstRate(CashFlowsInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)96) = rate;
    }
    /// <summary>
    /// Reads the first rate from 96.
    /// </summary>
    public static unsafe double GetFirstRate(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)96);
    }
    /// <summary>
    /// Stores the second rate at 0x68.
    /// </summary>
    public static unsafe void SetSecondRate(CashFlowsInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x68) = rate;
    }
    /// <summary>
    /// Reads the second rate from 0x68.
    /// </summary>
    public static unsafe double GetSecondRate(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x68);
    }
    /// <summary>
    /// Stores the third rate at 0x70.
    /// </summary>
    public static unsafe void SetThirdRate(CashFlowsInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x70) = rate;
    }
    /// <summary>
    /// Reads the third rate from 0x70.
    /// </summary>
    public static unsafe double GetThirdRate(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x70);
    }
    /// <summary>
    /// In this input, frequency is an int at 120.
    /// </summary>
    public static unsafe void SetFrequency(CashFlowsInput* input, int f)
    {
        *(int*)((ulong)(int)input + (ulong)120) = f;
    }
    /// <summary>
    /// Reads the int frequency from 120.
    /// </summary>
    public static unsafe int GetFrequency(CashFlowsInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)120);
    }
    /// <summary>
    /// Cash-flow frequency, an int at 0x7C, next to the main frequency.
    /// </summary>
    public static unsafe void SetCashFlowFrequency(CashFlowsInput* input, int f)
    {
        *(int*)((ulong)(int)input + (ulong)0x7C) = f;
    }
    /// <summary>
    /// Reads the cash-flow frequency from 0x7C.
    /// </summary>
    public static unsafe int GetCashFlowFrequency(CashFlowsInput* input)
    {
        return *(int*)((ulong)(int)input + (ulong)0x7C);
    }
    /// <summary>
    /// Horizon is a double at 128.
    /// </summary>
    public static unsafe void SetHorizon(CashFlowsInput* input, double h)
    {
        *(double*)((ulong)(int)input + (ulong)128) = h;
    }
    /// <summary>
    /// Reads the horizon from 128.
    /// </summary>
    public static unsafe double GetHorizon(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)128);
    }
    /// <summary>
    /// Cash-flow horizon, a double at 136.
    /// </summary>
    public static unsafe void SetCashFlowHorizon(CashFlowsInput* input, double h)
    {
        *(double*)((ulong)(int)input + (ulong)136) = h;
    }
    /// <summary>
    /// Reads the cash-flow horizon from 136.
    /// </summary>
    public static unsafe double GetCashFlowHorizon(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)136);
    }
    /// <summary>
    /// Writes a one-byte bool at 144 (0x90).
    /// </summary>
    public static unsafe void SetFlag(CashFlowsInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)144) = flag;
    }
    /// <summary>
    /// Reads the byte at 144. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(CashFlowsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)144) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x91, right after the first flag.
    /// </summary>
    public static unsafe void SetSecondFlag(CashFlowsInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x91) = flag;
    }
    /// <summary>
    /// Reads the byte at 0x91.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetSecondFlag(CashFlowsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x91) != 0;
    }
    /// <summary>
    /// Stores a double at 0x98, the first of four trailing values.
    /// </summary>
    public static unsafe void SetFirstValue(CashFlowsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0x98) = value;
    }
    /// <summary>
    /// Reads the double at 0x98.
    /// </summary>
    public static unsafe double GetFirstValue(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x98);
    }
    /// <summary>
    /// Stores a double at 160.
    /// </summary>
    public static unsafe void SetSecondValue(CashFlowsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)160) = value;
    }
    /// <summary>
    /// Reads the double at 160.
    /// </summary>
    public static unsafe double GetSecondValue(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)160);
    }
    /// <summary>
    /// Copies into the cash flows array at 0x28 through the handle at 0x2C.
    /// </summary>
    public static unsafe void SetCashFlows(CashFlowsInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x28);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded cash flows array at 0x28.
    /// </summary>
    public static unsafe mwArray* GetCashFlows(CashFlowsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x28);
    }
    /// <summary>
    /// Stores a double at 168.
    /// </summary>
    public static unsafe void SetThirdValue(CashFlowsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)168) = value;
    }
    /// <summary>
    /// Reads the double at 168.
    /// </summary>
    public static unsafe double GetThirdValue(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)168);
    }
    /// <summary>
    /// Stores a double at 0xB0 (176), the last trailing value.
    /// </summary>
    public static unsafe void SetFourthValue(CashFlowsInput* input, double value)
    {
        *(double*)((ulong)(int)input + (ulong)0xB0) = value;
    }
    /// <summary>
    /// Reads the double at 0xB0.
    /// </summary>
    public static unsafe double GetFourthValue(CashFlowsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0xB0);
    }
    /// <summary>
    /// The tax calculator's done flag is at byte 56, after its seven input addresses.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(TaxCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)56) != 0;
    }
    /// <summary>
    /// Stores the first input address at 4.
    /// </summary>
    public static unsafe void SetFirstInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)4) = (int)@in;
    }
    /// <summary>
    /// Stores the second input address at 8.
    /// </summary>
    public static unsafe void SetSecondInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)8) = (int)@in;
    }
    /// <summary>
    /// Stores the third input address at 12.
    /// </summary>
    public static unsafe void SetThirdInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)12) = (int)@in;
    }
    /// <summary>
    /// Stores the fourth input address at 0x10.
    /// </summary>
    public static unsafe void SetFourthInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x10) = (int)@in;
    }
    /// <summary>
    /// Stores the fifth input address at 20.
    /// </summary>
    public static unsafe void SetFifthInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)20) = (int)@in;
    }
    /// <summary>
    /// Stores the sixth input address at 0x18.
    /// </summary>
    public static unsafe void SetSixthInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x18) = (int)@in;
    }
    /// <summary>
    /// Stores the seventh input address at 0x1C.
    /// </summary>
    public static unsafe void SetSeventhInput(TaxCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)0x1C) = (int)@in;
    }
    public static unsafe void Destroy(TaxCalculator* calculator)
    {
    }
    /// <summary>
    /// Embedded result array at 60, four bytes after the done flag at 56.
    /// </summary>
    public static unsafe mwArray* GetResult(TaxCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)60);
    }
    public static unsafe void Destroy(TaxDirector* director)
    {
    }
    /// <summary>
    /// Copies into the array at offset 0 through the handle at input + 4.
    /// </summary>
    public static unsafe void SetFirstInput(TaxInput* input, mwArray* @in)
    {
        if ((int)@in != (int)input)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)input + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// The first input array is at offset 0, so the input's address is returned.
    /// </summary>
    public static unsafe mwArray* GetFirstInput(TaxInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Copies into the array at 8 through the handle at 12.
    /// </summary>
    public static unsafe void SetSecondInput(TaxInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)8);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded second input array at 8.
    /// </summary>
    public static unsafe mwArray* GetSecondInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Copies into the array at 0x10 through the handle at 0x14.
    /// </summary>
    public static unsafe void SetThirdInput(TaxInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x10);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded third input array at 0x10.
    /// </summary>
    public static unsafe mwArray* GetThirdInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Copies into the array at 0x18 through the handle at 0x1C.
    /// </summary>
    public static unsafe void SetFourthInput(TaxInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x18);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded fourth input array at 0x18.
    /// </summary>
    public static unsafe mwArray* GetFourthInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Copies into the array at 0x20 through the handle at 0x24.
    /// </summary>
    public static unsafe void SetFifthInput(TaxInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)0x20);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded fifth input array at 0x20.
    /// </summary>
    public static unsafe mwArray* GetFifthInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x20);
    }
    /// <summary>
    /// Embedded array at 40. No setter for it is declared here.
    /// </summary>
    public static unsafe mwArray* GetSixthInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)40);
    }
    /// <summary>
    /// Stores the first rate at 0x38.
    /// </summary>
    public static unsafe void SetFirstRate(TaxInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x38) = rate;
    }
    /// <summary>
    /// Reads the first rate from 0x38.
    /// </summary>
    public static unsafe double GetFirstRate(TaxInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x38);
    }
    /// <summary>
    /// Stores the second rate at 0x40.
    /// </summary>
    public static unsafe void SetSecondRate(TaxInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x40) = rate;
    }
    /// <summary>
    /// Reads the second rate from 0x40.
    /// </summary>
    public static unsafe double GetSecondRate(TaxInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x40);
    }
    /// <summary>
    /// Stores the third rate at 0x48.
    /// </summary>
    public static unsafe void SetThirdRate(TaxInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)0x48) = rate;
    }
    /// <summary>
    /// Reads the third rate from 0x48.
    /// </summary>
    public static unsafe double GetThirdRate(TaxInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x48);
    }
    /// <summary>
    /// Stores the fourth rate at 80.
    /// </summary>
    public static unsafe void SetFourthRate(TaxInput* input, double rate)
    {
        *(double*)((ulong)(int)input + (ulong)80) = rate;
    }
    /// <summary>
    /// Reads the fourth rate from 80.
    /// </summary>
    public static unsafe double GetFourthRate(TaxInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)80);
    }
    /// <summary>
    /// Double at 0x58. No setter for it is declared here.
    /// </summary>
    public static unsafe double GetFifthRate(TaxInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x58);
    }
    /// <summary>
    /// Embedded array at 0x30, between the array at 40 and the first rate at 0x38.
    /// </summary>
    public static unsafe mwArray* GetSeventhInput(TaxInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)0x30);
    }
    /// <summary>
    /// The done flag is at byte 0x20, after the two input addresses at 4 and 8.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsCalculated(InvestmentPerformanceMetricsCalculator* calculator)
    {
        return *(sbyte*)((ulong)(int)calculator + (ulong)0x20) != 0;
    }
    /// <summary>
    /// Stores the first input address at 4.
    /// </summary>
    public static unsafe void SetFirstInput(InvestmentPerformanceMetricsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)4) = (int)@in;
    }
    /// <summary>
    /// Stores the second input address at 8.
    /// </summary>
    public static unsafe void SetSecondInput(InvestmentPerformanceMetricsCalculator* calculator, mwArray* @in)
    {
        *(int*)((ulong)(int)calculator + (ulong)8) = (int)@in;
    }
    public static unsafe void Destroy(InvestmentPerformanceMetricsCalculator* calculator)
    {
    }
    /// <summary>
    /// Embedded result at 0x24, right after the done flag.
    /// </summary>
    public static unsafe mwArray* GetFirstResult(InvestmentPerformanceMetricsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x24);
    }
    /// <summary>
    /// Embedded result at 0x2C.
    /// </summary>
    public static unsafe mwArray* GetSecondResult(InvestmentPerformanceMetricsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x2C);
    }
    public static unsafe mwArray* GetThirdResult(InvestmentPerformanceMetricsCalculator* calculator)
    {
        return (mwArray*)((ulong)(int)calculator + (ulong)0x24);
    }
    public static unsafe void Destroy(InvestmentPerformanceMetricsDirector* director)
    {
    }
    /// <summary>
    /// The first input array is at offset 0, so the input's address is returned.
    /// </summary>
    public static unsafe mwArray* GetFirstInput(InvestmentPerformanceMetricsInput* input)
    {
        return (mwArray*)input;
    }
    /// <summary>
    /// Copies into the array at 8 through the handle at 12.
    /// </summary>
    public static unsafe void SetSecondInput(InvestmentPerformanceMetricsInput* input, mwArray* @in)
    {
        mwArray* target = (mwArray*)((ulong)(int)input + (ulong)8);
        if ((int)@in != (int)target)
        {
            if (-1 == array_ref_set((array_ref*)*(int*)((ulong)(int)target + (ulong)4),
                (array_ref*)*(int*)((ulong)(int)@in + (ulong)4)))
            {
                RaiseError();
            }
        }
    }
    /// <summary>
    /// Embedded second input array at 8.
    /// </summary>
    public static unsafe mwArray* GetSecondInput(InvestmentPerformanceMetricsInput* input)
    {
        return (mwArray*)((ulong)(int)input + (ulong)8);
    }
    /// <summary>
    /// Stores the frequency at 0x10.
    /// </summary>
    public static unsafe void SetFrequency(InvestmentPerformanceMetricsInput* input, double frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x10) = frequency;
    }
    /// <summary>
    /// Reads the frequency from 0x10.
    /// </summary>
    public static unsafe double GetFrequency(InvestmentPerformanceMetricsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x10);
    }
    /// <summary>
    /// Stores the rebalance frequency at 0x18.
    /// </summary>
    public static unsafe void SetRebalanceFrequency(InvestmentPerformanceMetricsInput* input, double rebalance_frequency)
    {
        *(double*)((ulong)(int)input + (ulong)0x18) = rebalance_frequency;
    }
    /// <summary>
    /// Reads the rebalance frequency from 0x18.
    /// </summary>
    public static unsafe double GetRebalanceFrequency(InvestmentPerformanceMetricsInput* input)
    {
        return *(double*)((ulong)(int)input + (ulong)0x18);
    }
    /// <summary>
    /// Writes a one-byte bool at 0x20.
    /// </summary>
    public static unsafe void SetFlag(
        InvestmentPerformanceMetricsInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x20) = flag;
    }
    /// <summary>
    /// Reads the byte at 0x20. Any nonzero value is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetFlag(InvestmentPerformanceMetricsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x20) != 0;
    }
    /// <summary>
    /// Writes a one-byte bool at 0x21, next to the first flag.
    /// </summary>
    public static unsafe void SetSecondFlag(
        InvestmentPerformanceMetricsInput* input, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        *(bool*)((ulong)(int)input + (ulong)0x21) = flag;
    }
    /// <summary>
    /// Reads the byte at 0x21.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetSecondFlag(InvestmentPerformanceMetricsInput* input)
    {
        return *(sbyte*)((ulong)(int)input + (ulong)0x21) != 0;
    }
}
