/*
 * Draws the extended-target widget: a title bar, then one row per slot showing the slot number and
 * name, the distance from the player, and an HP gauge with current HP and percentage. UpdateData
 * copies the slot list while holding a lock on targetList, then asks for a redraw.
 * UpdateViewHelper draws into bmpBuf while holding its lock, and takes the targetList lock inside
 * that, so replacing the data and drawing it never interleave.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Sharlayan.Core;

namespace RenvoNo
{
	/// <summary>
	/// 拡張ターゲットウィジェット
	/// <para>拡張ターゲット設定ダイアログが渡す各枠の対象を、名前・HPゲージ・HP・プレイヤーからの距離で表示する。</para>
	/// </summary>
	public class ExtendedTargetWidget : BaseWidget
	{
		/// <summary>1枠の高さ（枠の間隔を含む）</summary>
		private const int ROW_HEIGHT = 44;

		/// <summary>表示中の枠（UpdateDataで渡された時点の写し）</summary>
		private List<ExTargetData> targetList = new List<ExTargetData>();

		/// <summary>プレイヤー情報</summary>
		private ActorItem playerInfo;

		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="parent">拡張ターゲット設定ダイアログ</param>
		public ExtendedTargetWidget(MainForm mainForm, ExtendedTargetConfigDialog parent)
			: base(mainForm, "RectExtendedTargetWidget")
		{
			this.Font = new Font("メイリオ", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
			// 24 + 44×5 − 3 = 241. The fifth row starts at y = 200, and its 40-pixel box outline
			// ends on y = 240, so exactly five rows fit.
			this.ClientSize = new Size(251, 24 + ROW_HEIGHT * 5 - 3);
			this.Text = "拡張ターゲット";
		}

		/// <summary>表示する枠の更新（ダイアログ側のリストは写しを取って保持する）</summary>
		/// <param name="playerInfo">プレイヤー情報（距離の基準）</param>
		/// <param name="exTargetList">拡張ターゲットの枠</param>
		public void UpdateData(ActorItem playerInfo, List<ExTargetData> exTargetList)
		{
			lock (this.targetList)
			{
				this.playerInfo = playerInfo;
				this.targetList.Clear();
				foreach (ExTargetData ex in exTargetList)
				{
					// Copies each entry's fields into a new object, so later changes to the
					// dialog's list do not change which entries are drawn.
					this.targetList.Add(new ExTargetData { Id = ex.Id, Entity = ex.Entity, ActivateTime = ex.ActivateTime });
				}
			}

			// Redraws after the lock is released; the drawing code takes the same lock again.
			this.UpdateView();
		}

		/// <summary>描画バッファへの描画</summary>
		protected override void UpdateViewHelper()
		{
			lock (this.bmpBuf)
			{
				this.isFirstBuf = false;

				ColorPatternManager.ColorPattern cp = ColorPatternManager.Instance.GetColorPattern();
				// The drawing objects are created on every redraw and disposed at the end of it.
				Graphics g = Graphics.FromImage(this.bmpBuf);
				Font font = new Font(this.Font, cp.IsBold ? FontStyle.Bold : FontStyle.Regular);
				Brush backBrush = new SolidBrush(cp.DefaultBackground);
				Brush textBrush = new SolidBrush(cp.DefaultText);
				Pen backPen = new Pen(cp.DefaultBorder);
				Pen gagePen = new Pen(cp.TargetHPGageBorder);
				StringFormat sf = new StringFormat();
				sf.LineAlignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;

				Rectangle titleRect = new Rectangle(0, 0, 250, 20);
				g.FillRectangle(backBrush, titleRect);
				g.DrawRectangle(backPen, titleRect);
				sf.Alignment = StringAlignment.Center;
				g.DrawString("[ Extended Target ]", font, textBrush, new Rectangle(0, 1, 250, 20), sf);

				lock (this.targetList)
				{
					for (int i = 0; i < this.targetList.Count; i++)
					{
						ActorItem target = this.targetList[i].Entity;
						// Example: the third slot (i = 2) starts at 24 + 88 = 112.
						int top = 24 + ROW_HEIGHT * i;

						Rectangle rowRect = new Rectangle(0, top, 250, ROW_HEIGHT - 4);
						g.FillRectangle(backBrush, rowRect);
						g.DrawRectangle(backPen, rowRect);

						// 1行目：枠番号と名前、右端にプレイヤーからの距離
						Rectangle nameRect = new Rectangle(2, top + 3, 242, 16);
						sf.Alignment = StringAlignment.Near;
						// The name box is 198 wide, leaving 44 pixels on the right for the
						// distance; long names are cut off with an ellipsis.
						g.DrawString((i + 1) + ". " + (target == null ? "(no data)" : target.Name), font, textBrush,
							new Rectangle(nameRect.X, nameRect.Y, nameRect.Width - 44, nameRect.Height), sf);
						if (target != null && this.playerInfo != null)
						{
							sf.Alignment = StringAlignment.Far;
							// The distance is formatted with two decimals, and only when both the
							// target and the player are known.
							g.DrawString(target.Coordinate.DistanceTo(this.playerInfo.Coordinate).ToString("F2"), font, textBrush, nameRect, sf);
						}

						// 2行目：HPゲージ（残りHPの割合の幅）とHP・割合
						Rectangle gageRect = new Rectangle(26, top + 20, 220, 16);
						using (LinearGradientBrush gageBack = new LinearGradientBrush(gageRect,
							cp.TargetHPGageBackFrom, cp.TargetHPGageBackTo, LinearGradientMode.Vertical))
						{
							g.FillRectangle(gageBack, gageRect);
						}
						// Example: HPPercent 0.5 gives 110 of 220 pixels. An empty slot gives 0.
						int gageWidth = (target == null) ? 0 : (int)(gageRect.Width * target.HPPercent);
						// Skipping a zero width matters because LinearGradientBrush throws on an
						// empty rectangle.
						if (gageWidth > 0)
						{
							Rectangle hpRect = new Rectangle(gageRect.X, gageRect.Y, gageWidth, gageRect.Height);
							using (LinearGradientBrush gageFront = new LinearGradientBrush(hpRect,
								cp.TargetHPGageFrontFrom, cp.TargetHPGageFrontTo, LinearGradientMode.Vertical))
							{
								g.FillRectangle(gageFront, hpRect);
							}
						}
						g.DrawRectangle(gagePen, gageRect);
						if (target != null)
						{
							Rectangle hpTextRect = new Rectangle(gageRect.X, gageRect.Y + 2, gageRect.Width, gageRect.Height);
							sf.Alignment = StringAlignment.Near;
							// "#,0" adds thousands separators. "P2" shows 0.5 as 50.00 with the
							// culture's percent sign.
							g.DrawString(target.HPCurrent.ToString("#,0"), font, textBrush, hpTextRect, sf);
							sf.Alignment = StringAlignment.Far;
							g.DrawString(target.HPPercent.ToString("P2"), font, textBrush, hpTextRect, sf);
						}
					}
				}

				// Disposes in the reverse order of creation.
				sf.Dispose();
				gagePen.Dispose();
				backPen.Dispose();
				textBrush.Dispose();
				backBrush.Dispose();
				font.Dispose();
				g.Dispose();
			}
		}
	}
}
