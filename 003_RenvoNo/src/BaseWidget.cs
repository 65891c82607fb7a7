/*
 * Base form for the borderless, always-on-top overlay widgets. Derived classes draw into bmpBuf at
 * 100% size in UpdateViewHelper and then clear isFirstBuf; OnPaint stretches that buffer by scale.
 * OnLoad records the designed client size as defaultSize, adds the close button, restores the
 * saved window rectangle through reflection on Configure, and applies the global opacity and
 * scale. FormClosing writes the rectangle back. A left-button drag moves the widget and, through
 * AdjustJoinWidgets, every widget joined to it. Calls made from other threads are re-run on the UI
 * thread by InvokeOnUIThread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RenvoNo
{
	/// <summary>
	/// ウィジェットの基底クラス
	/// <para>枠なし・最前面のフォーム。派生クラスはUpdateViewHelperでbmpBuf（拡大率100%の大きさ）に描き、
	/// 描画時にbmpBufを拡大率に合わせて表示する。</para>
	/// <para>ウィンドウ位置は、コンストラクタで渡した名前の設定（Configureの文字列プロパティ）に保存する。</para>
	/// </summary>
	public class BaseWidget : Form
	{
		/// <summary>メインフォーム参照</summary>
		protected MainForm mainForm;
		/// <summary>描画バッファ（拡大率100%の大きさ）</summary>
		protected Bitmap bmpBuf;
		/// <summary>描画バッファにまだ描いていないか（描いた派生クラスがfalseにする）</summary>
		protected bool isFirstBuf = true;
		/// <summary>拡大率（％）</summary>
		protected int scale = 100;
		/// <summary>次に適用する拡大率（％、0で変更なし）</summary>
		protected int nextScale = 0;
		/// <summary>拡大率100%の時の大きさ（ロード時のクライアントサイズ）</summary>
		protected Size defaultSize;
		/// <summary>クライアントサイズより大きな描画バッファが必要な場合の大きさ</summary>
		protected Size needBufSize = Size.Empty;
		/// <summary>閉じるボタンを使うか</summary>
		protected bool isUseCloseButton = true;
		/// <summary>全体の配色変更に従うか</summary>
		protected bool isUseGeneralColor = true;
		/// <summary>全体の不透明度変更に従うか</summary>
		protected bool isUseGeneralOpacity = true;
		/// <summary>全体の拡大率変更に従うか</summary>
		protected bool isUseGeneralScale = true;
		/// <summary>閉じるボタン</summary>
		protected Button btnClose;

		/// <summary>ウィンドウ位置を保持する設定の名前</summary>
		private string rectConfigName;
		/// <summary>マウスドラッグの相対位置</summary>
		private Point mousePoint = new Point(0, 0);

		/// <summary>他のウィジェットと結合するか</summary>
		public bool IsUseJoin { get; set; }
		/// <summary>このウィジェットに結合しているウィジェット</summary>
		public List<WidgetJoinData> JoinChildren { get; private set; }
		/// <summary>ウィジェット識別キー（WidgetManagerが設定する）</summary>
		public string WidgetKey { get; set; }

		/// <summary>コンストラクタ</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="rectConfigName">ウィンドウ位置を保持する設定の名前</param>
		public BaseWidget(MainForm mainForm, string rectConfigName)
		{
			this.mainForm = mainForm;
			this.rectConfigName = rectConfigName;
			this.IsUseJoin = true;
			this.JoinChildren = new List<WidgetJoinData>();

			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.DoubleBuffered = true;
			// Background and TransparencyKey share one colour, so pixels painted in exactly this
			// colour are see-through and let clicks pass.
			this.BackColor = Color.FromArgb(5, 4, 3);
			this.TransparencyKey = Color.FromArgb(5, 4, 3);

			// The handlers are attached to the form itself, so dragging starts from the bare form
			// area, not from child controls.
			this.MouseDown += new MouseEventHandler(this.BaseWidget_MouseDown);
			this.MouseMove += new MouseEventHandler(this.BaseWidget_MouseMove);
			this.FormClosing += new FormClosingEventHandler(this.BaseWidget_FormClosing);
		}

		/// <summary>ロード時の処理（派生クラスのLoadイベントより前に、位置・閉じるボタン・不透明度・拡大率を整える）</summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnLoad(EventArgs e)
		{
			// Read before any scaling, so defaultSize is the designed 100% size that UpdateScale
			// multiplies later.
			this.defaultSize = this.ClientSize;

			if (this.isUseCloseButton)
			{
				// 派生クラスがデザイナーで作ったボタンがあればそれを使う
				if (this.btnClose == null)
				{
					this.btnClose = new Button();
				}
				this.btnClose.Image = Properties.Resources.close;
				this.btnClose.Click += new EventHandler(this.btnClose_Click);
				this.Controls.Add(this.btnClose);
				// Keeps the button above controls the derived class added.
				this.btnClose.BringToFront();
				this.btnClose.Visible = true;
				this.LocateCloseButton();
			}

			// The setting is looked up by name; if Configure has no such property, restoring here
			// and saving on close are both skipped.
			PropertyInfo rectProperty = typeof(Configure).GetProperty(this.rectConfigName);
			if (rectProperty != null)
			{
				// The value is cast to string, so the named Configure property must hold a string.
				Utility.RestoreWindowRect(this, (string)rectProperty.GetValue(this.mainForm.Config, null), false);
			}

			this.UpdateGeneralOpacity();
			// Runs after the restore, so ClientSize ends up set from defaultSize and the current
			// scale.
			this.UpdateGeneralScale();

			// base.OnLoad raises the Load event, so derived Load handlers see the widget already
			// placed and scaled.
			base.OnLoad(e);
		}

		/// <summary>閉じる時の処理（ウィンドウ位置を保存する）</summary>
		/// <param name="sender">発信元オブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void BaseWidget_FormClosing(object sender, FormClosingEventArgs e)
		{
			PropertyInfo rectProperty = typeof(Configure).GetProperty(this.rectConfigName);
			// Only a normal window is saved, so a minimized or maximized state never overwrites
			// the stored rectangle.
			if (rectProperty != null && this.WindowState == FormWindowState.Normal)
			{
				rectProperty.SetValue(this.mainForm.Config, Utility.WindowRectToString(this), null);
				this.mainForm.Config.SaveXMLConfigure();
			}
		}

		/// <summary>閉じるボタン押下時の処理</summary>
		/// <param name="sender">発信元オブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>マウス押下時の処理（ドラッグ開始位置を保持）</summary>
		/// <param name="sender">発信元オブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void BaseWidget_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Stores the negated press point within the form so that MouseMove can add it to
				// the new cursor position.
				this.mousePoint = new Point(-e.X, -e.Y);
			}
		}

		/// <summary>マウス移動時の処理（ドラッグでウィンドウを移動し、結合しているウィジェットも動かす）</summary>
		/// <param name="sender">発信元オブジェクト</param>
		/// <param name="e">イベントデータ</param>
		private void BaseWidget_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Example: pressing at (10,5) and moving to (14,8) in form coordinates shifts the
				// form by (+4,+3), which keeps the grab point under the cursor.
				this.Location = new Point(this.Left + this.mousePoint.X + e.X, this.Top + this.mousePoint.Y + e.Y);
				if (this.IsUseJoin)
				{
					// A fresh visited list is used for each move, with this widget as the root,
					// which is never repositioned.
					this.AdjustJoinWidgets(this, new List<BaseWidget>());
				}
			}
		}

		/// <summary>閉じるボタンを拡大率に合わせて右上に置く</summary>
		private void LocateCloseButton()
		{
			if (this.btnClose == null)
			{
				return;
			}
			// Placed 21 design pixels from the right edge, then scaled: width 200 at 150% gives
			// left 268 and size 27, while Top stays at 1.
			this.btnClose.Left = (int)((this.defaultSize.Width - 21) * this.scale / 100f);
			this.btnClose.Top = 1;
			this.btnClose.Width = (int)(18 * this.scale / 100f);
			this.btnClose.Height = this.btnClose.Width;
		}

		/// <summary>描画（描画バッファを拡大率に合わせて表示する）</summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Nothing is drawn until a derived class has filled the buffer, so the transparent
			// background shows until then.
			if (this.bmpBuf == null || this.isFirstBuf)
			{
				return;
			}

			// Dispose takes the same lock before it frees the bitmap.
			lock (this.bmpBuf)
			{
				if (100 == this.scale)
				{
					e.Graphics.DrawImageUnscaled(this.bmpBuf, 0, 0);
				}
				else
				{
					// Stretches the whole buffer; for example, a 100x40 buffer at 150% is drawn
					// into 150x60.
					e.Graphics.DrawImage(this.bmpBuf,
						new RectangleF(0f, 0f, this.bmpBuf.Width * this.scale / 100f, this.bmpBuf.Height * this.scale / 100f),
						new RectangleF(0f, 0f, this.bmpBuf.Width, this.bmpBuf.Height),
						GraphicsUnit.Pixel);
				}
			}
		}

		/// <summary>表示の更新（UIスレッドで描画バッファを描き直し、再描画する）</summary>
		protected void UpdateView()
		{
			try
			{
				// When called from another thread, this re-runs UpdateView on the UI thread and
				// returns; on a disposed form it does nothing.
				if (this.InvokeOnUIThread(this.UpdateView))
				{
					return;
				}

				if (this.bmpBuf == null)
				{
					// Created lazily at the larger of the 100% size and needBufSize, and at least
					// 1x1 because Bitmap rejects zero sizes; ClientSize is used if this runs
					// before OnLoad.
					Size size = this.defaultSize.IsEmpty ? this.ClientSize : this.defaultSize;
					this.bmpBuf = new Bitmap(Math.Max(1, Math.Max(size.Width, this.needBufSize.Width)),
						Math.Max(1, Math.Max(size.Height, this.needBufSize.Height)));
				}

				// Runs on the UI thread, so derived drawing code may also read controls.
				this.UpdateViewHelper();
				this.Invalidate();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>UIスレッド以外から呼ばれた場合、処理をUIスレッドで呼び直す</summary>
		/// <param name="method">呼び直す処理</param>
		/// <returns>呼び出し元がここで戻るべきか（破棄済み、またはUIスレッドで呼び直した）</returns>
		private bool InvokeOnUIThread(MethodInvoker method)
		{
			if (this.IsDisposed)
			{
				return true;
			}
			if (this.InvokeRequired)
			{
				// Invoke blocks the calling thread until the UI thread has run the method.
				this.Invoke(method);
				return true;
			}
			return false;
		}

		/// <summary>描画バッファへの描画（各ウィジェットで実装）</summary>
		protected virtual void UpdateViewHelper()
		{
		}

		/// <summary>不透明度の設定</summary>
		/// <param name="opacity">不透明度（％）</param>
		public virtual void SetOpacity(int opacity)
		{
			try
			{
				// The lambda captures opacity, so the re-run call gets the same value.
				if (this.InvokeOnUIThread(() => this.SetOpacity(opacity)))
				{
					return;
				}
				// Converts percent to the 0 to 1 range; for example, 80 becomes 0.8.
				this.Opacity = opacity / 100.0;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>拡大率の適用（nextScaleがあればそれを拡大率にして、大きさと閉じるボタンを合わせる）</summary>
		protected virtual void UpdateScale()
		{
			try
			{
				if (this.InvokeOnUIThread(this.UpdateScale))
				{
					return;
				}

				// A nextScale of 0 keeps the current scale, so calling UpdateScale alone just
				// re-applies it.
				if (this.nextScale != 0)
				{
					this.scale = this.nextScale;
					this.nextScale = 0;
				}
				// Computed from defaultSize and not from the current size, so scaling does not
				// compound: 200x100 at 120% is always 240x120.
				this.ClientSize = new Size((int)(this.defaultSize.Width * this.scale / 100f),
					(int)(this.defaultSize.Height * this.scale / 100f));
				this.LocateCloseButton();
				this.Invalidate();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>全体の不透明度を適用する（isUseGeneralOpacityの場合のみ）</summary>
		public void UpdateGeneralOpacity()
		{
			if (this.isUseGeneralOpacity)
			{
				this.SetOpacity(this.mainForm.Config.WidgetOpacity);
			}
		}

		/// <summary>全体の拡大率を適用する（isUseGeneralScaleの場合のみ）</summary>
		public void UpdateGeneralScale()
		{
			if (this.isUseGeneralScale)
			{
				// UpdateScale reads nextScale, including when it is re-run on the UI thread.
				this.nextScale = this.mainForm.Config.WidgetScale;
				this.UpdateScale();
			}
		}

		/// <summary>全体の配色を適用する（isUseGeneralColorの場合のみ描き直す）</summary>
		public void UpdateColor()
		{
			if (this.isUseGeneralColor)
			{
				// A colour change is a full redraw; a widget with isUseGeneralColor false keeps
				// its current drawing.
				this.UpdateView();
			}
		}

		/// <summary>結合しているウィジェットを、結合辺に沿ってこのウィジェットの隣に並べる（結合先も順にたどる）</summary>
		/// <param name="root">位置調整の起点ウィジェット（動かさない）</param>
		/// <param name="visited">調整済みのウィジェット</param>
		public void AdjustJoinWidgets(BaseWidget root, List<BaseWidget> visited)
		{
			// The visited list stops cycles, so widgets joined to each other in a loop are each
			// placed once.
			if (visited.Contains(this))
			{
				return;
			}
			visited.Add(this);

			foreach (WidgetJoinData join in this.JoinChildren)
			{
				BaseWidget child = join.JoinWidget;
				// The drag root is never moved, and a closed or already placed child is skipped.
				if (child == null || child == root || child.IsDisposed || visited.Contains(child))
				{
					continue;
				}

				int x = child.Left;
				int y = child.Top;
				// Each side names the edge and the corner to align; for example, RightTop for a
				// parent at (100,50) with width 200 puts the child at (300,50).
				switch (join.Side)
				{
					case WidgetJoinData.JoinSide.TopLeft:
						x = this.Left; y = this.Top - child.Height; break;
					case WidgetJoinData.JoinSide.TopRight:
						x = this.Right - child.Width; y = this.Top - child.Height; break;
					case WidgetJoinData.JoinSide.RightTop:
						x = this.Right; y = this.Top; break;
					case WidgetJoinData.JoinSide.RightBottom:
						x = this.Right; y = this.Bottom - child.Height; break;
					case WidgetJoinData.JoinSide.BottomRight:
						x = this.Right - child.Width; y = this.Bottom; break;
					case WidgetJoinData.JoinSide.BottomLeft:
						x = this.Left; y = this.Bottom; break;
					case WidgetJoinData.JoinSide.LeftBottom:
						x = this.Left - child.Width; y = this.Bottom - child.Height; break;
					case WidgetJoinData.JoinSide.LeftTop:
						x = this.Left - child.Width; y = this.Top; break;
				}
				child.Location = new Point(x, y);

				// Recurses so the child's own joined widgets follow it, all sharing one visited
				// list.
				child.AdjustJoinWidgets(root, visited);
			}
		}

		/// <summary>指定のウィジェットとの結合を解除する</summary>
		/// <param name="widget">閉じられたウィジェット</param>
		public void CloseJoinWidgets(BaseWidget widget)
		{
			// Removes every entry that points to that widget, including duplicates.
			this.JoinChildren.RemoveAll(join => join.JoinWidget == widget);
		}

		/// <summary>破棄（描画バッファも破棄する）</summary>
		/// <param name="disposing">マネージドリソースを破棄するか</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.bmpBuf != null)
			{
				// The lock waits for any paint in progress before the bitmap is freed.
				lock (this.bmpBuf)
				{
					this.bmpBuf.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
