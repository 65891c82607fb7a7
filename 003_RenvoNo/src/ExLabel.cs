/*
 * Draws multi-line text into an off-screen bitmap and copies it to the screen in OnPaint, wrapping
 * each line to the control width one character at a time. Setting LabelText or LabelLineHeight, or
 * resizing, calls UpdateText. UpdateText first lets CalcHeight resize the control when AutoHeight
 * is on, then resizes the buffer if needed, redraws it and invalidates. lockBuf serializes buffer
 * drawing and painting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenvoNo
{
	/// <summary>
	/// テキスト表示用ラベル
	/// </summary>
	public class ExLabel : Panel
	{
		/// <summary>
		/// Lower bound for the auto-computed height; empty text yields exactly this.
		/// </summary>
		private const float MIN_HEIGHT = 8;
		/// <summary>
		/// Recreated by UpdateBuf whenever its size differs from the control, redrawn by
		/// UpdateText, read by OnPaint.
		/// </summary>
		private Bitmap bmpBuf;
		private string labelText = "";
		/// <summary>表示する文字列</summary>
		[System.ComponentModel.Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public string LabelText
		{
			get
			{
				return this.labelText;
			}
			set
			{
				this.labelText = value;
				// Every assignment immediately re-measures and redraws the whole buffer.
				this.UpdateText(false);
			}
		}

		/// <summary>
		/// Vertical advance for each wrapped or blank line, passed through
		/// DPIUtility.Instance.AdjustFloat before use.
		/// </summary>
		private float labelLineHeight = 12;
		/// <summary>行送りする間隔</summary>
		public float LabelLineHeight
		{
			get
			{
				return this.labelLineHeight;
			}
			set
			{
				this.labelLineHeight = value;
				this.UpdateText(false);
			}
		}

		/// <summary>高さを自動調整するかどうか</summary>
		public bool AutoHeight
		{
			get;
			set;
		}

		public ExLabel() : base()
		{
			// Set before the first UpdateText so the constructor's call already sizes the height.
			this.AutoHeight = true;

			//リサイズ時に文字列を再描画
			this.Resize += new EventHandler(ExLabel_Resize);

			this.UpdateText(false);
		}

		/// <summary>
		/// リサイズと同時に文章を再描画
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ExLabel_Resize(object sender, EventArgs e)
		{
			this.UpdateText(true);
		}

		private object lockBuf = new object();
		/// <summary>
		/// 描画処理
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (this.bmpBuf == null)
			{
				return;
			}

			lock (this.lockBuf)
			{
				// Copies from the origin, limited to the clip rectangle's width and height.
				e.Graphics.DrawImageUnscaled(this.bmpBuf, 0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);
			}
		}

		/// <summary>
		/// 文字列のバッファ更新
		/// </summary>
		private void UpdateText(bool isUpdateBuf)
		{
			//
			//高さの自動調整
			//
			this.CalcHeight();

			// The buffer is reallocated here when CalcHeight or a resize has changed the control
			// size.
			lock (this.lockBuf)
			{
				//
				//バッファの大きさをサイズに合わせて変更
				//
				if (null == this.bmpBuf || this.Height != this.bmpBuf.Height || this.Width != this.bmpBuf.Width)
				{
					this.UpdateBuf();
				}

				Graphics g = Graphics.FromImage(this.bmpBuf);

				//背景描画
				Brush brushBack = new SolidBrush(this.BackColor);
				// Filling the background erases the previous text before redrawing.
				g.FillRectangle(brushBack, this.ClientRectangle);
				brushBack.Dispose();
				brushBack = null;

				//文字列のバッファ描画
				if (false == "".Equals(this.labelText))
				{
					Brush brushFore = new SolidBrush(this.ForeColor);

					// Only "\r\n" splits lines; a lone "\n" stays inside one line.
					string[] lineStr = this.labelText.Split(new string[] { "\r\n" }, StringSplitOptions.None);

					float y = 0;
					float lineHeight = DPIUtility.Instance.AdjustFloat(this.labelLineHeight);
					for (int i = 0; i < lineStr.Length; ++i)
					{
						if (true == "".Equals(lineStr[i]))
						{
							y += lineHeight;
							continue;
						}

						string buf = lineStr[i];
						do
						{
							SizeF size = SizeF.Empty;

							string drawStr = buf;
							// Trims one character from the end until the text fits the width or
							// one character remains. At least one character is consumed per row,
							// so the outer loop ends. For example, if "abcd" fits only as "ab",
							// "ab" is drawn and "cd" goes to the next row.
							do
							{
								size = g.MeasureString(drawStr, this.Font);

								if (size.Width <= this.Width)
								{
									break;
								}

								drawStr = drawStr.Substring(0, drawStr.Length - 1);

							} while (1 < drawStr.Length);

							g.DrawString(drawStr, this.Font, brushFore, new RectangleF(0, y, size.Width, size.Height));

							y += lineHeight;

							buf = buf.Substring(drawStr.Length);

						} while (false == "".Equals(buf));
					}

					brushFore.Dispose();
					brushFore = null;
				}

				g.Dispose();
				g = null;
			}

			//書き換えたバッファを画面に反映
			this.Invalidate();
		}

		private int calcedAutoHeight = -1;
		private int widthForAutoHeight = -1;
		private string textForAutoHeight = "";
		/// <summary>
		/// Repeats UpdateText's wrapping without drawing, only counting rows to derive the height.
		/// </summary>
		private void CalcHeight()
		{
			if (false == this.AutoHeight)
			{
				return;
			}

			// Returns early when height, width and text match the last calculation; this stops the
			// Resize raised by setting Height from recalculating again.
			if (-1 != this.calcedAutoHeight && this.calcedAutoHeight == this.Height && widthForAutoHeight == this.Width && this.textForAutoHeight.Equals(this.LabelText))
			{
				return;
			}

			float h = 0;
			float lineHeight = DPIUtility.Instance.AdjustFloat(this.labelLineHeight);

			Graphics g = this.CreateGraphics();

			//文字列の高さ計算
			if (false == "".Equals(this.labelText))
			{
				Brush brushFore = new SolidBrush(this.ForeColor);

				string[] lineStr = this.labelText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				for (int i = 0; i < lineStr.Length; ++i)
				{
					if (true == "".Equals(lineStr[i]))
					{
						h += lineHeight;
						continue;
					}

					string buf = lineStr[i];
					do
					{
						SizeF size = SizeF.Empty;

						string drawStr = buf;
						do
						{
							size = g.MeasureString(drawStr, this.Font);

							if (size.Width <= this.Width)
							{
								break;
							}

							drawStr = drawStr.Substring(0, drawStr.Length - 1);

						} while (1 < drawStr.Length);

						h += lineHeight;

						buf = buf.Substring(drawStr.Length);

					} while (false == "".Equals(buf));
				}

				brushFore.Dispose();
				brushFore = null;
			}

			if (0 != h)
			{
				// One extra line is added as bottom space; for example, three rows at 12 give 48.
				h += lineHeight;
			}

			if (h < MIN_HEIGHT)
			{
				h = MIN_HEIGHT;
			}

			g.Dispose();
			g = null;

			// The cache is stored before Height is assigned, so the nested Resize reaches the
			// early return above.
			this.calcedAutoHeight = (int)h;
			this.widthForAutoHeight = this.Width;
			this.textForAutoHeight = this.LabelText;

			this.Height = (int)h;
		}

		private void UpdateBuf()
		{
			if (null != this.bmpBuf)
			{
				this.bmpBuf.Dispose();
			}
			// Bitmap needs positive dimensions, so a zero-sized control still gets a 1×1 buffer.
			this.bmpBuf = new Bitmap(Math.Max(1, this.Width), Math.Max(1, this.Height));
		}
	}
}
