using System;
using System.Runtime.InteropServices;

namespace Updater
{
	/// <summary>
	/// Summary description for User32.
	/// </summary>
	public class User32
	{
		/// <summary>
		/// Frees an icon handle returned by the shell. The handle must not be used afterwards.
		/// </summary>
		[DllImport("User32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);
	}
}
