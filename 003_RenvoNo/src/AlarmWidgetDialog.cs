/*
 * Shows one alarm as a borderless, always-on-top overlay window: a header with the alarm name, an
 * optional title/text block, then one panel per visible timer with a bar or pie gauge. UpdateView
 * renders all of this into the off-screen bitmap bmpBuf, and OnPaint copies that bitmap to the
 * screen at the current scale percentage. Both take a lock on bmpBuf. Load creates bmpBuf, so
 * SetTitle, SetText, SetTimers and UpdateColor depend on Load having run. A 200 ms background
 * timer shows the window only while the foreground process is this one or the monitored one, and
 * only while the visibility flag is set. The window rectangle is restored per alarm id on load and
 * saved on close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using RenvoNo.Properties;

namespace RenvoNo
{
    public class AlarmWidgetDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the negated client position of the last left-button press. MouseMove adds it to
        /// the cursor position to drag the window.
        /// </summary>
        private System.Drawing.Point mousePoint = new System.Drawing.Point(0, 0);
        /// <summary>
        /// isFirst stays true until the first paint that follows a bitmap render. isFirstBuf is
        /// cleared by UpdateView. Together they delay placing and showing the close button until
        /// something has been drawn.
        /// </summary>
        private bool isFirst = true;
        private bool isFirstBuf = true;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnClose;
        private MainForm mainForm = null;
        private AlarmData alarmData = null;
        /// <summary>
        /// Sized to the client area when the form loads. It is also the lock object shared by
        /// UpdateView and OnPaint.
        /// </summary>
        private Bitmap bmpBuf = null;
        /// <summary>
        /// Visibility requested from outside. The window actually shows only when this is true and
        /// the active process matches, as computed in CheckVisible.
        /// </summary>
        private bool isVisibleStatus = false;

        private string viewTitle = "";
        private string viewText = "";
        /// <summary>
        /// Replaced wholesale by SetTimers. Only its Values are drawn, in the dictionary's
        /// enumeration order.
        /// </summary>
        private Dictionary<string, AlarmTimerCommandData> timerMap = new Dictionary<string, AlarmTimerCommandData>();

        public AlarmWidgetDialog(MainForm mainForm, AlarmData alarmData)
        {
            this.mainForm = mainForm;
            this.alarmData = alarmData;
            // Scale is a percentage; 100 means the bitmap is drawn pixel for pixel.
            this.scale = this.mainForm.Config.WidgetScale;

            InitializeComponent();
        }

        /// <summary>
        /// Releases the container's components before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// BackColor is set equal to TransparencyKey, so every pixel of that colour, including
        /// unpainted bitmap areas, shows through the window. The 260x800 client size also fixes the
        /// default bitmap size.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Image = Resources.close;
            this.btnClose.Location = new System.Drawing.Point(227, 13);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(18, 18);
            this.btnClose.TabIndex = 1;
            this.btnClose.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // AlarmWidgetDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(5, 4, 3);
            this.ClientSize = new System.Drawing.Size(260, 800);
            this.Controls.Add(this.btnClose);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "AlarmWidgetDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "アラームウィジェット";
            this.TransparencyKey = System.Drawing.Color.FromArgb(5, 4, 3);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlarmWidgetDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AlarmWidgetDialog_FormClosed);
            this.Load += new System.EventHandler(this.AlarmWidgetDialog_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AlarmWidgetDialog_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AlarmWidgetDialog_MouseMove);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, not the UI thread, which is why SetVisible
        /// marshals through Invoke.
        /// </summary>
        private System.Timers.Timer foregroundWindowCheckTimer;
        /// <summary>
        /// Computed once at load from the alarm XML. It decides whether DrawAlarmMessage reserves
        /// its 52-pixel block.
        /// </summary>
        private bool isUseViewText = false;
        private void AlarmWidgetDialog_Load(object sender, EventArgs e)
        {
            // The window starts hidden; the first timer tick decides whether it should appear.
            this.TopMost = true;
            this.Visible = false;
            this.isVisibleStatus = mainForm.Config.IsShowCommandView;

            // Must run before UpdateView below, because the message block's presence depends on
            // the flag it sets.
            this.CheckUseViewText();

            this.SetOpacity(this.mainForm.Config.WidgetOpacity);

            // The rectangle is restored before the bitmap is created, so the bitmap matches the
            // restored client size rather than the default 260x800.
            Utility.RestoreWindowRect(this, this.mainForm.Config.GetRectAlarmWidgetWindow(this.alarmData.GetId()));

            bmpBuf = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
            UpdateView();

            // Started last, after the bitmap exists, so visibility checks never run against an
            // unrendered window.
            this.foregroundWindowCheckTimer = new System.Timers.Timer();
            this.foregroundWindowCheckTimer.Interval = 200;
            this.foregroundWindowCheckTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.foregroundWindowCheckTimer_Elapsed);
            this.foregroundWindowCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Sets isUseViewText to true if any detail-mode command has a view node with non-empty
        /// text, or a timerinterupt node with a non-empty viewtitle or viewtext. For example, a
        /// single timerinterupt with only viewtext set is enough. Each loop stops at the first
        /// match. The second scan is skipped when the first already matched.
        /// </summary>
        private void CheckUseViewText()
        {
            this.isUseViewText = false;

            XmlNodeList itemNodeList = this.alarmData.XmlDom.SelectNodes("/info/commands[@mode='detail']/command/view");
            foreach (XmlNode itemNode in itemNodeList)
            {
                string title = Utility.GetNodeAttrValue(itemNode, "text", "");
                if (title != null && !"".Equals(title))
                {
                    this.isUseViewText = true;
                    break;
                }
            }
            if (!this.isUseViewText)
            {
                itemNodeList = this.alarmData.XmlDom.SelectNodes("/info/commands[@mode='detail']/command/timerinterupt");
                foreach (XmlNode itemNode in itemNodeList)
                {
                    string viewTitle = Utility.GetNodeAttrValue(itemNode, "viewtitle", "");
                    if (viewTitle != null && !"".Equals(viewTitle))
                    {
                        this.isUseViewText = true;
                        break;
                    }

                    string viewText = Utility.GetNodeAttrValue(itemNode, "viewtext", "");
                    if (viewText != null && !"".Equals(viewText))
                    {
                        this.isUseViewText = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluated every 200 ms, so focus changes take up to that long to show or hide the
        /// widget.
        /// </summary>
        private void foregroundWindowCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.CheckVisible();
        }

        /// <summary>
        /// Stores the requested state and applies it at once instead of waiting for the next tick.
        /// </summary>
        public void SetVisibleStatus(bool isVisibleStatus)
        {
            this.isVisibleStatus = isVisibleStatus;
            CheckVisible();
        }

        /// <summary>
        /// The window counts as active when the foreground process id equals this process's id or
        /// the id of the process from MemoryMonitor. For example, if the monitored process is in
        /// front but isVisibleStatus is false, the result is still hidden. With no foreground
        /// process, the window is hidden.
        /// </summary>
        private void CheckVisible()
        {
            bool isActive = false;
            Process pLastActive = Utility.GetActiveProcess();
            Process pMe = Process.GetCurrentProcess();
            Process pGame = MemoryMonitor.Instance.GetProcess();
            if (pLastActive != null)
            {
                if ((pMe != null && pLastActive.Id == pMe.Id) ||
                    (pGame != null && pLastActive.Id == pGame.Id))
                {
                    isActive = true;
                }
            }
            bool isVisible = (isActive && this.isVisibleStatus);

            SetVisible(isVisible);
        }

        /// <summary>
        /// Re-enters itself on the UI thread when called from the timer thread. Any exception is
        /// discarded, so a tick that overlaps closing or disposal simply does nothing.
        /// </summary>
        private void SetVisible(bool isVisible)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate()
                    {
                        SetVisible(isVisible);
                    });
                    return;
                }
                this.Visible = isVisible;
            }
            catch (Exception)
            {
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves the position only in the Normal state, so a minimized or maximized rectangle is
        /// never stored. It is keyed by alarm id and written to the configuration file immediately.
        /// </summary>
        private void AlarmWidgetDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                string rectStr = Utility.WindowRectToString(this);
                this.mainForm.Config.SetRectAlarmWidgetWindow(this.alarmData.GetId(), rectStr);
                this.mainForm.Config.SaveXMLConfigure();
            }
        }

        private void AlarmWidgetDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops further visibility ticks once the window is closed.
            this.foregroundWindowCheckTimer.Dispose();
        }

        /// <summary>
        /// Takes a percentage and marshals to the UI thread like SetVisible. For example, 80
        /// becomes Opacity 0.8.
        /// </summary>
        public void SetOpacity(int opacity)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate()
                    {
                        SetOpacity(opacity);
                    });
                    return;
                }
                this.Opacity = (double)opacity / 100.0f;
            }
            catch (Exception)
            {
            }
        }

        private void AlarmWidgetDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // New position = old position + cursor offset − press offset. For example,
                // pressing at client (10,5) and moving to (15,5) shifts the window 5 pixels right.
                this.Location = new Point(Left + mousePoint.X + e.X, Top + mousePoint.Y + e.Y);
            }
        }

        private void AlarmWidgetDialog_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                mousePoint = new System.Drawing.Point(-e.X, -e.Y);
            }
        }


        /// <summary>
        /// Each setter stores its value and re-renders the whole bitmap straight away.
        /// </summary>
        public void SetTitle(string title)
        {
            this.viewTitle = title;
            UpdateView();
        }
        public void SetText(string text)
        {
            this.viewText = text;
            UpdateView();
        }
        public void SetTimers(Dictionary<string, AlarmTimerCommandData> timerMap)
        {
            this.timerMap = timerMap;
            UpdateView();
        }
        /// <summary>
        /// Colours are read from ColorPatternManager on every render, so a plain re-render picks up
        /// a changed pattern.
        /// </summary>
        public void UpdateColor()
        {
            this.UpdateView();
        }

        private int scale = 100;
        /// <summary>
        /// Zero means no scale change is pending; any non-zero value is applied and cleared by the
        /// next OnPaint.
        /// </summary>
        private int nextScale = 0;
        /// <summary>
        /// The bitmap is not re-rendered. Only the paint-time scaling and the close-button geometry
        /// change. Refresh forces an immediate synchronous paint so the new scale takes effect now.
        /// </summary>
        public void SetScale(int scale)
        {
            this.nextScale = scale;
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Runs on the first paint after a render, or whenever a scale change is pending.
            // Otherwise the button keeps its last geometry.
            if ((isFirst && !isFirstBuf) ||
                nextScale != 0)
            {
                isFirst = false;

                // This local shadows the field only inside this block. For example, at scale 150
                // the button goes to Left 345 with a 27x27 size. At 100 it goes to Left 230 with
                // an 18x18 size.
                float scale = this.nextScale == 0 ? this.scale : this.nextScale;
                this.btnClose.Left = (int)(230 * scale / 100f);
                this.btnClose.Top = 1;
                this.btnClose.Width = (int)(18 * scale / 100f);
                this.btnClose.Height = this.btnClose.Width;
                this.btnClose.Visible = true;
                if (this.nextScale != 0)
                {
                    this.scale = this.nextScale;
                    this.nextScale = 0;
                }
            }

            // Shares the bitmap lock with UpdateView so a render and a paint do not touch the
            // bitmap at the same time.
            lock (bmpBuf)
            {
                if (100 == this.scale)
                {
                    e.Graphics.DrawImageUnscaled(
                    bmpBuf,
                    0,
                    0,
                    e.ClipRectangle.Width,
                    e.ClipRectangle.Height);
                }
                else
                {
                    // Here scale is the field again. The whole bitmap is stretched, so at 50 a
                    // 260x800 bitmap is drawn into 130x400.
                    e.Graphics.DrawImage(
                    bmpBuf,
                    new RectangleF(0f, 0f, (float)bmpBuf.Width * scale / 100f, (float)bmpBuf.Height * scale / 100f),
                    new RectangleF(0f, 0f, bmpBuf.Width, bmpBuf.Height),
                    GraphicsUnit.Pixel);
                }
            }
        }

        /// <summary>
        /// Content height from the previous render. It is used to blank the area left over when
        /// content shrinks.
        /// </summary>
        private int preWidgetHeight = 0;
        /// <summary>
        /// Renders top to bottom on the UI thread: header at y 0–20, message block, then timer
        /// panels. Each section returns the height it used, and that height advances the y offset.
        /// Invalidate then schedules OnPaint to copy the result.
        /// </summary>
        private void UpdateView()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate()
                {
                    UpdateView();
                });
                return;
            }

            lock (this.bmpBuf)
            {
                this.isFirstBuf = false;
                Graphics g = Graphics.FromImage(bmpBuf);
                // Only the header font follows the pattern's bold flag; timer panels always use
                // bold.
                Font f = new Font(this.Font, (ColorPatternManager.Instance.GetColorPattern().IsBold ? FontStyle.Bold : FontStyle.Regular));
                Brush brush = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                Pen pen = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                Pen penCircleBorder = new Pen(ColorPatternManager.Instance.GetColorPattern().TargetHPGageBorder);
                Brush brushText = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);

                Rectangle rectArea = new Rectangle(0, 0, 250, 20);
                g.FillRectangle(brush, rectArea);
                g.DrawRectangle(pen, rectArea);
                // タイトル描画
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(
                    "[ " + this.alarmData.GetName() + " ]",
                    f,
                    brushText,
                    new RectangleF(rectArea.X, rectArea.Y + 1, rectArea.Width, rectArea.Height),
                    sf);

                // The content starts at 24, just below the 20-pixel header plus its border line
                // and a small gap.
                int currentBaseY = 6 + 18;

                currentBaseY += this.DrawAlarmMessage(g, currentBaseY);
                currentBaseY += this.DrawTimer(g, currentBaseY);

                // When content shrinks, the stale region is painted with the transparency colour
                // so it disappears. For example, a previous height of 200 and a new one of 124
                // fill y 124 to 204 (height 80). The 254 width and the extra 4 rows also cover
                // border lines and gaps.
                if (preWidgetHeight != 0 && currentBaseY < preWidgetHeight)
                {
                    Brush br = new SolidBrush(Color.FromArgb(5, 4, 3));
                    g.FillRectangle(br, new Rectangle(0, currentBaseY, 254, preWidgetHeight-currentBaseY+4));
                    br.Dispose();
                }
                preWidgetHeight = currentBaseY;

                sf.Dispose();
                brushText.Dispose();
                penCircleBorder.Dispose();
                pen.Dispose();
                brush.Dispose();
                f.Dispose();
                g.Dispose();
            }

            this.Invalidate();
        }

        /// <summary>
        /// Skips timers that are neither enabled nor marked show-always. Each drawn timer takes a
        /// 42-pixel panel plus a 4-pixel gap, so three visible timers return 138. GraphType 0 or 1
        /// draws a bar and 2 or 3 a pie. Any other value leaves just the empty panel.
        /// </summary>
        private int DrawTimer(Graphics g, int baseY)
        {
            int currentBaseY = 0;

            foreach (AlarmTimerCommandData commandData in this.timerMap.Values)
            {
                if (!commandData.IsEnabled &&
                    !commandData.IsShowAlways)
                {
                    continue;
                }

                Brush brBack = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().GraphBackground);
                Pen pBorder = new Pen(ColorPatternManager.Instance.GetColorPattern().GraphBorder);
                Brush brText = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().GraphText);
                Font font = new Font(this.Font, FontStyle.Bold);

                // Panels stack below baseY using the running offset from earlier panels.
                Rectangle rectArea = new Rectangle(0, baseY + currentBaseY, 250, 42);
                g.FillRectangle(brBack, rectArea);
                g.DrawRectangle(pBorder, rectArea);

                if (commandData.GraphType == 0 ||
                    1 == commandData.GraphType)
                {
                    this.DrawBarGraph(
                        g,
                        commandData,
                        rectArea,
                        brBack,
                        pBorder,
                        brText,
                        font
                        );
                }
                else if (2 == commandData.GraphType ||
                    3 == commandData.GraphType)
                {
                    this.DrawCircleGraph(
                        g,
                        commandData,
                        rectArea,
                        brBack,
                        pBorder,
                        brText,
                        font
                        );
                }
                font.Dispose();
                brText.Dispose();
                pBorder.Dispose();
                brBack.Dispose();

                currentBaseY += 42 + 4;
            }

            return currentBaseY;
        }

        /// <summary>
        /// 円グラフを描画します。
        /// </summary>
        private void DrawCircleGraph(
             Graphics g,
             AlarmTimerCommandData commandData,
             Rectangle rectArea,
             Brush brBack,
             Pen pBorder,
             Brush brText,
             Font f
         )
        {
            // The title line sits in the top 16 pixels. Its width is reduced by 44 so the text
            // stops short of the 38-pixel circle on the right.
            Rectangle rectMessage = new Rectangle(
                rectArea.X + 2,
                rectArea.Y + 2,
                rectArea.Width - 8,
                16
                );
            Rectangle rectMessageValue = new Rectangle(
                rectMessage.X,
                rectMessage.Y,
                rectMessage.Width - 44,
                rectMessage.Height
                );
            // タイトル描画
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            // The run count is appended only while the timer is enabled.
            string sText = (commandData.IsEnabled ? " (#" + commandData.RunCount + ")" : "");
            g.DrawString(
                commandData.Title + sText,
                f,
                brText,
                new RectangleF(rectMessageValue.X, rectMessageValue.Y + 1, rectMessageValue.Width, rectMessageValue.Height),
                sf
                );

            // A 38x38 circle inset 6 pixels from the panel's right edge and 2 from its top.
            Rectangle rectGraphArea = new Rectangle(
                rectArea.Right - 38 - 6,
                rectArea.Y + 2,
                38,
                38
                );

            LinearGradientBrush brushBack = new LinearGradientBrush(
                rectGraphArea,
                ColorPatternManager.Instance.GetColorPattern().GraphGageBackFrom,
                ColorPatternManager.Instance.GetColorPattern().GraphGageBackTo,
                45
                );
            g.FillEllipse(brushBack, rectGraphArea);
            brushBack.Dispose();
            if (commandData.IsEnabled)
            {
                // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds, which is
                // then clamped to Time. For example, with Time 30 and 12 s elapsed, the fraction
                // is 0.4. Type 2 shows "12.0 / 30.0", while type 3 reverses the fraction to 0.6
                // and shows "18.0 / 30.0".
                long times = (DateTime.Now.Ticks - commandData.StartTicks);
                double t = ((double)times / 10000000f);
                if (t >= commandData.Time)
                {
                    t = commandData.Time;
                }
                double scale = t / commandData.Time;
                if (3 == commandData.GraphType)
                {
                    scale = 1 - scale;
                }
                double timeValue = 0;
                if (commandData.GraphType == 2)
                {
                    timeValue = t;
                }
                else
                {
                    timeValue = commandData.Time - t;
                }

                // Time text sits on the second row, right-aligned, ending before the circle.
                Rectangle rectTimer = new Rectangle(
                    rectArea.X + 24 - 2,
                    rectArea.Y + 20,
                    rectArea.Width - 72,
                    16
                    );
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(
                    timeValue.ToString("F1") + " / " + commandData.Time.ToString("F1"),
                    f,
                    brText,
                    new RectangleF(rectTimer.X, rectTimer.Y + 1, rectTimer.Width, rectTimer.Height),
                    sf
                    );

                // 現在のゲージ
                LinearGradientBrush brushGraph = new LinearGradientBrush(
                    rectGraphArea,
                    ColorPatternManager.Instance.GetColorPattern().GraphGageFrontFrom,
                    ColorPatternManager.Instance.GetColorPattern().GraphGageFrontTo,
                    45
                    );
                // GDI+ measures angles clockwise from the positive x axis, so 270 starts at the
                // top. A fraction of 0.4 sweeps 144 degrees clockwise; the sweep is truncated to
                // whole degrees.
                g.FillPie(brushGraph, rectGraphArea, 270, (int)(360 * scale));
                g.DrawPie(pBorder, rectGraphArea, 270, (int)(360 * scale));
                brushGraph.Dispose();
            }
            else
            {
                // A disabled but show-always timer gets an empty circle and a fixed label in place
                // of the time.
                Rectangle rectTimer = new Rectangle(
                    rectArea.X + 24 - 2,
                    rectArea.Y + 20,
                    rectArea.Width - 72,
                    16
                );
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(
                    "未起動",
                    f,
                    brText,
                    new RectangleF(rectTimer.X, rectTimer.Y + 1, rectTimer.Width, rectTimer.Height),
                    sf);
            }
            // The circle outline is drawn last so it sits over both the background and the pie.
            Pen pencirclebg = new Pen(ColorPatternManager.Instance.GetColorPattern().GraphGageBorder);
            g.DrawEllipse(pencirclebg, rectGraphArea);
            pencirclebg.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// Same layout as DrawCircleGraph, except the gauge is a horizontal bar on the second row
        /// and the time text is drawn over it.
        /// </summary>
        private void DrawBarGraph(
            Graphics g,
            AlarmTimerCommandData commandData,
            Rectangle rectArea,
            Brush brBack,
            Pen pBorder,
            Brush brText,
            Font f
            )
        {
            Pen penBarBG = new Pen(ColorPatternManager.Instance.GetColorPattern().GraphGageBorder);

            Rectangle rectMessage = new Rectangle(
                rectArea.X + 2,
                rectArea.Y + 2,
                rectArea.Width - 8,
                16
                );
            Rectangle rectMessageValue = new Rectangle(
                rectMessage.X,
                rectMessage.Y,
                rectMessage.Width - 44,
                rectMessage.Height
                );
            // タイトル描画
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            string sText = (commandData.IsEnabled ? " (#" + commandData.RunCount + ")" : "");
            g.DrawString(
                commandData.Title + sText,
                f,
                brText,
                new RectangleF(rectMessageValue.X, rectMessageValue.Y + 1, rectMessageValue.Width, rectMessageValue.Height),
                sf
                );

            // The bar starts 26 pixels in and is 220 pixels wide for the 250-pixel panel.
            Rectangle rectGraphArea = new Rectangle(
                rectArea.X + 26,
                rectArea.Y + 20,
                rectArea.Width - 28 - 2,
                16
                );

            LinearGradientBrush brushBack = new LinearGradientBrush(
                rectGraphArea,
                ColorPatternManager.Instance.GetColorPattern().GraphGageBackFrom,
                ColorPatternManager.Instance.GetColorPattern().GraphGageBackTo,
                LinearGradientMode.Vertical
                );
            g.FillRectangle(brushBack, rectGraphArea);
            brushBack.Dispose();
            if (commandData.IsEnabled)
            {
                int gageWidth = 0;

                long times = (DateTime.Now.Ticks - commandData.StartTicks);
                double t = ((double)times / 10000000f);
                if (t >= commandData.Time)
                {
                    t = commandData.Time;
                }
                // Type 0 fills as time passes; type 1 reverses the fraction so the bar drains. For
                // example, 12 of 30 seconds gives 88 pixels for type 0 and 132 for type 1.
                double scale = t / commandData.Time;

                if (1 == commandData.GraphType)
                {
                    scale = 1 - scale;
                }

                gageWidth = (int)(rectGraphArea.Width * scale);

                // A zero-width rectangle is skipped because LinearGradientBrush rejects an empty
                // rectangle.
                if (gageWidth != 0)
                {
                    Rectangle rectTimerGraph = new Rectangle(
                        rectArea.X + 26,
                        rectArea.Y + 20,
                        gageWidth,
                        16
                        );

                    // 現在のゲージ
                    LinearGradientBrush brushGraph = new LinearGradientBrush(
                        rectTimerGraph,
                        ColorPatternManager.Instance.GetColorPattern().GraphGageFrontFrom,
                        ColorPatternManager.Instance.GetColorPattern().GraphGageFrontTo,
                        LinearGradientMode.Vertical);
                    g.FillRectangle(brushGraph, rectTimerGraph);
                    g.DrawRectangle(penBarBG, rectTimerGraph);
                    brushGraph.Dispose();
                }

                double timeValue = 0;
                // Type 0 shows elapsed seconds and type 1 shows remaining seconds, both against
                // the total.
                if (commandData.GraphType == 0)
                {
                    timeValue = t;
                }
                else
                {
                    timeValue = commandData.Time - t;                    
                }

                // Right-aligned over the full bar width, so the text overlays the gauge.
                Rectangle rectTimer = new Rectangle(
                    rectArea.X + 26,
                    rectArea.Y + 20,
                    rectArea.Width - 30,
                    16
                    );
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(
                    timeValue.ToString("F1") + " / " + commandData.Time.ToString("F1"),
                    f,
                    brText,
                    new RectangleF(rectTimer.X, rectTimer.Y + 2, rectTimer.Width, rectTimer.Height),
                    sf
                    );
            }
            else
            {
                Rectangle rectTimer = new Rectangle(
                    rectArea.X + 26,
                    rectArea.Y + 20,
                    rectArea.Width - 30,
                    16
                );
                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;

                g.DrawString(
                    "未起動",
                    f,
                    brText,
                    new RectangleF(rectTimer.X, rectTimer.Y + 2, rectTimer.Width, rectTimer.Height),
                    sf);
            }

            // The bar outline is drawn last so it frames both the background and the filled part.
            g.DrawRectangle(penBarBG, rectGraphArea);
            penBarBG.Dispose();

            sf.Dispose();
        }

        /// <summary>
        /// Returns 52 (a 48-pixel block plus a 4-pixel gap) when isUseViewText is set, otherwise 0
        /// without drawing. An empty or null title or text is shown as "-" so the block never looks
        /// blank.
        /// </summary>
        private int DrawAlarmMessage(Graphics g, int baseY)
        {
            int currentBaseY = 0;

            // 条件表示
            if (this.isUseViewText)
            {
                Brush brBack = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().CommandWidgetBackground);
                Pen pBorder = new Pen(ColorPatternManager.Instance.GetColorPattern().CommandWidgetBorder);

                Rectangle rectArea = new Rectangle(0, baseY, 250, 48);
                g.FillRectangle(brBack, rectArea);
                g.DrawRectangle(pBorder, rectArea);

                // タイトル描画
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                // NoWrap with ellipsis trimming keeps long strings on one line inside the fixed
                // 20-pixel rows.
                sf.FormatFlags = StringFormatFlags.NoWrap;

                Brush brushTitle = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().CommandWidgetTitleColor);
                // Fixed point sizes, independent of the form font's size; only its family is
                // reused.
                Font fontTitle = new Font(this.Font.FontFamily, 12, FontStyle.Bold);
                Rectangle rectTitle = new Rectangle(2, baseY + 2, 242, 20);
                g.DrawString(
                    (this.viewTitle == null || "".Equals(this.viewTitle) ? "-" : this.viewTitle),
                    fontTitle,
                    brushTitle,
                    new RectangleF(rectTitle.X, rectTitle.Y + 2, rectTitle.Width, rectTitle.Height),
                    sf
                    );
                fontTitle.Dispose();
                brushTitle.Dispose();

                Brush brushTextBack = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().CommandWidgetTextBackColor);
                Brush brushText = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().CommandWidgetTextColor);
                Font fontText = new Font(this.Font.FontFamily, 9, FontStyle.Bold);

                // The text strip is indented 22 pixels and sits just below the 20-pixel title row.
                Rectangle rectBack = new Rectangle(22, baseY + 22 + 2, 222, 20);
                g.FillRectangle(brushTextBack, rectBack);

                g.DrawString(
                    (this.viewText == null || "".Equals(this.viewText) ? "-" : this.viewText),
                    fontText,
                    brushText,
                    new RectangleF(rectBack.X, rectBack.Y + 1, rectBack.Width, rectBack.Height),
                    sf
                    );
                fontText.Dispose();
                brushText.Dispose();
                brushTextBack.Dispose();

                sf.Dispose();

                pBorder.Dispose();
                brBack.Dispose();

                currentBaseY = 48 + 4;
            }

            return currentBaseY;
        }
    }
}
