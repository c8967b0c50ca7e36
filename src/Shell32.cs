using System;
using System.Runtime.InteropServices;

namespace Updater
{
	/// <summary>
	/// Summary description for Shell32.
	/// </summary>
	public class Shell32
	{
		#region Constants
		/// <summary>
		/// Retrieves the handle to the icon that represents the file and the index of the icon within the system image list.
		/// </summary>
		public const uint SHGFI_ICON = 0x000000100;     
		/// <summary>
		/// Retrieves the string that describes the type of the file. 
		/// </summary>
		public const uint SHGFI_TYPENAME = 0x000000400; 
		/// <summary>
		/// Modifies SHGFI_ICON, causing the function to retrieve the file's large icon. 
		/// </summary>
		public const uint SHGFI_LARGEICON = 0x000000000;    
		/// <summary>
		/// Modifies SHGFI_ICON, causing the function to retrieve the file's small icon. 
		/// </summary>
		/// <remarks>Also used to modify SHGFI_SYSICONINDEX, causing the function to return the handle to the system image list that contains small icon images.</remarks>
		public const uint SHGFI_SMALLICON = 0x000000001;
		/// <summary>
		/// Modifies SHGFI_ICON, causing the function to retrieve the file's open icon.
		/// </summary>
		/// <remarks>A container object displays an open icon to indicate that the container is open.</remarks>
		public const uint SHGFI_OPENICON = 0x000000002;
		/// <summary>
		/// Indicates that pszPath is the address of an ITEMIDLIST structure rather than a path name.
		/// </summary>
		public const uint SHGFI_PIDL = 0x000000008;
		/// <summary>
		/// Adds the link overlay to the file's icon.
		/// </summary>
		public const uint SHGFI_LINKOVERLAY = 0x000008000;
		/// <summary>
		/// Causes the function not to attempt to access the file specified by pszPath.
		/// </summary>
		public const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;

		/// <summary>
		/// Indicates that the function should not attempt to access the file specified by pszPath. Rather, it should act as if the file specified by pszPath exists with the file attributes passed in dwFileAttributes.
		/// </summary>
		public const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
		/// <summary>
		/// Indicates that the file is a directory
		/// </summary>
		public const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
		#endregion


		#region SHFILEINFO Struct
			/// <summary>
			/// Field order and sizes must match the native structure. Because CharSet.Auto affects
			/// the size, callers measure it with Marshal.SizeOf.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
			public struct SHFILEINFO
		{
			/// <summary>
			/// Sets every field explicitly. The default constructor gives the same zeros but leaves
			/// the strings null.
			/// </summary>
			public SHFILEINFO(bool b)
			{
				hIcon = IntPtr.Zero; iIcon = 0; dwAttributes = 0; szDisplayName = ""; szTypeName = "";
			}
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			/// <summary>
			/// ByValTStr embeds a fixed buffer of 260 characters inline.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=260)]
			public string szDisplayName;
			/// <summary>
			/// Fixed inline buffer of 80 characters for the type name.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=80)]
			public string szTypeName;
		}
		#endregion

		#region External function definition
		/// <summary>
		/// Returns nonzero on success. With SHGFI_ICON, the caller must release psfi.hIcon with
		/// DestroyIcon.
		/// </summary>
		[DllImport("Shell32.dll")]
		public static extern IntPtr SHGetFileInfo(
			string pszPath,
			uint dwFileAttributes,
			ref SHFILEINFO psfi,
			uint cbSizeFileInfo,
			uint uFlags);
		#endregion
	}
}
