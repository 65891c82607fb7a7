/*
 * Shows a borderless, always-on-top overlay with one status line and eight party slots, each made
 * of a role, a name and a status label. Load builds slot-indexed label lists from the designer
 * controls, then UpdateView fills them from a list of AllaganRotStatusData, showing each member's
 * lot or antibody countdown in whole seconds. A 200 ms timer and SetVisibleStatus both feed
 * CheckVisible, which shows the window only while this process or the monitored game process has
 * focus. Public setters marshal onto the UI thread with Invoke, so other threads may call them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenvoNo
{
    public partial class AllaganRotStatusDialog : Form
    {
        private MainForm mainForm;
        private AllaganRotConfigDialog cfDialog;
        private Configure config;

        /// <summary>
        /// Holds the negated cursor offset inside the clicked control at mouse-down; MouseMove adds
        /// the current offset to it, so the form moves by exactly how far the cursor has travelled.
        /// </summary>
        private Point mousePoint;

        /// <summary>
        /// The three lists are indexed by slot number 0 to 7 and are filled by CreateLabelList;
        /// UpdateView indexes them directly, so they must be built before it runs.
        /// </summary>
        private List<Label> roleLabelList = new List<Label>();
        private List<Label> nameLabelList = new List<Label>();
        private List<Label> statusLabelList = new List<Label>();

        private System.Timers.Timer foregroundWindowCheckTimer = null;
        /// <summary>
        /// Set only through SetVisibleStatus; even when true, the window stays hidden unless the
        /// focus check in CheckVisible also passes.
        /// </summary>
        private bool isVisibleStatus = false;


        public AllaganRotStatusDialog(MainForm mainForm, AllaganRotConfigDialog cfDialog)
        {
            this.mainForm = mainForm;
            this.cfDialog = cfDialog;
            this.config = this.mainForm.Config;
            this.InitializeComponent();
        }
        private void AllaganRotStatusDialog_Load(object sender, EventArgs e)
        {
            TopMost = true;

            // CreateLabelList has to run before UpdateView, because UpdateView(null) writes into
            // the slot lists; a null list resets all eight slots to "-".
            Utility.RestoreWindowRect(this, mainForm.Config.RectAllaganRotStatusWindow);

            CreateLabelList();
            UpdateView(null);

            UpdateColor();

            // The timer's Elapsed event fires on a thread-pool thread, which is why SetVisible
            // routes its work through Invoke.
            SetOpacity(mainForm.Config.WidgetOpacity);

            foregroundWindowCheckTimer = new System.Timers.Timer();
            foregroundWindowCheckTimer.Interval = 200;
            foregroundWindowCheckTimer.Elapsed += foregroundWindowCheckTimer_Elapsed;
            foregroundWindowCheckTimer.Enabled = true;

        }
        /// <summary>
        /// Takes a percentage, so 80 becomes an Opacity of 0.8.
        /// </summary>
        public void SetOpacity(int opacity)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.SetOpacity(opacity);
                }));
                return;
            }

            if(!this.IsDisposed)this.Opacity = opacity / 100.0;

        }
        private void foregroundWindowCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.CheckVisible();
        }
        public void SetVisibleStatus(bool isVisibleStatus)
        {
            this.isVisibleStatus = isVisibleStatus;
            this.CheckVisible();
        }
        /// <summary>
        /// The window counts as active when the foreground process id matches either this process
        /// or the game process; if no foreground process is found, the window is hidden.
        /// </summary>
        private void CheckVisible()
        {
            var isActive = false;
            var activeProcess = Utility.GetActiveProcess();
            var selfProcess = System.Diagnostics.Process.GetCurrentProcess();
            var gameProcess = MemoryMonitor.Instance.GetProcess();
            if (activeProcess != null)
            {
                if ((selfProcess != null) && (activeProcess.Id == selfProcess.Id))
                {
                    isActive = true;
                }
                if ((gameProcess != null) && (activeProcess.Id == gameProcess.Id))
                {
                    isActive = true;
                }
            }
            var isVisible = isActive && isVisibleStatus;

            this.SetVisible(isVisible);
        }
        private void SetVisible(bool isVisible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    this.SetVisible(isVisible);
                }));
                return;
            }

            if(!IsDisposed)this.Visible = isVisible;
        }

        /// <summary>
        /// Only role and name labels are recoloured here; status label colours depend on each
        /// member's timer state and are set by UpdateView.
        /// </summary>
        public void UpdateColor()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>{
                    UpdateColor();
                }));
                return;
            }

            this.BackColor = ColorPatternManager.Instance.GetColorPattern().DefaultBackground;
            this.lbStatus.ForeColor = ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusMessage;

            foreach (Control ctrl in Controls)
            {
                if(ctrl is Label)
                {
                    var lb = (Label)ctrl;
                    try
                    {
                        if (lb.Name.StartsWith("lbRole"))
                        {
                            lb.ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                        }
                        else if (lb.Name.StartsWith("lbName"))
                        {
                            lb.ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                        }
                    }
                    catch(Exception err)
                    {
                        Console.WriteLine(err.Message);
                    }
                    
                }
            }

        }

        private void AllaganRotStatusDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The rectangle is saved only in the Normal state, so a minimized or maximized
            // rectangle is not written to the configuration.
            if (this.WindowState == FormWindowState.Normal)
            {
                mainForm.Config.RectAllaganRotStatusWindow = Utility.WindowRectToString(this);
                mainForm.Config.SaveXMLConfigure();
            }

            // The timer is stopped and disposed on closing so its Elapsed handler stops calling
            // into the closed form.
            if (foregroundWindowCheckTimer != null)
            {
                foregroundWindowCheckTimer.Stop();
                foregroundWindowCheckTimer.Dispose();
            }
        }

        /// <summary>
        /// The lists are first padded with eight nulls so that assignment by index works no matter
        /// which order the Controls collection returns the labels in.
        /// </summary>
        private void CreateLabelList()
        {
            roleLabelList.Clear();
            nameLabelList.Clear();
            statusLabelList.Clear();
            for (var i = 0; i < 8; i++)
            {
                roleLabelList.Add(null);
                nameLabelList.Add(null);
                statusLabelList.Add(null);
            }

            foreach (Control ctrl in Controls)
            {
                Console.WriteLine("** " + ctrl.Name);
                if (ctrl is Label)
                {
                    var lb = (Label)ctrl;
                    try
                    {
                        // The slot comes from the last character of the name, so "lbStat7" goes to
                        // slot 7. For "lbStatus" the last character is not a digit, so int.Parse
                        // throws, the exception is caught and logged, and that label is neither
                        // put in a list nor given the drag handlers.
                        var index = int.Parse(ctrl.Name.Substring(ctrl.Name.Length - 1, 1));
                        if (lb.Name.StartsWith("lbRole"))
                        {
                            roleLabelList[index] = lb;
                        }
                        else if (lb.Name.StartsWith("lbName"))
                        {
                            nameLabelList[index] = lb;
                        }
                        else if (lb.Name.StartsWith("lbStat"))
                        {
                            statusLabelList[index] = lb;
                            lb.ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                        }

                        // Each slot label forwards mouse events to the form's drag handlers, so
                        // the window can be dragged from a label as well as from the empty
                        // background.
                        lb.MouseMove += AllaganRotStatusDialog_MouseMove;
                        lb.MouseDown += AllaganRotStatusDialog_MouseDown;
                    }
                    catch(Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

        }

        public void SetStatus(string msg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() => {
                    SetStatus(msg);
                }));
                return;
            }

            // Wraps the message in brackets, so "待機中" is shown as "[待機中]".
            this.lbStatus.Text = "[" + msg + "]";
        }

        public void UpdateView(List<AllaganRotStatusData> charList)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    UpdateView(charList);
                }));
                return;
            }

            List<int> existCharIndex = new List<int>();

            // Current time in whole seconds; RotTime and AntiBodyRotTime are compared with it as
            // second-based absolute times.
            var now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

            if (charList != null)
            {
                foreach (var ast in charList)
                {
                    if (ast != null)
                    {
                        // ast.Index is used directly as a list index, so it must lie between 0 and
                        // 7.
                        existCharIndex.Add(ast.Index);

                        roleLabelList[ast.Index].Text = ast.RollName;

                        nameLabelList[ast.Index].Text = ast.ReadName;
                        nameLabelList[ast.Index].ForeColor = ast.IsAlive ?
                            ColorPatternManager.Instance.GetColorPattern().DefaultText
                            : ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusDead;

                        // A running lot timer takes priority over the antibody timer. With RotTime
                        // equal to now plus 12, the label reads "ロット(12s)"; at the moment it
                        // reaches now it still reads "ロット(0s)" and falls through to the next case
                        // only once it has passed.
                        if ((ast.RotTime > 0) && (ast.RotTime - now >= 0))
                        {
                            var diff = ast.RotTime - now;
                            statusLabelList[ast.Index].Text = "ロット(" + diff + "s)";
                            statusLabelList[ast.Index].ForeColor = ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusLot;
                        }
                        else if ((ast.AntiBodyRotTime > 0) && (ast.AntiBodyRotTime - now >= 0))
                        {
                            var diff = ast.AntiBodyRotTime - now;
                            statusLabelList[ast.Index].Text = "抗体(" + diff + "s)";
                            statusLabelList[ast.Index].ForeColor = ColorPatternManager.Instance.GetColorPattern().AllaganRotStatusRegist;
                        }
                        else
                        {
                            statusLabelList[ast.Index].Text = "-";
                            statusLabelList[ast.Index].ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                        }

                    }
                }
            }

            // A slot not reported in charList, or reported only by a null entry, is reset to "-"
            // with the default colour, so members missing from the list vanish from the display.
            for (var i = 0; i < 8; i++)
            {
                if (existCharIndex.Contains(i) == false)
                {
                    roleLabelList[i].Text = "-";
                    nameLabelList[i].Text = "-";
                    nameLabelList[i].ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                    statusLabelList[i].Text = "-";
                    statusLabelList[i].ForeColor = ColorPatternManager.Instance.GetColorPattern().DefaultText;
                }
            }
        }

        private void AllaganRotStatusDialog_MouseDown(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The negative offset is recorded relative to whichever control received the
                // click; MouseMove gets coordinates relative to that same control, so the move
                // amount is right for both labels and the form.
                mousePoint = new Point(-e.X, -e.Y);
            }
        }

        private void AllaganRotStatusDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
            }
        }


    }
}
