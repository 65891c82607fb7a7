/*
 * Overlay widget that shows up to eight TP bars with numbers under them, in a borderless,
 * always-on-top window. Callers push data through UpdateStatus, which copies it into tpList.
 * UpdateView then renders the header and rows into the bmpBuf back buffer on the UI thread and
 * invalidates, and OnPaint copies that buffer to the screen at the current percentage scale.
 * bmpBuf and tpList also serve as the lock objects shared by those paths. A 200 ms timer shows the
 * window only while this process or the process from MemoryMonitor is in the foreground. bmpBuf is
 * created in the Load handler, so drawing needs Load to have run first.
 */
using Calvivel.Lib.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenvoNo
{
    public partial class TPMeterDialog : Form
    {
        /// <summary>
        /// Milliseconds. Used both as the status timer period and as the gap without an
        /// UpdateStatus call after which that timer acts.
        /// </summary>
        private const int FORCE_UPDATE_INTERVAL = 100;

        /// <summary>
        /// One row of the meter. TPPercent is read as a fraction of the bar width, so 0.5 fills
        /// half, and TP is printed as-is under the bar.
        /// </summary>
        public class TPInfo
        {
            public string Name { get; set; }

            public int TP { get; set; }

            public double TPPercent { get; set; }
        }

        private MainForm mainForm;
        private TPMeterConfigDialog parent;

        /// <summary>
        /// Back buffer sized to the client area at load. UpdateView draws into it and OnPaint
        /// copies it, and both hold a lock on it while doing so.
        /// </summary>
        private System.Drawing.Bitmap bmpBuf = null;
        private System.Timers.Timer foregroundWindowCheckTimer;
        private System.Timers.Timer updateMonitorStatusTimer;


        /// <summary>
        /// Display scale in percent, where 100 means the buffer is drawn unscaled. Taken from the
        /// config in the constructor.
        /// </summary>
        private int scale;
        /// <summary>
        /// Pending scale from SetScale. 0 means no change is pending, so a nonzero value is applied
        /// and reset at the next paint.
        /// </summary>
        private int nextScale;
        private bool isLocked = false;
        public bool IsLocked
        {
            get { return this.isLocked; }
            // Locking sets WS_EX_TRANSPARENT so mouse input passes through to the windows
            // underneath, and the mouse handlers also ignore input while locked. Unlocking clears
            // only that bit and keeps the other extended styles.
            set
            {
                isLocked = value;
                // とりあえずレイヤーウィンドウにしてマウス反応を切る方式にしとこう
                int exStyle = User32.GetWindowLong(Handle, (int)User32.WindowLongParam.GWL_EXSTYLE);

                if (isLocked)
                {
                    exStyle = exStyle | (int)User32.ExtendedWindowStyles.WS_EX_TRANSPARENT;
                }
                else
                {
                    exStyle = exStyle & ~((int)User32.ExtendedWindowStyles.WS_EX_TRANSPARENT);
                }
                User32.SetWindowLong(Handle, (int)User32.WindowLongParam.GWL_EXSTYLE, exStyle);

                // Redraw so the header is hidden or shown to match the new state.
                this.UpdateView();
            }
        }

        /// <summary>
        /// Negated cursor position inside the client area at the moment the left button went down,
        /// used as the drag offset.
        /// </summary>
        private Point mousePoint = new Point(0, 0);


        // スケール変更等で強制的に再描画する必要がある時はこっちのフラグを立てる
        private bool isFirst = true;
        // 初期化して一度も描画が来てない状態には-1回フラグを立てている
        private bool isFirstBuf = true;

        /// <summary>
        /// Starts at MinValue so the first elapsed check sees a very large gap.
        /// </summary>
        private DateTime lastUpdateStatusDT = DateTime.MinValue;
        /// <summary>
        /// Contents are replaced in place rather than the field being reassigned, so the object
        /// used for locking stays the same.
        /// </summary>
        private List<TPInfo> tpList = new List<TPInfo>();

        public TPMeterDialog(MainForm mainForm, TPMeterConfigDialog parent)
        {
            this.mainForm = mainForm;
            this.parent = parent;

            scale = this.mainForm.Config.WidgetScale;

            InitializeComponent();
            this.InitializeDPI();
        }

        private void InitializeDPI()
        {
            // At the default DPI the designer font is kept; otherwise the font is adjusted for the
            // current DPI.
            if (DPIUtility.Instance.IsDefaultDPI()) return;

            DPIUtility.Instance.AdjustFont(this);
        }

        private void TPMeterDialog_Load(object sender, EventArgs e)
        {
            // 常に最前面に描画
            this.TopMost = true;

            // The config value is a percentage; SetOpacity divides it by 100.
            this.SetOpacity(mainForm.Config.WidgetOpacity);

            // 座標復元
            Utility.RestoreWindowRect(this, mainForm.Config.RectTPMeterWindow, false);

            // バックバッファを作成
            bmpBuf = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);

            // 描画
            UpdateView();

            foregroundWindowCheckTimer = new System.Timers.Timer();
            foregroundWindowCheckTimer.Interval = 200;
            foregroundWindowCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.foregroundWindowCheckTimer_Elapsed);
            foregroundWindowCheckTimer.Enabled = true;

            updateMonitorStatusTimer = new System.Timers.Timer();
            // Created disabled here.
            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            updateMonitorStatusTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.updateMonitorStatusTimer_Elapsed);
            updateMonitorStatusTimer.Enabled = false;
        }

        private void TPMeterDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds are saved only in the normal state, so a minimized or maximized window's
            // bounds are not stored as the restore position.
            if (this.WindowState == FormWindowState.Normal)
            {
                mainForm.Config.RectTPMeterWindow = Utility.WindowRectToString(this);
                mainForm.Config.SaveXMLConfigure();
            }
        }

        private void TPMeterDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // タイマーを停止する
            if (foregroundWindowCheckTimer != null)
            {
                // Stopping and disposing the timers after close keeps their Elapsed handlers from
                // calling into the closed form from then on.
                foregroundWindowCheckTimer.Stop();
                foregroundWindowCheckTimer.Dispose();
            }
            if (updateMonitorStatusTimer != null)
            {
                updateMonitorStatusTimer.Stop();
                updateMonitorStatusTimer.Dispose();
            }
        }
        #region 描画処理

        public void UpdateColor()
        {
            // Marshals to the UI thread, where UpdateView reads the current pattern from
            // ColorPatternManager again.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate () { UpdateColor(); });
                return;
            }

            UpdateView();
        }

        public void SetScale(int scale)
        {
            // Refresh repaints at once and OnPaint applies the pending scale; the buffer contents
            // are not redrawn here.
            nextScale = scale;
            Refresh();
        }

        public void UpdateStatus(List<TPInfo> tpList)
        {
            // 取り零し判定用
            this.lastUpdateStatusDT = DateTime.Now;

            // AddRange copies references, so the caller's later changes to its list don't affect
            // the rows, though changes to the TPInfo objects do. The lock keeps UpdateView from
            // reading the list mid-copy.
            lock (this.tpList)
            {
                this.tpList.Clear();
                this.tpList.AddRange(tpList);
            }
            this.UpdateView();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // isFirst is dropped only after UpdateView has filled the buffer at least once
            // (isFirstBuf false). A pending nextScale is applied on any paint.
            if ((isFirst == true && isFirstBuf == false) || (nextScale != 0))
            {
                // フラグを下す
                isFirst = false;

                // スケール変更
                if (nextScale != 0)
                {
                    scale = nextScale;
                    nextScale = 0;
                }
            }

            lock (bmpBuf)
            {
                // At 100 the buffer is copied pixel for pixel; otherwise it is stretched from the
                // origin. For example, scale 150 turns a 101 by 385 buffer into a 151.5 by 577.5
                // area.
                if (100 == scale)
                {
                    e.Graphics.DrawImageUnscaled(bmpBuf, 0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);
                }
                else
                {
                    e.Graphics.DrawImage(bmpBuf, new RectangleF(0, 0, bmpBuf.Width * scale / 100f, bmpBuf.Height * scale / 100f), new RectangleF(0, 0, bmpBuf.Width, bmpBuf.Height), GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// UpdateView only invalidates; Refresh paints synchronously.
        /// </summary>
        public void ForceUpdateView()
        {
            UpdateView();
            Refresh();
        }

        private void UpdateView()
        {
            try
            {
                if (this.IsDisposed) return;
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate () { UpdateView(); });
                    return;
                }
            }
            catch (Exception)
            {
                // ダイアログが閉じられた時はInvokeで例外が発生するので握りつぶす
                return;
            }

            // Lock order is bmpBuf then tpList. OnPaint takes only bmpBuf and UpdateStatus only
            // tpList, so no path holds them in the opposite order.
            lock (bmpBuf)
            lock (this.tpList)
            {
                // 一回でも描画した瞬間にフラグは下ろす
                this.isFirstBuf = false;
                Graphics g = Graphics.FromImage(bmpBuf);

                Font boldFont = new Font(this.Font, System.Drawing.FontStyle.Bold);

                // ブラシの作成
                Brush backBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                Pen borderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                Brush textBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);
                // Fills with the form's BackColor, which equals the designer's TransparencyKey, so
                // those areas become see-through; used to erase parts rather than paint them.
                Brush defBrush = new SolidBrush(this.BackColor);

                // 文字フォーマット
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // ディスプレイ歪みを軽減するため＋1
                Rectangle baseTopRect = new Rectangle(0, 0, 90, 20);

                // When locked, the header area is erased as 91 by 21 pixels, covering the border
                // that DrawRectangle draws one pixel past the 90 by 20 rectangle, so only the bars
                // remain.
                if (this.isLocked == true)
                {
                    // 描画しない
                    g.FillRectangle(defBrush, new Rectangle(0, 0, baseTopRect.Width + 1, baseTopRect.Height + 1));
                }
                else
                {
                    // 背景部分
                    g.FillRectangle(backBrush, baseTopRect);
                    g.DrawRectangle(borderPen, baseTopRect);
                    // 文字列描画
                    g.DrawString("[ TP Meter ]", boldFont, textBrush, new Rectangle(baseTopRect.X, baseTopRect.Y + 1, baseTopRect.Width, baseTopRect.Height), sf);
                }

                // ブラシの作成
                Brush hpBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));
                Brush hpBgBrush = new SolidBrush(System.Drawing.Color.FromArgb(8, 44, 82));
                Pen hpPen = new Pen(System.Drawing.Color.FromArgb(115, 203, 247));
                Brush hpTextBrush = new SolidBrush(System.Drawing.Color.FromArgb(55, 143, 187));

                System.Drawing.Font hpFont = new System.Drawing.Font(this.Font.FontFamily, 11, System.Drawing.FontStyle.Bold);
                System.Drawing.Font nameFont = new System.Drawing.Font(this.Font.FontFamily, 11, System.Drawing.FontStyle.Regular);

                // 8人　＋　ダミーヘッダー分
                for (int i = 0; i <= 8; i++)
                {
                    // Row i shows tpList[i] and row 0 is always left empty, so the list's first
                    // entry and any entry past index 8 are not drawn. Rows beyond the list's end
                    // are erased.
                    bool isData = true;
                    TPInfo data = null;

                    if ((i == 0) || (i >= this.tpList.Count))
                    {
                        isData = false;
                    }
                    else
                    {
                        data = this.tpList[i];
                    }

                    // 歪み対策で+1
                    Rectangle hpRect = new Rectangle(0, 24 + 40 * i, 88, 7);
                    // Rows sit 40 px apart below the 24 px header area. For example, row 8's bar
                    // starts at y 344 and its text box at y 352, ending at 372, inside the 385 px
                    // client height.
                    if (isData == false)
                    {
                        g.FillRectangle(defBrush, new Rectangle(hpRect.Left, hpRect.Top, hpRect.Width + 1, hpRect.Height + 1));
                    }
                    else
                    {
                        // Bar fill width truncates toward zero: 0.5 gives (int)(88 * 0.5) = 44 px
                        // and 0.33 gives 29.
                        int adjustX = (int)(hpRect.Width * data.TPPercent);

                        // At exactly 1.0 the white fill covers the whole bar, so the dark
                        // background is skipped.
                        if (data.TPPercent != 1.0)
                        {
                            g.FillRectangle(hpBgBrush, hpRect);
                        }
                        g.FillRectangle(hpBrush, new Rectangle(hpRect.Left, hpRect.Top, adjustX, hpRect.Height));
                        g.DrawRectangle(hpPen, hpRect);
                    }

                    // 歪み対策で+1
                    Rectangle hpTextRect = new Rectangle(hpRect.Right - 50, hpRect.Top + 8, 50, 20);
                    // The text box is the 50 px ending at the bar's right end, 8 px below its top.
                    // It is erased 3 px larger each way so earlier text, including the outline
                    // offsets, leaves nothing behind.
                    g.FillRectangle(defBrush, new Rectangle(hpTextRect.Left, hpTextRect.Top, hpTextRect.Width + 3, hpTextRect.Height + 3));
                    if (isData)
                    {
                        // Far alignment right- and bottom-aligns the number. sf was centered only
                        // for the header, which is drawn before this loop.
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Far;

                        // Drawing the number nine times at offsets 0 to 2 in the outline color,
                        // then once at offset 1 in the text color, gives it a one-pixel outline.
                        for (int x = 0; x <= 2; x++)
                        {
                            for (int y = 0; y <= 2; y++)
                            {
                                g.DrawString(data.TP.ToString(), hpFont, hpTextBrush, new Rectangle(hpTextRect.Left + x, hpTextRect.Top + y, hpTextRect.Width, hpTextRect.Height), sf);
                            }
                        }
                        g.DrawString(data.TP.ToString(), hpFont, textBrush, new Rectangle(hpTextRect.Left + 1, hpTextRect.Top + 1, hpTextRect.Width, hpTextRect.Height), sf);
                    }
                }

                // ブラシ、ペンの解放
                nameFont.Dispose();
                hpFont.Dispose();

                hpTextBrush.Dispose();
                hpPen.Dispose();
                hpBgBrush.Dispose();
                hpBrush.Dispose();

                // ブラシ、ペンの解放
                defBrush.Dispose();
                sf.Dispose();
                borderPen.Dispose();
                backBrush.Dispose();
                textBrush.Dispose();
                boldFont.Dispose();
                g.Dispose();
            }

            // Invalidate queues a paint, and OnPaint then copies the finished buffer.
            Invalidate();
        }
        #endregion

        private void updateMonitorStatusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabled during the handler and re-armed at the end, so a slow run can't overlap the
            // next Elapsed.
            updateMonitorStatusTimer.Enabled = false;

            TimeSpan elapsedFromLastReceive = DateTime.Now.Subtract(this.lastUpdateStatusDT);

            // Acts only when no UpdateStatus call has arrived for at least FORCE_UPDATE_INTERVAL
            // ms.
            if (elapsedFromLastReceive.TotalMilliseconds >= FORCE_UPDATE_INTERVAL)
            {
                UpdateStatus(null);
                UpdateView();
            }

            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread because no SynchronizingObject is set, so visibility
        /// changes go through SetVisible.
        /// </summary>
        private void foregroundWindowCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // アクティブなアプリケーション
            System.Diagnostics.Process foregroundWindow = Utility.GetActiveProcess();

            // 自アプリケーション
            System.Diagnostics.Process ownProcess = System.Diagnostics.Process.GetCurrentProcess();

            // FF14アプリケーション
            System.Diagnostics.Process ff14 = MemoryMonitor.Instance.GetProcess();

            bool isVisible = false;
            if (foregroundWindow != null)
            {
                // The window shows if either process id matches the foreground process id. If
                // GetActiveProcess returns null, the window is hidden.
                if (
                    (
                        // 自アプリケーションがアクティブになっているか確認。
                        ownProcess != null &&
                        foregroundWindow.Id == ownProcess.Id
                    ) ||
                    (
                        // FF14アプリケーションメモリを取得できる状態か確認。
                        ff14 != null &&
                        foregroundWindow.Id == ff14.Id
                    )
                )
                {
                    isVisible = true;
                }
            }
            // Only a change is applied, which avoids an Invoke every 200 ms.
            if (this.Visible != isVisible)
            {
                // ウィンドウが表示出来る状態
                // ウィンドウが表示出来ない状態
                this.SetVisible(isVisible);
            }
        }

        private void SetVisible(bool isVisible)
        {
            try
            {
                if (this.IsDisposed) return;
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate () { SetVisible(isVisible); });
                    return;
                }
                this.Visible = isVisible;
            }
            catch (Exception)
            {
                // ダイアログが閉じられた時はInvokeで例外が発生するので握りつぶす
            }
        }

        public void SetOpacity(int opacity)
        {
            try
            {
                if (this.IsDisposed) return;
                if (InvokeRequired)
                {
                    Invoke((MethodInvoker)delegate () { SetOpacity(opacity); });
                    return;
                }
                // Percent to fraction; for example, 80 gives 0.8.
                this.Opacity = opacity / 100.0;
            }
            catch (Exception)
            {
                // ダイアログが閉じられた時はInvokeで例外が発生するので握りつぶす
            }
        }

        private void TPMeterDialog_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.isLocked == true) return;

            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
            {
                // Stores the negated press point so MouseMove can add it back. Only the left
                // button starts a drag.
                mousePoint = new Point(-e.X, -e.Y);
            }
        }

        private void TPMeterDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isLocked == true) return;

            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
            {
                // The new position keeps the pressed point under the cursor. For example, pressed
                // at (10, 5) and now at (14, 5) moves the form 4 px right.
                this.Location = new Point((this.Left + mousePoint.X) + e.X, (this.Top + mousePoint.Y) + e.Y);
            }
        }
    }
}
