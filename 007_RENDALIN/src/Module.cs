/*
 * Declares two kernel32 entry points for managed callers: one reads volume label, serial number
 * and file-system details into caller buffers and pointers, the other sets a process environment
 * variable.
 */
using System.Runtime.InteropServices;
using System.Text;

internal class Module
{
	/// <summary>
	/// Marked unsafe because serial number, maximum component length and flags come back through
	/// raw uint pointers.
	/// </summary>
	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true)]
	public static extern unsafe bool GetVolumeInformation(
		string lpRootPathName,
		StringBuilder lpVolumeNameBuffer,
		[MarshalAs(UnmanagedType.U4)]
		int nVolumeNameSize,
		uint* lpVolumeSerialNumber,
		uint* lpMaximumComponentLength,
		uint* lpFileSystemFlags,
		StringBuilder lpFileSystemNameBuffer,
		[MarshalAs(UnmanagedType.U4)]
		int nFileSystemNameSize);

	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError=true)]
	public static extern int SetEnvironmentVariable(
		string name,
		string value);
}
