/*
 * Measures the screen DPI once, on the first read of Instance, and converts sizes between the 96
 * DPI baseline and that DPI. AdjustInt, AdjustDouble, AdjustFloat and AdjustImageList multiply by
 * the scale, while AdjustInt2 and AdjustFloat2 divide by it. AdjustControls, AdjustWindowSize and
 * AdjustFont use the dividing forms, which shrink layout values. At 96 DPI every numeric method
 * returns its input unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Calvivel.Lib.Win32;

namespace RenvoNo
{
	public class DPIUtility
	{
		private const int DEFAULT_DPI = 96;
		private static DPIUtility instance;
		private int rawDPI;
		private bool isDefaultDPI;
		/// <summary>
		/// 100 is only a starting value. CheckDPI, which runs in the constructor, overwrites it
		/// with a ratio such as 1.5.
		/// </summary>
		private double dpiScale = 100d;

		/// <summary>
		/// Created lazily on first read. The setter lets the shared instance be replaced or reset
		/// to null, and the next read then measures the DPI again.
		/// </summary>
		public static DPIUtility Instance { get => instance ?? (instance = new DPIUtility()); set => instance = value; }
		private DPIUtility()
		{
			this.CheckDPI();
		}
		public bool IsDefaultDPI()
		{
			return this.isDefaultDPI;
		}
		private void CheckDPI()
		{
			IntPtr hdc = User32.GetDC(IntPtr.Zero);
			// Queries a device capability of the screen DC and treats the result as DPI. At 144
			// the scale becomes 144 / 96 = 1.5. ReleaseDC then hands the DC back.
			this.rawDPI = GDI32.GetDeviceCaps(hdc, 88);
			User32.ReleaseDC(IntPtr.Zero, hdc);
			this.dpiScale = (double)this.rawDPI / DEFAULT_DPI;
			this.isDefaultDPI = (this.rawDPI == DEFAULT_DPI);
		}
		public int AdjustInt(int value)
		{
			int result;
			if (!this.isDefaultDPI)
			{
				// The cast truncates toward zero: at scale 1.25, an input of 10 gives 12, not
				// 12.5.
				result = (int)(value * this.dpiScale);
			}
			else
			{
				result = value;
			}
			return result;
		}
		public double AdjustDouble(double value)
		{
			double result;
			if (!this.isDefaultDPI)
			{
				result = value * this.dpiScale;
			}
			else
			{
				result = value;
			}
			return result;
		}
		public float AdjustFloat(float value)
		{
			float result;
			if (!this.isDefaultDPI)
			{
				result = value * (float)this.dpiScale;
			}
			else
			{
				result = value;
			}
			return result;
		}
		public ImageList AdjustImageList(ImageList rawImageList)
		{
			ImageList imageList = new ImageList();
			foreach (Image image in rawImageList.Images)
			{
				Bitmap bitmap = new Bitmap(this.AdjustInt(image.Width), this.AdjustInt(image.Height));
				Graphics graphics = Graphics.FromImage(bitmap);
				graphics.DrawImage(image, new Rectangle(0, 0, bitmap.Width, bitmap.Height), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
				graphics.Dispose();
				// ImageSize is taken from the first scaled bitmap only, and ImageList fits every
				// later image to that size.
				if (imageList.Images.Count == 0)
				{
					imageList.ImageSize = new Size(bitmap.Width, bitmap.Height);
				}
				imageList.Images.Add(bitmap);
			}
			return imageList;
		}
		public int AdjustInt2(int value)
		{
			int result;
			if (!this.isDefaultDPI)
			{
				// Inverse of AdjustInt: at scale 1.5, 150 becomes 100, and 101 becomes 67 after
				// truncation.
				result = (int)(value / this.dpiScale);
			}
			else
			{
				result = value;
			}
			return result;
		}
		public float AdjustFloat2(float value)
		{
			float result;
			if (!this.isDefaultDPI)
			{
				result = (float)(value / this.dpiScale);
			}
			else
			{
				result = value;
			}
			return result;
		}
		public void AdjustControls(Control parent)
		{
			// Walks the control tree depth first. A control whose setters throw is only logged,
			// and its children are still adjusted.
			foreach (Control control in parent.Controls)
			{
				try
				{
					control.Left = this.AdjustInt2(control.Left);
					control.Top = this.AdjustInt2(control.Top);
					control.Width = this.AdjustInt2(control.Width);
					control.Height = this.AdjustInt2(control.Height);
				}
				catch (Exception ex)
				{
					Console.WriteLine(control.Name + ":" + control.GetType().Name + ":" + ex.Message);
				}
				this.AdjustControls(control);
			}
		}
		public void AdjustWindowSize(Control ctrl)
		{
			ctrl.Width = this.AdjustInt2(ctrl.Width);
			ctrl.Height = this.AdjustInt2(ctrl.Height);
		}
		public void AdjustFont(Control ctrl)
		{
			ctrl.Font = new Font(ctrl.Font.FontFamily, this.AdjustFloat2(ctrl.Font.Size));
		}
	}
}
