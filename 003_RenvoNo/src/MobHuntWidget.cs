/*
 * Draws a borderless, always-on-top radar: a title strip, then a ring centred on the current
 * player with an arrow for the player's heading and a labelled dot for each target. Callers push
 * the player and a map of wrapped actors into UpdateData, which keeps only entries flagged
 * IsTarget and then redraws. A 100 ms timer also calls UpdateData with nulls, which redraws with
 * the stored data. UpdateViewHelper paints into the base class buffer, and DrawLocation first
 * paints the radar into bmpBufForLocation and then copies it over. The scale puts the farthest
 * target on a fixed radius and never covers less than 50 game units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using Sharlayan;
using Sharlayan.Core;
using Sharlayan.Core.Enums;
using Microsoft.VisualBasic;

namespace RenvoNo
{
	/// <summary>
	/// Pairs an actor with a flag; UpdateData keeps only wrappers whose IsTarget is true.
	/// </summary>
	public class ActorItemWrapper
	{
		/// <summary>
		/// Must be non-null on every wrapper passed to UpdateData, because its ID is read there.
		/// </summary>
		public ActorItem AE { get; set; }

		public bool IsTarget { get; set; }

		public ActorItemWrapper()
		{
			this.AE = null;
			this.IsTarget = false;
		}
	}

	public class MobHuntWidget : BaseWidget
	{
		/// <summary>
		/// InitializeDPI runs after InitializeComponent so that the font adjustment applies to the
		/// font the designer set.
		/// </summary>
		public MobHuntWidget(MainForm mainForm, MobHuntConfigDialog parent) : base(mainForm, "RectMobHuntWidget")
		{
			this.parent = parent;
			this.InitializeComponent();
			this.InitializeDPI();
		}

		~MobHuntWidget()
		{
		}

		/// <summary>
		/// Stops the timer before disposing it so that Elapsed no longer fires. The bitmap exists
		/// here because this handler is only subscribed in Load, after the bitmap is created.
		/// </summary>
		private void MobHuntWidget_Disposed(object sender, EventArgs e)
		{
			if (updateMonitorStatusTimer != null)
			{
				updateMonitorStatusTimer.Stop();
				updateMonitorStatusTimer.Dispose();
			}

			bmpBufForLocation.Dispose();
		}

		/// <summary>
		/// DPI対応
		/// </summary>
		private void InitializeDPI()
		{
			// At the default DPI the designer font is kept unchanged.
			if (DPIUtility.Instance.IsDefaultDPI())
			{
				return;
			}

			// DPI対応
			DPIUtility.Instance.AdjustFont(this);
		}

		private void MobHuntWidget_Load(object sender, EventArgs e)
		{
			// Sized to the client area (251x275). DrawLocation uses the region x 0..249, y
			// 24..273, which fits inside it.
			bmpBufForLocation = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
			UpdateView();

			Disposed += MobHuntWidget_Disposed;

			// System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler reaches
			// the UI only through the Invoke in UpdateData.
			updateMonitorStatusTimer = new System.Timers.Timer();
			updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
			updateMonitorStatusTimer.Elapsed += updateMonitorStatusTimer_Elapsed;
			updateMonitorStatusTimer.Enabled = true;
		}

		private void updateMonitorStatusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				// Disabling the timer while the work runs stops Elapsed from re-entering while the
				// synchronous Invoke blocks.
				updateMonitorStatusTimer.Enabled = false;

				TimeSpan ts = DateTime.Now.Subtract(lastUpdateStatusDT);
				if (ts.TotalMilliseconds >= FORCE_UPDATE_INTERVAL)
				{
					// Null arguments keep the stored player and targets, so this call only
					// redraws.
					UpdateData(null, null);
				}
				updateMonitorStatusTimer.Enabled = true;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Null arguments leave the stored values alone. A non-null map replaces the stored targets
		/// completely, so an empty map clears the radar.
		/// </summary>
		public void UpdateData(ActorItem CurrentPlayer, Dictionary<uint, ActorItemWrapper> enemyMap)
		{
			try
			{
				if (IsDisposed)
				{
					return;
				}
				// Re-enters on the UI thread with the same arguments. Invoke waits until that call
				// finishes.
				if (InvokeRequired)
				{
					Invoke(new MethodInvoker(() => {
						UpdateData(CurrentPlayer, enemyMap);
					}));
					return;
				}

				if (CurrentPlayer != null)
				{
					this.CurrentPlayer = CurrentPlayer;
				}
				if (enemyMap != null)
				{
					// Clears the map and then refills it, so targets that are no longer reported
					// disappear.
					lock (this.enemyMap)
					{
						this.enemyMap.Clear();
						foreach (ActorItemWrapper aiw in enemyMap.Values)
						{
							// Keeps the first wrapper with IsTarget true for each actor ID. Later
							// wrappers with the same ID are skipped.
							if (!this.enemyMap.ContainsKey(aiw.AE.ID))
							{
								if (aiw.IsTarget)
								{
									this.enemyMap.Add(aiw.AE.ID, aiw.AE);
								}
							}
						}
					}
				}

				UpdateView();
				// Refresh repaints right away instead of waiting for the message loop.
				Refresh();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 描画
		/// （オーバーライド 各WIDGET側で実装）
		/// </summary>
		protected override void UpdateViewHelper()
		{
			// Until Load has created the radar bitmap, nothing is drawn.
			if (bmpBufForLocation == null)
			{
				return;
			}
			lock (bmpBuf)
			{
				isFirstBuf = false;
				Graphics g = Graphics.FromImage(bmpBuf);

				// 描画関連
                Font font = new Font(Font, FontStyle.Bold);
                Brush brBack = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                Pen pBorder = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                Brush brText = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);
                // Title strip, 250x20, at the top of the widget.
                Rectangle base_rect = new Rectangle(0, 0, 250, 20);

				// 背景色
				g.FillRectangle(brBack, base_rect);

				// 枠線
				g.DrawRectangle(pBorder, base_rect);

				// タイトル
				StringFormat sf = new StringFormat();
				{
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString("[ MobHunt Rador ]", font, brText, new Rectangle(base_rect.X, base_rect.Y + 1, base_rect.Width, base_rect.Height), sf);
				}
				// The radar starts 4 px below the 20 px title strip.
				int adjust_y = 20 + 4;

				// 描画
				{
					DrawLocation(g, brBack, pBorder, brText, font, adjust_y);
				}

				sf.Dispose();

				pBorder.Dispose();
				brBack.Dispose();
				brText.Dispose();
				font.Dispose();
				g.Dispose();
			}
			Invalidate();
		}

		private void DrawLocation(Graphics g, Brush brBack, Pen pBorder, Brush brText, Font f, int adjustY)
		{
			////////////////////////////
			// 対象キャラクタまでの距離
			////////////////////////////
			double R = 50;

			{
				// 最も遠い対象が範囲外なら、そいつを境界にする
				double nR = 0;
				// R becomes the larger of 50 and the farthest target's 2D distance. Example:
				// targets at 30 and 80 give R=80, so the scale is 100/80 = 1.25 px per unit. With
				// no player or no targets, R stays 50, which gives 2 px per unit.
				if (CurrentPlayer != null)
				{
					foreach (ActorItem targetAE in enemyMap.Values)
					{
						nR = targetAE.Coordinate.Distance2D(CurrentPlayer.Coordinate);
						if (nR > R)
						{
							R = nR;
						}
					}
				}
			}

			// ピクセル値
			double wPixel = 100;
			// The ring radius of 115 px is larger than the 100 px used for the farthest target.
			// The extra 15 px keeps the 11 px dot inside the ring.
			double hPixel = 115;
			double gameDistance2Pixel = 0;

			// ピクセル変換
			gameDistance2Pixel = wPixel / R;

			////////////////////////////
			// 座標指定エリア
			////////////////////////////

			// 作画用バッファ
			Graphics gBuf = Graphics.FromImage(bmpBufForLocation);

			// The radar area is a 250x250 square just below the title strip.
			Rectangle rWindow = new Rectangle(0, adjustY, 250, 250);

			// 背景色
			gBuf.FillRectangle(brBack, rWindow);

			// Centre of rWindow. The ring's bounding square below is 230 px wide and starts at
			// (10, adjustY+10).
			Point ptCenter = new Point(125, adjustY + 125);
			Rectangle rect = new Rectangle(
				 (int)(ptCenter.X - hPixel), (int)(ptCenter.Y - hPixel), (int)(hPixel * 2), (int)(hPixel * 2));
			gBuf.DrawEllipse(pBorder, rect);
			gBuf.DrawLine(pBorder,
				rect.Left, (rect.Top + rect.Height / 2),
				rect.Right, (rect.Top + rect.Height / 2)
			);
			gBuf.DrawLine(pBorder,
				(rect.Left + rect.Width / 2), rect.Top,
				(rect.Left + rect.Width / 2), rect.Bottom
			);

			// The player is passed as both base and target, so the relative offset is zero and the
			// arrow sits at the centre, rotated by the player's heading.
			DrawMyCharactor(gBuf, ptCenter, CurrentPlayer, CurrentPlayer, gameDistance2Pixel, Color.FromArgb(128, 128, 255));

			// 対象座標
			foreach (ActorItem tmp in enemyMap.Values)
            {
				DrawTargetCharactor(gBuf, ptCenter, CurrentPlayer, tmp, gameDistance2Pixel, Color.FromArgb(255, 128, 128), f, brText);
            }

			gBuf.Dispose();

			// バッファ描画
			g.DrawImage(bmpBufForLocation, rWindow, rWindow, GraphicsUnit.Pixel);

			// 方位
			g.DrawString("N", f, brText, new Point(ptCenter.X - 6, rWindow.Y + 2));
			g.DrawString("S", f, brText, new Point(ptCenter.X - 6, rWindow.Bottom - 18));
			g.DrawString("W", f, brText, new Point(rWindow.X + 2, ptCenter.Y - 8));
			g.DrawString("E", f, brText, new Point(rWindow.Right - 16, ptCenter.Y - 8));

			// 距離情報
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Far;
			sf.LineAlignment = StringAlignment.Center;
			sf.Trimming = StringTrimming.EllipsisCharacter;
			// The current scale range with two decimals, for example "r=80.00".
			string str = "r=" + R.ToString("F2");
			g.DrawString(str, f, brText, new Rectangle(rWindow.Right - 80 - 2, rWindow.Bottom - 18, 80, 16), sf);
			sf.Dispose();

			// 枠線
			g.DrawRectangle(pBorder, rWindow);
		}


		/// <summary>
		/// 対象位置キャラの描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="ptCenter"></param>
		/// <param name="baseAE"></param>
		/// <param name="targetAE"></param>
		/// <param name="gameDistance2Pixel"></param>
		/// <param name="clBase"></param>
		private void DrawTargetCharactor(Graphics g, Point ptCenter, ActorItem baseAE, ActorItem targetAE, double gameDistance2Pixel, Color clBase, Font f, Brush brText)
		{
			// Without a player there is no origin, so no target is drawn.
			if (baseAE == null || targetAE == null)
			{
				return;
			}

			Coordinate coo_base = new Coordinate();
			coo_base.X = baseAE.X;
			coo_base.Y = baseAE.Y;
			coo_base.Z = baseAE.Z;

			// Both positions are scaled by the same factor before subtracting, so the difference
			// is already in pixels.
			coo_base = coo_base.Scale((float)gameDistance2Pixel);

			Coordinate coo_target = new Coordinate();
			coo_target.X = targetAE.X;
			coo_target.Y = targetAE.Y;
			coo_target.Z = targetAE.Z;

			coo_target = coo_target.Scale((float)gameDistance2Pixel);

			// 相対座標（これを原点からの距離とする）
			Coordinate coo_rel = new Coordinate();
			// Only X and Y of the offset are plotted. Z is computed but not drawn.
			coo_rel.X = coo_target.X - coo_base.X;
			coo_rel.Y = coo_target.Y - coo_base.Y;
			coo_rel.Z = coo_target.Z - coo_base.Z;

			// 表示位置算出
			PointF ptDis = new PointF((float)coo_rel.X, (float)coo_rel.Y);
			// Game Y is added to screen Y directly. Example: a target 40 units along +X at 1.25 px
			// per unit is drawn 50 px right of the centre.
			PointF ptFixed = new PointF(ptCenter.X + ptDis.X, ptCenter.Y + ptDis.Y);

			// 背景色
			Color clLight = Utility.ModifyColor(clBase, 30);
			Color clMedium = Utility.ModifyColor(clBase, 10);
			Color clDark = Utility.ModifyColor(clBase, -40);

			// 対象位置
			Rectangle rcEllipse = new Rectangle(((int)ptFixed.X) - 5, ((int)ptFixed.Y) - 5, 11, 11);
			LinearGradientBrush brush = new LinearGradientBrush(rcEllipse, clMedium, clDark, LinearGradientMode.Vertical);
			Pen pBorder = new Pen(clLight);

			g.FillEllipse(brush, rcEllipse);
			g.DrawEllipse(pBorder, rcEllipse);

			// 文字（名前 距離）
			Font f2 = new Font(f.FontFamily, 8, FontStyle.Regular);

			// Name followed by the 2D distance in game units with two decimals, for example
			// "Name[63.20]".
			string str = targetAE.Name + "[" + targetAE.Coordinate.Distance2D(baseAE.Coordinate).ToString("F2") + "]";

			SizeF szStr = g.MeasureString(str, f2);
			Rectangle backStr = new Rectangle(0, 0, (int)szStr.Width + 2, (int)szStr.Height + 2);
			// After these two steps the height equals the measured text height, and the width is 2
			// px wider than the text.
			backStr.Height -= 2;

			// Yオフセット
			if (ptFixed.Y < ptCenter.Y)
			{
				backStr.Y = (int)ptFixed.Y + 8;
			}
			else
			{
				backStr.Y = (int)ptFixed.Y - 4 - backStr.Height;
			}
			// Xオフセット
			backStr.X = (int)ptFixed.X - backStr.Width / 2;

			// An alpha of 64 makes the label background translucent, so lines under it stay
			// visible.
			Brush brStr = new SolidBrush(Color.FromArgb(64, clDark));
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;

			g.FillRectangle(brStr, backStr);
			g.DrawRectangle(pBorder, backStr);
			g.DrawString(str, f2, brText, backStr, sf);

			brStr.Dispose();
			sf.Dispose();
			f2.Dispose();

			brush.Dispose();
			pBorder.Dispose();
		}

		/// <summary>
		/// 自キャラの描画
		/// </summary>
		/// <param name="g"></param>
		/// <param name="ptCenter"></param>
		/// <param name="baseAE"></param>
		/// <param name="targetAE"></param>
		/// <param name="gameDistance2Pixel"></param>
		/// <param name="clBase"></param>
		private void DrawMyCharactor(Graphics g, Point ptCenter, ActorItem baseAE, ActorItem targetAE, double gameDistance2Pixel, Color clBase)
		{
			if (baseAE == null || targetAE == null)
			{
				return;
			}

			Coordinate coo_base = new Coordinate();
			coo_base.X = baseAE.X;
			coo_base.Y = baseAE.Y;
			coo_base.Z = baseAE.Z;

			coo_base = coo_base.Scale((float)gameDistance2Pixel);

			Coordinate coo_target = new Coordinate();
			coo_target.X = targetAE.X;
			coo_target.Y = targetAE.Y;
			coo_target.Z = targetAE.Z;

			coo_target = coo_target.Scale((float)gameDistance2Pixel);

			// 相対座標（これを原点からの距離とする）
			Coordinate coo_rel = new Coordinate();
			coo_rel.X = coo_target.X - coo_base.X;
			coo_rel.Y = coo_target.Y - coo_base.Y;
			coo_rel.Z = coo_target.Z - coo_base.Z;

			// 表示位置算出
			PointF ptDis = new PointF((float)coo_rel.X, (float)coo_rel.Y);
			PointF ptFixed = new PointF(ptCenter.X + ptDis.X, ptCenter.Y + ptDis.Y);

			// 矢印表示
			PointF[] arrow = { new PointF(ptFixed.X, ptFixed.Y - 7), new PointF(ptFixed.X + 5, ptFixed.Y + 7), new PointF(ptFixed.X - 5, ptFixed.Y + 7) };

			// 回転させる
			double angle = 180 - (targetAE.Heading) / (2.0 * Math.PI) * 360;
			{
				for (int i = 0; i < arrow.Length; i++)
				{
					arrow[i] = RotatePoint(ptFixed, arrow[i], angle);
				}
			}

			// 背景色
			Color clLight = Utility.ModifyColor(clBase, 30);
			Color clMedium = Utility.ModifyColor(clBase, 10);
			Color clDark = Utility.ModifyColor(clBase, -40);

			// 矢印表示
			Rectangle rcEllipse = new Rectangle(
				CalcBorder(arrow, true, true),
				CalcBorder(arrow, false, true),
				1, 1);
			rcEllipse.Width = CalcBorder(arrow, true, false) - rcEllipse.X;
			rcEllipse.Height = CalcBorder(arrow, false, false) - rcEllipse.Y;
			LinearGradientBrush brush = new LinearGradientBrush(rcEllipse, clMedium, clDark, LinearGradientMode.Vertical);
			Pen pBorder = new Pen(clLight);

			g.FillPolygon(brush, arrow);
			g.DrawPolygon(pBorder, arrow);

			brush.Dispose();
			pBorder.Dispose();
		}

		/// <summary>
		/// Returns the minimum or maximum X or Y over the points, cast to int. An empty list
		/// returns 0.
		/// </summary>
		private int CalcBorder(PointF[] list, bool isX, bool isMin)
		{
			float minX = 0;
			float maxX = 0;
			float minY = 0;
			float maxY = 0;
			float output = 0;

			bool isFirst = true;
			foreach (PointF p in list)
			{
				if (isFirst || p.X < minX)
				{
					minX = p.X;
				}
				if (isFirst || p.X > maxX)
				{
					maxX = p.X;
				}
				if (isFirst || p.Y < minY)
				{
					minY = p.Y;
				}
				if (isFirst || p.Y > maxY)
				{
					maxY = p.Y;
				}
				isFirst = false;
			}

			if ((isX && isMin))
			{
				output = minX;
			}
			else if (isX && !isMin)
			{
				output = maxX;
			}
			else if (!isX && isMin)
			{
				output = minY;
			}
			else if (!isX && !isMin)
			{
				output = maxY;
			}
			// The cast truncates toward zero, for example 12.7 becomes 12 and -3.5 becomes -3.
			return (int)output;
		}

		/// <summary>
		/// 座標回転（指定角度）
		/// </summary>
		/// <param name="ptBase"></param>
		/// <param name="ptTarget"></param>
		/// <returns></returns>
		private PointF RotatePoint(PointF ptBase, PointF ptTarget, double angle)
		{
			// 距離
			double r = Math.Sqrt(
				((ptBase.X - ptTarget.X) * (ptBase.X - ptTarget.X)) +
				((ptBase.Y - ptTarget.Y) * (ptBase.Y - ptTarget.Y))
			);

			// 角度
			double rad1 = GetAngleRadian(ptBase, ptTarget);
			double rad2 = Radian2Angle(rad1) + angle + 180;
			{
				if (rad2 > 360.0)
				{
					rad2 -= 360.0;
				}
				if (rad2 < 0)
				{
					rad2 += 360;
				}
			}
			double rad3 = Angle2Radian(rad2);

			// 新しい座標
			PointF ptFixed = new PointF();
			{
				ptFixed.X = (float)(ptBase.X + r * Math.Cos(rad3));
				ptFixed.Y = (float)(ptBase.Y + r * Math.Sin(rad3));
			}
			return ptFixed;
		}

		/// <summary>
		/// ラジアンで方角を求める
		/// </summary>
		/// <param name="cdBase"></param>
		/// <param name="cdTarget"></param>
		/// <returns></returns>
		private double GetAngleRadian(Coordinate cdBase, Coordinate cdTarget)
		{
			return GetAngleRadian((float)cdBase.X, (float)cdBase.Y, (float)cdTarget.X, (float)cdTarget.Y);
		}
		private double GetAngleRadian(PointF ptBase, PointF ptTarget)
		{
			return GetAngleRadian(ptBase.X, ptBase.Y, ptTarget.X, ptTarget.Y);
		}
		/// <summary>
		/// Returns atan2 of base minus target, which is the direction from target to base, in
		/// radians in (-π, π].
		/// </summary>
		private double GetAngleRadian(float baseX, float baseY, float targetX, float targetY)
		{
			double x = baseX - targetX;
			double y = baseY - targetY;
			double r = Math.Sqrt(x * x + y * y);
			double t = Math.Atan2(y, x);

			return t;
		}
		/// <summary>
		/// Converts to degrees and shifts by 270. For atan2 output the result lies in [0, 360).
		/// Example: π/2 gives 0, 0 gives 270, and -π/2 gives 180.
		/// </summary>
		private double Radian2Angle(double radian)
		{
			return ((radian / Math.PI * 180) + 270) % 360;
		}
		/// <summary>
		/// Undoes Radian2Angle: 0 gives π/2. For angles in [90, 270) the result is shifted by -2π,
		/// which points in the same direction for Cos and Sin.
		/// </summary>
		private double Angle2Radian(double angle)
		{
			double val = angle - 270;
			if (val < 0)
			{
				val += 360;
			}
			double output = val * Math.PI / 180;
			if (angle >= 90 && angle < 270)
			{
				output = (-1 * (Math.PI * 2 - output));
			}

			return output;
		}
		/// <summary>
		/// The direction from target to base, in the degree convention of Radian2Angle.
		/// </summary>
		private double GetAngle(Coordinate cdBase, Coordinate cdTarget)
		{
			double rad = GetAngleRadian(cdBase, cdTarget);
			return Radian2Angle(rad);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// MobHuntWidget
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(251, 275);
			this.ControlBox = false;
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MobHuntWidget";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "MobHuntDialog";
			this.TopMost = true;
			this.TransparencyKey = global::System.Drawing.Color.FromArgb(5, 4, 3);
			this.Load += new global::System.EventHandler(this.MobHuntWidget_Load);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Timer period in milliseconds, and the minimum gap since lastUpdateStatusDT before the
		/// timer forces a redraw.
		/// </summary>
		private const int FORCE_UPDATE_INTERVAL = 100;

		/// <summary>
		/// Off-screen buffer for the radar area, created in Load and disposed in
		/// MobHuntWidget_Disposed.
		/// </summary>
		private Bitmap bmpBufForLocation = null;

		private MobHuntConfigDialog parent = null;

		/// <summary>
		/// Targets keyed by actor ID. It holds only actors whose wrapper had IsTarget set.
		/// </summary>
		private Dictionary<uint, ActorItem> enemyMap = new Dictionary<uint, ActorItem>();

		/// <summary>
		/// The last non-null player passed to UpdateData. It is the centre and origin of the radar.
		/// </summary>
		private ActorItem CurrentPlayer = null;

		private System.Timers.Timer updateMonitorStatusTimer = null;

		/// <summary>
		/// The timer compares the current time with this value to decide whether to force
		/// UpdateData.
		/// </summary>
		private DateTime lastUpdateStatusDT = DateTime.MinValue;

		private System.ComponentModel.IContainer components = null;
	}
}
