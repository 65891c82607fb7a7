/*
 * Draws a current-target overlay into a shared bitmap buffer: a title bar, the target's name, an
 * HP gauge with current HP and percentage, and the straight-line distance from the player. Data
 * arrives through two MainForm events, subscribed on Load and removed on FormClosed. Each handler
 * stores the newest value in a field and calls UpdateView. UpdateViewHelper redraws from both
 * fields under a lock on bmpBuf and then invalidates the form. Either field may still be null, so
 * the drawing code falls back to "(no data)" and leaves out the HP text and distance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sharlayan.Core;

namespace RenvoNo
{
	public class CurrentTargetWidget : BaseWidget
	{
		/// <summary>
		/// First entry of the most recent PC list, used only as the origin for the distance. It
		/// stays null until a non-empty list arrives.
		/// </summary>
		private ActorItem playerInfo;
		private TargetInfo targetInfo;

		public CurrentTargetWidget(MainForm mainForm)
			: base(mainForm, "RectCurrentTargetWidget")
		{
			InitializeComponent();
		}

		private void CurrentTargetDialog_Load(object sender, EventArgs e)
		{
			// Paired with the removals in FormClosed, so that MainForm stops calling into this
			// widget once it is closed.
			mainForm.ArrivalPCData += this.mainForm_ArrivalPCData;
			mainForm.ArrivalTargetData += this.mainForm_ArrivalTargetData;
		}

		private void CurrentTargetDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			mainForm.ArrivalPCData -= this.mainForm_ArrivalPCData;
			mainForm.ArrivalTargetData -= this.mainForm_ArrivalTargetData;
		}

		private void mainForm_ArrivalPCData(object sender, GenericEventArgs e)
		{
			if (e == null || e.Value == null) {
				return;
			}
			// Values that are not ActorItem lists, and empty lists, are ignored, and the previous
			// playerInfo is kept.
			if (!(e.Value is List<ActorItem>)) {
				return;
			}

			List<ActorItem> playerInfos = (List<ActorItem>)e.Value;
			if (playerInfos.Count == 0) {
				return;
			}

			this.playerInfo = playerInfos[0];

			this.UpdateView();
		}

		private void mainForm_ArrivalTargetData(object sender, GenericEventArgs e)
		{
			// Assumes e.Value is a TargetResult. A null TargetInfo or a null CurrentTarget is
			// drawn as "(no data)".
			this.targetInfo = ((Sharlayan.Models.ReadResults.TargetResult)e.Value).TargetInfo;

			this.UpdateView();
		}

		protected override void UpdateViewHelper()
		{
			try {
				// Locking the buffer keeps this redraw from interleaving with any other code that
				// locks the same bitmap.
				lock (this.bmpBuf) {
					this.isFirstBuf = false;

					Graphics g = Graphics.FromImage(this.bmpBuf);
					Font font = new Font(this.Font, (ColorPatternManager.Instance.GetColorPattern().IsBold ? FontStyle.Bold : FontStyle.Regular));
					Brush backBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
					Pen backPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
					Pen frontPen = new Pen(ColorPatternManager.Instance.GetColorPattern().TargetHPGageBorder);
					Brush textBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

					// Layout in the 251x65 client area: title band at y 0–20, content band at y
					// 24–64, name row at y 26, gauge at y 44.
					Rectangle titleRect = new Rectangle(0, 0, 250, 20);
					g.FillRectangle(backBrush, titleRect);
					g.DrawRectangle(backPen, titleRect);
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString("[ Current Target ]", font, textBrush, new Rectangle(titleRect.X, titleRect.Y + 1, titleRect.Width, titleRect.Height), sf);

					Rectangle contentRect = new Rectangle(0, 24, 250, 40);
					g.FillRectangle(backBrush, contentRect);
					g.DrawRectangle(backPen, contentRect);

					Rectangle nameRowRect = new Rectangle(2, 26, 242, 16);
					ActorItem target = null;
					if (this.targetInfo != null && this.targetInfo.CurrentTarget != null) {
						target = this.targetInfo.CurrentTarget;
					}
					// The name area is 44 px narrower (242 → 198) so the name does not overlap the
					// distance, which is drawn right-aligned in nameRowRect.
					Rectangle nameRect = new Rectangle(nameRowRect.X, nameRowRect.Y, nameRowRect.Width - 44, nameRowRect.Height);
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					sf.Trimming = StringTrimming.EllipsisCharacter;
					// EllipsisCharacter trims long names to fit the 198 px name area.
					g.DrawString(((target == null) ? "(no data)" : target.Name), font, textBrush,
						new Rectangle(nameRect.X, nameRect.Y + 1, nameRect.Width, nameRect.Height), sf);

					Rectangle gaugeRect = new Rectangle(26, 44, 220, 16);
					System.Drawing.Drawing2D.LinearGradientBrush gaugeBrush =
						new System.Drawing.Drawing2D.LinearGradientBrush(gaugeRect,
							ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackFrom,
							ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackTo,
							System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					g.FillRectangle(gaugeBrush, gaugeRect);
					gaugeBrush.Dispose();
					int hpGageWidth = 0;
					if (target != null) {
						// HPPercent is used as a fraction. For example, 0.5 × 220 gives a 110 px
						// bar, and "P2" prints it as "50.00%". The int cast truncates, so 0.004 ×
						// 220 = 0.88 becomes 0 and no bar is drawn.
						hpGageWidth = (int)(gaugeRect.Width * target.HPPercent);
					}
					// Skips building a gradient brush over an empty rectangle when the bar width
					// is 0.
					if (hpGageWidth != 0) {
						var hpRect = new Rectangle(gaugeRect.X, gaugeRect.Y, hpGageWidth, gaugeRect.Height);
						System.Drawing.Drawing2D.LinearGradientBrush hpBrush =
							new System.Drawing.Drawing2D.LinearGradientBrush(hpRect,
							ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontFrom,
								ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontTo,
								System.Drawing.Drawing2D.LinearGradientMode.Vertical);
						g.FillRectangle(hpBrush, hpRect);
						g.DrawRectangle(frontPen, hpRect);
						hpBrush.Dispose();
					}
					if (target != null) {
						sf.Alignment = StringAlignment.Near;
						sf.LineAlignment = StringAlignment.Center;
						sf.Trimming = StringTrimming.EllipsisCharacter;
						// "#,0" adds group separators. For example, 12345 is drawn as "12,345" at
						// the left of the gauge.
						g.DrawString(target.HPCurrent.ToString("#,0"), font, textBrush, new Rectangle(gaugeRect.X, gaugeRect.Y + 2, gaugeRect.Width, gaugeRect.Height), sf);
						// The StringFormat stays Far-aligned after this line, so the distance
						// below is also drawn right-aligned in the name row.
						sf.Alignment = StringAlignment.Far;
						g.DrawString(target.HPPercent.ToString("P2"), font, textBrush, new Rectangle(gaugeRect.X, gaugeRect.Y + 2, gaugeRect.Width, gaugeRect.Height), sf);
						if (this.playerInfo != null) {
							// Euclidean distance in three dimensions. For example, offsets of 3, 4
							// and 0 give 5, which is drawn as "5.00".
							double d = Math.Sqrt(Math.Pow(target.X - this.playerInfo.X, 2) + Math.Pow(target.Y - this.playerInfo.Y, 2) + Math.Pow(target.Z - this.playerInfo.Z, 2));
							g.DrawString(d.ToString("F2"), font, textBrush, new Rectangle(nameRowRect.X, nameRowRect.Y + 2, nameRowRect.Width, nameRowRect.Height), sf);
						}
					}

					// The gauge border is drawn last so it sits on top of the background and HP
					// fills.
					g.DrawRectangle(frontPen, gaugeRect);

					// Every GDI object created for this redraw is disposed here. If an exception
					// is thrown earlier, the empty catch skips these lines.
					sf.Dispose();
					textBrush.Dispose();
					frontPen.Dispose();
					backPen.Dispose();
					backBrush.Dispose();
					font.Dispose();
					g.Dispose();
				}
			} catch (Exception) {}

			// Outside the try, so a repaint is requested even when drawing failed.
			this.Invalidate();
		}


		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;

		/// <summary>
		/// TransparencyKey equals BackColor, so unpainted areas of the form show through. With no
		/// border and TopMost set, the widget floats as an overlay.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CurrentTargetDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
			this.ClientSize = new System.Drawing.Size(251, 65);
			this.ControlBox = false;
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CurrentTargetWidget";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "TargetDialog";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CurrentTargetDialog_FormClosed);
			this.Load += new System.EventHandler(this.CurrentTargetDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
