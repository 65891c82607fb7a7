/*
 * Loads gauge definitions from data/job_ui.dat into jobBaseData keyed by name, then turns chat log
 * lines and the player's current job into gauge counts kept in jobGuageInfo, and pushes copies of
 * them to a JobUIWidget. MainForm events and a self-restarting 500 ms timer both feed AnalyzeLogs,
 * so jobGuageInfo is read and written from more than one thread and every access to it goes
 * through lockJobGuageInfo. UpdatePlayerInfo and UpdateData hop to the UI thread with Invoke
 * before touching controls or the widget. Load must fill jobBaseData before any gauge is created,
 * because UpdateJobUICount, AddJobUIData and SetTimerTo index it directly by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Sharlayan.Core;

using RenvoNo.Properties;
using Sharlayan.Core.Enums;
using System.Timers;
using System.Runtime.Remoting.Messaging;
using static Sharlayan.Core.Enums.Actor;

namespace RenvoNo
{
    public partial class JobUIDialog : Form
    {
        /// <summary>
        /// Owner of Config and of the ArrivalPCData, ArrivalActionData and ArrivalCaptureLog
        /// events. Load reads it, so the constructor must receive a non-null form.
        /// </summary>
        MainForm mainForm;
        /// <summary>
        /// True only while Load copies the saved settings into the checkboxes, so the
        /// CheckedChanged handlers skip writing those values back to Config.
        /// </summary>
        bool isForce;
        /// <summary>
        /// Last player seen by MainForm_ArrivalPCData. Its ID and this job are compared against the
        /// current user to detect a character or job change.
        /// </summary>
        ActorItem playerInfo;
        Job currentJob;

        /// <summary>
        /// Created in Load and closed in FormClosing. Calls to UpdateData and
        /// UpdateWidgetViewStatus before it exists do nothing.
        /// </summary>
        JobUIWidget widget;

        /// <summary>
        /// One-shot timer. Its Elapsed handler re-arms it after the work is done, so ticks never
        /// overlap.
        /// </summary>
        System.Timers.Timer updateTimer;

        /// <summary>
        /// ジョブ名のリスト.
        /// </summary>
        readonly Dictionary<Job, String> JOB_NAME_MAP = new Dictionary<Job, string>
        {
            { Job.GLD, "剣術士" },
            { Job.PGL, "格闘士" },
            { Job.MRD, "斧術士" },
            { Job.LNC, "槍術士" },
            { Job.ARC, "弓術士" },
            { Job.CNJ, "幻術士" },
            { Job.THM, "呪術士" },
            { Job.CPT, "木工師" },
            { Job.BSM, "鍛冶師" },
            { Job.ARM, "甲冑師" },
            {Job.GSM, "彫金師" },
            { Job.LTW, "革細工師" },
            { Job.WVR, "裁縫師" },
            { Job.ALC, "錬金術師" },
            { Job.CUL, "調理師" },
            { Job.MIN, "採掘師" },
            { Job.BTN, "園芸師" },
            { Job.FSH, "漁師" },
            { Job.PLD, "ナイト" },
            { Job.MNK, "モンク" },
            { Job.WAR, "戦士" },
            { Job.DRG, "竜騎士" },
            { Job.BRD, "吟遊詩人" },
            { Job.WHM, "白魔道士" },
            { Job.BLM, "黒魔道士" },
            { Job.ACN, "巴術士" },
            { Job.SMN, "召喚士" },
            { Job.SCH, "学者" },
            { Job.ROG, "双剣士" },
            { Job.NIN, "忍者" },
            { Job.MCH, "機工師" },
            { Job.DRK, "暗黒騎士" },
            { Job.AST, "占星術師" },
            { Job.SAM, "侍" },
            { Job.RDM, "赤魔導士" },
        };

        /// <summary>
        /// ジョブUIに対応しているジョブのリスト.
        /// </summary>
        readonly List<Job> SUPPORTED_JOB_LIST = new List<Job>
        {   Job.SMN,
        };

        /// <summary>
        /// 表示予定のジョブゲージ情報名称
        /// </summary>
        Dictionary<String, JobUIData> jobGuageInfo = new Dictionary<string, JobUIData>();

        /// <summary>
        /// jobGuageInfoを複数のスレッドから扱うためのロック
        /// </summary>
        object lockJobGuageInfo = new object();

        /// <summary>
        /// 表示予定のジョブの基礎情報
        /// </summary>
        Dictionary<String, JobUIBaseData> jobBaseData = new Dictionary<string, JobUIBaseData>();
        /// <summary>
        /// mainForm is stored before InitializeComponent. The form's Load handler reads
        /// mainForm.Config, so the order matters.
        /// </summary>
        public JobUIDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
        }

        /// <summary>
        /// Setup order: restore the window rectangle, load the gauge definitions, apply the saved
        /// settings, subscribe to events, create the widget, then start the timer. Gauge
        /// definitions have to come before the subscriptions and the timer, because both can create
        /// gauges.
        /// </summary>
        private void JobUIDialog_Load(object sender, EventArgs e)
        {
            Utility.RestoreWindowRect(this, mainForm.Config.RectJobUIWindow);

            // An empty or missing file leaves jobBaseData empty. Any later gauge update then fails
            // at the jobBaseData[name] lookup.
            LoadJobUIBaseData();

            // Setting Checked raises CheckedChanged. isForce makes those handlers return early, so
            // loading the settings does not save the config again.
            isForce = true;
            chkJobUIShow.Checked = mainForm.Config.IsJobUIShow;
            chkJobUIMovableMode.Checked = mainForm.Config.IsJobUIMoveMode;
            isForce = false;


            // These handlers are detached again in FormClosing.
            mainForm.ArrivalPCData += MainForm_ArrivalPCData;
            // Each handler can run on whatever thread MainForm raises the event from. That is why
            // the handlers lock and marshal.
            mainForm.ArrivalActionData += MainForm_ArrivalActionData;
            mainForm.ArrivalCaptureLog += MainForm_ArrivalCaptureLog;

            // The widget must exist before UpdateWidgetViewStatus runs. Otherwise its null check
            // skips applying the show and move-mode settings.
            CreateWidget();
            UpdateWidgetViewStatus();

            // Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread.
            updateTimer = new System.Timers.Timer();
            updateTimer.Interval = 500;
            updateTimer.Elapsed += UpdateTimer_Elapsed;
            // With AutoReset false the timer fires once. UpdateTimer_Elapsed calls Start again
            // after its own work, so the next tick comes 500 ms after the previous one ends.
            updateTimer.AutoReset = false;
            updateTimer.Start();

        }

        /// <summary>
        /// ジョブUIの基礎データを読み込む.
        /// </summary>
        private void LoadJobUIBaseData()
        {
            // A missing file is not reported. The dialog opens with no gauge definitions.
            if (!File.Exists("data/job_ui.dat"))
            {
                return;
            }

            List<String[]> records = Utility.LoadTSVByArray("data/job_ui.dat");
            // A null result from LoadTSVByArray counts as a read failure and is reported to the
            // user.
            if (null == records)
            {
                MessageBox.Show("ジョブUI基本情報ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            foreach (String[] record in records)
            {
                // Expected columns, in order: icon id, gauge name, display order, color enum name,
                // maximum count and role. Rows with any other field count are skipped.
                if (6 != record.Length)
                {
                    continue;
                }

                JobUIColorType colorType = JobUIColorType.Default;
                // The color column must match an enum member name exactly, case included. For
                // example, a value that is not a member name leaves colorType at Default.
                foreach (JobUIColorType type in Enum.GetValues(typeof(JobUIColorType)))
                {
                    if (Enum.GetName(typeof(JobUIColorType), type).Equals(record[3]))
                    {
                        colorType = type;
                        break;
                    }
                }

                // int.Parse and Double.Parse throw on malformed numbers, and nothing here catches
                // that, so one bad numeric field stops the whole load. Double.Parse uses the
                // current culture.
                JobUIBaseData data = new JobUIBaseData
                {
                    IconId = int.Parse(record[0]),
                    Name = record[1],
                    Order = int.Parse(record[2]),
                    Color = colorType,
                    MaxCount = Double.Parse(record[4]),
                    Role = record[5]
                };

                // The gauge name is the key that all later lookups use. Dictionary.Add throws on a
                // name that appears twice in the file.
                jobBaseData.Add(data.Name, data);
            }
        }

        private void CreateWidget()
        {
            // The widget gets both the main form and this dialog, and it is shown and focused at
            // once.
            widget = new JobUIWidget(mainForm, this);
            widget.Show();
            widget.Activate();
            widget.Focus();
        }

        /// <summary>
        /// ログ情報が到着した際の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_ArrivalCaptureLog(object sender, GenericEventArgs e)
        {
            // The cast assumes the event always carries a List<ChatLogItem>. Any other type throws
            // InvalidCastException here.
            List<ChatLogItem> logList = (List<ChatLogItem>)e.Value;

            AnalyzeLogs(logList);
        }

        /// <summary>
        /// アクションデータが到着した際の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_ArrivalActionData(object sender, GenericEventArgs e)
        {
        }

        /// <summary>
        /// PCデータが到着した際の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_ArrivalPCData(object sender, GenericEventArgs e)
        {
            // Does nothing until a current user exists.
            if (null != ActorItem.CurrentUser)
            {
                bool isJobUpdated = false;
                ActorItem currentPlayer = ActorItem.CurrentUser;
                // The first player data seen, a different character ID or a changed job all count
                // as a job change.
                if (null == playerInfo)
                {
                    isJobUpdated = true;
                }
                else if ((playerInfo.ID != currentPlayer.ID) || (currentPlayer.Job != currentJob))
                {
                    isJobUpdated = true;
                }

                if (isJobUpdated)
                {
                    // currentJob must be updated before ResetJobGuage, because ResetJobGuage
                    // chooses which gauges to seed by looking at currentJob.
                    playerInfo = currentPlayer;
                    currentJob = playerInfo.Job;
                    ResetJobGuage();
                    UpdatePlayerInfo();
                }
            }
        }

        /// <summary>
        /// FormのClosingイベントで実行される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobUIDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaching the handlers stops MainForm from calling into this dialog after it closes.
            mainForm.ArrivalPCData -= MainForm_ArrivalPCData;
            mainForm.ArrivalActionData -= MainForm_ArrivalActionData;
            mainForm.ArrivalCaptureLog -= MainForm_ArrivalCaptureLog;

            // updateTimer is still null if the form closes before Load has run.
            if (null != updateTimer)
            {
                updateTimer.Stop();
                updateTimer.Dispose();
            }

            // The bounds are saved only in the Normal state, so the bounds of a minimized or
            // maximized window never overwrite the stored rectangle.
            if (FormWindowState.Normal == this.WindowState)
            {
                mainForm.Config.RectJobUIWindow = Utility.WindowRectToString(this);
                mainForm.Config.SaveXMLConfigure();
            }

            if (null != this.widget)
            {
                // Closing the dialog also closes its widget.
                widget.Close();
            }
        }

        /// <summary>
        /// FormのClosedイベントで実行される処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobUIDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// ジョブ情報を更新する
        /// </summary>
        private void UpdatePlayerInfo()
        {
            // Invoke is synchronous. The calling thread waits until the label has been updated on
            // the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    UpdatePlayerInfo();
                }));
                return;
            }

            // Example: for Job.SMN the label reads "現在のジョブ：召喚士（対応）". A job missing from
            // JOB_NAME_MAP keeps the default text and gets the unsupported suffix: "（不明）（未対応）".
            string jobName = "（不明）";
            if (null != playerInfo)
            {
                if (JOB_NAME_MAP.ContainsKey(playerInfo.Job))
                {
                    jobName = JOB_NAME_MAP[playerInfo.Job];
                }

                if (SUPPORTED_JOB_LIST.Contains(playerInfo.Job))
                {
                    jobName += "（対応）";
                }
                else
                {
                    jobName += "（未対応）";
                }
            }

            lbJob.Text = "現在のジョブ：" + jobName;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ジョブUIの表示チェックボックスが変更された際のイベントをハンドリングする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkJobUIShow_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the change made by Load while isForce is set.
            if (isForce)
            {
                return;
            }

            // Every toggle is written to the config file at once, and then applied to the widget.
            mainForm.Config.IsJobUIShow = chkJobUIShow.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateWidgetViewStatus();
        }

        private void chkJobUIMovableMode_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsJobUIMoveMode = chkJobUIMovableMode.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateWidgetViewStatus();
        }

        /// <summary>
        /// widgetの表示状態を更新する
        /// </summary>
        private void UpdateWidgetViewStatus()
        {
            if (null != widget)
            {
                widget.UpdateViewStatus(mainForm.Config.IsJobUIShow, mainForm.Config.IsJobUIMoveMode);
            }
        }

        private void btnJobUIReset_Click(object sender, EventArgs e)
        {
            // Clears every gauge and, for Job.SMN, seeds the three base gauges again.
            ResetJobGuage();
        }

        /// <summary>
        /// ジョブのゲージをリセットする
        /// </summary>
        private void ResetJobGuage()
        {
            // Clearing and reseeding happen under one lock, so AnalyzeLogs never sees a half-built
            // dictionary.
            lock (lockJobGuageInfo)
            {
                jobGuageInfo.Clear();

                // For Job.SMN three gauges are created at zero, so their icons show even before
                // any action is logged. For any other job the dictionary stays empty.
                if (Job.SMN == currentJob)
                {
                    UpdateJobUICount("エーテルフロー", 0, true);
                    UpdateJobUICount("バハムートエーテル", 0, true);
                    UpdateJobUICount("トランス深度", 0, true);
                }
            }

            // Called after the lock is released. UpdateData takes the lock again on the UI thread.
            UpdateData();

        }
        /// <summary>
        /// widgetの表示を更新する
        /// </summary>
        private void UpdateData()
        {
            // A timer or event thread blocks here until the UI thread has pushed the data to the
            // widget.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    UpdateData();
                }));
                return;
            }


            if (null != widget)
            {
                // The lock is held while the widget copies the dictionary, so the widget never
                // sees gauges halfway through an update.
                lock (lockJobGuageInfo)
                {
                    widget.UpdateData(playerInfo, jobGuageInfo);
                }
            }
        }

        /// <summary>
        /// 定期的にゲージ情報を更新する
        /// </summary>
        private void UpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // An empty list skips the log parsing. Only the countdown and expiry handling below
            // runs on each tick.
            AnalyzeLogs(new List<ChatLogItem>());

            // Re-arms the one-shot timer for the next 500 ms.
            updateTimer.Start();
        }

        /// <summary>
        /// ログ情報を解析し、ジョブUIに表示する情報を更新する.
        /// </summary>
        /// <param name="logList"></param>
        private void AnalyzeLogs(List<ChatLogItem> logList)
        {
            bool isNeedUpdate = false;

            lock (lockJobGuageInfo)
            {
                foreach (ChatLogItem log in logList)
                {
                    // Only log entries with these two type codes are checked for action names.
                    if (8 == log.LogType0 && 43 == log.LogType1)
                    {
                        // Refills the gauge to 3 minus the current バハムートエーテル count. Example: with
                        // バハムートエーテル at 1, the gauge is set to 2. The result is then limited to the
                        // gauge's MaxCount.
                        if (IsAction(log, "エーテルフロー"))
                        {

                            int count = (int)GetJobUIDataCount("バハムートエーテル");
                            UpdateJobUICount("エーテルフロー", 3 - count, true);
                            isNeedUpdate = true;
                        }
                        else if (IsAction(log, new String[] { "エナジードレイン", "ベイン", "ミアズマバースト", "ペインフレア" }))
                        {
                            // Each of these four actions spends one エーテルフロー and adds one
                            // バハムートエーテル, each limited to the range 0 to MaxCount. At 0 the first
                            // gauge stays at 0, but the second still goes up.
                            UpdateJobUICount("エーテルフロー", -1, false);
                            UpdateJobUICount("バハムートエーテル", 1, false);
                            isNeedUpdate = true;
                        }
                        else if (IsAction(log, "トランス・バハムート"))
                        {
                            // The count of 16 is first limited to MaxCount. SetTimerTo then sets
                            // the end time, and from the next countdown pass the count shows the
                            // remaining seconds.
                            UpdateJobUICount("バハムートエーテル", 0, true);
                            UpdateJobUICount("トランス・バハムート", 16, true);
                            SetTimerTo("トランス・バハムート");

                            isNeedUpdate = true;
                        }
                        else if (IsAction(log, "デスフレア"))
                        {
                            // Removing the trance gauge here means it never reaches the expiry
                            // branch below. The depth therefore goes up once, not twice.
                            UpdateJobUICount("トランス深度", 1, false);
                            RemoveJobUI("トランス・バハムート");
                            isNeedUpdate = true;
                        }
                        else if (IsAction(log, "サモン・バハムート"))
                        {
                            // isNeedUpdate is not set here. The new gauge has an end time, though,
                            // so the countdown loop below sets it in this same call.
                            UpdateJobUICount("トランス深度", 0, true);
                            UpdateJobUICount("サモン・バハムート", 20, true);
                            SetTimerTo("サモン・バハムート");
                           }

                    }
                }

                // カウント系の更新処理
                DateTime now = DateTime.Now;
                // Expired names are collected first and removed after the loop, because removing
                // keys while enumerating jobGuageInfo.Keys would throw.
                List<String> removalList = new List<string>();
                foreach (String name in jobGuageInfo.Keys)
                {

                    JobUIData data = jobGuageInfo[name];

                    // A TimerTo of DateTime.MinValue marks a gauge as a plain count without a
                    // countdown.
                    if (DateTime.MinValue == data.TimerTo)
                    {
                        continue;
                    }

                    TimeSpan diff = data.TimerTo.Subtract(now);
                    // The count becomes the remaining seconds as a fraction. Example: with 12.4 s
                    // left, Count is 12.4. At or past the end time it is set to 0 and the gauge is
                    // queued for removal.
                    data.Count = diff.TotalMilliseconds / 1000;
                    if (data.Count <= 0)
                    {
                        data.Count = 0;
                        removalList.Add(name);
                    }
                    // Any gauge with a timer forces a widget update, so the widget redraws on
                    // every tick while a countdown runs.
                    isNeedUpdate = true;
                }

                // 削除対象を削除
                foreach (String name in removalList)
                {
                    RemoveJobUI(name);
                    // When the trance timer expires, トランス深度 goes up by one, just as it does for
                    // デスフレア.
                    if ("トランス・バハムート".Equals(name))
                    {
                        UpdateJobUICount("トランス深度", 1, false);
                    }
                }
            }

            if (isNeedUpdate)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// ゲージリストから指定された名称を削除する.
        /// </summary>
        /// <param name="name"></param>
        private void RemoveJobUI(String name)
        {
            // Removing a name that is not present is a no-op.
            if (jobGuageInfo.ContainsKey(name))
            {
                jobGuageInfo.Remove(name);
            }
        }

        /// <summary>
        /// タイマーゲージの終了時刻を、現在時刻から最大カウント秒後に設定する
        /// </summary>
        /// <param name="name"></param>
        private void SetTimerTo(String name)
        {

            // The gauge must already exist. Callers create it first with UpdateJobUICount.
            if (!jobGuageInfo.ContainsKey(name))
            {
                return;
            }
            // The name must be defined in jobBaseData. Otherwise this indexer throws.
            double maxCount = jobBaseData[name].MaxCount;

            // Example: with a MaxCount of 20, the gauge ends 20 seconds from now.
            jobGuageInfo[name].TimerTo = DateTime.Now.AddSeconds(maxCount);
        }

        /// <summary>
        /// 指定された名称のジョブUIゲージのカウントを加算/設定する.
        /// カウントは0から最大値の範囲に収まるように調整する。
        /// </summary>
        /// <param name="name"></param>
        /// <param name="count"></param>
        /// <param name="isOverride"></param>
        private void UpdateJobUICount(String name, int count, bool isOverride)
        {
            // Callers must hold lockJobGuageInfo. The gauge is created on demand, then set or
            // increased, then limited to the range 0 to MaxCount. Example: Count 2, add +1,
            // MaxCount 2 gives 3, which is cut back to 2.
            JobUIData data = null;

            if (!jobGuageInfo.ContainsKey(name))
            {
                AddJobUIData(name);
            }

            data = jobGuageInfo[name];
            if (isOverride)
            {
                data.Count = count;
            }
            else
            {
                data.Count += count;
            }

            if (data.Count < 0)
            {
                data.Count = 0;
            }
            if (data.Count > jobBaseData[name].MaxCount)
            {
                data.Count = jobBaseData[name].MaxCount;
            }
        }

        /// <summary>
        /// ジョブUIのデータを追加する
        /// </summary>
        /// <param name="name"></param>
        /// <param name="count"></param>
        /// <param name="color"></param>
        private void AddJobUIData(String name, int count = 0, JobUIColorType color = JobUIColorType.Default)
        {
            // BaseData comes from indexing jobBaseData directly, so the name must have been loaded
            // from the data file.
            if (!jobGuageInfo.ContainsKey(name))
            {
                JobUIData data = new JobUIData
                {
                    BaseData = jobBaseData[name],
                    IconId = GetIconIdByName(name),
                    Count = count,
                    Color = GetColorByName(name)
                };
                jobGuageInfo[name] = data;
            }
        }

        /// <summary>
        /// ジョブUIデータのカウント情報を取得する
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Double GetJobUIDataCount(String name)
        {
            // A gauge that does not exist counts as 0.
            double count = 0;
            if (jobGuageInfo.ContainsKey(name))
            {
                count = jobGuageInfo[name].Count;

            }
            return count;
        }


        /// <summary>
        /// 指定されたアクションかどうかを判定する
        /// </summary>
        /// <param name="log"></param>
        /// <param name="actionName"></param>
        /// <returns></returns>
        private bool IsAction(ChatLogItem log, String actionName)
        {
            // Matches a log message containing the action name wrapped as の「name」. Example: a
            // message containing の「ベイン」 matches "ベイン".
            return log.Message.Contains("の「" + actionName + "」");
        }

        /// <summary>
        /// 指定されたアクションいずれかに該当するかを判定する
        /// </summary>
        /// <param name="log"></param>
        /// <param name="actionNameList"></param>
        /// <returns></returns>
        private bool IsAction(ChatLogItem log, String[] actionNameList)
        {
            // Returns true on the first name that matches, and false for an empty array.
            bool result = false;
            foreach (String actionName in actionNameList)
            {
                if (IsAction(log, actionName))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 指定された名称のアイテムのアイコン画像のIDを取得する
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private int GetIconIdByName(String name)
        {
            // Returns -1 when the name is not defined.
            int result = -1;
            if (jobBaseData.ContainsKey(name))
            {
                result = jobBaseData[name].IconId;
            }

            return result;
        }


        /// <summary>
        /// 指定された名称のアイテムの色を取得する
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private JobUIColorType GetColorByName(String name)
        {
            // Returns Default when the name is not defined.
            JobUIColorType result = JobUIColorType.Default;
            if (jobBaseData.ContainsKey(name))
            {
                result = jobBaseData[name].Color;
            }

            return result;
        }


        private void button1_Click(object sender, EventArgs e)
        {
            // Test data: four gauges set to fixed values. The 100 for トランス・バハムート is limited to its
            // MaxCount, and no end time is set for it here.
            lock (lockJobGuageInfo)
            {
                jobGuageInfo.Clear();
                UpdateJobUICount("エーテルフロー", 2, true);
                UpdateJobUICount("バハムートエーテル", 1, true);
                UpdateJobUICount("トランス深度", 1, true);
                UpdateJobUICount("トランス・バハムート", 100, true);
            }

            UpdateData();
        }
    }
}
