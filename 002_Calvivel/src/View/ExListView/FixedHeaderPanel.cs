/*
 * A panel that paints its own one-column header and row list, copied from a parent ExListView, and
 * routes row clicks back to that parent. SyncData rebuilds Items from the parent's items. TopIndex
 * tells the panel which mirrored item goes in the first visible row. Mouse handlers use
 * CheckMousePointerArea to classify a point as header (-1), nothing (-2) or a row index. They then
 * switch the header between normal, hover and pressed, or call the parent's selection methods.
 * OnPaint draws into an off-screen buffer, choosing themed or classic header drawing and per-OS
 * pixel offsets; header and row heights are measured lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using VisualStyles = System.Windows.Forms.VisualStyles;

namespace Calvivel.View.ExListView
{
		/// <summary>
		/// 見出しパネルコントロールクラス
		/// </summary>
	public class FixedHeaderPanel : Panel
	{
				///<summary>テスト用見出しテキスト</summary>
		private static string TMP_HEADER_TEXT = "固定ヘッダ";

				// データ行の高さ
		private int TMP_ITEM_HEIGHT = 13;

				// ヘッダ行の高さ
		private int m_headerHeight = -1;

				// データ行の高さ
		private int m_itemHeight = -1;

				// 親リスト上部の行番号
		private int m_topIndex = -1;

				// ヘッダ行の状態
		private int m_headerState = Consts.HEADER_STATE_NORMAL;

				// 親リスト
		private ExListView m_parentView = null;
		/// <summary>
		/// Must be set before the panel is shown or painted: VisibleChanged, OnPaint and
		/// GetHeaderHeight all do nothing useful while it is null.
		/// </summary>
		public ExListView ParentView
		{
			get { return m_parentView; }
			set { m_parentView = value; }
		}

				// リスト明細データ
		private List<FixedHeaderItem> m_items = new List<FixedHeaderItem>();
		/// <summary>
		/// Snapshot of the parent's rows built by SyncData; painting and hit testing read only this
		/// list, so it is stale until SyncData runs again.
		/// </summary>
		public List<FixedHeaderItem> Items { get { return m_items; } }

				// 「Shift」キー押下用データ参照先行番号
		private int m_prevIndex = 0;

				// OSの識別
		private int m_osId = Consts.OS_WINXP;

		public FixedHeaderPanel()
		{
			// All interaction is wired through these handlers; MouseEnter is subscribed but its
			// handler does nothing.
			this.VisibleChanged += new EventHandler(VisibleChangedEvent);
			this.EnabledChanged += new EventHandler(EnabledChangedEvent);
			this.MouseDown += new MouseEventHandler(MouseDownEvent);
			this.MouseUp += new MouseEventHandler(MouseUpEvent);
			this.MouseLeave += new EventHandler(MouseLeaveEvent);
			this.MouseEnter += new EventHandler(MouseEnterEvent);
			this.MouseMove += new MouseEventHandler(MouseMoveEvent);
			// Vistaのみ　データ行の高さを変更
			m_osId = Utility.GetOS();
			if (m_osId == Consts.OS_WINVISTA) {		// Vistaのみ
				TMP_ITEM_HEIGHT = 16;
			}
		}

				// 親リスト上部の行番号を設定
		public int TopIndex
		{
			// Clearing the top row with -1 also drops the Shift anchor back to row 0.
			set { m_topIndex = value; if (m_topIndex == -1) { m_prevIndex = 0; } }
		}

				/// <summary>
				/// 見出し部分のマウス押下イベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void MouseDownEvent(object sender, MouseEventArgs e)
		{
			// Left click selects a range from the anchor with Shift, toggles with Ctrl, or selects
			// a single row. A right click without modifiers selects only a row that is not already
			// selected.
			int itemIndex = CheckMousePointerArea(e.Location);
			bool wkFlg = false;

			// 見出し部分がクリックされたか確認
			if (itemIndex == -1) {
				// Pressing on the header only changes its look; no column action is raised here.
				m_headerState = Consts.HEADER_STATE_PRESSED;
				this.Refresh();
			}
				// 明細データ領域がクリックされたか確認
			else if (itemIndex != -2) {
				bool isFocus = false;
				if (e.Button == MouseButtons.Left) {
					isFocus = true;
					if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
						m_parentView.SelectItemsWithShiftKey(m_prevIndex, itemIndex);
					}
					else if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
						m_parentView.SelectItemsWithCtrlKey(itemIndex);
					}
					else {
						m_parentView.SelectItems(itemIndex);
					}
				}
				else if (e.Button == MouseButtons.Right) {
					if (((Control.ModifierKeys & Keys.Shift) != Keys.Shift) &&
						((Control.ModifierKeys & Keys.Control) != Keys.Control)) {
						// Guards against the mirrored list being longer than the parent's current
						// items before indexing into them.
						if (itemIndex < m_parentView.Items.Count) {
							// Right-clicking an already selected row leaves the existing
							// multi-selection intact.
							if (!m_parentView.Items[itemIndex].Selected) {
								m_parentView.SelectItems(itemIndex);
								isFocus = true;
							}
						}
					}
				}
				if (isFocus) {
					// The clicked row becomes the new Shift anchor, and focus moves to the parent
					// list, so selected rows are painted with the highlight brush.
					m_prevIndex = itemIndex;
					m_parentView.Focus();
				}
				wkFlg = true;
			}
				// 見出し/データ行以外の部分
			else
			{
				wkFlg = true;
			}

			// 見出し行の状態が変更されたので、見出し行を再描画する
			if (wkFlg && (m_headerState != Consts.HEADER_STATE_NORMAL)) {
				m_headerState = Consts.HEADER_STATE_NORMAL;
				this.Refresh();
			}
		}

				/// <summary>
				/// 見出し部分のマウス押下解除イベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void MouseUpEvent(object sender, MouseEventArgs e)
		{
			int itemIndex = CheckMousePointerArea(e.Location);
			// Releasing over the header returns it to normal; a release elsewhere is left to
			// MouseMove and MouseLeave to reset.
			if ((itemIndex == -1) && (m_headerState == Consts.HEADER_STATE_PRESSED)) {
				m_headerState = Consts.HEADER_STATE_NORMAL;
				this.Refresh();
			}
		}

				/// <summary>
				/// 見出し部分のマウスが離れる時のイベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void MouseLeaveEvent(object sender, EventArgs e)
		{
			if (m_headerState != Consts.HEADER_STATE_NORMAL) {
				m_headerState = Consts.HEADER_STATE_NORMAL;
				this.Refresh();
			}
		}

				/// <summary>
				/// 見出し部分のマウスが入る時のイベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void MouseEnterEvent(object sender, EventArgs e)
		{
		}

				/// <summary>
				/// 見出し部分のマウス移動イベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void MouseMoveEvent(object sender, MouseEventArgs e)
		{
			int itemIndex = CheckMousePointerArea(e.Location);

			if (itemIndex == -1) {
				// Hover is entered only from normal, so a pressed header stays pressed while the
				// pointer moves over it.
				if (m_headerState == Consts.HEADER_STATE_NORMAL) {
					m_headerState = Consts.HEADER_STATE_HOVER;
					this.Refresh();
				}
			}
			else if (m_headerState != Consts.HEADER_STATE_NORMAL) {
				m_headerState = Consts.HEADER_STATE_NORMAL;
				this.Refresh();
			}
		}

				/// <summary>
				/// マウスが押下されたポイント
				/// </summary>
				/// <param name="pt">マウス押下地点のポイント</param>
				/// <returns>該当するデータの行をはじめ、以下は、-1:見出し部分、-2:見出し/行以外の部分</returns>
		private int CheckMousePointerArea(Point pt)
		{
			// Starts as -2 and is narrowed to -1 for the header or to a row index; with no parent
			// the heights stay -1 and -2 is returned.
			int itemIndex = -2;		// 見出し行/データ行以外

			// 見出し行の高さを取得
			if (m_headerHeight == -1) {
				m_headerHeight = GetHeaderHeight();
			}
			// データ行の高さを取得
			if (m_itemHeight == -1) {
				m_itemHeight = GetItemHeight();
			}
			// 見出し行とデータ行の高さを取得できない時はスキップ
			if ((m_headerHeight == -1) || (m_itemHeight == -1)) {
				return itemIndex;
			}

			// 見出し行の範囲をチェック
			Rectangle rectHeader = new Rectangle(0, 0, this.Bounds.Width, m_headerHeight);
			// Insets keep the panel border out of the header hit area. For width 200 and header
			// height 24, the area becomes (2,2,196,22). With the inclusive tests below, x 2–198
			// and y 2–24 count as header.
			rectHeader.X += 2;	// 横線分の位置補正
			rectHeader.Y += 2;	// 縦線分の位置補正
			rectHeader.Width -= 4;	// 横線分の位置補正
			rectHeader.Height -= 2;	// bottom補正
			if (rectHeader.Left <= pt.X && pt.X <= rectHeader.Right &&
				rectHeader.Top <= pt.Y && pt.Y <= rectHeader.Bottom)
			{
				itemIndex = -1;
			}

			// データ行の範囲をチェック
			if (itemIndex == -2) {
				// Rows begin 3 px below the header height and stop 1 px above the panel bottom;
				// only the horizontal range is tested, while y is handled by the division below.
				Rectangle rectData = new Rectangle(
											0, m_headerHeight + 3,
											this.Bounds.Width, this.Bounds.Height - (m_headerHeight + 3) - 1);
				rectData.X += 2;		// 横線分の位置補正
				rectData.Width -= 3;	// 横線分の位置補正
				if (m_topIndex != -1 && m_items.Count != 0 && 
					rectData.Left <= pt.X && pt.X <= rectData.Right)
				{
					// 先頭の行のY値を引いて、実際の行数に換算
					int wk = pt.Y - rectData.Y;
					// Example: header 24, row height 13, top index 5, pointer y 60. Data top is
					// 27, so wk is 33. Then 33 / 13 = 2, and 2 + 5 gives row 7, returned only if
					// Items has more than 7 entries.
					if (wk >= 0) {
						// 行に相当する値を割る
						int checkRow = wk / m_itemHeight;
						// 親リスト上部の行番号を加算
						checkRow = checkRow + m_topIndex;
						// 実際のデータ分の行数を超えないかチェック
						if (checkRow < m_items.Count) {
							itemIndex = checkRow;
						}
					}
				}
			}

			return itemIndex;
		}

				/// <summary>
				/// イネーブル変更のイベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void EnabledChangedEvent(object sender, EventArgs e)
		{
			this.Refresh();
		}

				/// <summary>
				/// 画面表示状態変更のイベント
				/// </summary>
				/// <param name="sender">定型引数</param>
				/// <param name="e">定型引数</param>
		private void VisibleChangedEvent(object sender, EventArgs e)
		{
			if (m_parentView != null) {
				if (this.Visible) {
					// On becoming visible the rows are re-copied before the parent resizes the
					// panel; hiding only repaints.
					SyncData();
					m_parentView.DoResizeSyncNamePanel();
				}
				this.Refresh();
			}
		}
    
		        /// <summary>
		        /// リスト明細データの同期
		        /// </summary>
		public void SyncData()
		{
			// Rebuilt in the parent's item order, so an index in Items is also an index in the
			// parent's Items.
			Items.Clear();
			foreach (ListViewItem item in m_parentView.Items) {
				FixedHeaderItem hItem = new FixedHeaderItem();
				hItem.Text = item.Text;
				hItem.Selected = item.Selected;
				hItem.BackgroundColor = item.BackColor;
				hItem.ImageIndex = item.ImageIndex;
				Items.Add(hItem);
			}
			// Called after the copy so the parent can update the top row against the refreshed
			// list.
			m_parentView.UpdateTopIndex();
		}

				/// <summary>
				/// バックグラウンド描画
				/// </summary>
				/// <param name="e">描画イベント</param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// ちらつき防止のため背景は描画しない
		}
    
				/// <summary>
				/// 描画
				/// </summary>
				/// <param name="e">描画イベント</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn without a parent or measurable heights; the background override
			// above paints nothing either.
			base.OnPaint(e);

			if (m_parentView == null) {
				return;
			}

			// 見出し行の高さを取得
			if (m_headerHeight == -1) {
				m_headerHeight = GetHeaderHeight();
			}
			// データ行の高さを取得
			if (m_itemHeight == -1) {
				m_itemHeight = GetItemHeight();
			}
			// 見出し/データ行の高さが取得出来なかったらスキップ
			if ((m_headerHeight == -1) || (m_itemHeight == -1)) {
				return;
			}

			BufferedGraphicsContext bctx = null;
			BufferedGraphics bg = null;
			try {
				// グラフィックスマネージャの作成
				bctx = new BufferedGraphicsContext();

				// バッファグラフィックスバッファの作成
				bg = bctx.Allocate(e.Graphics,
					new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height));

				// バッファに描画
				if (this.Enabled) {
					// Rows are drawn first so the header, which overlaps the top data row by one
					// pixel, is painted over them.
					DoDrawData(bg.Graphics);
					DoDrawHeader(bg.Graphics);
				}
				else {
					// A disabled panel shows only a flat control-colored fill and no header text
					// or rows.
					DoDrawDisabledHeaderAndData(bg.Graphics);
				}

				// 画面に描く
				bg.Render();
			}
			catch (Exception) {
			}
			finally {
				// The buffer is allocated from the context, so it is disposed first and the
				// context last.
				if (bg != null) {
					try {
						// バッファを解放
						bg.Dispose();
					}
					catch (Exception) {
					}
				}
				if (bctx != null) {
					// グラフィックスマネージャを解放
					bctx.Dispose();
				}
			}
		}

				/// <summary>
				/// 見出し部分の描画
				/// </summary>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawHeader(Graphics g)
		{
				// テーマが有効化されている時
			if (VisualStyles.VisualStyleInformation.IsSupportedByOS &&
				VisualStyles.VisualStyleInformation.IsEnabledByUser) {

				// 描画区域を決める
				Rectangle wkRect = new Rectangle(1, 1, this.Bounds.Width - 2, this.Bounds.Height - 2);
				// Header area starts at (1,1), is one pixel narrower than the panel and as tall as
				// the measured header.
				Rectangle rectHeader = wkRect;
				rectHeader.Height = m_headerHeight;
				rectHeader.Width += 1;

				// XP以降
				DoDrawHeaderXPBackground(rectHeader, g);
				DoDrawHeaderXPText(rectHeader, g);
			}
				// テーマが有効化されていない時
			else {

				// 描画区域を決める
				Rectangle wkRect = new Rectangle(1, 1, this.Bounds.Width - 2, this.Bounds.Height - 2);	// bottom補正
				// Same header area as the themed branch; only the drawing routines differ.
				Rectangle rectHeader = wkRect;	// bottom補正
				rectHeader.Height = m_headerHeight;
				rectHeader.Width += 1;

				// ～ＸＰ以前
				DoDrawHeaderNormalBackground(rectHeader, g);
				DoDrawHeaderNormalText(rectHeader, g);
			}
		}
    
				/// <summary>
				/// 見出し部分の背景描画（ＸＰ）
				/// </summary>
				/// <param name="rectHeader">見出し部分の描画区域</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawHeaderXPBackground(Rectangle rectHeader, Graphics g)
		{
				// 描画スタイル取得
			VisualStyles.VisualStyleElement element = null;
			// Maps the header state onto the matching themed header element; any value other than
			// pressed or hover draws as normal.
			if (Consts.HEADER_STATE_PRESSED == m_headerState) {
				element = VisualStyles.VisualStyleElement.Header.Item.Pressed;
			}
			else if (Consts.HEADER_STATE_HOVER == m_headerState) {
				element = VisualStyles.VisualStyleElement.Header.Item.Hot;
			}
			else {
				element = VisualStyles.VisualStyleElement.Header.Item.Normal;
			}
			VisualStyles.VisualStyleRenderer renderer = new VisualStyles.VisualStyleRenderer(element);

			// 背景描画
			renderer.DrawBackground(g, rectHeader);

			// 線描画
			rectHeader.X -= 1;
			// After the themed background, the area is moved one pixel up and left and widened. A
			// window-colored top and left edge is then drawn over the panel border.
			rectHeader.Y -= 1;
			rectHeader.Width += 1;
			g.DrawLine(SystemPens.Window, rectHeader.Left, rectHeader.Top, rectHeader.Right, rectHeader.Top);
			g.DrawLine(SystemPens.Window, rectHeader.Left, rectHeader.Top, rectHeader.Left, rectHeader.Bottom);
		}
    
				/// <summary>
				/// 見出し部分の背景描画（ＸＰ以前）
				/// </summary>
				/// <param name="rectHeader">見出し部分の描画区域</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawHeaderNormalBackground(Rectangle rectHeader, Graphics g)
		{
			// In classic style a pressed header is drawn as a flat button instead of a raised one.
			if (Consts.HEADER_STATE_PRESSED == m_headerState) {
				ControlPaint.DrawButton(g, rectHeader, ButtonState.Flat);
			}
			else {
				ControlPaint.DrawButton(g, rectHeader, ButtonState.Normal);
			}

			// Outside XP a window-colored line separates the classic header from the rows.
			if (Consts.OS_WINXP != m_osId) {
				g.DrawLine(SystemPens.Window, 1, rectHeader.Bottom, rectHeader.Right, rectHeader.Bottom);
			}
		}
    
				/// <summary>
				/// 見出し部分のテキスト描画（ＸＰ）
				/// </summary>
				/// <param name="rectHeader">見出し部分の描画区域</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawHeaderXPText(Rectangle rectHeader, Graphics g)
		{
				// 見出しテキスト描画区域取得
			Rectangle rectText = rectHeader;
			// Text starts 7 px in; on Win7 it moves 1 px down and 4 px left. A pressed header
			// nudges it one more pixel right and down.
			rectText.X += 7;
			rectText.Width -= 4;
			if (Consts.OS_WIN7 == m_osId) {		// Win7対応　見出しの位置を変更
				rectText.Y += 1;
				rectText.X -= 4;
			}

			if (Consts.HEADER_STATE_PRESSED == m_headerState) {
				rectText.X += 1;
				rectText.Y += 1;
			}

				// テキスト描画テーマ定義
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;
			Font newFont = new Font(this.Font, FontStyle.Bold);
			// Header text is the parent's first column caption, so the parent needs at least one
			// column; the fixed caption is used only with no parent.
			string text = m_parentView != null ? m_parentView.Columns[0].Text : TMP_HEADER_TEXT;
			// Text too wide for rectText is shortened by the shared ellipsis helper before
			// drawing.
			string textEllipsed = Utility.GetEllipsedText(text, g, newFont, rectText);

				// 見出しテキスト描画
			g.DrawString(textEllipsed, newFont, SystemBrushes.ControlText, rectText, stringFormat);
			// Bold font and format are created on each paint and released here.
			newFont.Dispose();
			stringFormat.Dispose();
		}
    
				/// <summary>
				/// 見出し部分のテキスト描画（ＸＰ以前）
				/// </summary>
				/// <param name="rectHeader">見出し部分の描画区域</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawHeaderNormalText(Rectangle rectHeader, Graphics g)
		{
				// 見出しテキスト描画区域取得
			Rectangle rectText = rectHeader;
			// Classic header text sits 4 px in and 1 px down, with the same one-pixel nudge when
			// pressed.
			rectText.X += 4;
			rectText.Width -= 4;
			rectText.Y += 1;

			if (Consts.HEADER_STATE_PRESSED == m_headerState) {
				rectText.X += 1;
				rectText.Y += 1;
			}

				// テキスト描画テーマ定義
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Center;
			Font newFont = new Font(this.Font, FontStyle.Bold);
			string text = m_parentView != null ? m_parentView.Columns[0].Text : TMP_HEADER_TEXT;
			string textEllipsed = Utility.GetEllipsedText(text, g, newFont, rectText);

				// 見出しテキスト描画
			g.DrawString(textEllipsed, newFont, SystemBrushes.ControlText, rectText, stringFormat);
			newFont.Dispose();
			stringFormat.Dispose();
		}
    
				/// <summary>
				/// データ行の背景+アイコン+データの描画
				/// </summary>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawData(Graphics g)
		{
				// 親リスト側が持っているイメージリストを取得
			ImageList imageList = null;
			// Icons come from the parent's small image list; with none, rows show text only.
			if (m_parentView != null) {
				if (m_parentView.SmallImageList != null)
				{
					imageList = m_parentView.SmallImageList;
				}
			}

				// 全て行の描画矩形を定義
			Rectangle rectData = new Rectangle(0, m_headerHeight, this.Bounds.Width - 1, this.Bounds.Height - m_headerHeight - 1);
			// Rows start directly at the header height and span the panel width minus the border.
			rectData.X += 1;
			rectData.Width -= 1;

				// Win7対応　描画サイズ補正
			if (Consts.OS_WIN7 == m_osId) {
				if (VisualStyles.VisualStyleInformation.IsSupportedByOS &&
					VisualStyles.VisualStyleInformation.IsEnabledByUser)
				{
					rectData.X -= 1;
					rectData.Width += 2;
				}
				else {
					rectData.Width += 1;
				}
			}
				// Windows2000対応の描画位置補正
			if ((Consts.OS_WIN2K == m_osId)) {
				// On Windows 2000 rows start 2 px lower, leaving a gap under the header.
				rectData.Y += 2;	// 見出しと明細データとの間を空けるため
			}

			int cnt = 0;
			// iItem advances only when a row actually had an item, so after the last item every
			// further row is filled empty with the window color.
			int iItem = m_topIndex;

				// 文字描画テーマ定義
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.LineAlignment = StringAlignment.Near;
			Font newFont;
			if (m_parentView != null) {
				newFont = m_parentView.Font;
			}
			else {
				newFont = this.Font;
			}

			bool isGet = false;
			// Rows are drawn until a row's top passes Bounds.Bottom. For example, with a top of 0,
			// height 100, header 24 and row height 13, rows start at 24, 37, 50, 63, 76 and 89,
			// then 102 ends the loop.
			while (true)
			{
				int y = rectData.Top + m_itemHeight * cnt;
				// リストコントロールの下端を超えたら処理中断
				if (y > this.Bounds.Bottom) {
					break;
				}

					// 描画用データ取得
				FixedHeaderItem item = null;
				if (iItem != -1 && iItem < m_items.Count) {
					item = m_items[iItem];
				}

					// 描画色設定
				isGet = false;
				Brush brushRec;
				Brush brushText;
				// Selected rows use the highlight colors only while the parent list has focus, and
				// the control color otherwise.
				if ((item != null) && item.Selected) {
					if (m_parentView.Focused)
					{
						brushRec = SystemBrushes.Highlight;
						brushText = SystemBrushes.HighlightText;
					}
					else
					{
						brushRec = SystemBrushes.Control;
						brushText = SystemBrushes.WindowText;
					}
				}
				else {
					if (item != null) {
						// Only this brush is created here, so isGet marks it for disposal; the
						// system brushes are shared and must not be disposed.
						brushRec = new SolidBrush(item.BackgroundColor);
						isGet = true;
					}
					else {
						brushRec = SystemBrushes.Window;
					}
					brushText = SystemBrushes.WindowText;
				}

					// 行を描画
				Rectangle rec = new Rectangle(rectData.X - 1, y, rectData.Width + 1, m_itemHeight);
				g.FillRectangle(brushRec, rec);
				// The control-colored outline on each row draws the grid lines between rows.
				g.DrawRectangle(SystemPens.Control, rec);

				if (isGet){
					brushRec.Dispose();
				}
					// 描画データがあれば、イメージと文字を描画
				if (item != null) {
					// An image index of -1 means no icon; otherwise the icon is drawn 5 px in and
					// 1 px down from the row corner.
					if ((imageList != null) && (item.ImageIndex != -1)) {
						Rectangle rectIcon = new Rectangle(rec.X, rec.Y, 11, 11);
						rectIcon.X += 5;
						rectIcon.Y += 1;
						imageList.Draw(g, rectIcon.X, rectIcon.Y, item.ImageIndex);
					}

					Rectangle rectString = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height);
					rectString.X += 3;
					rectString.Y += 1;
					rectString.Width -= 3;
					rectString.Height -= 1;
					// The text rectangle moves 17 px right in total to clear the icon column, even
					// for rows without an icon.
					rectString.X += 14;
					rectString.Width -= 14;
					// On Win7 the text moves 2 px down and back 11 px left with a theme or 12 px
					// left without one.
					if (m_osId == Consts.OS_WIN7) {
						if (VisualStyles.VisualStyleInformation.IsSupportedByOS &&
							VisualStyles.VisualStyleInformation.IsEnabledByUser)
						{
							rectString.Y += 2;
							rectString.X -= 11;
						}
						else {
							rectString.Y += 2;	// Win7対応（Aero以外の時）
							rectString.X -= 12;	// Win7対応（Aero以外の時）
						}
					}
					string val = Utility.GetEllipsedText(item.Text, g, newFont, rectString);
					g.DrawString(val, newFont, brushText, rectString, stringFormat);

					// Advance only on rows that consumed an item; see the loop start.
					iItem++;
				}
				cnt++;
			}

			// データ行の左端の縦線を描画
			if (m_osId == Consts.OS_WINXP) {
				// Under XP the left edge of the row area is window-colored when themes are on and
				// black otherwise; every other OS gets a black line.
				if (VisualStyles.VisualStyleInformation.IsEnabledByUser)
				{
					g.DrawLine(SystemPens.Window,
						rectData.Left - 1, rectData.Top, rectData.Left - 1, rectData.Bottom);
				}
				else {
					g.DrawLine(Pens.Black,
						rectData.Left - 1, rectData.Top, rectData.Left - 1, rectData.Bottom);
				}
			}
			else {
					g.DrawLine(Pens.Black,
						rectData.Left - 1, rectData.Top - 0, rectData.Left - 1, rectData.Bottom);
			}
			stringFormat.Dispose();
		}

				/// <summary>
				/// 見出しとデータの描画（ディセーブル時）
				/// </summary>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawDisabledHeaderAndData(Graphics g)
		{
				// 見出し行の高さを取得
			if (m_headerHeight == -1) {
				// The disabled drawing needs only the header height, and that only to decide
				// whether to draw at all.
				m_headerHeight = GetHeaderHeight();
			}
				// 見出し行の高さを取得できない時はスキップ
			if (m_headerHeight == -1) {
				return;
			}

				// 全領域の描画矩形を定義
			Rectangle rectAll = new Rectangle(0, 0, this.Bounds.Width, this.Bounds.Height);

				// テーマが有効化されている時
			if (VisualStyles.VisualStyleInformation.IsSupportedByOS &&
				VisualStyles.VisualStyleInformation.IsEnabledByUser) {
				DoDrawDisabledHeaderAndDataXPBackground(rectAll, g);
			}
				// テーマが有効化されていない時
			else {
				DoDrawDisabledHeaderAndDataNormalBackground(rectAll, g);
			}
		}
    
				/// <summary>
				/// 見出しとデータの描画（ディセーブル時、ＸＰ）
				/// </summary>
				/// <param name="rect">見出しとデータ全領域の描画矩形</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawDisabledHeaderAndDataXPBackground(Rectangle rect, Graphics g)
		{
			// 全領域背景描画
			g.FillRectangle(SystemBrushes.Control, 0, 0, rect.Width, rect.Height);
		}
    
				/// <summary>
				/// 見出しとデータの描画（ディセーブル時、ＸＰ以前）
				/// </summary>
				/// <param name="rect">見出しとデータ全領域の描画矩形</param>
				/// <param name="g">対象描画コントロールのグラフィックス</param>
		private void DoDrawDisabledHeaderAndDataNormalBackground(Rectangle rect, Graphics g)
		{
				// 全領域背景描画
			g.FillRectangle(SystemBrushes.Control, 0, 0, rect.Width, rect.Height);
			// Classic disabled style adds a black top and left edge over the fill.
			g.DrawLine(Pens.Black, 0, 0, rect.Right, 0);
			g.DrawLine(Pens.Black, 0, 0, 0, rect.Bottom);
		}

				/// <summary>
				/// データ行の高さを取得
				/// </summary>
				/// <returns>データ行の高さ</returns>
		private int GetItemHeight()
		{
			// Win7 always uses 16; other systems use the constructor's value, which is 16 on Vista
			// and 13 otherwise.
			int height = -1;

				// OSに合わせた行の高さ
			height = TMP_ITEM_HEIGHT;
			if (Consts.OS_WIN7 == m_osId) {		// Win7対応
				height = 16;
			}

			return height;
		}

				/// <summary>
				/// 見出し行の高さを取得
				/// </summary>
				/// <returns>見出し行の高さ</returns>
		private int GetHeaderHeight()
		{
			int height = -1;
			// Without a parent -1 is returned, which makes callers skip hit testing and painting
			// until a later call succeeds.
			if (m_parentView != null) {
					// 親リストから高さ取得（LVM_GETHEADER）
				IntPtr handle = APIWrapper.SendMessage(m_parentView.Handle,
													0x101F, IntPtr.Zero, IntPtr.Zero);
				// The header height is taken from the height of the returned window's screen
				// rectangle.
				height = APIWrapper.GetWindowRect(handle).Height;
			}
			return height;
		}
	}

		/// <summary>
		/// リストビュー見出し部分のアイテムクラス
		/// </summary>
	public class FixedHeaderItem
	{
				/// <summary>データ行のテキストを取得/設定</summary>
				/// <returns>データ行のテキスト</returns>
		public string Text { get { return this.text; } set { this.text = value; } }
		private string text = "";

				/// <summary>データ行の選択を取得/設定</summary>
				/// <returns>データ行が選択されている時は、true</returns>
		public bool Selected { get { return this.selected; } set { this.selected = value; } }
		private bool selected = false;

				/// <summary>データ行の背景色を取得/設定</summary>
				/// <returns>データ行の背景色</returns>
		public Color BackgroundColor { get { return this.backgroundColor; } set { this.backgroundColor = value; } }
		private Color backgroundColor = SystemColors.Window;

				/// <summary>データ行のイメージインデックスを取得/設定</summary>
				/// <returns>データ行のイメージインデックス</returns>
		public int ImageIndex { get { return this.imageIndex; } set { this.imageIndex = value; } }
		/// <summary>
		/// Defaults: empty text, not selected, window background, and -1 so no icon is drawn.
		/// </summary>
		private int imageIndex = -1;

				/// <summary>
				///　見出し部分のアイテムを初期化（テキスト無し）
				/// </summary>
		public FixedHeaderItem()
		{
		}

				/// <summary>
				/// 見出し部分のアイテムを初期化（テキスト有り）
				/// </summary>
				/// <param name="text">見出し部分のテキストを設定する</param>
		public FixedHeaderItem(String text)
		{
			this.Text = text;
		}
	}

}
