/*
 * Declares user32 P/Invoke entry points for window style longs, client rectangles,
 * client-to-screen points, device contexts and global hot keys, together with the Win32 structs
 * they marshal. The nested enums take their values from the top-level enums, so both name the same
 * number.
 */
using System;
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32
{
	/// <summary>
	/// user32.dll wrappers.
	/// </summary>
	public static class User32
	{
		public enum WindowLongParam
		{
			GWL_EXSTYLE = GetWindowLongFlags.GWL_EXSTYLE
		}

		public enum ExtendedWindowStyles
		{
			WS_EX_TRANSPARENT = WindowStylesEx.WS_EX_TRANSPARENT
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// SetWindowLong replaces the whole 32-bit value, so changing one style bit means reading
		/// it with GetWindowLong first and then ORing in or masking out that bit.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT rect);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		/// <summary>
		/// Each DC from GetDC is handed back with ReleaseDC on the same window handle.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// A hot key registered here is identified by the hWnd and id pair, and UnregisterHotKey
		/// takes the same pair.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

		[DllImport("user32.dll")]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
	}

	/// <summary>
	/// nIndex values of GetWindowLong/SetWindowLong (the same values as User32.WindowLongParam).
	/// </summary>
	public enum GetWindowLongFlags
	{
		GWL_EXSTYLE = -20
	}

	/// <summary>
	/// Extended window style bits (the same values as User32.ExtendedWindowStyles).
	/// </summary>
	public enum WindowStylesEx
	{
		WS_EX_TRANSPARENT = 0x00000020
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}
}
