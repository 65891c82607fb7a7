/*
 * Draws a borderless, always-on-top overlay with up to eight TP bars and their values, and places
 * and sizes itself either from user settings or from layout files read from disk. Callers push a
 * list of TPInfo through UpdateStatus, which copies it under a lock and redraws into the shared
 * back buffer through UpdateViewHelper. A 100 ms timer redraws on its own when no push has arrived
 * within that interval. A second timer, started in the Load handler, polls the config file and an
 * addon file; when one changed or a reset asked for it, the timer takes the screen rectangle from
 * GetFF14Rectangle and the party list entry from ReadAddonFile, then updates hudScale, the size
 * and the window location. Size, location and opacity changes coming from timer threads are passed
 * to the UI thread with Invoke.
 */
using Calvivel.Lib.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Text.RegularExpressions;

namespace RenvoNo
{
    public partial class TPMeterWidget : BaseWidget
    {
        /// <summary>
        /// The status-refresh interval in milliseconds.
        /// </summary>
        private readonly int FORCE_UPDATE_INTERVAL = 100;

        /** 親フォーム */
        private TPMeterConfigDialog parent;

        /** 更新タイマー */
        private System.Timers.Timer updateMonitorStatusTimer;
        /// <summary>
        /// Time of the last UpdateStatus call, read by the status timer. Starting at MinValue makes
        /// the first tick always find the interval exceeded, so the widget draws once without
        /// waiting for a push.
        /// </summary>
        private DateTime lastUpdateStatusDT = DateTime.MinValue;

        /** アドオンファイルパス */
        private string preAddonFilePath = "";
        /** コンフィグファイルパス */
        private string configFilePath = "";
        /** HUD位置監視タイマー */
        private System.Timers.Timer hudConfigMonitorTimer;
        /** HUDファイル更新時刻 */
        private long hudUpdateTicks = 0;
        /** HUD倍率変更を保持する変数 */
        private int hudScale = 0; // 100%

        /** Config更新時刻 */
        private long configUpdateTicks = 0;

        /// <summary>
        /// True while the placement area is shown: the header and red frame are drawn, and in
        /// manual view mode the window takes mouse input. False hides the header and makes the
        /// window click-through.
        /// </summary>
        private bool isShowArea = true;

        /** プレイヤー情報 */
        private Sharlayan.Core.CurrentPlayer playerDetailEntity;

        /// <summary>
        /// TP一覧
        /// </summary>
        private List<TPInfo> tpList = new List<TPInfo>();

        /// <summary>
        /// TP情報
        /// </summary>
        public class TPInfo
        {
            /// <summary>
            /// Label for the entry. UpdateViewHelper does not draw it; only TP and TPPercent reach
            /// the bar.
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Drawn as a plain integer with ToString in the count box under the bar.
            /// </summary>
            public int TP { get; set; }
            /// <summary>
            /// Fraction of a full bar, used directly as a width multiplier: 0.5 on the 88 px bar
            /// gives a 44 px white fill. Exactly 1 skips the dark background fill.
            /// </summary>
            public double TPPercent { get; set; }
        }

        /// <summary>
        /// The CurrentPlayer given here only gates the HUD poll: with null, the timer skips all
        /// placement work. Pass it in or set it later with SetPlayerDetailEntity.
        /// </summary>
        public TPMeterWidget(MainForm mainForm, 
            TPMeterConfigDialog parent, 
            Sharlayan.Core.CurrentPlayer pe) : base(mainForm, "RectTPMeterWidget")
        {
            // Stored for later use; no member shown reads it.
            this.parent = parent;
            this.playerDetailEntity = pe;

            // These switches are set before InitializeComponent, so they are already in place when
            // the designer code runs and when Load fires.
            this.isUseCloseButton = false;
            this.isUseGeneralColor = false;
            this.isUseGeneralOpacity = true;
            this.isUseGeneralScale = true;
            this.IsUseJoin = false;

            // Sets the form properties, including the BackColor and TransparencyKey colour that
            // the drawing code uses to make pixels see-through.
            InitializeComponent();

            // Runs after InitializeComponent, so the font the designer assigns is already there
            // when it is adjusted.
            InitializeDPI();
        }

        /// <summary>
        /// Scales the form font only when the display is not at the default DPI; at the default DPI
        /// it returns at once and changes nothing.
        /// </summary>
        private void InitializeDPI()
        {
            // Early return keeps the designer font untouched at the default DPI.
            if (DPIUtility.Instance.IsDefaultDPI())
            {
                return;
            }

            // Adjusts the fonts of this form as a whole; the drawing code later builds its bold
            // and 11 pt fonts from this.Font, so they follow the adjustment.
            DPIUtility.Instance.AdjustFont(this);
        }

        /// <summary>
        /// Everything here needs a created window handle, which exists at Load time, so none of it
        /// is done in the constructor. Order: click-through style, then size, then a HUD ticks
        /// reset so the first poll places the window, then the two timers.
        /// </summary>
        private void TPMeterDialog_Load(object sender, EventArgs e)
        {
            // Hooked here, not in the constructor, so timer cleanup is bound only after the timers
            // are created below.
            this.FormClosed += TPMeterWidget_FormClosed;

            // 指定エリアの表示切替
            this.UpdateShowArea();
            // 倍率適用
            this.UpdateScaleConfig();
            // 位置調整
            this.UpdateAdjustConfig();
            // 情報更新タイマー開始
            updateMonitorStatusTimer = new System.Timers.Timer();
            // Fires every 100 ms; the handler stops the timer while it runs and restarts it, so
            // ticks do not overlap on the thread pool.
            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            // System.Timers raises Elapsed on a pool thread, not the UI thread, so the handlers go
            // through the Invoke-guarded helpers.
            updateMonitorStatusTimer.Elapsed += updateMonitorStatusTimer_Elapsed;
            // Enabled = true starts the timer right away.
            updateMonitorStatusTimer.Enabled = true;
            // HUD位置監視タイマー開始
            hudConfigMonitorTimer = new System.Timers.Timer();
            // First HUD poll after 200 ms; the handler switches to 1000 ms for every later poll.
            hudConfigMonitorTimer.Interval = 200;
            // The handler re-reads the files and moves the window only when they changed.
            hudConfigMonitorTimer.Elapsed += hudConfigMonitorTimer_Elapsed;
            // The HUD poll also runs in manual mode, but then it only reschedules itself.
            hudConfigMonitorTimer.Enabled = true;
        }

        /// <summary>
        /// Stops and disposes both timers when the form closes, so no tick runs against a disposed
        /// window.
        /// </summary>
        private void TPMeterWidget_FormClosed(object sender,
            System.Windows.Forms.FormClosedEventArgs e)
        {
            // The null check covers a form closed before Load created the timers.
            if (updateMonitorStatusTimer != null)
            {
                // Stop comes before Dispose so that no new Elapsed is raised during teardown.
                updateMonitorStatusTimer.Stop();
                // A tick already in progress on another thread can still finish; its Invoke calls
                // return early because of the IsDisposed checks.
                updateMonitorStatusTimer.Dispose();
            }

            // Same teardown for the HUD poll timer.
            if (hudConfigMonitorTimer != null)
            {
                // Stop comes first, as above.
                hudConfigMonitorTimer.Stop();
                // Frees the timer.
                hudConfigMonitorTimer.Dispose();
            }
        }

        /// <summary>
        /// プレイヤー情報を設定する
        /// </summary>
        public void SetPlayerDetailEntity(Sharlayan.Core.CurrentPlayer pe)
        {
            // A non-null value lets the HUD poll go on to file checks; null makes it skip
            // placement.
            playerDetailEntity = pe;
        }

        /// <summary>
        /// Replaces the shown list and redraws. With null, the list is kept and only redrawn; the
        /// status timer uses that form. Each call also resets the 100 ms idle clock.
        /// </summary>
        public void UpdateStatus(List<TPInfo> tpList)
        {
            // Set first, so the status timer skips its own redraw while pushes keep coming faster
            // than 100 ms.
            this.lastUpdateStatusDT = DateTime.Now;

            // A null argument means "redraw with the current data"; the stored list is left as it
            // is.
            if (tpList != null)
            {
                // Locks the same object UpdateViewHelper locks, so a redraw never sees a
                // half-filled list.
                lock (this.tpList)
                {
                    // Clear then AddRange copies the caller's items into the field's own list, so
                    // a later change to the caller's list does not change what is drawn.
                    this.tpList.Clear();
                    // Copies all given entries; rows past the eighth are never drawn.
                    this.tpList.AddRange(tpList);
                }
            }

            // 表示更新
            UpdateView();
        }

        /// <summary>
        /// 表示更新を強制的に行う
        /// </summary>
        public void ForceUpdateView()
        {
            // 表示更新
            UpdateView();

            // 再描画
            this.Refresh();
        }

        /// <summary>
        /// Paints the whole widget into bmpBuf: header, eight bar rows and frame, then asks for a
        /// repaint. Locks bmpBuf before tpList; any other code that takes both locks must keep that
        /// order to avoid a deadlock.
        /// </summary>
        protected override void UpdateViewHelper()
        {
            // Lock order is bmpBuf, then tpList. UpdateStatus takes only tpList, so it cannot
            // deadlock with this method.
            lock (bmpBuf)
            lock (this.tpList)
            {
                // Marks the buffer as painted; the flag is a base member.
                this.isFirstBuf = false;

                // Disposed at the end of the locked block; every draw below goes to the off-screen
                // bitmap.
                var g = Graphics.FromImage(bmpBuf);

                // Bold version of the form font, used only for the header title.
                var boldFont = new Font(this.Font, FontStyle.Bold);

                // The next three colours come from the current colour pattern, so a theme change
                // shows on the next redraw.
                var aryBackBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                var aryPen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                var textBrush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);
                // BackColor equals the TransparencyKey set by the designer, so anything painted
                // with these two becomes see-through, which erases earlier drawing.
                var transBrush = new SolidBrush(BackColor);
                // Used once for the outer frame just below.
                var transPen = new Pen(BackColor);

                // Shared by the header and the count text; it starts centred and the loop switches
                // it to Far alignment.
                var strinFormat = new StringFormat();
                // Centred in both directions for the header title.
                strinFormat.Alignment = StringAlignment.Center;
                // Vertical centring for the header.
                strinFormat.LineAlignment = StringAlignment.Center;

                // Clears the red frame from a previous pass when isShowArea has turned false; the
                // 343 height matches the red frame drawn at the end.
                g.DrawRectangle(transPen, new Rectangle(0, 0, 90, 342 + 1));
                // Disposed at once, since the frame is its only use.
                transPen.Dispose();

                // Header strip 90x20 at the top; rows start below it at y = 24.
                var rectHeader = new Rectangle(0, 0, 90, 20);
                // Hidden area: the header is erased with the see-through colour.
                if (!this.isShowArea)
                {
                    // One pixel wider and taller than the rect, because DrawRectangle also covers
                    // the right and bottom edges.
                    g.FillRectangle(transBrush, new Rectangle(0, 0, rectHeader.Width + 1, rectHeader.Height + 1));
                }
                else
                {
                    // Header background, then the border on top of it.
                    g.FillRectangle(aryBackBrush, rectHeader);
                    // Border in the pattern's border colour.
                    g.DrawRectangle(aryPen, rectHeader);

                    // The text rectangle is shifted 1 px down inside the header.
                    g.DrawString("[ TP Meter ]", 
                        boldFont, 
                        textBrush, 
                        new Rectangle(rectHeader.X, 
                        rectHeader.Y + 1, // Y座標をズラす
                        rectHeader.Width, 
                        rectHeader.Height), 
                        strinFormat);
                }

                // ここから

                var rectTPMeterFillBrush2white = new SolidBrush(Color.FromArgb(255, 255, 255));
                // Dark fill for the empty part of a bar; it is skipped when the bar is full.
                var rectTPMeterFillBrush2backblue = new SolidBrush(Color.FromArgb(8, 44, 82));
                // Bar outline colour.
                var rectTPMeterStrokePen = new Pen(Color.FromArgb(115, 203, 247));
                // Used for the 3x3 offset pass that gives the count text its outline.
                var rectTPMeterCountStrokeBrush = new SolidBrush(Color.FromArgb(55, 143, 187));

                // Fonts are built from this.Font's family at a fixed 11 pt, so a DPI font change
                // swaps the family but keeps this size.
                var rectTPMeterCountFont = new Font(this.Font.FontFamily, 11f, FontStyle.Bold);
                // Disposed with the others after the loop.
                var rectTPMeterNameFont = new Font(this.Font.FontFamily, 11f, FontStyle.Regular);

                // Always eight rows, whatever the list length. Row i sits at y = 24 + 40*i, so row
                // 7 starts at 304 and its count box ends at 332, inside the 343 px frame.
                for (int i = 0; i < 8; i++)
                {
                    // Each row has its own try, so one bad entry does not stop the rows after it.
                    try
                    {
                        // 描画情報の取得
                        bool drawTP = true;
                        // Stays null for rows that are only erased.
                        TPInfo tpInfo = null;
                        // Row 0 is always erased, and so are rows past the end of the list. List
                        // index i maps to row i, so entry 0 is never shown.
                        if (i == 0 || i >= tpList.Count)
                        {
                            // X番目の描画情報がなければ見た目を消すだけ
                            drawTP = false;
                        }
                        else
                        {
                            // Read under the tpList lock taken above.
                            tpInfo = tpList[i];
                        }

                        // Bar of 88x7 px; 88 is the width TPPercent scales.
                        var rectTPMeter = new Rectangle(0, 24 + 40 * i, 88, 7);

                        // An erased row still runs the count box clearing below, so an old number
                        // does not stay on screen.
                        if (!drawTP)
                        {
                            // 透過部分
                            g.FillRectangle(transBrush, new Rectangle(rectTPMeter.Left, rectTPMeter.Top, rectTPMeter.Width + 1, rectTPMeter.Height + 1));
                        }
                        else
                        {
                            // Truncated to int: TPPercent 0.33 gives (int)29.04 = 29 px white.
                            int rectTPMeterFillWidth2white = (int)(rectTPMeter.Width * tpInfo.TPPercent);

                            // An exact 1.0 skips the dark fill, since the white fill covers the
                            // full width anyway.
                            if (1 != tpInfo.TPPercent)
                            {
                                // Dark background first; the white fill goes over its left part.
                                g.FillRectangle(rectTPMeterFillBrush2backblue, rectTPMeter);
                            }
                            // White fill starts at the bar's left edge and is the computed width
                            // wide.
                            g.FillRectangle(rectTPMeterFillBrush2white, new Rectangle(rectTPMeter.Left, rectTPMeter.Top, rectTPMeterFillWidth2white, rectTPMeter.Height));

                            // Outline is drawn last, so it stays visible over both fills.
                            g.DrawRectangle(rectTPMeterStrokePen, rectTPMeter);
                        }

                        // Count box 50x20, right-aligned to the bar (x = 88 - 50 = 38), 8 px below
                        // the bar top.
                        var rectTPMeterCount = new Rectangle(rectTPMeter.Right - 50, rectTPMeter.Top + 8, 50, 20);
                        // Erased 3 px past the box, to cover the 0–2 px offsets of the outline
                        // pass below.
                        g.FillRectangle(transBrush, new Rectangle(rectTPMeterCount.Left, rectTPMeterCount.Top, rectTPMeterCount.Width + 3, rectTPMeterCount.Height + 3));
                        // Erased rows get no number.
                        if (drawTP)
                        {
                            // Far alignment puts the number in the bottom-right of the box. This
                            // changes the shared format for the rest of the loop.
                            strinFormat.Alignment = StringAlignment.Far;
                            // Vertical Far alignment, set together with the horizontal one.
                            strinFormat.LineAlignment = StringAlignment.Far;

                            // Nine draws at offsets 0..2 in x and y give a solid 2 px spread for
                            // the outline.
                            for (int zx = 0; zx <= 2; zx++)
                            {
                                // Inner loop of the 3x3 offset grid.
                                for (int zy = 0; zy <= 2; zy++)
                                {
                                    // Outline pass in the darker blue.
                                    g.DrawString(tpInfo.TP.ToString(),
                                        rectTPMeterCountFont,
                                        rectTPMeterCountStrokeBrush,
                                        new Rectangle(rectTPMeterCount.Left + zx, rectTPMeterCount.Top + zy, rectTPMeterCount.Width, rectTPMeterCount.Height),
                                        strinFormat);
                                }
                            }

                            // Main text at offset (1,1), the centre of the 3x3 grid, so the
                            // outline sticks out 1 px on each side.
                            g.DrawString(tpInfo.TP.ToString(),
                                rectTPMeterCountFont,
                                textBrush,
                                new Rectangle(rectTPMeterCount.Left + 1, rectTPMeterCount.Top + 1, rectTPMeterCount.Width, rectTPMeterCount.Height),
                                strinFormat);
                        }
                    }
                    catch (Exception)
                    {
                        // 不正な値でクラッシュしないように例外補足しておく
                    }
                }

                // ここまで

                rectTPMeterNameFont.Dispose();
                // The row fonts and brushes are freed after the loop, since every row uses them.
                rectTPMeterCountFont.Dispose();

                // Row brushes and pens are freed in turn.
                rectTPMeterCountStrokeBrush.Dispose();
                // Outline pen.
                rectTPMeterStrokePen.Dispose();
                // Dark fill brush.
                rectTPMeterFillBrush2backblue.Dispose();
                // White fill brush.
                rectTPMeterFillBrush2white.Dispose();

                // A red frame marks the widget's bounds while the area is shown; the earlier
                // transparent frame erases it when hidden.
                if (this.isShowArea)
                {
                    // Same 90x343 rectangle as the erasing frame at the top.
                    g.DrawRectangle(Pens.Red, new Rectangle(0, 0, 90, 342 + 1));
                }

                // Shared resources are freed only after all drawing is done.
                transBrush.Dispose();
                // String format.
                strinFormat.Dispose();
                // Header border pen.
                aryPen.Dispose();
                // Header background brush.
                aryBackBrush.Dispose();
                // Text brush, used by the header and the count text.
                textBrush.Dispose();

                // Bold header font.
                boldFont.Dispose();

                // Graphics is freed last, while still under both locks.
                g.Dispose();
            }

            // 再描画要求
            this.Invalidate();
        }

        /// <summary>
        /// Idle redraw: if no UpdateStatus call came in the last 100 ms, it redraws with the
        /// current list. The timer is disabled during the body so ticks cannot overlap.
        /// </summary>
        private void updateMonitorStatusTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Turned off first; a slow redraw would otherwise let the next Elapsed start on
                // another pool thread.
                this.updateMonitorStatusTimer.Enabled = false;

                // Elapsed time since the last push.
                var ts = DateTime.Now.Subtract(lastUpdateStatusDT);
                // Example: the last push 40 ms ago gives 40 < 100, so nothing is drawn on this
                // tick.
                if (ts.TotalMilliseconds >= FORCE_UPDATE_INTERVAL)
                {
                    // Null keeps the list and resets the idle clock, so the next redraw waits at
                    // least another interval.
                    this.UpdateStatus(null);

                    // 表示更新
                    this.UpdateView();
                }

                // Interval is set again before re-enabling, with the same 100 ms.
                this.updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
                // If an exception skips this line, the catch leaves the timer off.
                this.updateMonitorStatusTimer.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called after the view mode setting changes. The ticks reset makes the next HUD poll
        /// recompute the position; size and click-through style are then updated.
        /// </summary>
        public void UpdateViewTypeConfig()
        {
            // Zero ticks makes needUpdateHud true on the next poll.
            this.hudUpdateTicks = 0;
            // 倍率更新
            UpdateScale();
            // 表示領域更新
            UpdateShowArea();
        }

        /// <summary>
        /// Only resizes; the position waits for the HUD poll.
        /// </summary>
        public void UpdateScaleConfig()
        {
            // 倍率更新
            UpdateScale();
        }

        /// <summary>
        /// Opacity comes from the shared widget setting; SetOpacity may override it to fully
        /// opaque.
        /// </summary>
        public void UpdateOpacityConfig()
        {
            // それぞれのWidgetで調整するように変更
            // 不透明度更新
            SetOpacity(mainForm.Config.WidgetOpacity);
        }

        /// <summary>
        /// Makes the next HUD poll rerun placement, which adds TPMeterAdjustX/Y again.
        /// </summary>
        public void UpdateAdjustConfig()
        {
            // Same reset as in UpdateViewTypeConfig.
            this.hudUpdateTicks = 0;
        }

        /// <summary>
        /// Returns the flag as is.
        /// </summary>
        public bool GetShowArea()
        {
            // Current flag value.
            return this.isShowArea;
        }

        /// <summary>
        /// Stores the flag, then reapplies the window style and redraws.
        /// </summary>
        public void SetShowArea(bool isShow)
        {
            // Must be set before UpdateShowArea, which reads it.
            this.isShowArea = isShow;
            // Needs a window handle, since it calls Handle.
            UpdateShowArea();
        }

        /// <summary>
        /// Sets WS_EX_TRANSPARENT, which lets mouse input pass through the window, unless manual
        /// view is on and the area is shown. Only then can the window be clicked and dragged.
        /// </summary>
        private void UpdateShowArea()
        {
            // Reads the current extended style, so only the one bit changes.
            var exStyle = User32.GetWindowLong(this.Handle, (int)GetWindowLongFlags.GWL_EXSTYLE);
            // Both must be true for the window to take mouse input.
            if (mainForm.Config.IsTPMeterViewManual && this.isShowArea)
            {
                // Clears the bit, so the window gets the mouse.
                exStyle &= ~(int)WindowStylesEx.WS_EX_TRANSPARENT;
            }
            else
            {
                // Sets the bit, so clicks go to the window below.
                exStyle |= (int)WindowStylesEx.WS_EX_TRANSPARENT;
            }
            // Writes the changed style back to the window.
            User32.SetWindowLong(this.Handle, (int)GetWindowLongFlags.GWL_EXSTYLE, exStyle);

            // Redraws, since the header and frame depend on isShowArea.
            UpdateView();
        }

        /// <summary>
        /// Sets form opacity from a 0–100 value, moving to the UI thread first when called off it.
        /// Errors are swallowed.
        /// </summary>
        public override void SetOpacity(int opacity)
        {
            // InvokeRequiredを使ったUIスレッドセーフを実装
            // ※自分のメモ用に日本語で概要つけておく
            try
            {
                // After close there is nothing to change.
                if (this.IsDisposed)
                {
                    // Returns without touching a disposed form.
                    return;
                }

                // 最初だけ通過する
                if (this.InvokeRequired)
                {
                    // UIスレッドへ移譲、この関数をsender無視でやってくれる
                    this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        // The repeat call runs on the UI thread, so InvokeRequired is false and it
                        // goes on below.
                        this.SetOpacity(opacity);
                    });
                    // Returns after the UI thread is done.
                    return;
                }

                // Example: 80 gives 0.8. With IsTPMeterIgnoreOpacity on, it is always 1, fully
                // opaque, whatever the argument.
                var opacityValue = mainForm.Config.IsTPMeterIgnoreOpacity ? 1 : opacity / 100.0;

                // Form.Opacity takes 0.0–1.0.
                this.Opacity = opacityValue;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works out the scale in percent and resizes from defaultSize. Automatic mode uses
        /// hudScale (0 gives 100). Manual mode uses 40 + 20*TPMeterScale, or WidgetScale when that
        /// setting is 0.
        /// </summary>
        protected override void UpdateScale()
        {
            // InvokeRequiredを使ったUIスレッドセーフを実装
            // ※自分のメモ用に日本語で概要つけておく
            try
            {
                // Same disposed guard as SetOpacity.
                if (this.IsDisposed)
                {
                    // Returns on a disposed form.
                    return;
                }

                // 最初だけ通過する
                if (this.InvokeRequired)
                {
                    // UIスレッドへ移譲、この関数をsender無視でやってくれる
                    this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        // Runs again on the UI thread.
                        this.UpdateScale();
                    });
                    // Returns after the UI thread is done.
                    return;
                }

                // nextScale is a base member; it is consumed and reset here.
                this.scale = nextScale;
                // Reset after use.
                nextScale = 0;

                // Result in percent; always assigned by one of the branches below.
                int next = 0;
                // Automatic mode follows the scale read from the HUD layout.
                if (!mainForm.Config.IsTPMeterViewManual)
                {
                    // 0 means no layout has been read yet.
                    if (hudScale == 0)
                    {
                        // Default of 100 % until the HUD poll sets hudScale.
                        next = 100;
                    }
                    else
                    {
                        // Example: zoom 0.635 read from the file gives hudScale 63, so 63 %.
                        next = hudScale;
                    }
                }
                else
                {
                    // A stepped setting: 1 gives 60, 3 gives 100, 5 gives 140.
                    if (mainForm.Config.TPMeterScale != 0)
                    {
                        // 40 plus 20 per step.
                        next = 40 + mainForm.Config.TPMeterScale * 20;
                    }
                    else
                    {
                        // 0 falls back to the shared widget scale.
                        next = mainForm.Config.WidgetScale;
                    }
                }
                // The scale that placement offsets in the HUD poll also read.
                scale = next;

                // At exactly 100 the default width is used as is, with no float rounding. Example:
                // 150 gives defaultSize.Width * 1.5, truncated.
                this.Width = 100 == this.scale ? this.defaultSize.Width : (int)(this.defaultSize.Width * this.scale / 100f);
                // Height follows the same rule.
                this.Height = 100 == this.scale ? this.defaultSize.Height : (int)(this.defaultSize.Height * this.scale / 100f);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// When in automatic mode, with the target process found and a player set, it checks that
        /// the config file exists, then the addon file. On a change it derives the screen rectangle
        /// and the party list position and moves the widget. It always reschedules itself at 1000
        /// ms unless an exception skips that.
        /// </summary>
        private void hudConfigMonitorTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Stopped while working, so slow file reads cannot overlap the next tick.
                this.hudConfigMonitorTimer.Stop();

                // Manual mode keeps the user's placement, so nothing is read.
                if (!mainForm.Config.IsTPMeterViewManual)
                {
                    // Needs the target process; GetFF14Rectangle reads its window in custom screen
                    // mode.
                    if (MemoryMonitor.Instance.GetProcess() != null)
                    {
                        // Without player info, placement is skipped.
                        if (this.playerDetailEntity != null)
                        {
                            // The path is built once and cached in the field.
                            if ("".Equals(configFilePath))
                            {
                                // The user's Documents folder.
                                configFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

                                // Full path to the config file under Documents.
                                configFilePath += "\\My Games\\FINAL FANTASY XIV - A Realm Reborn\\FFXIV.cfg";
                            }
                            // パス存在のみ確認
                            if (System.IO.File.Exists(configFilePath))
                            {
                                // ファイルからHUD位置を参照
                                var curAddonFilePath = "c:/invalid_path_asidasdasdkgqiuhjw";
                                // パス存在のみ確認
                                if (System.IO.File.Exists(curAddonFilePath))
                                {
                                    // Recalculates on a forced reset, a changed addon path, or a
                                    // newer write time on either file; otherwise nothing is read.
                                    bool needUpdateHud = false;
                                    // Config、コンパス場所、HUDのいずれかでも更新されたらHUDを再計算
                                    if (configUpdateTicks == 0 || hudUpdateTicks == 0)
                                    {
                                        // Zero ticks means never calculated, or reset by
                                        // UpdateViewTypeConfig or UpdateAdjustConfig.
                                        needUpdateHud = true;
                                    }
                                    else if (!curAddonFilePath.Equals(this.preAddonFilePath))
                                    {
                                        // ログイン後はアドオンパスが異なるので念のため判定しておく
                                        needUpdateHud = true;
                                    }
                                    else if (System.IO.File.GetLastWriteTime(configFilePath).Ticks > configUpdateTicks)
                                    {
                                        // Config changed, such as a screen mode or resolution
                                        // change.
                                        needUpdateHud = true;
                                    }
                                    else if (System.IO.File.GetLastWriteTime(curAddonFilePath).Ticks > hudUpdateTicks)
                                    {
                                        // Addon file changed.
                                        needUpdateHud = true;
                                    }

                                    // All three recorded values are updated before the position is
                                    // worked out.
                                    if (needUpdateHud)
                                    {
                                        // The recorded values are stored even if parsing fails
                                        // below, so a broken file is not re-read until it changes
                                        // again.
                                        this.preAddonFilePath = curAddonFilePath;
                                        // Write time of the config file.
                                        this.configUpdateTicks = System.IO.File.GetLastWriteTime(configFilePath).Ticks;
                                        // Write time of the addon file.
                                        this.hudUpdateTicks = System.IO.File.GetLastWriteTime(curAddonFilePath).Ticks;

                                        // Screen area in screen coordinates; Rectangle.Empty on
                                        // failure, giving x and y from 0.
                                        var rect = this.GetFF14Rectangle();
                                        // Filled once the fields parse.
                                        var hudPosition = new Rectangle(0, 0, 0, 0);
                                        // Stays 1 unless the zoom field parses.
                                        var floatZoom = 1f;

                                        // アドオンXYを参照してHUD位置を計算
                                        var addonInfo = this.ReadAddonFile(curAddonFilePath, "_PartyList_a");
                                        // Needs at least eight lines after the header; a shorter
                                        // or missing entry leaves the window where it is.
                                        if (addonInfo.Count >= 8)
                                        {
                                            //_PartyList_a,
                                            // 59.000, ← X位置％
                                            // 17.000, ← Y位置％
                                            // 275, ← W幅px
                                            // 275, ← H幅px
                                            // 0, ← 不明
                                            // 0.635, ← 倍率
                                            // ～ 星の位置など省略
                                            try
                                            {
                                                // Substring(2) drops the first two characters of
                                                // each line before parsing; a line shorter than 2
                                                // throws and skips placement.
                                                var positionX = float.Parse(addonInfo[1].Substring(2));
                                                // Y position, parsed the same way.
                                                var positionY = float.Parse(addonInfo[2].Substring(2));
                                                // Width in pixels.
                                                var widthPx = int.Parse(addonInfo[3].Substring(2));
                                                // Height in pixels.
                                                var heightPx = int.Parse(addonInfo[4].Substring(2));
                                                // Zoom is the seventh line after the header (index
                                                // 6).
                                                floatZoom = float.Parse(addonInfo[6].Substring(2));

                                                // Example: 0.635 gives 63; truncated, not rounded.
                                                var next = (int)(floatZoom * 100);
                                                // Resizes only when the percentage changed, so an
                                                // unchanged zoom costs no resize.
                                                if (hudScale != next)
                                                {
                                                    // UpdateScale reads hudScale, so it must be set
                                                    // first.
                                                    hudScale = (int)(floatZoom * 100);

                                                    // Resizes before the offsets below read this.scale.
                                                    UpdateScale();
                                                }

                                                // Example: 275 * 0.635 = 174.6, truncated to 174.
                                                widthPx = (int)(widthPx * floatZoom);
                                                // Height is scaled the same way.
                                                heightPx = (int)(heightPx * floatZoom);

                                                // The anchor depends on the screen third: below 30 %
                                                // the left edge, below 70 % the centre, otherwise
                                                // the right edge.
                                                int x;
                                                // Left third: no width correction.
                                                if (positionX < 30.0f)
                                                {
                                                    // Example: width 1920 at 20 % gives 384.
                                                    x = (int)(rect.Width * positionX / 100.0f);
                                                }
                                                else if (positionX < 70.0f)
                                                {
                                                    // Example: width 1920 at 59 % with 174 px gives
                                                    // 1132.8 - 87 (integer half) = 1045.8, truncated to
                                                    // 1045.
                                                    x = (int)(rect.Width * (positionX / 100.0f) - widthPx / 2);
                                                }
                                                else
                                                {
                                                    // Right side: the right edge sits at the percentage
                                                    // point.
                                                    x = (int)(rect.Width * (positionX / 100.0f) - widthPx);
                                                }
                                                // Adds the screen rectangle's origin, which matters
                                                // in windowed mode.
                                                x += rect.Left;

                                                // Same scheme vertically, but the middle band runs
                                                // up to 80 %.
                                                int y;
                                                // Top band: no height correction.
                                                if (positionY < 30.0f)
                                                {
                                                    // Example: height 1080 at 17 % gives 183.6,
                                                    // truncated to 183.
                                                    y = (int)(rect.Height * positionY / 100.0f);
                                                }
                                                else if (positionY < 80.0f)
                                                {
                                                    // Middle band: centre anchored.
                                                    y = (int)(rect.Height * (positionY / 100.0f) - heightPx / 2);
                                                }
                                                else
                                                {
                                                    // Bottom band: the bottom edge sits at the
                                                    // percentage point.
                                                    y = (int)(rect.Height * (positionY / 100.0f) - heightPx);
                                                }
                                                // Vertical origin of the screen rectangle.
                                                y += rect.Top;

                                                // Stores the computed position.
                                                hudPosition.X = x;
                                                // Y position.
                                                hudPosition.Y = y;
                                                // Width.
                                                hudPosition.Width = widthPx;
                                                // Height.
                                                hudPosition.Height = heightPx;

                                                // 座標補正
                                                // ※横幅値と縦幅値は倍率が反映された値
                                                // ※数値補正は目検討なので信用しない

                                                var positionXAdjust = 259.0 * this.scale / 100.0;
                                                // The offsets scale with this.scale: at 60 % they
                                                // become 155.4 and 21.6, truncated to 155 and 21
                                                // below.
                                                var positionYAdjust = 36.0 * this.scale / 100.0;

                                                // The user's fine-tune offsets are added last.
                                                var posXValue = hudPosition.X + (int)positionXAdjust + this.mainForm.Config.TPMeterAdjustX;
                                                // Same for the vertical offset.
                                                var posYValue = hudPosition.Y + (int)positionYAdjust + this.mainForm.Config.TPMeterAdjustY;

                                                // Invoke-guarded, since this runs on a timer thread.
                                                this.UpdateLocation(posXValue, posYValue);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Later polls run once a second.
                hudConfigMonitorTimer.Interval = 1000;
                // Restarts polling.
                hudConfigMonitorTimer.Enabled = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the form to screen coordinates x, y, moving to the UI thread first when needed.
        /// </summary>
        private void UpdateLocation(int x, int y)
        {
            // InvokeRequiredを使ったUIスレッドセーフを実装
            // ※自分のメモ用に日本語で概要つけておく
            try
            {
                // Returns if the form is already closed.
                if (this.IsDisposed)
                {
                    // Early return.
                    return;
                }

                // 最初だけ通過する
                if (this.InvokeRequired)
                {
                    // UIスレッドへ移譲、この関数をsender無視でやってくれる
                    this.Invoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        // x and y are captured by the delegate and applied on the UI thread.
                        this.UpdateLocation(x, y);
                    });
                    return;
                }

                // Left first, then Top.
                this.Left = x;
                // Top.
                this.Top = y;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads the tab-separated config file into per-section maps and returns the screen area
        /// from the ScreenMode value. "2" gives the primary screen bounds; "1" gives
        /// FullScreenWidth/Height at the origin; anything else gives the target window's client
        /// area in screen coordinates. Any error gives Rectangle.Empty.
        /// </summary>
        private Rectangle GetFF14Rectangle()
        {
            // Stays all zero when there is no "Display Settings" section.
            var rect = new Rectangle(0, 0, 0, 0);
            // Section name to key/value map.
            var dictData = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                // Shared read access, since the file may be open elsewhere.
                byte[] fbuff;
                using (System.IO.FileStream fs = new System.IO.FileStream(
                    configFilePath,
                    System.IO.FileMode.Open,
                    System.IO.FileAccess.Read,
                    System.IO.FileShare.ReadWrite))
                {
                    // Assumes the file fits in an int-sized buffer.
                    int fileSize = (int)fs.Length;
                    // Buffer sized to the file.
                    fbuff = new byte[fileSize];
                    // A single Read call.
                    fs.Read(fbuff, 0, fileSize);
                }

                // Split on "\n" only; empty lines are dropped.
                var lines = Encoding.UTF8.GetString(fbuff).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Section that later key/value lines are stored under.
                var nowSectionName = "";
                // Walks the lines in order.
                foreach (var line in lines)
                {
                    // Skips empty lines.
                    if (!"".Equals(line))
                    {
                        // A line starting with <name> opens a new section.
                        var matchSection = Regex.Match(line, "^<(.*?)>");
                        // An empty match means the line is not a header.
                        if (matchSection.Groups[0].Length != 0)
                        {
                            // Example: "<Display Settings>" gives "Display Settings".
                            nowSectionName = matchSection.Groups[1].Value;
                            // A repeated section name starts a fresh map and drops earlier keys.
                            dictData[nowSectionName] = new Dictionary<string, string>();
                        }
                        else
                        {
                            // Splits at the first tab only, so a value may contain tabs.
                            var splitKeyValue = line.Split(new string[] { "\t" }, 2, StringSplitOptions.None);
                            // Lines without a tab are ignored.
                            if (2 == splitKeyValue.Length)
                            {
                                // A later duplicate key overwrites the earlier value.
                                dictData[nowSectionName][splitKeyValue[0]] = splitKeyValue[1];
                            }
                        }
                    }
                }

                // Without this section the rectangle stays all zero.
                if (dictData.ContainsKey("Display Settings"))
                {
                    // A missing ScreenMode counts as "0", which takes the custom branch.
                    string mode = "0";
                    // Only read when the key is there.
                    if (dictData["Display Settings"].ContainsKey("ScreenMode"))
                    {
                        // The value is kept as a string and compared as text.
                        mode = dictData["Display Settings"]["ScreenMode"];
                    }

                    if ("2".Equals(mode))
                    {
                        // 全画面
                        rect.X = 0;
                        // Full screen starts at the origin.
                        rect.Y = 0;
                        // Primary screen size.
                        rect.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                        // Height.
                        rect.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                    }
                    else if ("1".Equals(mode))
                    {
                        // ウィンドウサイズ
                        rect.X = 0;
                        // Placed at the origin.
                        rect.Y = 0;
                        // A missing key gives 0; text that is not a number throws, and the method
                        // returns Rectangle.Empty.
                        rect.Width = dictData["Display Settings"].ContainsKey("FullScreenWidth") ? int.Parse(dictData["Display Settings"]["FullScreenWidth"]) : 0; // FullScreenWidth
                        // Same for the height.
                        rect.Height = dictData["Display Settings"].ContainsKey("FullScreenHeight") ? int.Parse(dictData["Display Settings"]["FullScreenHeight"]) : 0; // FullScreenHeight
                    }
                    else
                    {
                        // カスタム
                        var process = MemoryMonitor.Instance.GetProcess().Process;
                        // Client rect, relative to the window itself.
                        RECT winRect = default(RECT);
                        // (0,0) is turned into the screen position of the client area's top-left
                        // corner.
                        POINT pt = default(POINT);
                        // Client size of the target process's main window.
                        User32.GetClientRect(process.MainWindowHandle, ref winRect);
                        // Client origin in screen coordinates.
                        User32.ClientToScreen(process.MainWindowHandle, ref pt);
                        // Screen origin of the client area.
                        rect.X = pt.x;
                        // Y origin.
                        rect.Y = pt.y;
                        // Width from the client rect.
                        rect.Width = winRect.Right - winRect.Left;
                        // Height.
                        rect.Height = winRect.Bottom - winRect.Top;
                    }
                }
            }
            catch (Exception)
            {
                // Parse, I/O or window errors all give an empty rectangle.
                rect = Rectangle.Empty;
            }
            // Returns the result.
            return rect;
        }

        /// <summary>
        /// Returns the lines after the header "n:" + key, up to the next "n:" line or the end of
        /// the file. If the key is missing it returns an empty list; on an error it returns an
        /// empty list. Example: key "_PartyList_a" matches the line "n:_PartyList_a".
        /// </summary>
        private List<string> ReadAddonFile(string filePath, string key)
        {
            // Filled with the lines of the matching entry.
            List<string> list = new List<string>();
            try
            {
                // Same whole-file read as GetFF14Rectangle.
                byte[] fbuff;
                using (System.IO.FileStream fs = new System.IO.FileStream(
                    filePath,
                    System.IO.FileMode.Open,
                    System.IO.FileAccess.Read,
                    System.IO.FileShare.ReadWrite))
                {
                    // File size.
                    int fileSize = (int)fs.Length;
                    // Buffer sized to the file.
                    fbuff = new byte[fileSize];
                    // Reads the buffer.
                    fs.Read(fbuff, 0, fileSize);
                }

                // Empty lines are dropped, so the indexes in the caller count only non-empty
                // lines.
                var lines = Encoding.UTF8.GetString(fbuff).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Set once the header line is found.
                var found = false;
                // Walks the lines in order.
                foreach (var line in lines)
                {
                    // An exact match is needed; a trailing character such as "\r" makes the header
                    // not match.
                    if (!found && line.Equals("n:" + key))
                    {
                        // The header line itself is not added.
                        found = true;
                    }
                    else if (found)
                    {
                        // The next entry header ends the block.
                        if (line.StartsWith("n:"))
                        {
                            // Stops at the next header.
                            break;
                        }
                        // Stores the line as it is, prefix included.
                        list.Add(line);
                    }
                }
            }
            catch (Exception)
            {
                // Clears partial results, so callers never see half an entry.
                list.Clear();
            }
            // Returns the list.
            return list;
        }
    }
}
