using System;
using System.Runtime.InteropServices;

namespace Calvivel.Lib.Win32
{
	/// <summary>
	/// Win32 BLENDFUNCTION passed by value to MSIMG32.AlphaBlend: four bytes in this order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BLENDFUNCTION
	{
		public byte BlendOp;
		public byte BlendFlags;
		public byte SourceConstantAlpha;
		public byte AlphaFormat;
	}
}
