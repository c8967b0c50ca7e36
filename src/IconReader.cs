using System.Drawing;
using System.Runtime.InteropServices;


namespace Updater
{
	/// <summary>
	/// Summary description for IconReader.
	/// </summary>
	public class IconReader
	{
		#region Enums

		public enum FolderType
		{
			Open,
			Closed
		}

		public enum IconSize
		{
			Large,
			Small
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Get icon for a file
		/// </summary>
		public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay) 
		{
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;
			
			// Flags are joined with +=, which acts as OR because each added bit is not already
			// set.
			if(true == linkOverlay)
                flags += Shell32.SHGFI_LINKOVERLAY;

			/* Check the size specified for return. */
			if(IconSize.Small  == size)
                flags += Shell32.SHGFI_SMALLICON;
			
			// With SHGFI_USEFILEATTRIBUTES the file need not exist. Only the name's extension and
			// the normal-file attribute select the icon.
			Shell32.SHGetFileInfo(name,
                Shell32.FILE_ATTRIBUTE_NORMAL,
			    ref shfi,
			    (uint)Marshal.SizeOf(shfi),
			    flags);

			// Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
			Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
			// The clone does not depend on the shell's handle, so that handle is released here.
			User32.DestroyIcon(shfi.hIcon);		// Cleanup
			return icon;
		}

		/// <summary>
		/// Get icon for a folder
		/// </summary>
		public static Icon GetFolderIcon(IconSize size, FolderType folderType)
		{
            uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

			if(FolderType.Open == folderType)
                flags += Shell32.SHGFI_OPENICON;

			if(IconSize.Small == size)
                flags += Shell32.SHGFI_SMALLICON;
	
			// Get the folder icon
			Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
			// With a null path and the directory attribute, the shell returns the generic folder
			// icon.
			Shell32.SHGetFileInfo(null,
                Shell32.FILE_ATTRIBUTE_DIRECTORY,
				ref shfi,
				(uint)Marshal.SizeOf(shfi),
                flags);

			Icon.FromHandle(shfi.hIcon);				// Load the icon from an HICON handle

			// Now clone the icon, so that it can be successfully stored in an ImageList
			Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();
			// The shell handle is released once the clone exists.
			User32.DestroyIcon(shfi.hIcon);		// Cleanup
			return icon;
		}
		#endregion
	}
}
