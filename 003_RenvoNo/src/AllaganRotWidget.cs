/*
 * Draws a borderless overlay that lists characters, each with a role mark, a name and a countdown
 * for one of two timed states. Status lists arrive through UpdateStatus, which copies them into a
 * locked list and redraws at once. A 100 ms timer is started when the form loads and stopped when
 * it is disposed. It redraws whenever no update has come in for that long, so the countdowns keep
 * moving. UpdateViewHelper draws into the inherited bmpBuf under locks on that buffer and the
 * list, using colors from ColorPatternManager's current pattern.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenvoNo {
    public class AllaganRotWidget : BaseWidget {
        /// <summary>
        /// Serves both as the timer period and as the minimum gap in milliseconds since the last
        /// UpdateStatus before the timer redraws on its own.
        /// </summary>
        private const int FORCE_UPDATE_INTERVAL = 100;
        private AllaganRotConfigDialog parent;
        private System.Timers.Timer updateMonitorStatusTimer;
        private System.ComponentModel.IContainer components;
        private List<AllaganRotStatusData> statusList = new List<AllaganRotStatusData>();
        /// <summary>
        /// Starts at MinValue, so the gap from it to now is far over 100 ms and the first timer
        /// tick always redraws.
        /// </summary>
        private DateTime lastUpdateStatusDT = DateTime.MinValue;

        public AllaganRotWidget(MainForm mainForm, AllaganRotConfigDialog parent) : base(mainForm, "RectAllaganRotWidget") {
            this.parent = parent;
            InitializeComponent();
        }
        ~AllaganRotWidget() {
        }

        /// <summary>
        /// キャラクタリスト画面の破棄
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">イベント引数</param>
        private void AllaganRotDialog_Disposed(object sender, EventArgs e) {
            if (updateMonitorStatusTimer != null) {
                updateMonitorStatusTimer.Stop();
                updateMonitorStatusTimer.Dispose();
            }
        }

        /// <summary>
        /// キャラクタリスト画面のロード
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">イベント引数</param>
        private void AllaganRotDialog_Load(object sender, System.EventArgs e) {
            // Hooked at load time so that the timer created below is stopped and disposed along
            // with the form.
            this.Disposed += new EventHandler(AllaganRotDialog_Disposed);

            // Without a SynchronizingObject, a System.Timers.Timer raises Elapsed on a thread-pool
            // thread rather than the UI thread.
            updateMonitorStatusTimer = new System.Timers.Timer();
            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            updateMonitorStatusTimer.Elapsed += new System.Timers.ElapsedEventHandler(updateMonitorStatusTimer_Elapsed);
            updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// 監視状況アップデートタイマ
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">イベント引数</param>
        private void updateMonitorStatusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {

            try {
                // The timer is switched off while the view is redrawn so Elapsed calls cannot
                // overlap; it is switched back on after UpdateView, which catches its own
                // exceptions, so a failed redraw does not stop the polling.
                updateMonitorStatusTimer.Enabled = false;

                // 最終更新もある程度の時間が経てば強制的に更新する。
                TimeSpan ts = DateTime.Now.Subtract(this.lastUpdateStatusDT);
                // Example: if UpdateStatus ran 40 ms ago this tick skips the redraw; if it ran 120
                // ms ago the view is redrawn, so the seconds shown keep counting down without new
                // data.
                if (ts.TotalMilliseconds >= FORCE_UPDATE_INTERVAL) {
                    this.UpdateView();
                }

                updateMonitorStatusTimer.Enabled = true;

            } catch (Exception) {
                // ignored
            }

        }
        /// <summary>
        /// 監視状況の強制更新
        /// </summary>
        public void ForceUpdateView() {
            this.UpdateView();
            // Refresh repaints right away instead of waiting for the repaint that the helper's
            // Invalidate only queues.
            this.Refresh();
        }

        public void UpdateStatus(List<AllaganRotStatusData> charList) {
            // Stamped before the redraw so that the timer holds off its own redraw for the next
            // 100 ms.
            this.lastUpdateStatusDT = DateTime.Now;
            lock(statusList) {
                statusList.Clear();
                // AddRange copies the element references, so later changes to the caller's list do
                // not reach statusList, though the entry objects themselves are shared.
                statusList.AddRange(charList);
            }

            this.UpdateView();
        }

        /// <summary>
        /// ビューの更新
        /// </summary>
        protected override void UpdateViewHelper() {

            lock (bmpBuf)
            lock (statusList) {
                isFirstBuf = false;

                System.Drawing.Graphics g = Graphics.FromImage(bmpBuf);

                // フォント
                Font fontSmallBold = new Font(this.Font, FontStyle.Bold);

                // ブラシ
                Brush bkBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);

                // ペン
                Pen borderPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);

                // 文字
                Brush fontBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

                // タイトル背景
                Rectangle titleRect = new Rectangle(0, 0, 250, 20);
                g.FillRectangle(bkBrush, titleRect);

                // タイトル背景の枠線
                g.DrawRectangle(borderPen, titleRect);

                // フォーマット
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;

                // タイトル
                g.DrawString("[ Allagan Rot Helper ]", fontSmallBold, fontBrush, new Rectangle(titleRect.X, titleRect.Y + 1, titleRect.Width, titleRect.Height), sf);

                // キャラクタ一欄背景
                Rectangle listRect = new Rectangle(0, 24, 250, 172 - 8);
                // listRect spans y=24 to 188 and rows start at 26+20i, so rows 0 to 7 fit inside
                // it, with row 7's text ending at y=184.
                g.FillRectangle(bkBrush, listRect);

                // Integer division by 10,000,000 turns 100-ns ticks into whole seconds, the unit
                // RotTime and AntiBodyRotTime are compared in; e.g. RotTime = nowTick + 45 draws
                // "ロット[45s]".
                long nowTick = DateTime.Now.Ticks / (10000 * 1000);

                sf.Trimming = StringTrimming.EllipsisCharacter;

                Brush lotBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusLot);
                Brush antiBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusRegist);

                // statusList is read under the lock UpdateStatus uses, so it cannot be cleared and
                // refilled during this loop.
                for (int i = 0; i < statusList.Count; i++) {
                    int offsetY1 = 24 + 2 + i * 20;

                    AllaganRotStatusData entry = statusList[i];

                    string roll = entry.RollName;
                    // A role equal to "対象外" is drawn as a single dash in the 20-pixel role column.
                    if ("対象外".Equals(entry.RollName)) {
                        roll = "－";
                    }

                    // ロール
                    sf.Alignment = StringAlignment.Center;
                    g.DrawString(roll, Font, fontBrush, new Rectangle(2, offsetY1 + 2, 20, 16), sf);

                    // キャラ名
                    sf.Alignment = StringAlignment.Near;
                    g.DrawString(entry.Name, Font, fontBrush, new Rectangle(26, offsetY1 + 2, 138, 16), sf);

                    string rotStr = "";
                    Brush strBrush = null;
                    // The lot countdown takes priority when both times lie ahead. A remaining time
                    // of exactly 0 still shows "0s". A zero or past time falls through to the
                    // antibody check and then to "-".
                    if (entry.RotTime > 0 && (entry.RotTime - nowTick >= 0)) {
                        long remainSec = entry.RotTime - nowTick;
                        rotStr = "ロット[" + remainSec + "s]";
                        strBrush = lotBrush;
                    } else if (entry.AntiBodyRotTime > 0 && (entry.AntiBodyRotTime - nowTick >= 0)) {
                        long remainSec = entry.AntiBodyRotTime - nowTick;
                        rotStr = "抗体[" + remainSec + "s]";
                        strBrush = antiBrush;
                    } else {
                        rotStr = "-";
                        strBrush = fontBrush;
                    }
                    g.DrawString(rotStr, fontSmallBold, strBrush, new Rectangle(170, offsetY1 + 2, 78, 16), sf);

                    // The separator sits 18 pixels below the row's top and is left out under the
                    // last row, where the list frame is drawn instead.
                    if (i != (statusList.Count - 1)) {
                        g.DrawLine(borderPen, 2, offsetY1 + 18, 250 - 2, offsetY1 + 18);
                    }
                }
                // Both status brushes are created once per redraw, outside the loop, and released
                // once every row is drawn.
                antiBrush.Dispose();
                lotBrush.Dispose();

                // 明細行枠線
                g.DrawRectangle(borderPen, listRect);

                // フォーマット
                sf.Dispose();

                // ペン
                borderPen.Dispose();

                // ブラシ
                bkBrush.Dispose();
                fontBrush.Dispose();

                // フォント
                fontSmallBold.Dispose();

                // グラフィックス
                g.Dispose();
            }

            // Called after both locks are released; it only queues a repaint of the control from
            // the updated buffer.
            this.Invalidate();

        }

        protected override void Dispose(bool disposing) {
            // disposing is true only on an explicit Dispose call; on the finalizer path other
            // managed objects are left alone.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // AllaganRotDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
            this.ClientSize = new System.Drawing.Size(251, 189);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AllaganRotDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "AllaganRotDialog";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(5)))), ((int)(((byte)(4)))), ((int)(((byte)(3)))));
            this.Load += new System.EventHandler(this.AllaganRotDialog_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
