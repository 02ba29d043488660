using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Wrappers;

/// <summary>
/// Wrapper class for PAImport.dll.
/// </summary>
internal static class PAImportWrapper
{
    /// <summary>
    /// Converts the project file to XML.
    /// </summary>
    /// <param name="filename">The filename.</param>
    /// <param name="password">The password.</param>
    /// <returns>The handle to access data.</returns>
    [DllImport("paimport.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
    private static extern IntPtr paConvertProjectFileToXml([MarshalAs(UnmanagedType.LPUTF8Str)] string filename, [MarshalAs(UnmanagedType.LPUTF8Str)] string password);

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <param name="handle">The handle.</param>
    /// <returns>Result.</returns>
    [DllImport("paimport.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
    private static extern int paGetResult(IntPtr handle);

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <param name="handle">The handle.</param>
    /// <returns>String.</returns>
    [DllImport("paimport.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
    private static extern IntPtr paGetData(IntPtr handle);

    /// <summary>
    /// Frees the specified handle.
    /// </summary>
    /// <param name="handle">The handle.</param>
    [DllImport("paimport.dll")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
    private static extern void paFree(IntPtr handle);

    /// <summary>
    /// Both strings are passed as UTF-8 (LPUTF8Str overrides CharSet.Ansi). The returned handle is
    /// what GetResult, GetData and Free expect.
    /// </summary>
    public static IntPtr ConvertToXml(string filename, string password) => paConvertProjectFileToXml(filename, password);

    /// <summary>
    /// Any native value outside 0–4 still casts without error and matches none of the named
    /// members.
    /// </summary>
    public static PAImportResult GetResult(IntPtr handle) => (PAImportResult)paGetResult(handle);

    /// <summary>
    /// The text is copied into a managed string before this returns, so calling Free afterwards
    /// leaves the returned value intact.
    /// </summary>
    public static string GetData(IntPtr handle) => PtrToStringUtf8(paGetData(handle));

    public static void Free(IntPtr handle) => paFree(handle);

    /// <summary>
    /// Converts a native UTF-8 encoded string pointer to a .NET string.
    /// </summary>
    /// <param name="ptr">The pointer to the native string buffer.</param>
    /// <returns>A .NET string containing the decoded UTF-8 content, or an empty string if <paramref name="ptr"/> is <see cref="IntPtr.Zero"/> or the buffer has zero length.</returns>
    /// <remarks>
    /// This method reads bytes starting at the given <paramref name="ptr"/> until a terminating <c>0</c>
    /// byte is found to determine the length of the native buffer. It then copies that number of bytes
    /// into a managed <see cref="byte"/> array and decodes them using <see cref="Encoding"/> as UTF-8.
    ///
    /// The returned string is a managed <see cref="string"/> instance; it is not the native pointer and
    /// must still be freed by the owning native module.
    ///
    /// Performance notes:
    /// - The scan for termination is O(n) in the length of the native buffer.
    /// - For each call a managed byte[] of length equal to the string length is allocated.
    /// </remarks>
    private static string PtrToStringUtf8(IntPtr ptr)
    {
        if (ptr == IntPtr.Zero)
        {
            return string.Empty;
        }

        // Determine the length of the null-terminated string
        int length = 0;
        // The native buffer must end with a zero byte because this scan has no upper bound. For
        // example, bytes 48 69 00 give a length of 2 and decode to "Hi".
        while (Marshal.ReadByte(ptr, length) != 0)
        {
            length++;
        }

        if (length == 0)
        {
            return string.Empty;
        }

        byte[] bytes = new byte[length];
        // .NET Framework 4.8 has no built-in UTF-8 pointer-to-string call, so the bytes are copied
        // out and decoded by hand.
        Marshal.Copy(ptr, bytes, 0, length);

        return Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Success is 0, so a field that was never assigned reads as Success rather than None.
    /// </summary>
    public enum PAImportResult
    {
        /// <summary>
        /// The valid result
        /// </summary>
        Success = 0,

        /// <summary>
        /// Invalid File Stream
        /// </summary>
        InvalidFileStream = 1,

        /// <summary>
        /// Invalid File Format
        /// </summary>
        InvalidFileFormat = 2,

        /// <summary>
        /// Decryption Error, password is not correct
        /// </summary>
        DecryptionError = 3,

        /// <summary>
        /// Method not executed yet, no result available.
        /// </summary>
        None = 4,
    }
}
