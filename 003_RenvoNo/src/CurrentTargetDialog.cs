/*
 * Draws a borderless, always-on-top overlay with the current target's name, its HP as a gradient
 * gauge with amount and percentage, and its straight-line distance from the player. MainForm's
 * ArrivalPCData and ArrivalTargetData events are subscribed in Load and released in FormClosed.
 * Each one stores the newest player or target object and redraws an off-screen bitmap, which
 * OnPaint copies to the window at the current scale. A 200 ms timer shows the overlay only while
 * this process or the process from MemoryMonitor owns the foreground window. Redraws happen only
 * when data arrives or when colour or scale changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Timers;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using ActorEntity = Sharlayan.Core.ActorItem;
using TargetEntity = Sharlayan.Core.TargetInfo;

namespace RenvoNo
{
    /// <summary>
    /// カレントターゲットダイアログ
    /// </summary>
    public partial class CurrentTargetDialog : Form
    {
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
        /// プレイヤーキャラクター情報
        /// </summary>
        private ActorEntity playerInfo;

        /// <summary>
        /// 対象情報
        /// </summary>
        private TargetEntity targetInfo;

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
        /// <param name="mainForm">メインフォーム</param>
        public CurrentTargetDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            // The scale is a percentage from configuration and is read before the first paint; 100
            // copies the buffer one to one.
            this.scale = this.mainForm.Config.WidgetScale;

            // btnClose exists only after this call, so nothing above may touch it.
            InitializeComponent();
        }

        /// <summary>
        /// フォームロード時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void CurrentTargetDialog_Load(object sender, EventArgs e)
        {
            // 常時最前面に設定
            this.TopMost = true;

            // 不透明度変更
            SetOpacity(this.mainForm.Config.WidgetOpacity);

            // 画面サイズを復元する
            Utility.RestoreWindowRect(this, this.mainForm.Config.RectCurrentTargetWindow, false);

            // バッファ生成
            bmpBuf = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);

            // 表示情報を更新する
            UpdateView();

            // イベントハンドラ登録
            this.mainForm.ArrivalPCData += new EventHandler<GenericEventArgs>(mainForm_ArrivalPCData);
            // From here on every arrival redraws the buffer, which is why bmpBuf is created before
            // these subscriptions; both are undone in FormClosed.
            this.mainForm.ArrivalTargetData += new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);

            // 前面ウィンドウ監視タイマーを稼働させる
            foregroundWindowCheckTimer = new System.Timers.Timer();
            // A 200 ms poll keeps visibility in step with whichever window currently has the
            // focus.
            foregroundWindowCheckTimer.Interval = 200.0;
            foregroundWindowCheckTimer.Elapsed += new ElapsedEventHandler(foregroundWindowCheckTimer_Elapsed);
            foregroundWindowCheckTimer.Enabled = true;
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
            // belongs to this application or to the monitored process; a null monitored process
            // leaves only the self comparison.
            var selfProcess = System.Diagnostics.Process.GetCurrentProcess();
            var targetProcess = MemoryMonitor.Instance.GetProcess();
            bool isActive = false;

            if (activeProcess != null)
            {
                if ((selfProcess != null && activeProcess.Id == selfProcess.Id)
                    || (targetProcess != null && activeProcess.Id == targetProcess.Id))
                {
                    isActive = true;
                }
            }

            // Visibility changes only on a transition, so ticks with no change don't marshal to
            // the UI thread.
            if (this.Visible != isActive)
            {
                SetVisible(isActive);
            }
        }

        /// <summary>
        /// 表示/非表示を切り替える
        /// </summary>
        /// <param name="isVisible">表示するか</param>
        private void SetVisible(bool isVisible)
        {
            // The call is marshalled to the UI thread, and an exception from Invoke is ignored.
            // The disposed check is made only on the UI thread, just before the assignment.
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

            if (!this.IsDisposed)
            {
                this.Visible = isVisible;
            }
        }

        /// <summary>
        /// Closeボタン押下時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the position, and then FormClosed, which
            // unsubscribes and stops the timer.
            Close();
        }

        /// <summary>
        /// ウインドウ終了後の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void CurrentTargetDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // イベントハンドラ開放
            this.mainForm.ArrivalPCData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalPCData);
            // Removing with a new delegate works because delegates compare equal by target and
            // method. Without this, MainForm's events would keep a reference to the closed dialog
            // and keep calling its handlers.
            this.mainForm.ArrivalTargetData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);

            // 前面ウィンドウ監視タイマーを停止する
            if (foregroundWindowCheckTimer != null)
            {
                // The null check covers a close that happens before Load has created the timer.
                foregroundWindowCheckTimer.Stop();
                foregroundWindowCheckTimer.Dispose();
            }
        }

        /// <summary>
        /// ウインドウ終了時の処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void TargetDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The rectangle is stored only in the normal state, so a minimized or maximized window
            // never overwrites the saved position.
            if (this.WindowState == FormWindowState.Normal)
            {
                // ウィンドウ位置の保持
                mainForm.Config.RectCurrentTargetWindow = Utility.WindowRectToString(this);
                // The saved string is read back by RestoreWindowRect in Load.
                mainForm.Config.SaveXMLConfigure();
            }
        }

        /// <summary>
        /// プレイヤーキャラクター情報取得通知処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">パラメータ</param>
        void mainForm_ArrivalPCData(object sender, GenericEventArgs e)
        {
            // Only a non-empty list of actor items is accepted; null, another type or an empty
            // list leaves the previous player data in place.
            if (e == null || e.Value == null)
            {
                return;
            }

            if (!(e.Value is List<ActorEntity>))
            {
                return;
            }

            List<ActorEntity> charList = (List<ActorEntity>)e.Value;
            if (charList.Count == 0)
            {
                return;
            }

            // The first element is taken as the player, and its X, Y and Z feed the distance shown
            // beside the target name.
            this.playerInfo = charList[0];
            UpdateView();
        }

        /// <summary>
        /// ターゲット情報取得通知処理
        /// </summary>
        /// <param name="sender">発信元オブジェクト</param>
        /// <param name="e">パラメータ</param>
        void mainForm_ArrivalTargetData(object sender, GenericEventArgs e)
        {
            // The value is stored as it is, including null; a null target, or one with no
            // CurrentTarget, is drawn as "(no data)" with an empty gauge.
            this.targetInfo = (TargetEntity)e.Value;
            UpdateView();
        }
        #endregion // コンストラクタ

        #region メソッド

        /// <summary>
        /// 色を再更新する
        /// </summary>
        public void UpdateColor()
        {
            // A caller on another thread re-enters this method through Invoke, and the redraw then
            // picks up the current colour pattern.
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
            // moves the button and commits it. A value of 0 means nothing is pending.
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

            // The button is laid out on the first paint after UpdateView has filled the buffer,
            // and again whenever SetScale has left a pending scale.
            if ((this.isFirst && !this.isFirstBuf) || nextScale != 0)
            {
                this.isFirst = false;
                // Example at scale 120: Left = 230 * 1.2 = 276 and Width = Height = 18 * 1.2 =
                // 21.6, truncated to 21.
                float scale = nextScale == 0 ? this.scale : this.nextScale;

                this.btnClose.Left = (int)(230.0F * scale / 100.0F);
                this.btnClose.Top = 1;
                this.btnClose.Width = (int)(18.0F * scale / 100.0F);
                this.btnClose.Height = this.btnClose.Width;
                this.btnClose.Visible = true;

                // 拡大率を確定する
                if (nextScale != 0)
                {
                    // Committing before the copy below means this same paint already uses the new
                    // scale.
                    this.scale = nextScale;
                    nextScale = 0;
                }
            }

            // The same lock as UpdateView keeps a half-drawn buffer off the screen.
            lock (this.bmpBuf)
            {
                // At 100 the buffer is copied without resampling. Otherwise it is stretched from
                // the top-left corner: for example, a 260-pixel-wide buffer at scale 80 covers 208
                // pixels.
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
        /// 表示情報を更新する
        /// </summary>
        private void UpdateView()
        {
            // Any exception while drawing is swallowed, and the window is still invalidated below.
            try
            {
                // Handlers and UpdateColor serialize their redraws on the buffer lock, which
                // OnPaint also takes.
                lock (this.bmpBuf)
                {
                    // Clearing this flag is what allows OnPaint to place the close button for the
                    // first time.
                    isFirstBuf = false;

                    Graphics g = Graphics.FromImage(bmpBuf);

                    // 文字フォント
                    Font font = new Font(this.Font, ColorPatternManager.Instance.GetColorPattern().IsBold ? FontStyle.Bold : FontStyle.Regular);

                    // ブラシ
                    Brush bkBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                    // The font weight and every colour come from the current pattern on each
                    // redraw, which is how UpdateColor takes effect.
                    Pen borderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder, 1);
                    Pen gaugeBorderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().TargetHPGageBorder, 1);
                    Brush normalTextBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

                    // タイトル部
                    Rectangle titleRect = new Rectangle(0, 0, 250, 20);
                    // Only the title band and the content frame are painted. Untouched buffer
                    // pixels show the form's BackColor, which equals its TransparencyKey, so the
                    // gap at y 21 to 23 is see-through.
                    g.FillRectangle(bkBrush, titleRect);
                    g.DrawRectangle(borderPen, titleRect);

                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = StringAlignment.Center;
                    strFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString("[ Current Target ]", font, normalTextBrush, new Rectangle(titleRect.X, titleRect.Y + 1, titleRect.Width, titleRect.Height), strFormat);

                    // 共通部分
                    Rectangle contentRect = new Rectangle(0, 24, 250, 40);
                    // The content frame spans y 24 to 64 and holds the name row at y 26 and the
                    // gauge at y 44.
                    g.FillRectangle(bkBrush, contentRect);
                    g.DrawRectangle(borderPen, contentRect);

                    Rectangle charNameRect = new Rectangle(2, 26, 242, 16);
                    ActorEntity targetData = null;
                    // Target data is used only when both the target info and its CurrentTarget are
                    // non-null.
                    if (this.targetInfo != null
                        && this.targetInfo.CurrentTarget != null)
                    {
                        targetData = this.targetInfo.CurrentTarget;
                    }

                    // The name cell is 44 pixels narrower than its row (198 against 242), which
                    // leaves room on the right for the distance drawn later across the full row.
                    Rectangle charName = new Rectangle(charNameRect.X, charNameRect.Y, charNameRect.Width - 44, charNameRect.Height);
                    strFormat.Alignment = StringAlignment.Near;
                    strFormat.LineAlignment = StringAlignment.Center;
                    strFormat.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString(targetData == null ? "(no data)" : targetData.Name, font, normalTextBrush, new Rectangle(charName.X, charName.Y + 1, charName.Width, charName.Height), strFormat);

                    Rectangle gaugeRect = new Rectangle(26, 44, 220, 16);
                    LinearGradientBrush gaugeBrush = new LinearGradientBrush(
                        gaugeRect,
                        ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackFrom,
                        ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackTo,
                        LinearGradientMode.Vertical);
                    // The full 220-pixel background is repainted on every redraw, which erases the
                    // previous HP bar before the new one is drawn.
                    g.FillRectangle(gaugeBrush, gaugeRect);
                    gaugeBrush.Dispose();

                    int hpWidth = 0;
                    if (targetData != null)
                    {
                        // HPPercent is used as a fraction: 0.5 gives 220 * 0.5 = 110 pixels. A
                        // width that truncates to 0 draws no bar and no bar border.
                        hpWidth = (int)(gaugeRect.Width * targetData.HPPercent);
                    }
                    if (hpWidth != 0)
                    {
                        // The front gradient is built on the bar's own rectangle, so it spans the
                        // same 16 pixels vertically as the background.
                        Rectangle hpRect = new Rectangle(26, 44, hpWidth, 16);
                        LinearGradientBrush hpBrush = new LinearGradientBrush(
                            hpRect,
                            ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontFrom,
                            ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontTo,
                        LinearGradientMode.Vertical);
                        g.FillRectangle(hpBrush, hpRect);
                        g.DrawRectangle(gaugeBorderPen, hpRect);
                        hpBrush.Dispose();
                    }

                    if (targetData != null)
                    {
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.LineAlignment = StringAlignment.Center;
                        strFormat.Trimming = StringTrimming.EllipsisCharacter;
                        // "#,0" inserts the culture's group separators, so 12345 is shown as
                        // 12,345, left-aligned over the gauge. The percentage below is
                        // right-aligned with two decimals, so 0.5 is shown as 50.00 with the
                        // culture's percent sign.
                        g.DrawString(targetData.HPCurrent.ToString("#,0"), font, normalTextBrush, new Rectangle(gaugeRect.X, gaugeRect.Y + 2, gaugeRect.Width, gaugeRect.Height), strFormat);
                        strFormat.Alignment = StringAlignment.Far;
                        g.DrawString(targetData.HPPercent.ToString("P2"), font, normalTextBrush, new Rectangle(gaugeRect.X, gaugeRect.Y + 2, gaugeRect.Width, gaugeRect.Height), strFormat);

                        // The distance needs player data, so it is left out until ArrivalPCData
                        // has supplied a player.
                        if (this.playerInfo != null)
                        {
                            // The distance is Euclidean in three dimensions, so offsets of 3, 4
                            // and 0 give 5.00. It is drawn across the full name row with the
                            // format still right-aligned, so it sits to the right of the shortened
                            // name.
                            double distance = Math.Sqrt(Math.Pow(targetData.X - playerInfo.X, 2) + Math.Pow(targetData.Y - playerInfo.Y, 2) + Math.Pow(targetData.Z - playerInfo.Z, 2));
                            g.DrawString(distance.ToString("F2"), font, normalTextBrush, new Rectangle(charNameRect.X, charNameRect.Y + 2, charNameRect.Width, charNameRect.Height), strFormat);
                        }
                    }

                    // The gauge border is drawn last so it lies on top of the HP bar.
                    g.DrawRectangle(gaugeBorderPen, gaugeRect);

                    // All GDI objects created in this pass are released here; the gradient brushes
                    // were released right after use.
                    strFormat.Dispose();
                    normalTextBrush.Dispose();
                    gaugeBorderPen.Dispose();
                    borderPen.Dispose();
                    bkBrush.Dispose();
                    font.Dispose();
                    g.Dispose();
                }
            }
            catch (Exception)
            {
            }

            // 画面再描画を促す
            this.Invalidate();
        }

        /// <summary>
        /// 不透明度を変更する
        /// </summary>
        /// <param name="opacity">不透明度</param>
        public void SetOpacity(int opacity)
        {
            // Opacity is a percentage, so 70 becomes 0.7; the disposed check runs on the UI thread
            // after any marshalling.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    SetOpacity(opacity);
                });
                return;
            }

            if (!this.IsDisposed)
            {
                this.Opacity = opacity / 100.0;
            }
        }

        /// <summary>
        /// フォームがマウスでクリックされたときに発生します。
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">イベント引数。</param>
        private void CurrentTargetDialog_MouseDown(object sender, MouseEventArgs e)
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
        private void CurrentTargetDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Mouse coordinates are relative to the already moved window, so the offset stays
                // constant and each event applies only the new displacement.
                this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
            }
        }

        #endregion //メソッド
    }
}
