/*
 * Borderless, always-on-top overlay that shows the job gauges it receives from JobUIDialog.
 * UpdateData swaps in cloned copies of the gauges, and UpdateView then redraws them.
 * UpdateViewHelper draws them into the shared bmpBuf, together with an optional move-mode header.
 * Gauges are drawn left to right, sorted by their defined order, each as an icon with an outlined
 * count below it. lockObject keeps the data copy and the drawing from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Sharlayan.Core;
using System.Security.Cryptography;
using RenvoNo.Properties;
using Sharlayan.Core.Enums;
using System.Media;
using System.Runtime.CompilerServices;
using Sharlayan.Models;
using System.Drawing.Text;

namespace RenvoNo
{
    public partial class JobUIWidget : BaseWidget
    {
        /// <summary>
        /// 視認性確保のために、強制更新をする際の、更新間隔.
        /// </summary>
        private const int FORCE_UPDATE_INTERVAL = 100;

        /// <summary>
        /// The JobUIDialog that created this widget and that closes it.
        /// </summary>
        private JobUIDialog parent;

        /// <summary>
        /// ウィンドウのthread-safeを簡素に行うための機能
        /// </summary>
        private System.Timers.Timer updateMonitorStatusTimer;

        private DateTime lastUpdateStatusDT = DateTime.MinValue;
        ActorItem playerInfo;

        /// <summary>
        /// The widget's own cloned copy of the gauges. It is replaced completely on each UpdateData
        /// call.
        /// </summary>
        Dictionary<String, JobUIData> jobGuageInfo = new Dictionary<string, JobUIData>();
        bool isMoveMode;

        /// <summary>
        /// Held during the data swap and during the redraw, so drawing never sees a half-copied
        /// dictionary.
        /// </summary>
        private Object lockObject = new object();

        public JobUIWidget(MainForm mainForm, JobUIDialog parent) : base(mainForm, "RectJobUIWidget")
        {
            this.parent = parent;
            InitializeComponent();
        }

        private void JobUIWidget_Load(object sender, EventArgs e)
        {
            // Subscribed at load time, so the timer created here is stopped and disposed when the
            // window closes.
            this.FormClosed += JobUIWidget_FormClosed;

            updateMonitorStatusTimer = new System.Timers.Timer();
            updateMonitorStatusTimer.Interval = FORCE_UPDATE_INTERVAL;
            updateMonitorStatusTimer.Elapsed += UpdateMonitorStatusTimer_Elapsed;
            // One-shot 100 ms timer. The Elapsed handler re-arms it each time.
            updateMonitorStatusTimer.AutoReset = false;
            updateMonitorStatusTimer.Enabled = true;
        }

        private void JobUIWidget_FormClosed(object sender, FormClosedEventArgs e)
        {
            updateMonitorStatusTimer.Stop();
            updateMonitorStatusTimer.Dispose();
        }

        private void UpdateMonitorStatusTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            updateMonitorStatusTimer.Start();
        }

        public void UpdateViewStatus(bool isShow, bool isMoveMode)
        {
            // The close button is shown only in move mode.
            this.Visible = isShow;
            this.isMoveMode = isMoveMode;
            btnClose.Visible = isMoveMode;

            lock (lockObject)
            {
                UpdateView();
            }
            // Refresh runs after the lock is released.
            this.Refresh();
        }
        /// <summary>
        /// イベントから呼ばれてデータを更新する
        /// </summary>
        /// <param name="playerInfo"></param>
        /// <param name="jobGuageInfo"></param>
        public void UpdateData(ActorItem playerInfo, Dictionary<String, JobUIData> jobGuageInfo)
        {
            // Each entry is cloned. Countdown updates the dialog makes to its own objects
            // therefore do not reach the copy being drawn. The source keys are unique, so Add
            // cannot hit a duplicate.
            lock (lockObject)
            {
                this.playerInfo = playerInfo;
                this.jobGuageInfo.Clear();
                foreach(String name in jobGuageInfo.Keys)
                {
                    this.jobGuageInfo.Add(name, jobGuageInfo[name].Clone());
                }
                UpdateView();

            }
            this.Refresh();
        }


        /// <summary>
        /// ビューの強制更新をかける
        /// </summary>
        public void ForceUpdateView()
        {
            lock (lockObject)
            {
                UpdateView();
            }
            this.Refresh();
        }

        /// <summary>
        /// ビューの表示を更新する。
        /// </summary>
        protected override void UpdateViewHelper()
        {
            try
            {

                // Locks the drawing buffer while it is repainted.
                lock (bmpBuf)
                {
                    isFirstBuf = false;

                    Graphics g = Graphics.FromImage(bmpBuf);
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    // The buffer is cleared to transparent, so only the header and icons are
                    // visible.
                    g.Clear(Color.Transparent);

                    Font fHeader = new Font(Font, ColorPatternManager.Instance.GetColorPattern().IsBold ? FontStyle.Bold : FontStyle.Regular);
                    Brush bBack = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultBackground);
                    Pen pBorder = new Pen(ColorPatternManager.Instance.GetColorPattern().DefaultBorder);
                    Brush bText = new SolidBrush(ColorPatternManager.Instance.GetColorPattern().DefaultText);
                    Color colorHPBackFrom = ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackFrom;
                    Color colorHPBackTo = ColorPatternManager.Instance.GetColorPattern().TargetHPGageBackTo;
                    Color colorHPFrontFrom = ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontFrom;
                    Color colorHPFrontTo = ColorPatternManager.Instance.GetColorPattern().TargetHPGageFrontTo;
                    Color colorHPBorder = ColorPatternManager.Instance.GetColorPattern().TargetHPGageBorder;
                    Font font = new Font(Font.FontFamily, 8.0f, FontStyle.Regular);

                    // Centers the text horizontally and aligns it to the top of its rectangle.
                    StringFormat strFormatBottomRight = new StringFormat();
                    strFormatBottomRight.Alignment = StringAlignment.Center;
                    strFormatBottomRight.LineAlignment = StringAlignment.Near;
                    strFormatBottomRight.Trimming = StringTrimming.None;

                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    // The 250×20 header bar is drawn only in move mode. The icons start below it,
                    // at y = 24.
                    if (this.isMoveMode)
                    {
                        Rectangle rcCover = new Rectangle(0, 0, 250, 20);
                        g.FillRectangle(bBack, rcCover);
                        g.DrawRectangle(pBorder, rcCover);
                        g.DrawString("[ Extended JobUI ]", fHeader, bText, new Rectangle(rcCover.X, rcCover.Y + 1, rcCover.Width, rcCover.Height), sf);
                    }

                    List<JobUIData> guages = new List<JobUIData>();
                    guages.AddRange(jobGuageInfo.Values);
                    guages.Sort(delegate (JobUIData jd0, JobUIData jd1)
                    {
                        // Entries without BaseData sort last, using 9999. A tie on Order falls
                        // back to comparing names when both entries have BaseData; otherwise
                        // the tie stands.
                        int orderDiff = ((jd0.BaseData == null ? 9999 : jd0.BaseData.Order) - (jd1.BaseData == null ? 9999 : jd1.BaseData.Order));
                        if (0 == orderDiff && null != jd0.BaseData && null != jd1.BaseData)
                        {
                            orderDiff = jd0.BaseData.Name.CompareTo(jd1.BaseData.Name);
                        }
                        return orderDiff;
                    });


                    // Icons are placed at x = 4 + 24·i, all at y = 24. Example: the third gauge (i
                    // = 2) is drawn at x = 52, and the 24-pixel-wide icons sit edge to edge.
                    for(int i=0; i<guages.Count; i++)
                    {
                        JobUIData data = guages[i];
                        DrawIcon(g, font, strFormatBottomRight, data, 0 + 4 + i*24, 24);
                    }

                    sf.Dispose();
                    bText.Dispose();
                    pBorder.Dispose();
                    bBack.Dispose();
                    fHeader.Dispose();
                    g.Dispose();
                    font.Dispose();
                    strFormatBottomRight.Dispose();
                }
            }
            catch (Exception e)
            {
                // Any drawing exception is written to the console and swallowed, so it does not
                // leave this method.
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// 指定された座標にアイコンとカウントを表示する
        /// </summary>
        /// <param name="g"></param>
        /// <param name="f"></param>
        /// <param name="sf"></param>
        /// <param name="jd"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool DrawIcon(Graphics g, Font f, StringFormat sf, JobUIData jd, int x, int y)
        {
            bool result = true;

            // Example: an IconId of 12 gives the resource name "job_icon_0012".
            String imageName = "job_icon_" + String.Format("{0:D4}", jd.IconId);

            Object resource = Resources.ResourceManager.GetObject(imageName);
            // If the icon resource does not exist, nothing is drawn for this gauge, not even its
            // count.
            if (null == resource)
            {
                return false;
            }

            Bitmap targetImage = (Bitmap)resource;
            // Draws the top-left 24×32 pixels of the resource image.
            g.DrawImage(targetImage, new Rectangle(x, y, 24, 32), 0, 0, 24, 32, GraphicsUnit.Pixel);
            targetImage.Dispose();

            // カウント値を表示する
            String countText = "";

            // The cast truncates the fraction. Example: 12.7 seconds left shows as "12".
            countText = ((int)jd.Count).ToString();

            // The count box starts 26 px below the top of the icon, so it overlaps the bottom 6 px
            // of the 32-pixel-high icon.
            Rectangle countValueRect = new Rectangle(x, y + 26, 24, 12);
            // The text is drawn in black at the eight one-pixel offsets around the center, then in
            // white at the center, which gives it a black outline.
            for (int countPlaceX = -1; countPlaceX <= 1; countPlaceX++)
            {
                for (int countPlaceY = -1; countPlaceY <= 1; countPlaceY++)
                {
                    if (0 == countPlaceX && 0 == countPlaceY)
                    {
                        continue;
                    }
                    Rectangle countValueRectBorder = new Rectangle(countValueRect.X + countPlaceX,
                                                            countValueRect.Y + countPlaceY,
                                                            countValueRect.Width,
                                                            countValueRect.Height);
                    g.DrawString(countText, f, Brushes.Black, countValueRectBorder, sf);

                }
            }
            g.DrawString(countText, f, Brushes.White, countValueRect, sf);

            return result;
        }
    }
}
