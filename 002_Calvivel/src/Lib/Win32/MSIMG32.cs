/*
 * Declares a P/Invoke binding to AlphaBlend in MSIMG32.dll, which composites a source device
 * context onto a destination using a BLENDFUNCTION, plus the AC_SRC_OVER blend-operation constant.
 */
using System;
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32 {

		// MSIMG32.dll
	public abstract class MSIMG32 {
	  [ DllImport( "MSIMG32.dll", EntryPoint = "AlphaBlend", CallingConvention = CallingConvention.Winapi ) ]
	  public extern static Int32 AlphaBlend( IntPtr hdcDest, Int32 nXOriginDest, Int32 nYOriginDest,
											  Int32 nWidthDest, Int32 hHeightDest, IntPtr hdcSrc,
											  Int32 nXOriginSrc, Int32 nYOriginSrc, Int32 nWidthSrc,
											  Int32 nHeightSrc, BLENDFUNCTION blendFunction );

		// 描画方法 AC_SRC_OVERを利用
	  public const byte AC_SRC_OVER = 0x00;
	}
}
