/*
 * Shows a borderless, always-on-top overlay with the focus target's name, HP gauge, HP values and
 * its distance from the player. The form subscribes to the main form's PC and target data events,
 * keeps the latest player and target, and redraws everything into an off-screen bitmap that
 * OnPaint copies to the screen, scaled by a percentage. The bitmap doubles as the lock object
 * shared by drawing, painting and disposal. A 200 ms background timer hides the overlay unless
 * this process or the process from MemoryMonitor is in the foreground. The window position is
 * restored on load and saved on closing.
 */
using RenvoNo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ActorEntity = Sharlayan.Core.ActorItem;
using TargetEntity = Sharlayan.Core.TargetInfo;

namespace RenvoNo
{
    /// <summary>
    /// Focusターゲット機能ダイアログ
    /// </summary>
    public class FocusTargetDialog : Form
    {
        #region Private Member
        /// <summary>
        /// Source of Config (scale, opacity, saved window rectangle) and of the data arrival events
        /// this form subscribes to.
        /// </summary>
        private MainForm mainForm;                      // メインフォーム参照
        /// <summary> プレイヤー（自分）情報 </summary>
        private ActorEntity playerInfo;
        /// <summary> ターゲット情報 </summary>
        private TargetEntity targetInfo;
        /// <summary> バッファ用 </summary>
        private Bitmap bmpBuf;

        // ドラッグ移動対応
        private Point mousePoint = new Point(0, 0);     // マウス押下位置（判定基準はフォーム左上）
        /// <summary>
        /// Cleared in OnPaint once the close button has been placed for the first time.
        /// </summary>
        private bool isFirst = true;                    // 1回目の描画
        /// <summary>
        /// Cleared by the first UpdateView, so OnPaint places the close button only after the
        /// buffer holds a drawn image.
        /// </summary>
        private bool isFirstBuf = true;                 // 描画データ準備1回目
        private System.Timers.Timer foregroundWindowCheckTimer; // フォアグラウンドウィンドウチェック用タイマー
        /// <summary>
        /// Percentage: 100 draws the buffer 1:1, and 150 draws it one and a half times larger.
        /// </summary>
        private int scale;                              // 現在スケール倍率
        /// <summary>
        /// Zero means no pending change; OnPaint moves a non-zero value into scale and resets this
        /// to zero.
        /// </summary>
        private int nextScale;                          // 次回スケール倍率（設定時に0以外が上がる）
        #endregion


        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mainForm">メインフォーム参照</param>
        public FocusTargetDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            // Read before InitializeComponent so scale is already set when the first paint
            // happens.
            this.scale = this.mainForm.Config.WidgetScale;

            InitializeComponent();
        }
        #endregion


        #region Event Handler
        /// <summary>
        /// ロード時
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">EventArgs型</param>
        private void FocusTargetDialog_Load(object sender, EventArgs e)
        {
            // 常に前面に付ける
            this.TopMost = true;

            // 不透明度反映
            SetOpacity(this.mainForm.Config.WidgetOpacity);
            // ウィンドウ位置復元
            Utility.RestoreWindowRect(this, this.mainForm.Config.RectFocusTargetWindow, false);

            // バッファ作成
            bmpBuf = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            // The buffer must exist before this call and before the events below are subscribed,
            // because UpdateView locks on bmpBuf.
            UpdateView();       // 初期描画

            // 全PC情報受信通知
            this.mainForm.ArrivalPCData += new EventHandler<GenericEventArgs>(mainForm_ArrivalPCData);
            // ターゲット情報受信通知
            this.mainForm.ArrivalTargetData += new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);

            // フォアグラウンドウィンドウチェック用タイマー
            this.foregroundWindowCheckTimer = new System.Timers.Timer();
            // Checks the foreground window every 200 ms.
            this.foregroundWindowCheckTimer.Interval = 200;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler changes
            // visibility only through SetVisible, which marshals to the UI thread.
            this.foregroundWindowCheckTimer.Elapsed += foregroundWindowCheckTimer_Elapsed;
            this.foregroundWindowCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Keeps the overlay visible only while the active window belongs to this process or to the
        /// process returned by MemoryMonitor; any other foreground application, or none at all,
        /// hides it.
        /// </summary>
        private void foregroundWindowCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Process activeProcess = Utility.GetActiveProcess();
            Process myProcess = Process.GetCurrentProcess();
            Process ffxivProcess = MemoryMonitor.Instance.GetProcess();

            bool isVisible = false;
            if (activeProcess != null)
            {
                // Compares process IDs, and each comparison is skipped when its process is null.
                if ((myProcess != null && activeProcess.Id == myProcess.Id)
                    || (ffxivProcess != null && activeProcess.Id == ffxivProcess.Id))
                {
                    // フォアグラウンド切り替え
                    isVisible = true;
                }
            }

            // Calls SetVisible only when the state changes, which avoids an Invoke every 200 ms.
            if (this.Visible != isVisible)
            {
                SetVisible(isVisible);
            }
        }

        /// <summary>
        /// 表示状態を切り替える
        /// </summary>
        /// <param name="isVisible">表示ならtrue</param>
        private void SetVisible(bool isVisible)
        {
            // Called from the timer thread, so it re-enters itself on the UI thread through
            // Invoke.
            if (this.InvokeRequired)
            {
                try
                {
                    // Invoke can throw when the form is closing and its handle is gone; the
                    // exception is swallowed, so a tick that races with closing is dropped.
                    this.Invoke(new MethodInvoker(() => { this.SetVisible(isVisible); }));
                }
                catch (Exception)
                {
                    // (処理なし)
                }
                return;
            }

            // Guards against a queued call that arrives after the form has been disposed.
            if (!this.IsDisposed)
            {
                this.Visible = isVisible;
            }
        }

        /// <summary>
        /// 閉じるアイコン
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">EventArgs型</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// フォームクローズ後
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">FormClosedEventArgs型</param>
        private void FocusTargetDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 全PC情報受信通知解除
            this.mainForm.ArrivalPCData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalPCData);
            // ターゲット情報受信通知解除
            this.mainForm.ArrivalTargetData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);
            // フォアグラウンドウィンドウチェック用タイマー停止
            if (this.foregroundWindowCheckTimer != null)
            {
                // Stopped and disposed here so no further Elapsed events try to change a closed
                // form.
                this.foregroundWindowCheckTimer.Stop();
                this.foregroundWindowCheckTimer.Dispose();
            }
        }

        /// <summary>
        /// フォームクローズ前
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">EventArgs型</param>
        private void FocusTargetDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ウィンドウ位置保存
            if (this.WindowState == FormWindowState.Normal)
            {
                // Saved only in the Normal state, so a minimized or maximized rectangle is never
                // written to the configuration.
                this.mainForm.Config.RectFocusTargetWindow = Utility.WindowRectToString(this);
                this.mainForm.Config.SaveXMLConfigure();
            }
        }

        /// <summary>
        /// 全PC情報受信通知
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">全PC情報</param>
        private void mainForm_ArrivalPCData(object sender, GenericEventArgs e)
        {
            // ガード
            if (e == null || e.Value == null) { return; }
            // Only a List of ActorEntity is accepted; any other payload, and an empty list, leaves
            // the previous player unchanged.
            if (!(e.Value is List<ActorEntity>)) { return; }
            // The first entry is taken as the player and used later for the distance calculation.
            List<ActorEntity> data = (List<ActorEntity>)e.Value;
            if (data.Count == 0) { return; }

            // プレイヤー（自分）情報取得
            playerInfo = data[0];

            // Redraws even when the target has not changed, so the distance stays current as the
            // player moves.
            UpdateView();
        }

        /// <summary>
        /// ターゲット情報受信通知
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">ターゲット情報</param>
        private void mainForm_ArrivalTargetData(object sender, GenericEventArgs e)
        {
            // A null Value casts to null, which clears the target and shows "(no data)" on the
            // next redraw.
            targetInfo = (TargetEntity)e.Value;
            UpdateView();
        }
        #endregion


        #region Event
        /// <summary>
        /// 色変更
        /// </summary>
        public void UpdateColor()
        {
            // 他スレッドからのアクセスならInvokeで再帰する
            if (this.InvokeRequired)
            {
                // Invoke blocks the caller until the redraw has run on the UI thread.
                this.Invoke(new MethodInvoker(() => { this.UpdateColor(); }));
                return;
            }

            // ビュー更新
            UpdateView();
        }

        /// <summary>
        /// スケール変更
        /// </summary>
        /// <param name="scale">スケール倍率</param>
        public void SetScale(int scale)
        {
            // Only records the new scale; OnPaint applies it during the synchronous repaint
            // started by Refresh.
            this.nextScale = scale;
            this.Refresh();
        }

        /// <summary>
        /// バッファから描画
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The buffer is later drawn over whatever the base class painted.
            base.OnPaint(e);
            float fitScale;

            // 初回とスケール変更時に閉じるボタンを表示する
            if ((this.isFirst && !this.isFirstBuf) || this.nextScale != 0)
            {
                // The close button is positioned in client coordinates scaled by the percentage,
                // because the buffer is drawn scaled but the button is a real control.
                this.isFirst = false;
                // Uses the pending scale if one is set, otherwise the current one.
                fitScale = (this.nextScale == 0 ? this.scale : this.nextScale);

                // 閉じるボタン表示
                btnClose.Left = (int)(230f * fitScale / 100f);
                // For scale 150: Left = 230 * 150 / 100 = 345 and Width = Height = 18 * 150 / 100
                // = 27.
                btnClose.Top = 1;
                btnClose.Width = (int)(18f * fitScale / 100f);
                btnClose.Height = btnClose.Width;
                btnClose.Visible = true;

                if (this.nextScale != 0)
                {
                    // The new scale takes effect in this same paint, so the buffer below is
                    // already drawn at the new size.
                    this.scale = this.nextScale;
                    this.nextScale = 0;
                }
            }

            // バッファから描画する
            lock (this.bmpBuf)
            {
                // At 100 % the buffer is copied without resampling; otherwise it is stretched into
                // a destination scaled by scale/100, so a 260x70 buffer at 150 becomes 390x105.
                if (100 == this.scale)
                {
                    e.Graphics.DrawImageUnscaled(bmpBuf, 0, 0, e.ClipRectangle.Width, e.ClipRectangle.Height);
                }
                else
                {
                    e.Graphics.DrawImage(
                        bmpBuf
                        , new RectangleF(0, 0, bmpBuf.Width * (float)this.scale / 100, bmpBuf.Height * (float)this.scale / 100)
                        , new RectangleF(0, 0, bmpBuf.Width, bmpBuf.Height)
                        , GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// ビュー更新
        /// </summary>
        private void UpdateView()
        {
            // Any drawing exception, including one from a disposed bitmap, is swallowed;
            // Invalidate below still runs, and the last drawn buffer is shown.
            try
            {
                // Locked so OnPaint and Dispose never use the bitmap while it is being redrawn.
                lock (this.bmpBuf)
                {
                    // Marks the buffer as drawn at least once, which allows OnPaint to show the
                    // close button.
                    isFirstBuf = false;

                    // バッファクリア
                    Graphics g = Graphics.FromImage(bmpBuf);
                    Font font = new Font(this.Font, FontStyle.Bold);
                    // Colors come from the current color pattern each time, so UpdateColor only
                    // needs to call this method.
                    Brush bgBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                    Pen borderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                    Pen borderActivePen = new Pen(ColorPatternManager.Instance.GetColorPattern().TargetHPGageBorder);
                    Brush stringBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

                    // タイトルバー描画
                    Rectangle rect_Title = new Rectangle(0, 0, 250, 20);
                    // Drawn in unscaled buffer pixels; OnPaint applies the scale.
                    g.FillRectangle(bgBrush, rect_Title);
                    g.DrawRectangle(borderPen, rect_Title);

                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    // The text rectangle is shifted down one pixel relative to the title box.
                    g.DrawString("[ Focus Target ]", font, stringBrush, new Rectangle(rect_Title.X, rect_Title.Y + 1, rect_Title.Width, rect_Title.Height), sf);

                    // ターゲット描画
                    Rectangle rect_MainField = new Rectangle(0, 24, 250, 40);
                    g.FillRectangle(bgBrush, rect_MainField);
                    g.DrawRectangle(borderPen, rect_MainField);

                    ActorEntity target = null;
                    if (targetInfo != null && targetInfo.FocusTarget != null) { target = targetInfo.FocusTarget; }

                    Rectangle rect_Name = new Rectangle(2, 26, 242, 16);
                    // The name area is 242 - 44 = 198 pixels wide, leaving room on the right for
                    // the distance drawn right-aligned over the full name row.
                    Rectangle rect_NameLeft = new Rectangle(rect_Name.X, rect_Name.Y, rect_Name.Width - (20 + 24), rect_Name.Height);
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString((target == null ? "(no data)" : target.Name), font, stringBrush, new Rectangle(rect_NameLeft.X, rect_NameLeft.Y + 1, rect_NameLeft.Width, rect_NameLeft.Height), sf);

                    // HPゲージ
                    Rectangle rect_HPGage = new Rectangle(26, 44, 220, 16);
                    // The gauge background is painted every time, so an empty or missing target
                    // still shows a full-width empty bar.
                    LinearGradientBrush linearBrushHPGageBack = new LinearGradientBrush(rect_HPGage, ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackFrom, ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackTo, LinearGradientMode.Vertical);
                    g.FillRectangle(linearBrushHPGageBack, rect_HPGage);
                    linearBrushHPGageBack.Dispose();

                    int hpWidth = 0;
                    // HPPercent is a fraction (the P2 format below multiplies it by 100), so 0.5
                    // gives 220 * 0.5 = 110 pixels.
                    if (target != null) { hpWidth = (int)(rect_HPGage.Width * target.HPPercent); }

                    // A zero-width fill is skipped, which happens with no target or when HP rounds
                    // down to 0 pixels.
                    if (hpWidth != 0)
                    {
                        Rectangle rect_HPGageActive = new Rectangle(26, 44, hpWidth, 16);
                        LinearGradientBrush linearBrushHPGageFront = new LinearGradientBrush(rect_HPGageActive, ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontFrom, ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontTo, LinearGradientMode.Vertical);
                        g.FillRectangle(linearBrushHPGageFront, rect_HPGageActive);
                        g.DrawRectangle(borderActivePen, rect_HPGageActive);
                        linearBrushHPGageFront.Dispose();
                    }

                    if (target != null)
                    {
                        // HP
                        sf.Alignment = StringAlignment.Near;
                        // The current HP is left-aligned and the percentage right-aligned in the
                        // same gauge rectangle.
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Trimming = StringTrimming.EllipsisCharacter;
                        // "#,0" prints whole numbers with group separators, for example 12,345.
                        g.DrawString(target.HPCurrent.ToString("#,0"), font, stringBrush, new Rectangle(rect_HPGage.X, rect_HPGage.Y + 2, rect_HPGage.Width, rect_HPGage.Height), sf);

                        sf.Alignment = StringAlignment.Far;
                        g.DrawString(target.HPPercent.ToString("P2"), font, stringBrush, new Rectangle(rect_HPGage.X, rect_HPGage.Y + 2, rect_HPGage.Width, rect_HPGage.Height), sf);

                        // 距離
                        if (this.playerInfo != null)
                        {
                            double distance = Math.Sqrt(
                                Math.Pow(target.X - this.playerInfo.X, 2) + Math.Pow(target.Y - this.playerInfo.Y, 2) + Math.Pow(target.Z - this.playerInfo.Z, 2));
                            // sf is still right-aligned here, so the distance sits at the right
                            // end of the name row.
                            g.DrawString(distance.ToString("F2"), font, stringBrush, new Rectangle(rect_Name.X, rect_Name.Y + 2, rect_Name.Width, rect_Name.Height), sf);
                        }
                    }

                    // The gauge border is drawn last so it stays on top of both fills and the
                    // text.
                    g.DrawRectangle(borderActivePen, rect_HPGage);

                    // 解放
                    sf.Dispose();
                    stringBrush.Dispose();
                    borderActivePen.Dispose();
                    borderPen.Dispose();
                    bgBrush.Dispose();
                    font.Dispose();
                    g.Dispose();
                }
            }
            catch(Exception)
            {
                // 領域外参照など
            }

            // フォームを再描画する
            this.Invalidate();
        }

        /// <summary>
        /// 不透明度設定
        /// </summary>
        /// <param name="opacity">不透明度[0～100]</param>
        public void SetOpacity(int opacity)
        {
            // 他スレッドからのアクセスならInvokeで再帰する
            if (this.InvokeRequired)
            {
                // Invoke makes the change on the UI thread that owns the form.
                this.Invoke(new MethodInvoker(() => { this.SetOpacity(opacity); }));
                return;
            }

            if (!this.IsDisposed)
            {
                // Maps 0–100 to the 0.0–1.0 range Form.Opacity expects; 80 gives 0.8.
                this.Opacity = opacity / 100.0;
            }
        }
        #endregion


        #region Mouse Event Handler
        /// <summary>
        /// ドラッグ用左クリック検出
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">MouseEventArgs型</param>
        private void FocusTargetDialog_MouseDown(object sender, MouseEventArgs e)
        {
            // 左クリック検出
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Stores the negated press position in client coordinates, so MouseMove can add
                // the new position to get the drag offset.
                this.mousePoint = new Point(-e.X, -e.Y);
            }
        }

        /// <summary>
        /// ドラッグ用左クリック検出中
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">MouseEventArgs型</param>
        private void FocusTargetDialog_MouseMove(object sender, MouseEventArgs e)
        {
            // 左クリック検出中
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Moves the form by the cursor's movement since the press: pressing at (10,5) and
                // moving to (15,8) shifts the form by (5,3).
                this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hidden at design time; OnPaint shows and sizes it for the current scale.
        /// </summary>
        private Button btnClose;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup, followed by release of the drawing buffer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // バッファ解放
            if (disposing && (bmpBuf != null))
            {
                // Takes the same lock as UpdateView and OnPaint so the bitmap is not disposed
                // while it is being drawn.
                lock (bmpBuf)
                {
                    bmpBuf.Dispose();
                }
            }
            // Base disposal runs last, after the buffer has been released.
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Image = global::RenvoNo.Properties.Resources.close;
            this.btnClose.Location = new System.Drawing.Point(230, 12);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(18, 18);
            this.btnClose.TabIndex = 1;
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FocusTargetDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
            this.ClientSize = new System.Drawing.Size(260, 70);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FocusTargetDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "FocusTargetDialog";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FocusTargetDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FocusTargetDialog_FormClosed);
            this.Load += new System.EventHandler(this.FocusTargetDialog_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FocusTargetDialog_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FocusTargetDialog_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
