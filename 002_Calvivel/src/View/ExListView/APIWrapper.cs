/*
 * Wraps user32 calls that read a window's style bits and its screen bounds, and returns managed
 * types instead of the native RECT. WS_VSCROLL and WS_HSCROLL are masks for testing the style
 * value from GetWindowLong to see whether each scroll bar is present.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Calvivel.Lib.Win32;

namespace Calvivel.View.ExListView
{
    /// <summary>
    /// user32.dll calls used by ExListView and FixedHeaderPanel.
    /// </summary>
    public static class APIWrapper
    {
        public const uint WS_VSCROLL = 0x00200000;
        public const uint WS_HSCROLL = 0x00100000;

        private const int GWL_STYLE = -16;

        /// <summary>
        /// Declared as uint so that style bits in the high range read as positive values and can be
        /// masked directly against the uint constants above.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The window's style bits (GWL_STYLE).
        /// </summary>
        public static uint GetWindowLong(IntPtr hWnd)
        {
            return GetWindowLong(hWnd, GWL_STYLE);
        }

        /// <summary>
        /// The window's bounds in screen coordinates.
        /// </summary>
        public static Rectangle GetWindowRect(IntPtr hWnd)
        {
            RECT rect;
            GetWindowRect(hWnd, out rect);
            // FromLTRB turns the edge coordinates into a location plus size; for example,
            // 10,20,110,70 gives width 100 and height 50.
            return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}
