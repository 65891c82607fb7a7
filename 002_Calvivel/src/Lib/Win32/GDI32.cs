/*
 * Declares gdi32's GetDeviceCaps, which reads one device-context capability value by its index.
 */
using System;
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32
{
	/// <summary>
	/// gdi32.dll wrappers.
	/// </summary>
	public static class GDI32
	{
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
	}
}
