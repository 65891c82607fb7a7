/*
 * Draws a borderless, always-on-top overlay that lists each character's role, name and a countdown
 * for one of two timed states. The picture is built in an off-screen bitmap and copied to the
 * window at the current scale. Data arrives through UpdateStatus, which replaces the shared list
 * and redraws the buffer. A 100 ms timer redraws on its own when no update came in that long, so
 * the countdowns keep moving. A second timer hides the window unless this process or the process
 * from MemoryMonitor owns the foreground window. Timer ticks run on pool threads, so UpdateView,
 * SetVisible and SetOpacity re-invoke themselves on the UI thread, and the buffer and list are
 * each guarded by locking the object itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;

namespace RenvoNo
{
    /// <summary>
    /// [ALLAGAN ROT HELPER] ステータス表示ダイアログ
    /// </summary>
    public partial class AllaganRotDialog : Form
    {
        /// <summary>
        /// 強制更新間隔（ミリ秒）
        /// </summary>
        private const int FORCE_UPDATE_INTERVAL = 100;

        #region コンストラクタ

        /// <summary>
        /// マウスドラッグの相対位置を一時的に保持する
        /// </summary>
        private Point mousePoint = new Point(0, 0);

        /// <summary>
        /// メインフォーム参照
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// 親ウィンドウ参照
        /// </summary>
        private AllaganRotConfigDialog parent;

        /// <summary>
        /// 更新情報一覧
        /// </summary>
        private List<AllaganRotStatusData> statusList = new List<AllaganRotStatusData>();

        /// <summary>
        /// ウインドウ透過処理用ビットマップバッファ
        /// </summary>
        private Bitmap bmpBuf;

        /// <summary>
        /// 初回描画か
        /// </summary>
        private bool isFirst = true;

        /// <summary>
        /// ビットマップバッファを作成していないか
        /// </summary>
        private bool isFirstBuf = true;

        /// <summary>
        /// 前面ウィンドウ監視タイマー
        /// </summary>
        private System.Timers.Timer foregroundWindowCheckTimer;

        /// <summary>
        /// [ALLAGAN ROT HELPER]のステータス更新タイマー
        /// </summary>
        private System.Timers.Timer updateMonitorStatusTimer;

        /// <summary>
        /// 最終[ALLAGAN ROT HELPER]のステータス更新日時
        /// </summary>
        private DateTime lastUpdateStatusDT = DateTime.MinValue;

        /// <summary>
        /// 拡大率
        /// </summary>
        private int scale;

        /// <summary>
        /// 変更用拡大率
        /// </summary>
        private int nextScale;

        /// <summary>
        /// インスタンス？
        /// </summary>
        /// <param name="mainForm"></param>
        public AllaganRotDialog(MainForm mainForm, AllaganRotConfigDialog parent)
        {
            this.mainForm = mainForm;
            this.parent = parent;
            // The starting scale is a percentage from the shared configuration, where 100 copies
            // the buffer pixel for pixel; it is set before the first paint because OnPaint reads
            // it.
            this.scale = this.mainForm.Config.WidgetScale;

            // Designer-created controls such as btnClose exist only after this call, so nothing
            // above may touch them.
            InitializeComponent();
        }

        /// <summary>
        /// フォームロード時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void AllaganRotDialog_Load(object sender, EventArgs e)
        {
            // 常時最前面に設定
            this.TopMost = true;

            // 不透明度変更
            SetOpacity(mainForm.Config.WidgetOpacity);

            // 画面サイズを復元する
            Utility.RestoreWindowRect(this, mainForm.Config.RectAllaganRotStatusWindow, false);

            // バッファ生成
            bmpBuf = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);

            // 表示情報を更新する
            UpdateView();

            // 前面ウィンドウ監視タイマーを稼働させる
            foregroundWindowCheckTimer = new System.Timers.Timer();
            // A 200 ms poll keeps the overlay's visibility in step with whichever window currently
            // has the focus.
            foregroundWindowCheckTimer.Interval = 200.0;
            foregroundWindowCheckTimer.Elapsed += new ElapsedEventHandler(foregroundWindowCheckTimer_Elapsed);
            foregroundWindowCheckTimer.Enabled = true;

            //  ステータス更新タイマーを稼働させる
            updateMonitorStatusTimer = new System.Timers.Timer();
            // The interval equals the threshold the Elapsed handler compares against, so a tick
            // redraws only when no UpdateStatus call arrived during about the last interval.
            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            updateMonitorStatusTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateMonitorStatusTimer_Elapsed);
            updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// クローズボタン押下時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the position, and then FormClosed, which stops
            // both timers.
            Close();
        }

        /// <summary>
        /// ウインドウ終了時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void AllaganRotDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The rectangle is stored only in the normal state, so a minimized or maximized window
            // never overwrites the saved position.
            if (this.WindowState == FormWindowState.Normal)
            {
                // ウィンドウ位置の保持
                mainForm.Config.RectAllaganRotStatusWindow = Utility.WindowRectToString(this);
                // The string from WindowRectToString is what Load later passes to
                // RestoreWindowRect.
                mainForm.Config.SaveXMLConfigure();
            }
        }

        /// <summary>
        /// ウインドウ終了後の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void AllaganRotDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // タイマーを停止する
            if (foregroundWindowCheckTimer != null)
            {
                // Each timer is stopped before it is disposed; the null checks cover a close that
                // happens before Load has created the timers.
                foregroundWindowCheckTimer.Stop();
                foregroundWindowCheckTimer.Dispose();
            }
            if (updateMonitorStatusTimer != null)
            {
                updateMonitorStatusTimer.Stop();
                updateMonitorStatusTimer.Dispose();
            }
        }

        /// <summary>
        /// 前面ウィンドウ監視タイマー定期処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void foregroundWindowCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // 前面ウィンドウのプロセスIDが、自分のプロセスか
            // FF１４プロセスと一致する場合のみ表示する
            var activeProcess = Utility.GetActiveProcess();
            // Process Ids are compared, so the overlay counts as active when the foreground window
            // belongs to this application or to the monitored process.
            var selfProcess = System.Diagnostics.Process.GetCurrentProcess();
            // A null result here leaves only the comparison with this process able to make the
            // overlay active.
            var targetProcess = MemoryMonitor.Instance.GetProcess();
            bool isActive = false;

            // With no foreground process found, isActive stays false and the overlay is hidden.
            if (activeProcess != null)
            {
                if ((selfProcess != null && activeProcess.Id == selfProcess.Id)
                    || (targetProcess != null && activeProcess.Id == targetProcess.Id))
                {
                    isActive = true;
                }
            }

            // Visibility is changed only on a transition, so the 200 ms ticks don't marshal to the
            // UI thread when nothing changed.
            if (this.Visible != isActive)
            {
                SetVisible(isActive);
            }
        }

        #endregion // コンストラクタ

        #region メソッド

        /// <summary>
        /// 色を再更新する
        /// </summary>
        public void UpdateColor()
        {
            // A caller on another thread re-enters this method through Invoke, which blocks until
            // the UI thread has run the redraw.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    UpdateColor();
                });
                return;
            }

            // 表示情報を更新する
            UpdateView();
        }

        /// <summary>
        /// スケールを設定する
        /// </summary>
        /// <param name="scale"></param>
        public void SetScale(int scale)
        {
            // The new scale is only recorded here. Refresh paints synchronously, and that paint
            // moves the button and commits nextScale into scale. A value of 0 means no change is
            // pending, so 0 can't be requested as a scale.
            nextScale = scale;
            this.Refresh();
        }

        /// <summary>
        /// 描画が必要になったら呼ばれる
        /// </summary>
        /// <param name="e">ペイントイベント情報</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The button is laid out on the first paint after UpdateView has filled the buffer (it
            // clears isFirstBuf), and again whenever SetScale has left a pending scale.
            if ((this.isFirst && !this.isFirstBuf) || nextScale != 0)
            {
                this.isFirst = false;
                // Example at scale 150: Left = 230 * 150 / 100 = 345 and Width = Height = 18 * 150
                // / 100 = 27; at 100 the button sits at x 230 and is 18 pixels square.
                float scale = nextScale == 0 ? this.scale : nextScale;

                this.btnClose.Left = (int)(230.0F * scale / 100.0F);
                this.btnClose.Top = 1;
                this.btnClose.Width = (int)(18.0F * scale / 100.0F);
                this.btnClose.Height = this.btnClose.Width;
                // The designer creates the button hidden, so it appears only once this first
                // placement has run.
                this.btnClose.Visible = true;

                // 拡大率を確定する
                if (nextScale != 0)
                {
                    // Committing before the copy below means this same paint already draws the
                    // buffer at the new scale.
                    this.scale = nextScale;
                    nextScale = 0;
                }
            }

            // OnPaint takes the same lock as UpdateView, so a half-drawn buffer is never copied to
            // the screen.
            lock (this.bmpBuf)
            {
                // At 100 the buffer is copied without resampling. Otherwise the whole buffer is
                // stretched from the top-left corner: for example, a 250-pixel-wide buffer at
                // scale 150 covers 375 pixels.
                if (100 == this.scale)
                {
                    e.Graphics.DrawImageUnscaled(this.bmpBuf, 0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);
                }
                else
                {
                    e.Graphics.DrawImage(
                        this.bmpBuf,
                        new RectangleF(0.0F, 0.0F, (float)this.bmpBuf.Width * this.scale / 100.0F, (float)this.bmpBuf.Height * this.scale / 100.0F),
                        new RectangleF(0.0F, 0.0F, this.bmpBuf.Width, this.bmpBuf.Height),
                        GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// ステータス更新タイマー定期処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void updateMonitorStatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is disabled while the handler runs, so ticks can't overlap when a redraw
            // that waits on the UI thread outlasts the interval. Re-enabling it at the end starts
            // a fresh interval.
            updateMonitorStatusTimer.Enabled = false;

            // 最後に更新されたタイミングから一定時間弱アップデートが入らない場合のみ更新
            TimeSpan ts = DateTime.Now.Subtract(this.lastUpdateStatusDT);
            // Example: after an UpdateStatus 40 ms ago, ts is 40 and the tick is skipped; after
            // 100 ms or more with no update, the view is redrawn so the remaining seconds advance.
            // Because lastUpdateStatusDT starts at MinValue, the first tick always redraws.
            if (ts.TotalMilliseconds >= FORCE_UPDATE_INTERVAL)
            {
                UpdateView();
            }

            updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// 表示情報を強制的に更新する
        /// </summary>
        public void ForceUpdateView()
        {
            // UpdateView only invalidates, which paints later; Refresh forces the paint at once.
            this.UpdateView();
            this.Refresh();
        }

        /// <summary>
        /// ステータス情報を更新する
        /// </summary>
        /// <param name="charList">キャラクター情報一覧</param>
        public void UpdateStatus(List<AllaganRotStatusData> charList)
        {
            // 最終更新日時を更新
            this.lastUpdateStatusDT = DateTime.Now;

            // リストを更新する
            lock (statusList)
            {
                // The clear and the refill happen under the list lock, so UpdateView never draws a
                // half-replaced list; only the elements are taken over, not the caller's list
                // object.
                this.statusList.Clear();
                this.statusList.AddRange(charList);
            }

            // 表示情報を更新する
            UpdateView();
        }

        /// <summary>
        /// 表示情報を更新する
        /// </summary>
        private void UpdateView()
        {
            // 例外回避策としてとりあえずメソッド全文囲う
            try
            {
                // A redraw requested from a timer or another caller can arrive after the form is
                // gone, so a disposed form is left alone.
                if (this.IsDisposed)
                {
                    return;
                }

                // ペイントイベント起こして画面再描画
                if (this.InvokeRequired)
                {
                    // Invoke is synchronous, so a pool-thread caller waits for the UI thread. Any
                    // exception from the check or the marshalled call ends this call silently.
                    this.Invoke((MethodInvoker)delegate
                    {
                        UpdateView();
                    });
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            // Locks are always taken buffer first, then list. OnPaint takes only the buffer and
            // UpdateStatus only the list, so no two paths wait on each other in opposite order.
            lock (this.bmpBuf)
            lock (this.statusList)
            {
                // Clearing this flag is what allows OnPaint to place the close button for the
                // first time.
                isFirstBuf = false;

                Graphics g = Graphics.FromImage(bmpBuf);

                Font titleFont = new Font(this.Font, FontStyle.Bold);
                // Colours are read from the current pattern on every redraw, which is how
                // UpdateColor takes effect.
                Brush bkBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                Pen borderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder, 1);
                Brush normalTextBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

                // タイトル部
                Rectangle titleRect = new Rectangle(0, 0, 250, 20);
                // Only the title band and the status frame are painted. Pixels the buffer leaves
                // untouched show the form's BackColor, which the designer also sets as
                // TransparencyKey, so the gap at y 21 to 23 is see-through.
                g.FillRectangle(bkBrush, titleRect);
                g.DrawRectangle(borderPen, titleRect);

                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                g.DrawString("[ Allagan Rot Helper ]", titleFont, normalTextBrush, new Rectangle(titleRect.X, titleRect.Y + 1, titleRect.Width, titleRect.Height), strFormat);

                // ステータス表示部枠
                Rectangle statusRect = new Rectangle(0, 24, 250, 20 * 8 + 4);
                // The frame is 20 * 8 + 4 = 164 pixels tall, which is room for eight rows of 20
                // pixels plus margin.
                g.FillRectangle(bkBrush, statusRect);

                // DateTime ticks are 100-nanosecond units, so dividing by 10,000,000 gives whole
                // seconds since the DateTime epoch. RotTime and AntiBodyRotTime are compared
                // against this value, so they must be absolute times in the same seconds base.
                long nowSec = DateTime.Now.Ticks / 10000000; // 現在の秒数
                // Ellipsis trimming stays set for every cell drawn in the loop, so a long name is
                // shortened inside its 138-pixel cell.
                strFormat.Trimming = StringTrimming.EllipsisCharacter;

                Brush lotBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusLot);
                Brush antiBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusRegist);
                for (int i = 0; i < statusList.Count; i++)
                {
                    // Rows start at y 26 and step by 20 (row 0 at 26, row 2 at 66); text sits 2
                    // pixels lower inside each row.
                    int posY = 2 + 24 + i * 20;
                    AllaganRotStatusData data = statusList[i];

                    // ロール表示
                    string roll = "対象外".Equals(data.RollName) ? "－" : data.RollName;
                    // The single StringFormat is reused, so its alignment is reset per column: the
                    // role is centred, while the name and the time are left-aligned.
                    strFormat.Alignment = StringAlignment.Center;
                    g.DrawString(roll, this.Font, normalTextBrush, new Rectangle(2, posY + 2, 20, 16), strFormat);

                    // キャラ名表示
                    strFormat.Alignment = StringAlignment.Near;
                    g.DrawString(data.Name, this.Font, normalTextBrush, new Rectangle(26, posY + 2, 138, 16), strFormat);

                    string remainTimeStr = "";
                    Brush remainTimeBrush = null;
                    // The rot time takes precedence over the antibody time, and a value of 0 or
                    // less counts as unset. Example: RotTime = nowSec + 12 shows "ロット[12s]" in the
                    // lot colour. A time equal to nowSec still shows 0s, and once both times have
                    // passed a dash is drawn in the normal colour.
                    if (data.RotTime > 0
                        && data.RotTime - nowSec >= 0)
                    {
                        // ロット時間内
                        long remainTime = (data.RotTime - nowSec);
                        remainTimeStr = "ロット[" + remainTime + "s]";
                        remainTimeBrush = lotBrush;
                    }
                    else if (data.AntiBodyRotTime > 0
                        && data.AntiBodyRotTime - nowSec >= 0)
                    {
                        // 抗体ロット時間内
                        long remainTime = (data.AntiBodyRotTime - nowSec);
                        remainTimeStr = "抗体[" + remainTime + "s]";
                        remainTimeBrush = antiBrush;
                    }
                    else
                    {
                        // いずれでもない
                        remainTimeStr = "-";
                        remainTimeBrush = normalTextBrush;
                    }
                    // The time is drawn in the bold title font and the brush chosen above, in the
                    // 78-pixel cell at x 170.
                    g.DrawString(remainTimeStr, titleFont, remainTimeBrush, new Rectangle(170, posY + 2, 78, 16), strFormat);

                    // 区切り
                    if (i != statusList.Count - 1)
                    {
                        // Separators go only between rows, 18 pixels into each row, with none
                        // after the last row.
                        g.DrawLine(borderPen, 2, posY + 18, 248, posY + 18);
                    }
                }
                // These two brushes exist only for the loop and are released right after it; the
                // remaining GDI objects are disposed below.
                antiBrush.Dispose();
                lotBrush.Dispose();

                // ステータス表示部枠
                g.DrawRectangle(borderPen, statusRect);

                strFormat.Dispose();
                borderPen.Dispose();
                bkBrush.Dispose();
                normalTextBrush.Dispose();
                titleFont.Dispose();
                g.Dispose();
            }

            // 画面再描画を促す
            this.Invalidate();
        }

        /// <summary>
        /// 表示/非表示を切り替える
        /// </summary>
        /// <param name="isVisible">表示するか</param>
        private void SetVisible(bool isVisible)
        {
            // Every exception is swallowed, including those from marshalling to a form that closes
            // in the meantime, so no exception leaves this method and reaches the timer thread.
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (this.InvokeRequired)
                {
                    try
                    {
                        this.Invoke((MethodInvoker)delegate
                        {
                            SetVisible(isVisible);
                        });
                    }
                    catch (Exception)
                    {
                    }
                    return;
                }

                this.Visible = isVisible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 不透明度を変更する
        /// </summary>
        /// <param name="opacity">不透明度</param>
        public void SetOpacity(int opacity)
        {
            // Opacity is a percentage, so 80 becomes 0.8; errors during marshalling or the
            // assignment are ignored, but the disposed check runs outside the try.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        SetOpacity(opacity);
                    });
                    return;
                }
                this.Opacity = opacity / 100.0;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// フォームがマウスでクリックされたときに発生します。
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">イベント引数。</param>
        private void AllaganRotDialog_MouseDown(object sender, MouseEventArgs e)
        {
            // The press offset is stored negated so MouseMove can add it back. Example: a press at
            // (10,5) followed by a move to (14,7) shifts the window by (4,2).
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // 左クリックの時
                mousePoint = new Point(-e.X, -e.Y);
            }
        }

        /// <summary>
        /// フォームまたはコントロール上をマウスが移動したときに発生します。
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">イベント引数。</param>
        private void AllaganRotDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Mouse coordinates are relative to the window, which has already moved, so the
                // offset stays constant and each event applies only the new displacement.
                this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
            }
        }
        #endregion //メソッド
    }
}
