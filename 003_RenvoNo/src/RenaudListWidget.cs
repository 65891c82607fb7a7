/*
 * Tracks living actors whose name equals TARGET_ENEMY_NAME and keeps each one's first-seen order
 * by ID. It paints them as a list into bmpBuf, with a remaining-time readout for two kinds of
 * status effect on each row. Each NPC data event replaces the current actor list under lockObject
 * and redraws at once. A System.Timers timer also redraws every 200 ms when nothing else has drawn
 * in that window. A chat log line containing a fixed message clears both lists, so numbering
 * starts again from 1. Load subscribes to mainForm events and starts the timer, FormClosed
 * unsubscribes, and Disposed stops and disposes the timer.
 */
using Sharlayan.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// FF14専用
    /// Renaud表示
    /// </summary>
    public partial class RenaudListWidget : BaseWidget
    {
        /// <summary> 対象エネミー名 </summary>
        private const string TARGET_ENEMY_NAME = "ルノー";
        /// <summary> 石化に対応するステータスエフェクト文字列 </summary>
        private const string EFFECT_TARGET_0 = "石化";
        /// <summary> 重圧に対応するステータスエフェクト文字列 </summary>
        private const string EFFECT_TARGET_1_0 = "病気";
        /// <summary> 重圧に対応するステータスエフェクト文字列 </summary>
        private const string EFFECT_TARGET_1_1 = "ヘヴィ";
        /// <summary> 重圧に対応するステータスエフェクト文字列 </summary>
        private const string EFFECT_TARGET_1_2 = "バインド";

        /// <summary> 強制更新 </summary>
        private const int FORCE_UPDATE_INTERVAL = 200;

        /// <summary>
        /// Guards targetEnemyDataList and enemyIndexList, which are written from the mainForm event
        /// handlers and read while drawing; the timer's Elapsed handler also runs on a thread-pool
        /// thread.
        /// </summary>
        private object lockObject = new object();

        /// <summary> 対象エネミー一覧 </summary>
        private List<ActorItem> targetEnemyDataList = null;
        /// <summary> エネミーID一覧 </summary>
        private List<uint> enemyIndexList = null;

        /// <summary> 前回敵数 </summary>
        private int prevCount = 0;

        /// <summary> 最終描画更新日時 </summary>
        private DateTime lastUpdateStatusDT = DateTime.MinValue;
        /// <summary> 描画更新用タイマー </summary>
        private System.Timers.Timer updateMonitorStatusTimer = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mainForm"></param>
        public RenaudListWidget(MainForm mainForm) : base(mainForm, "RectRanudListWidget")
        {
            InitializeComponent();
            this.targetEnemyDataList = new List<ActorItem>();
            this.enemyIndexList = new List<uint>();

            // Rows sit 28 px apart starting at y=24, so a 400 px tall buffer fits 13 rows: the
            // 13th row (n=12) ends at 24+28*12+24 = 384.
            this.needBufSize = new Size(251, 400);
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenaudListDialog_Load(object sender, EventArgs e)
        {
            // The Disposed handler is attached here, next to the timer's creation, so the timer is
            // only stopped if it was started.
            this.Disposed += RenaudListDialog_Disposed;
            this.mainForm.ArrivalNPCData += this.mainForm_ArrivalNPCData;
            this.mainForm.ArrivalCaptureLog += this.mainForm_ArrivalCaptureLog;

            // 画面更新用のタイマー生成
            this.updateMonitorStatusTimer = new System.Timers.Timer();
            this.updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            this.updateMonitorStatusTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.updateMonitorStatusTimer_Elapsed);
            // Enabling starts periodic Elapsed calls; the handler itself keeps re-arming the
            // timer.
            this.updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// 閉じるとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenaudListDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching keeps mainForm from calling into this form after it has closed.
            this.mainForm.ArrivalNPCData -= this.mainForm_ArrivalNPCData;
            this.mainForm.ArrivalCaptureLog -= this.mainForm_ArrivalCaptureLog;
        }

        /// <summary>
        /// Dispose時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RenaudListDialog_Disposed(object sender, EventArgs e)
        {
            // The timer only exists after Load has run, so it is null for a widget that was never
            // loaded.
            if (null != this.updateMonitorStatusTimer)
            {
                this.updateMonitorStatusTimer.Stop();
                this.updateMonitorStatusTimer.Dispose();
            }
        }

        /// <summary>
        /// UI画面更新用タイマーハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateMonitorStatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Disabling during the handler keeps the thread-pool timer from firing again while a
            // redraw is still running.
            this.updateMonitorStatusTimer.Enabled = false;
            // A redraw triggered by NPC data resets lastUpdateStatusDT; if that happened 150 ms
            // ago, this tick skips drawing and only re-arms.
            TimeSpan ts = DateTime.Now.Subtract(this.lastUpdateStatusDT);
            if (ts.TotalMilliseconds >= FORCE_UPDATE_INTERVAL)
            {
                this.UpdateView();
            }
            this.updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            this.updateMonitorStatusTimer.Enabled = true;
        }

        /// <summary>
        /// チャットログ取得ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainForm_ArrivalCaptureLog(object sender, GenericEventArgs e)
        {
            List<ChatLogItem> log = (List<ChatLogItem>)e.Value;
            foreach(ChatLogItem item in log)
            {
                // Every item in the batch is checked, so several matching lines simply clear the
                // lists again.
                if(item.Message.Contains("生体管理区の封鎖まであと15秒"))
                {
                    this.ResetData();
                }
            }
        }

        /// <summary>
        /// データリセット
        /// </summary>
        private void ResetData()
        {
            // After clearing, the next actors seen are numbered again from 1 in enemyIndexList.
            lock (lockObject)
            {
                targetEnemyDataList.Clear();
                enemyIndexList.Clear();
            }
        }

        /// <summary>
        /// NPC情報取得ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mainForm_ArrivalNPCData(object sender, GenericEventArgs e)
        {
            if (null == e)
            {
                return;
            }

            if (null == e.Value)
            {
                return;
            }

            if (!(e.Value is List<ActorItem>))
            {
                return;
            }

            List<ActorItem> list = (List<ActorItem>)e.Value;
            // An empty list returns before anything is cleared, so the previously shown actors
            // stay on screen.
            if (0 == list.Count)
            {
                return;
            }

            lock (lockObject)
            {
                // The shown list is rebuilt on every arrival, while enemyIndexList only grows; an
                // actor that dies or leaves keeps its number until ResetData.
                targetEnemyDataList.Clear();
                foreach (ActorItem actor in list)
                {
                    // 監視対象NPC名なら追加
                    if (TARGET_ENEMY_NAME.Equals(actor.Name) && 0 < actor.HPCurrent)
                    {
                        this.targetEnemyDataList.Add(actor);
                        // Each ID is appended once, so its index records the order of first
                        // appearance among living target actors.
                        if(!this.enemyIndexList.Contains(actor.ID))
                        {
                            this.enemyIndexList.Add(actor.ID);
                        }
                    }
                }
            }
            // Redrawing here also updates lastUpdateStatusDT, which makes the next timer tick
            // skip.
            this.UpdateView();
        }

        /// <summary>
        /// 描画用フレームバッファの更新処理
        /// </summary>
        protected override void UpdateViewHelper()
        {
            // The timestamp is set before drawing, so a tick arriving mid-draw already sees a
            // recent update.
            this.lastUpdateStatusDT = DateTime.Now;

            // Serializes drawing into bmpBuf with any other code that locks the same bitmap.
            lock (this.bmpBuf)
            {
                // The copy is taken under lockObject so the long drawing work below runs on a
                // snapshot that later NPC data cannot change.
                List<ActorItem> displayEnemyList = new List<ActorItem>();
                lock (lockObject)
                {
                    foreach(ActorItem enemy in targetEnemyDataList)
                    {
                        displayEnemyList.Add(enemy);
                    }
                }

                // ソート
                lock (lockObject)
                {
                    // Sorts rows by first-seen position; an ID missing from enemyIndexList gets
                    // 9999 and sorts last. For example, indexes 2 and 0 give 2-0=2, so a0 goes
                    // after a1.
                    displayEnemyList.Sort(delegate (ActorItem a0, ActorItem a1)
                    {
                        int index0 = 9999;
                        int index1 = 9999;
                        if (this.enemyIndexList.Contains(a0.ID))
                        {
                            index0 = this.enemyIndexList.IndexOf(a0.ID);
                        }
                        if (this.enemyIndexList.Contains(a1.ID))
                        {
                            index1 = this.enemyIndexList.IndexOf(a1.ID);
                        }
                        return index0 - index1;
                    });
                }

                // 無いなら仮追加
                if (0 == displayEnemyList.Count)
                {
                    // The placeholder has an empty Name, so it is drawn as "(no data)" and the
                    // panel keeps a one-row height.
                    displayEnemyList.Add(new ActorItem() { Name = "" });
                }

                this.isFirstBuf = false;

                Graphics g = Graphics.FromImage(this.bmpBuf);

                Font FONT09BOLD = new Font(this.Font, FontStyle.Bold);
                Brush txtBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().RenaudListText);
                Brush numberTxtBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().RenaudListNumberText);
                Color bgColor = ColorPatternManager.Instance.GetColorPattern().RenaudListBackground;
                Color border = ColorPatternManager.Instance.GetColorPattern().RenaudListBorder;
                Brush rectBrush = new SolidBrush(bgColor);
                Pen rectPen = new Pen(border);
                Rectangle titleRect = new Rectangle(0, 0, 250, 20);
                g.FillRectangle(rectBrush, titleRect);
                g.DrawRectangle(rectPen, titleRect);

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString("[ Renaud List ]", FONT09BOLD, txtBrush, new Rectangle(titleRect.X, titleRect.Y + 1, titleRect.Width, titleRect.Height), sf);

                for (int n = 0; n < displayEnemyList.Count; n++)
                {
                    ActorItem enemy = displayEnemyList[n];

                    // Row tops are 24, 52, 80 and so on, leaving a 4 px gap under each 24 px row.
                    int headerY = 24 + 28 * n;

                    Rectangle enemyRect = new Rectangle(0, headerY, 250, 24);
                    g.FillRectangle(rectBrush, enemyRect);
                    g.DrawRectangle(rectPen, enemyRect);

                    // Converts the zero-based first-seen index to one-based; the third actor seen
                    // gets "3".
                    string strIndex = (1 + this.enemyIndexList.IndexOf(enemy.ID)).ToString();
                    Rectangle nameRect = new Rectangle(2, 26 + 28 * n, 242, 16);
                    Rectangle txtRect = new Rectangle(nameRect.X, nameRect.Y + 2, nameRect.Width - 44, nameRect.Height);
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    // The label joins name and number directly, so the first actor seen is shown
                    // as its name followed by "1".
                    string enemyLabel = ("".Equals(enemy.Name) ? "(no data)" : enemy.Name + strIndex);

                    g.DrawString(enemyLabel, FONT09BOLD, txtBrush, new Rectangle(txtRect.X, txtRect.Y + 1, txtRect.Width, txtRect.Height), sf);

                    int tm = 0;
                    string statLabel = "";
                    Bitmap effectIcon = null;

                    // The petrification column tries status ID 437 first and falls back to a name
                    // match.
                    tm = GetStatusTime(enemy, EFFECT_TARGET_0, 437);
                    // 9999 is GetStatusTime's not-found value, shown as "-" with the disabled
                    // icon.
                    statLabel = (9999 == tm ? "-" : tm.ToString());
                    effectIcon = (9999 == tm ? Properties.Resources.icon_stone_disabled : Properties.Resources.icon_stone);
                    g.DrawImage(effectIcon, new Rectangle(100, 26 + 28 * n, 21, 21), new Rectangle(0, 0, 21, 21), GraphicsUnit.Pixel);

                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString(statLabel, FONT09BOLD, numberTxtBrush, new Rectangle(100 + 24, 26 + 28 * n + 1, 40, 21), sf);


                    // Passing -1 skips the ID search, so these three effects are matched by name
                    // only.
                    int tm0 = GetStatusTime(enemy, EFFECT_TARGET_1_0, -1);
                    int tm1 = GetStatusTime(enemy, EFFECT_TARGET_1_1, -1);
                    int tm2 = GetStatusTime(enemy, EFFECT_TARGET_1_2, -1);
                    // The column shows the smallest remaining time of the three effects; absent
                    // ones return 9999 and lose every comparison. For example, 12, 9999 and 5 give
                    // 5, and if all three are absent the result stays 9999.
                    if (tm0 <= tm1 && tm0 <= tm2)
                    {
                        tm = tm0;
                    }
                    else if (tm1 <= tm0 && tm1 <= tm2)
                    {
                        tm = tm1;
                    }
                    else
                    {
                        tm = tm2;
                    }
                    statLabel = (9999 == tm ? "-" : tm.ToString());
                    effectIcon = (9999 == tm ? Properties.Resources.icon_heavy_disabled : Properties.Resources.icon_heavy);
                    // The icon sits at x=168 and its number at x=192, right of the first column's
                    // icon (x=100) and number (x=124).
                    g.DrawImage(effectIcon, new Rectangle(100 + 24 + 24 + 20, 26 + 28 * n, 21, 21), new Rectangle(0, 0, 21, 21), GraphicsUnit.Pixel);
                    g.DrawString(statLabel, FONT09BOLD, numberTxtBrush, new Rectangle(100 + 24 + 24 + 20 + 24, 26 + 28 * n + 1, 40, 21), sf);
                }

                // パネル初期サイズ
                int h = 24 + 28 * displayEnemyList.Count - 3;
                // h is 24+28*count-3, so one row gives 49, matching the designer's client height;
                // scale is a percentage, so 150 turns 49 into 73.
                int scaleH = (int)(h * ((double)this.scale / 100));
                if (this.Height != scaleH)
                {
                    this.Height = scaleH;
                    // Other widgets are repositioned only when this panel's height actually
                    // changes.
                    WidgetManager.Instance.AdjustAllWidgetLocation();
                }

                if (-1 != prevCount)
                {
                    // Clears rows left over from a longer list, using the same color as the form's
                    // BackColor and TransparencyKey. Going from 3 rows to 1 clears the rows at
                    // y=52 and y=80.
                    Brush rectClearBrush = new SolidBrush(Color.FromArgb(5, 4, 3));
                    if (displayEnemyList.Count < prevCount)
                    {
                        for (int n = displayEnemyList.Count; n < prevCount; n++)
                        {
                            Rectangle rect = new Rectangle(0, 24 + 28 * n, 252, 26);
                            g.FillRectangle(rectClearBrush, rect);
                        }
                    }
                    rectClearBrush.Dispose();
                }
                // Remembers the current row count so the next draw knows how many stale rows to
                // erase.
                prevCount = displayEnemyList.Count;


                // The GDI objects are created on every draw and released here.
                sf.Dispose();
                rectPen.Dispose();
                rectBrush.Dispose();
                numberTxtBrush.Dispose();
                txtBrush.Dispose();
                FONT09BOLD.Dispose();
                g.Dispose();
            }

            // Asks for a repaint of the control once the buffer has been updated.
            this.Invalidate();
        }

        /// <summary>
        /// エフェクト残り時間取得
        /// </summary>
        /// <param name="act"></param>
        /// <param name="key"></param>
        /// <param name="statId"></param>
        /// <returns></returns>
        private int GetStatusTime(ActorItem act, string key, int statId)
        {
            // 9999 marks "not found"; callers compare against it to show "-" and the disabled
            // icon.
            int ret = 9999;

            if (-1 != statId)
            {
                foreach (StatusItem sts in act.StatusItems)
                {
                    if (sts.StatusID == statId)
                    {
                        // The cast to int drops any fractional part of the duration.
                        ret = (int)sts.Duration;
                        break;
                    }
                }
            }
            // An exact name match is tried before substring matching, so it wins over an earlier
            // status whose name merely contains the key.
            if (9999 == ret)
            {
                foreach (StatusItem sts in act.StatusItems)
                {
                    if (key.Equals(sts.StatusName))
                    {
                        ret = (int)sts.Duration;
                        break;
                    }
                }
            }
            if (9999 == ret)
            {
                foreach (StatusItem sts in act.StatusItems)
                {
                    // The last fallback accepts the first status whose name contains the key
                    // anywhere.
                    if (sts.StatusName.Contains(key))
                    {
                        ret = (int)sts.Duration;
                        break;
                    }
                }
            }
            return ret;
        }
    }
}
