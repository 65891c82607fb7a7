/*
 * Main window that loads the XML settings, shows them in the controls, and starts a speech thread
 * and a log-capture thread whose events drive the rest of the class. Each captured log entry goes
 * through CapturedLog, which picks the first enabled alarm whose message-type list holds the
 * entry's type text and whose regular expression matches, then either plays a sound file or queues
 * text on the speech thread. When log saving is on, each batch from CaptureLogSetComplete is
 * appended to one tab-separated file per day, skipping entries already written at or before the
 * latest saved game time. The isForce flag is set while code changes controls, so their change
 * handlers do not write those values back to the settings, and the settings handlers save the XML
 * file at once. Alarm list edits lock the list's SyncRoot and change the list box and
 * Config.AlarmList together, so an index means the same alarm in both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Microsoft.Win32;
using IWshRuntimeLibrary;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace RenvoNo
{
    /// <summary>
    /// メインのウィンドウクラス
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// 設定 getter/setter
        /// </summary>
        public Configure Config { get; private set; }

        /// <summary>
        /// 棒読みちゃん読み上げスレッド
        /// </summary>
        private BouyomiThread bouyomiThread;

        /// <summary>
        /// ログキャプチャスレッド
        /// </summary>
        private LogCaptureThread logCaptureThread;

        /// <summary>
        /// 強制実行・制御フラグ（ハンドラによる連鎖反応処理防止）
        /// </summary>
        private bool isForce;

        /// <summary>
        /// 監視ステータス（0, 1）
        /// </summary>
        private int monitorStatus;

        /// <summary>
        /// 監視ステータスメッセージ
        /// </summary>
        private string monitorMessage = "監視していません。";

        /// <summary>
        /// ログファイル名
        /// </summary>
        private string logFile = "";

        /// <summary>
        /// ログファイル出力StreamWriter
        /// </summary>
        private StreamWriter logSW;

        /// <summary>
        /// ログファイルに書いている中で最新の時刻
        /// </summary>
        private long lastWriteGameTime;

        /// <summary>
        /// ログファイルに書き込み済みの発言（lastWriteGameTimeから発言を保持し、最後に書き込みした時刻と異なる場合はクリア）
        /// </summary>
        private Dictionary<string, bool> lastMessageMap = new Dictionary<string, bool>();

        /// <summary>
        /// ログビューア
        /// </summary>
        private LogViewerDialog logViewer;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public MainForm()
        {
            // InitializeComponent must run first, since every handler below reads controls it
            // creates; the player-data event of the shared MemoryMonitor instance is hooked here,
            // before Load reads the settings.
            InitializeComponent();
            MemoryMonitor.Instance.ArrivalPlayerData += new EventHandler<GenericEventArgs>(MemoryMonitor_ArrivalPlayerData);
        }

        /// <summary>
        /// ロードイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            //XML設定ファイルの読み込み
            Config = Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>(Consts.FILE_CONFIG);
            // Receives the freshly loaded Config, so it must follow the load and precede anything
            // that uses colour patterns.
            ColorPatternManager.InitInstance(Config);
            //設定を画面に表示
            isForce = true;
            // isForce is already true, so ValueChanged returns without saving; the control only
            // accepts 1024 to 65535 and throws for a stored port outside that range.
            nudBouyomiPort.Value = Config.BouyomiPort;
            chkStartUp.Checked = Config.IsStartUp;
            // With startup registration on, tray-on-minimize is shown checked and locked whatever
            // Config.IsInTaskTray holds; only the checkbox is changed here, not the setting.
            if (chkStartUp.Checked)
            {
                chkInTaskTray.Enabled = false;
                chkInTaskTray.Checked = true;

            }
            else
            {
                chkInTaskTray.Enabled = true;
                chkInTaskTray.Checked = Config.IsInTaskTray;
            }
            chkMonitorOnStart.Checked = Config.IsMonitorOnStart;
            chkRunBouyomi.Checked = Config.IsRunBouyomi;
            tbBouyomiPath.Text = Config.BouyomiPath;
            chkSaveLog.Checked = Config.IsSaveLog;

            // From here on, control changes come from the user and their handlers save them.
            isForce = false;

            //スレッドを開始する
            bouyomiThread = new BouyomiThread(this);
            // Started before the capture thread because captured entries end in
            // EnqueueReadTextMessage on this thread.
            bouyomiThread.StartThread();
            //ログキャプチャスレッドを開始する
            logCaptureThread = new LogCaptureThread(this);
            // Handlers are attached before StartThread so events raised once the thread runs reach
            // the form.
            logCaptureThread.CaptureLog += new EventHandler<GenericEventArgs>(logCaptureThread_CaptureLog);
            logCaptureThread.CaptureLogSetComplete += new EventHandler<GenericEventArgs>(logCaptureThread_CaptureLogSetComplete);
            logCaptureThread.UpdateMonitorStatus += new EventHandler<GenericEventArgs>(logCaptureThread_UpdateMonitorStatus);
            logCaptureThread.StartThread();

            // Reads the string that MainForm_FormClosing stores through
            // Utility.WindowRectToString.
            Utility.RestoreWindowRect(this, Config.RectMainWindow);

            //アラームリストを表示
            InitAlarmList();

            //必要に応じてスタートアップ起動に対する特別処理
            CheckStartUp();
            //必要に応じて棒読みちゃんを起動
            CheckBouyomi();
        }

        /// <summary>
        /// 棒読みちゃん起動
        /// </summary>
        private void CheckBouyomi()
        {
            // Nothing is launched in three cases: the option is off, a process with that name
            // already runs, or the configured path is not an existing file.
            if (!Config.IsRunBouyomi)
            {
                return;
            }

            // Matches by process name without the extension, so any running instance counts,
            // whatever folder it was started from.
            Process[] bps = Process.GetProcessesByName("BouyomiChan");
            if (bps.Length > 0)
            {
                return;
            }

            // An empty configured path fails this check, so an unset path simply does nothing.
            if (!File.Exists(Config.BouyomiPath))
            {
                return;
            }

            // The launched process is not kept or tracked afterwards.
            Process.Start(Config.BouyomiPath);
        }

        /// <summary>
        /// スタートアップから起動した時の特別処理
        /// </summary>
        private void CheckStartUp()
        {
            // Set only when the command line carries the argument that the startup shortcut is
            // created with.
            bool isStartUp = false;

            //冗長ですが…スタートアップ起動的なものがあったら、タスクトレイに格納して起動
            string[] cmds = System.Environment.GetCommandLineArgs();
            // Element 0 is the program path, so the scan starts at index 1; the comparison
            // lowercases each argument, so "/StartUp" also matches.
            if (cmds.Length >= 2)
            {
                for (int i = 1; i < cmds.Length; i++)
                {
                    if ("/startup".Equals(cmds[i].ToLower()))
                    {
                        isStartUp = true;
                        break;
                    }
                }
            }

            //スタートアップ起動でない場合は通常通り
            if (!isStartUp) { return; }

            // Minimized without a taskbar button, the window is reachable only through the tray
            // icon, which the designer makes visible.
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;

            //初回のみアラートを表示する
            if (!Config.IsOnceAlartForTaskTray)
            {
                // The flag is saved before the box is shown, so the notice appears only once even
                // if the program ends while it is open.
                Config.IsOnceAlartForTaskTray = true;
                Config.SaveXMLConfigure();

                MessageBox.Show(
                    "FF14棒読みちゃんは、スタートアップからの起動によりタスクトレイに格納されています。\r\n" +
                    "タスクトレイのアイコンをダブルクリック、もしくは右クリックのメニューより、メイン画面を表示できます。\r\n" +
                    "スタートアップ起動が不要な場合は、設定を変更してください。\r\n" +
                    "\r\n[このメッセージは初回スタートアップ起動時のみ表示されます]",
                    "FF14棒読みちゃん",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
        }

        /// <summary>
        /// 最初に表示されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            //ログ監視を自動で開始する場合は、監視を開始する。
            if (Config.IsMonitorOnStart)
            {
                // Goes through btnMonitor_Click, which starts monitoring because the button still
                // shows its start label; this runs after Load has finished CheckStartUp.
                btnMonitor.PerformClick();
            }
        }

        /// <summary>
        /// アラームリストを初期化する
        /// </summary>
        private void InitAlarmList()
        {
            // SetItemChecked raises ItemCheck, so without this flag every item loaded here would
            // be written back and the config saved once per alarm.
            isForce = true;

            lbList.Items.Clear();
            foreach (AlarmData ad in Config.AlarmList)
            {
                lbList.Items.Add(ad);
                // Count - 1 is the index of the item just added, so the box mirrors each alarm's
                // Enabled value.
                lbList.SetItemChecked(lbList.Items.Count - 1, ad.Enabled);
            }

            isForce = false;
        }

        /// <summary>
        /// 閉じようとしたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The rectangle is stored only in the Normal state, so a minimized or maximized size
            // never overwrites the last restored position.
            if (FormWindowState.Normal == WindowState)
            {
                Config.RectMainWindow = Utility.WindowRectToString(this);
            }

            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// 閉じたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //ログを書き出している場合はフラッシュしてクローズしておく
            if (logSW != null)
            {
                // Flush and Close each have their own try, so a failed flush still lets Close run
                // and shutdown continues after either error.
                try { logSW.Flush(); }
                catch (System.Exception) { }

                try { logSW.Close(); }
                catch (System.Exception) { }
            }

            // Capture stops before speech, since captured entries feed the speech queue.
            logCaptureThread.StopThread();

            bouyomiThread.StopThread();
        }

        /// <summary>
        /// リサイズしたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            //最小化状態で… 
            if (FormWindowState.Minimized == WindowState)
            {
                //通知オンであれば、トレイアイコンに収納する
                if (Config.IsInTaskTray)
                {
                    //トレイアイコンに格納
                    ShowInTaskbar = false;
                }
            }
        }

        /// <summary>
        /// グローバルハンドラからstatus / messageを受け取り更新する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logCaptureThread_UpdateMonitorStatus(object sender, GenericEventArgs e)
        {
            // e.Value must be a dictionary with an int under "status" and a string under
            // "message"; a missing key or a different type throws here.
            Dictionary<string, object> dic = (Dictionary<string, object>)(e.Value);
            monitorStatus = (int)dic["status"];
            monitorMessage = (string)dic["message"];

            // The fields are written first so UpdateMonitorStatus, even after moving to the UI
            // thread, reads the new values.
            UpdateMonitorStatus();
        }

        /// <summary>
        /// 監視ステータス表示を更新する
        /// </summary>
        private void UpdateMonitorStatus()
        {
            // Off the UI thread the method calls itself again through a synchronous Invoke; if
            // Invoke throws, for example when the window handle is gone, the error goes to the
            // console and this update is dropped.
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new MethodInvoker(delegate
                    {
                        UpdateMonitorStatus();
                    }));
                }
                catch (System.Exception ex)
                {
                    System.Console.WriteLine("** update monitor exception: " + ex.Message);
                }
                return;
            }

            // Only the stop status is red; any other status value is blue.
            Color statusColor = Consts.MONITOR_STOP == monitorStatus ? Color.Red : Color.Blue;
            // Text and colour change only when the message text differs, so a new status that
            // carries the same text keeps the earlier colour.
            if (!lbMonitorStatus.Text.Equals(monitorMessage))
            {
                lbMonitorStatus.Text = monitorMessage;
                lbMonitorStatus.ForeColor = statusColor;
            }
        }

        /// <summary>
        /// ログキャプチャ完了処理（ログ記録用）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logCaptureThread_CaptureLogSetComplete(object sender, GenericEventArgs e)
        {
            //ログを保存しない場合は、無視する
            if (!Config.IsSaveLog)
            {
                return;
            }

            // The batch arrives as a List<LogData> in e.Value; each entry is filtered against
            // lastWriteGameTime and lastMessageMap below.
            List<LogData> logs = (List<LogData>)(e.Value);

            //0, スタートアップ等でdata/tr_logs/yyyyMMdd.txtが存在していればそれの最終行を解析して書き込み中のログがあれば除外し
            //  書き込みStreamWriterを用意して最後にflushしてclose（表示更新時）しながら
            //1, 以下のフォーマットでログ保存を開始する（保存途中にゲームを起動し始めても、それ以前のログの行も保存する）
            //
            //発言時刻(game)\t大分類\t中分類\t発言者名\t発言内容元(暗号)

            //現在日時から保存先のログファイル（data/tr_logs/yyyyMMdd.txt）を求める
            string pathLog = Utility.ResolvePath("tr_logs/" + DateTime.Now.ToString("yyyyMMdd") + ".txt");

            //ファイルが変わったら
            if (!logFile.Equals(pathLog))
            {
                //アウトプットが用意されていたらクローズしておく
                if (logSW != null)
                {
                    // The date in the file name changed, so the previous day's writer is flushed
                    // and closed before the new file is opened.
                    try { logSW.Flush(); }
                    catch (System.Exception) { }
                    try { logSW.Close(); }
                    catch (System.Exception) { }

                    // Left null so that, if opening the new file fails, the write block below is
                    // skipped.
                    logSW = null;
                }

                //最後のログ書き込み時刻と最後に書いたファイルの最後の時刻をリセットしてから…
                lastWriteGameTime = 0;
                // The duplicate-tracking state is reset before it is rebuilt from the existing
                // file, if there is one.
                lastMessageMap.Clear();

                //書こうとしているファイルが存在していて、前半けれなく取り出せそうなら取り出して、
                if (File.Exists(pathLog))
                {
                    // Rebuilding lastWriteGameTime and the written keys from a file that already
                    // exists lets a restart on the same day append without repeating lines; any
                    // read or parse error, such as a line shorter than eight characters making
                    // Substring throw, falls back to a time of 0.
                    try
                    {
                        // Holds the eight-character prefix of the current group of lines.
                        string lastDate = "";
                        // Collects the lines of the current prefix group; only the final group
                        // survives the loop.
                        List<string> lines = new List<string>();

                        //書き出されているファイルを読み込み、最後の発言を解析する
                        using (StreamReader sr = new StreamReader(pathLog, Encoding.UTF8))
                        {
                            // An empty file leaves lastLine empty, so the time and the keys are
                            // not rebuilt.
                            string lastLine = "", line = "";
                            while (null != (line = sr.ReadLine()))
                            {
                                lastLine = line;

                                // Lines are grouped by their first eight characters; for example,
                                // lines starting 1234567801 and 1234567899 share the prefix
                                // 12345678 and stay in one group, while 1234567901 clears the list
                                // and starts another.
                                string tmpDate = line.Substring(0, 8);
                                if (!lastDate.Equals(tmpDate))
                                {
                                    lastDate = tmpDate;
                                    // Clearing on every prefix change means lines ends up holding
                                    // only the run of lines that shares the last line's prefix.
                                    lines.Clear();
                                }
                                lines.Add(line);
                            }

                            //最後の行を解析して最終発言時刻を得る
                            if (!"".Equals(lastLine))
                            {
                                // Empty fields are dropped here, so parts[0] is the first
                                // non-empty field; a value that is not a whole number leaves
                                // lastWriteGameTime at 0.
                                string[] parts = lastLine.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                                if (parts.Length >= 1)
                                {
                                    long lastGameTime = 0;
                                    if (long.TryParse(parts[0], out lastGameTime))
                                    {
                                        lastWriteGameTime = lastGameTime;
                                    }
                                }

                                //同じ時刻の発言は配列に蓄えておき、最後の時刻に蓄えておく
                                lastMessageMap.Clear();
                                // Every line of the final group is added as a key, not only the
                                // lines stamped exactly at lastWriteGameTime.
                                foreach (string line2 in lines)
                                {
                                    // A limit of five parts keeps any tab inside the message in
                                    // parts[4]; the key is name and raw message joined by a tab,
                                    // the same form the writer below checks, and lines with fewer
                                    // than five fields are skipped.
                                    parts = line2.Split(new string[] { "\t" }, 5, StringSplitOptions.None);
                                    if (parts.Length >= 5)
                                    {
                                        lastMessageMap[parts[3] + "\t" + parts[4]] = true;
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // lastMessageMap keeps whatever keys were added before the error.
                        lastWriteGameTime = 0;
                    }
                }

                //ファイルを新たにオープンしておく
                try
                {
                    // Creates the tr_logs folder when it is missing; an existing folder is left as
                    // it is.
                    Directory.CreateDirectory(Path.GetDirectoryName(pathLog));
                    // Append mode keeps the lines already in the file; UTF-8 matches the reader
                    // above.
                    logSW = new StreamWriter(pathLog, true, Encoding.UTF8);
                    // logFile is set only after a successful open, so a failure leaves it empty
                    // and the next batch tries to open the file again.
                    logFile = pathLog;
                }
                catch (System.Exception)
                {
                    logSW = null;
                    // An empty logFile never equals a real path, which forces the reopen on the
                    // next batch.
                    logFile = "";
                }
            }

            //ログを書き込んでいる場合はログを書き込んでおく
            if (logSW != null)
            {
                // Entries are handled in list order, and lastWriteGameTime moves up as they are
                // written.
                foreach (LogData log in logs)
                {
                    //ゲーム終了後に取得したメッセージに含まれるそれ以前のログは除外する
                    if (log.Time >= lastWriteGameTime)
                    {
                        // For example, with lastWriteGameTime 100 and the key "A\thi" stored,
                        // (100, A, hi) is skipped, (100, B, yo) is written and added, (101, A, hi)
                        // is written and starts a new key set, and anything stamped 99 fails the
                        // outer test.
                        if (lastMessageMap.Count == 0 || log.Time > lastWriteGameTime || !lastMessageMap.ContainsKey(log.Name + "\t" + log.RawMessage))
                        {
                            // Fields are time, LogType0, LogType1, name and raw message joined by
                            // tabs, the five fields the reader splits; a failed write is swallowed
                            // and the state below is still updated as if the line had been
                            // written.
                            try { logSW.WriteLine(log.Time + "\t" + log.LogType0 + "\t" + log.LogType1 + "\t" + log.Name + "\t" + log.RawMessage); }
                            catch (System.Exception) { }

                            // The map is cleared when time moves forward and then holds the keys
                            // written at lastWriteGameTime, as those loaded from the file do, so a
                            // resent entry at that time is skipped.
                            if (log.Time > lastWriteGameTime)
                            {
                                lastMessageMap.Clear();
                            }
                            // Only entries at or after the current value reach this line, so the
                            // value never decreases.
                            lastWriteGameTime = log.Time;
                            lastMessageMap[log.Name + "\t" + log.RawMessage] = true;
                        }
                    }
                }

                // One flush per batch keeps the file current on disk while the writer stays open
                // across batches.
                try { logSW.Flush(); }
                catch (System.Exception) { }
            }
        }
        
        /// <summary>
        /// ログキャプチャ時のグローバルハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logCaptureThread_CaptureLog(object sender, GenericEventArgs e)
        {
            // e.Value must be a LogData; the cast throws for any other type.
            CapturedLog((LogData)e.Value);
        }

        /// <summary>
        /// デバッグ用ログを実画面に反映する
        /// </summary>
        /// <param name="msg"></param>
        public void SetDebugLog(string msg)
        {
            // Only Message is set, so the entry is matched against alarms with the default values
            // of its other fields and an empty-name check in CapturedLog.
            LogData log = new LogData();
            log.Message = msg;
            CapturedLog(log);
        }

        /// <summary>
        /// キャプチャしたログに応じて処理を実行する
        /// </summary>
        /// <param name="log"></param>
        private void CapturedLog(LogData log)
        {
            //UIスレッドのプロパティを参照する場合のためのメソッド実行（トレイアイコン時用）
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the calling thread waits until the alarm has been
                // chosen and run on the UI thread.
                this.Invoke(new MethodInvoker(delegate
                {
                    CapturedLog(log);
                }));
                return;
            }

            //操作による競合を考慮し、あえてリストのコピーをとっている
            bool isCopied = false;
            List<AlarmData> tmp = new List<AlarmData>();
            // Up to three copy attempts are made, and any exception leads to the next attempt;
            // after three failures the entry is dropped without any alarm.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    tmp.AddRange(this.Config.AlarmList);
                    isCopied = true;
                    break;
                }
                catch (Exception) { /* 再取得を試行する */ }
            }

            //コピーできなければ終了する
            if (!isCopied)
            {
                return;
            }

            //ログの種類を文字列として取得する
            string logTypeText = GetLogTypeText(log);

            //実行すべきアラームを検索する
            AlarmData rad = null;
            foreach (AlarmData ad in tmp)
            {
                // The first match in list order wins, so the order set with the up and down
                // buttons decides priority; for example, with two enabled party alarms, the first
                // with condition "^abc" and the second with an empty condition, "abcd" fires the
                // first and "xyz" fires the second.
                if (ad.Enabled && ad.MessageTypeList.Contains(logTypeText))
                {
                    //正規表現を実行し、マッチすれば処理対象とする
                    if ("".Equals(ad.MessageCondition) || Regex.IsMatch(log.Message, ad.MessageCondition))
                    {
                        // An empty condition matches every message of the listed types; otherwise
                        // Regex.IsMatch runs with default options, which are case-sensitive.
                        rad = ad;
                        break;
                    }
                }
            }

            //処理対象がなければ終了する
            if (rad == null)
            {
                return;
            }

            //読み上げ・アラームの実行
            if (RunType.PlaySound == (RunType)rad.RunType)
            {
                // A missing sound file is skipped silently, because this overload is called
                // without an alert.
                if (File.Exists(rad.SoundFile))
                {
                    InvokePlaySound(rad.SoundFile);
                }
            }
            else
            {
                //読み上げ用データを作成する
                BouyomiData bd = new BouyomiData();
                // Read mode speaks the alarm's fixed text and ignores the log; in any other mode
                // the name is put in front when IsReadName is set and the name is not empty, so
                // name "X" and message "hi" become "X。hi".
                if ((int)RunType.Read == rad.RunType)
                {
                    bd.Text = rad.FixedMessage;
                }
                else if (rad.IsReadName && !"".Equals(log.Name))
                {
                    bd.Text = log.Name + "。" + log.Message;
                }
                else
                {
                    bd.Text = log.Message;
                }
                // The voice type always comes from the alarm, whichever text branch was taken.
                bd.VoiceType = rad.VoiceType;

                //処理の結果読み上げる内容があれば読み上げる
                if (!"".Equals(bd.Text))
                {
                    // Text that ends up empty, such as a blank fixed message, is never queued.
                    bouyomiThread.EnqueueReadTextMessage(bd);
                }
            }
        }

        /// <summary>
        /// キャプチャしたLogDataのLogType番号から...Confiure.LogTypeList内の要素を返す
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        private string GetLogTypeText(LogData log)
        {
            // The result is compared against each alarm's MessageTypeList, so these lowercase
            // strings must match the stored ones; any LogType1 not listed here becomes "etc".
            string lt = "etc";  //logtype初期値

            if ((int)LogType.FC == log.LogType1)
            {
                lt = "fc";
            }
            else if ((int)LogType.LS1 == log.LogType1)
            {
                lt = "ls1";
            }
            else if ((int)LogType.LS2 == log.LogType1)
            {
                lt = "ls2";
            }
            else if ((int)LogType.LS3 == log.LogType1)
            {
                lt = "ls3";
            }
            else if ((int)LogType.Party == log.LogType1)
            {
                lt = "party";
            }
            else if ((int)LogType.LS4 == log.LogType1)
            {
                lt = "ls4";
            }
            else if ((int)LogType.LS5 == log.LogType1)
            {
                lt = "ls5";
            }
            else if ((int)LogType.LS6 == log.LogType1)
            {
                lt = "ls6";
            }
            else if ((int)LogType.LS7 == log.LogType1)
            {
                lt = "ls7";
            }
            else if ((int)LogType.LS8 == log.LogType1)
            {
                lt = "ls8";
            }
            else if ((int)LogType.Say == log.LogType1)
            {
                lt = "say";
            }
            else if ((int)LogType.Scream == log.LogType1)
            {
                // Scream entries use the key "yell", not the enum name.
                lt = "yell";
            }
            else if ((int)LogType.Shout == log.LogType1)
            {
                lt = "shout";
            }
            else if ((int)LogType.Tell == log.LogType1)
            {
                lt = "tell";
            }
            else if ((int)LogType.PreEmote == log.LogType1)
            {
                lt = "emote";
            }
            else if ((int)LogType.PreEmote2 == log.LogType1)
            {
                // Both emote kinds share the key "emote", so one alarm covers both.
                lt = "emote";
            }

            return lt;
        }

        /// <summary>
        /// 監視開始/停止ボタンが押されたときのハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMonitor_Click(object sender, EventArgs e)
        {
            //監視を開始してよければ…
            if ("監視開始".Equals(btnMonitor.Text))
            {
                // The button caption doubles as the monitoring state, so this literal must match
                // the designer's text; the tray menu copies the caption when it opens.
                btnMonitor.Text = "監視停止";

                // The speech thread is reset before monitoring starts.
                bouyomiThread.Reset();
                logCaptureThread.StartMonitor();
            }
            //そうでなければ止める。
            else
            {
                // The status is set here directly, so the label turns red with the stop message as
                // soon as the button is pressed.
                logCaptureThread.StopMonitor();
                btnMonitor.Text = "監視開始";

                monitorStatus = Consts.MONITOR_STOP;
                monitorMessage = "監視停止中";
                UpdateMonitorStatus();
            }
        }

        #region 画面ハンドラ

        /// <summary>
        /// リスト上で選択位置が変わったとき（更新ボタンの表示切換）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped during programmatic changes; MoveAlarmPosition calls UpdateUpDownStatus
            // itself for that reason.
            if (isForce) { return; }

            //選択内容に応じて操作ボタンのEnabledを更新する
            if (lbList.SelectedItem == null)
            {
                btnEdit.Enabled = false;
                btnDelete.Enabled = false;
            }
            else
            {
                btnEdit.Enabled = true;
                btnDelete.Enabled = true;
            }

            // The up and down buttons are refreshed on every selection change, including when the
            // selection is cleared.
            UpdateUpDownStatus();
        }

        /// <summary>
        /// アラーム順序の上げ下げ
        /// </summary>
        private void UpdateUpDownStatus()
        {
            if (lbList.SelectedItem == null)
            {
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }
            else
            {
                // Up is off at the first row and Down is off at the last, so with a single item
                // both stay off; with three items and index 2 selected, Up is on and Down is off.
                btnUp.Enabled = 0 == lbList.SelectedIndex ? false : true;
                btnDown.Enabled = (lbList.Items.Count - 1) == lbList.SelectedIndex ? false : true;
            }
        }

        /// <summary>
        /// リストのチェックボックスをクリックした時のハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Without this guard, SetItemChecked calls made while loading or moving items would
            // save the config each time.
            if (isForce) { return; }

            //チェックを付けた時は有効にする
            //チェックを外した時は無効にする。
            lock (((ICollection)Config.AlarmList).SyncRoot)
            {
                // ItemCheck fires before the check state changes, so e.NewValue is the state being
                // set; the list box holds the same AlarmData objects as Config.AlarmList, so
                // changing Enabled changes the config.
                AlarmData ad = (AlarmData)lbList.Items[e.Index];
                ad.Enabled = CheckState.Checked == e.NewValue ? true : false;
                Config.SaveXMLConfigure();
            }
        }

        /// <summary>
        /// リスト上で一つ上を選択する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, EventArgs e)
        {
            // Guards repeat the button rules, since the handler can run even when the rules did
            // not disable the button.
            if (lbList.SelectedItem == null) { return; }
            if (lbList.SelectedIndex == 0) { return; }

            MoveAlarmPosition(true);
        }

        /// <summary>
        /// リスト上で一つ下を選択する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, EventArgs e)
        {
            if (lbList.SelectedItem == null) { return; }
            // Count - 1 is the last index, which cannot move down.
            if (lbList.Items.Count -1 == lbList.SelectedIndex) { return; }
            
            MoveAlarmPosition(false);
        }

        /// <summary>
        /// アラーム順序変更（isUp=上へ移動、isDown=下へ移動）
        /// </summary>
        /// <param name="isUp"></param>
        private void MoveAlarmPosition(bool isUp)
        {
            //移動対象を取得し、ListBoxの該当アイテムを消し、一つ移動した位置に入れ直して選択する
            lock (((ICollection)Config.AlarmList).SyncRoot)
            {
                // For example, isUp at index 2 removes the item at 2, inserts it at 1 and selects
                // 1 in both the list box and Config.AlarmList, so the two orders stay equal.
                AlarmData ad = (AlarmData)lbList.SelectedItem;
                int index = lbList.SelectedIndex;
                isForce = true;
                lbList.Items.RemoveAt(index);
                lbList.Items.Insert(index + (isUp ? -1 : 1), ad);
                lbList.SelectedIndex = index + (isUp ? -1 : 1);
                // A reinserted item starts unchecked, so its check mark is restored from Enabled
                // while isForce stops ItemCheck from saving.
                lbList.SetItemChecked(lbList.SelectedIndex, ad.Enabled);
                isForce = false;

                //ボタンの有効状態を更新する
                UpdateUpDownStatus();

                //そして、コンフィギュアの中も入れ替えて
                Config.AlarmList.RemoveAt(index);
                Config.AlarmList.Insert(index + (isUp ? -1 : 1), ad);

                Config.SaveXMLConfigure();
            }
        }

        /// <summary>
        /// アラーム新規登録
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNew_Click(object sender, EventArgs e)
        {
            // A new dialog has no target, and on OK its TargetAlarmData is appended at the end of
            // both lists; the dialog is disposed on every result.
            AlarmConfigDialog acd = new AlarmConfigDialog();
            DialogResult res = acd.ShowDialog();
            if (System.Windows.Forms.DialogResult.OK == res)
            {
                lock (((ICollection)Config.AlarmList).SyncRoot)
                {
                    //追加したアラームリストを保存し、表示を更新する
                    AlarmData ad = acd.TargetAlarmData;
                    Config.AlarmList.Add(ad);
                    Config.SaveXMLConfigure();

                    lbList.Items.Add(ad);
                    lbList.SetItemChecked(lbList.Items.Count - 1, ad.Enabled);
                }
            }
            acd.Dispose();
        }

        /// <summary>
        /// アラーム編集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lbList.SelectedItem == null) { return; }

            AlarmConfigDialog acd = new AlarmConfigDialog();
            // The dialog gets the list's own AlarmData instance.
            acd.TargetAlarmData = (AlarmData)lbList.SelectedItem;
            DialogResult res = acd.ShowDialog();
            if (System.Windows.Forms.DialogResult.OK == res)
            {
                // Config is saved without replacing anything in AlarmList; only the list box row
                // is removed and inserted again with the dialog's TargetAlarmData so it is
                // redrawn.
                lock (((ICollection)Config.AlarmList).SyncRoot)
                {
                    //更新したアラームリストを保存する
                    Config.SaveXMLConfigure();

                    //敢えて表示は削除して挿入
                    int selDex = lbList.SelectedIndex;

                    // Suppresses the ItemCheck and selection handlers while the row is replaced;
                    // the insert keeps the selection index.
                    isForce = true;
                    lbList.Items.RemoveAt(selDex);
                    lbList.Items.Insert(selDex, acd.TargetAlarmData);
                    lbList.SetItemChecked(selDex, acd.TargetAlarmData.Enabled);
                    isForce = false;
                }
            }
            acd.Dispose();
        }

        /// <summary>
        /// アラーム削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbList.SelectedItem == null) { return; }

            // Remove works by reference below, so the same instance is taken out of the config
            // list and of the list box.
            AlarmData ad = (AlarmData)lbList.SelectedItem;

            //本当に消す？
            DialogResult diares = MessageBox.Show(
                "設定「" + ad.Name + "」を削除してもよろしいですか？",
                "確認",
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning
            );
            if (System.Windows.Forms.DialogResult.OK == diares)
            {
                //消すならして、設定を保存して、画面反映する
                lock (((ICollection)Config.AlarmList).SyncRoot)
                {
                    Config.AlarmList.Remove(ad);
                    Config.SaveXMLConfigure();

                    lbList.Items.Remove(ad);
                }
            }
        }

        /// <summary>
        /// 棒読みちゃんポートが修正されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nudBouyomiPort_ValueChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }
            // The control limits the value to 1024 to 65535, so the conversion to int cannot
            // overflow.
            Config.BouyomiPort = (int)nudBouyomiPort.Value;
            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// スタートアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkRunOnStart_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }

            // The setting is saved before the shortcut work below, so it is stored even if that
            // work throws.
            Config.IsStartUp = chkStartUp.Checked;

            //起動時に実行する場合は、
            if (Config.IsStartUp)
            {
                //最小化のみは強制する
                isForce = true;
                // Turning startup on also forces tray-on-minimize in the config; turning it off
                // only re-enables the checkbox and leaves both the check mark and IsInTaskTray as
                // they are.
                chkInTaskTray.Enabled = false;
                chkInTaskTray.Checked = true;
                Config.IsInTaskTray = true;
                isForce = false;

            }
            else
            {
                chkInTaskTray.Enabled = true;
            }
            Config.SaveXMLConfigure();

            //スタートアップフォルダにアプリケーションへのショートカットファイルを登録/削除する
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Startup);

            // The entry assembly's location is this program's executable, which gives the shortcut
            // its target.
            Assembly asm = Assembly.GetEntryAssembly();
            FileInfo targetFile = new FileInfo(asm.Location);

            //同じものがスタートアップに登録されていたら全て削除する
            List<IWshShortcut_Class> deleteFiles = new List<IWshShortcut_Class>();
            WshShell sh = new WshShell();
            // Every .lnk file in the user's Startup folder is opened, and a shortcut whose target
            // path contains this executable's file name, ignoring case, is marked; a shortcut that
            // cannot be read is written to the console and left in place.
            foreach (FileInfo file in (new DirectoryInfo(folder)).GetFiles())
            {
                if (file.Name.ToLower().EndsWith(".lnk"))
                {
                    try
                    {
                        IWshShortcut_Class wc = (IWshShortcut_Class)sh.CreateShortcut(file.FullName);
                        if (wc.TargetPath.ToLower().Contains(targetFile.Name.ToLower()))
                        {
                            deleteFiles.Add(wc);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            // Deleting after the scan avoids changing the folder while it is being listed; this
            // runs both when enabling and when disabling, so enabling leaves exactly the one new
            // shortcut.
            foreach (IWshShortcut_Class target in deleteFiles)
            {
                try { File.Delete(target.FullName); }
                catch (Exception) { }
            }

            //スタートアップに接続する場合は、新しいショートカットを作成する
            if (Config.IsStartUp)
            {
                //fn(0).lnkからfn(100).lnkのうち存在しないファイルをscFileとして選択する
                string scFile = "";
                // Tries the plain name first and then the suffixes (1) to (99), taking the first
                // free one; if all 100 names exist, scFile stays empty and no shortcut is made.
                for (int i = 0; i < 100; i++)
                {
                    scFile = folder + "\\FF14棒読みちゃん" + ((0 == i) ? "" : "(" + i + ")") + ".lnk";
                    if (!File.Exists(scFile)) { break; }
                    scFile = "";
                }
                //存在する場合はショートカット作成を行う
                if (!"".Equals(scFile))
                {
                    IWshShortcut_Class sc = (IWshShortcut_Class)sh.CreateShortcut(scFile);
                    // This is the argument CheckStartUp looks for to start minimized to the tray.
                    sc.Arguments = "/startup";                 //コマンドライン引数
                    sc.TargetPath = targetFile.FullName;       //ターゲットのパス
                    sc.WorkingDirectory = targetFile.DirectoryName;
                    // The icon path is resolved the same way as the program's other data files.
                    sc.IconLocation = Utility.ResolvePath(Consts.FILE_ICON);       //アイコン位置
                    sc.Description = "FF14棒読みちゃん";               //ショートカットの説明
                    sc.Save();
                }
            }
        }

        /// <summary>
        /// 最小化でトレイ格納
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkInTaskTray_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }
            // Changes made from chkRunOnStart_CheckedChanged are skipped here through isForce,
            // since that handler sets the config itself.
            Config.IsInTaskTray = chkInTaskTray.Checked;
            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// 監視オンスタートアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkMonitorOnStart_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }
            // Read once, by MainForm_Shown at the next launch.
            Config.IsMonitorOnStart = chkMonitorOnStart.Checked;
            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// 棒読みちゃん自動起動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkRunBouyomi_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }
            // Read by CheckBouyomi at the next Load.
            Config.IsRunBouyomi = chkRunBouyomi.Checked;
            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// ログ記録有効化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkSaveLog_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce) { return; }
            // Takes effect on the next captured batch, since
            // logCaptureThread_CaptureLogSetComplete checks it each time.
            Config.IsSaveLog = chkSaveLog.Checked;
            Config.SaveXMLConfigure();
        }

        /// <summary>
        /// 棒読みちゃん場所指定ブラウズ画面表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowseBouyomiPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.AddExtension = true;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.DefaultExt = "exe";
            ofd.Filter = "棒読みちゃん(BouyomiChan.exe)|BouyomiChan.exe|全てのファイル(*.*)|*.*";
            ofd.FilterIndex = 0;

            // When the stored path resolves to an existing file, the dialog opens in that file's
            // folder with it preselected.
            if ("" != tbBouyomiPath.Text)
            {
                string path = Utility.ResolvePath(tbBouyomiPath.Text);
                if (File.Exists(path))
                {
                    ofd.FileName = path;
                    ofd.InitialDirectory = (new FileInfo(path)).DirectoryName;
                }
            }

            ofd.Multiselect = false;
            // Restores the process's current directory after the dialog closes.
            ofd.RestoreDirectory = true;
            ofd.Title = "棒読みちゃん実行ファイル(BouyomiChan.exe)を選択してください。";

            DialogResult res = ofd.ShowDialog();
            if (DialogResult.OK == res)
            {
                // The text box is read-only, so this dialog is the only place where the path
                // changes; the box and Config get the same chosen path.
                tbBouyomiPath.Text = ofd.FileName;

                Config.BouyomiPath = ofd.FileName;
                Config.SaveXMLConfigure();
            }
            ofd.Dispose();
        }

        /// <summary>
        /// リンク先をクリックしたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkToBouyomiChan_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The address is kept in the link's Tag and opened through the shell.
            Process.Start((string)linkToBouyomiChan.Tag);
        }

        /// <summary>
        /// 「テスト」を実行する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTestBouyomi_Click(object sender, EventArgs e)
        {
            // Queued straight on the speech thread, with no alarm matching, so the test works
            // whether or not monitoring is running.
            bouyomiThread.EnqueueReadTextMessage(new BouyomiData("読み上げテストを行います。音声が聞こえますか？", true));
        }

        #endregion // 画面ハンドラ

        #region アラーム処理

        /// <summary>
        /// 効果音再生
        /// </summary>
        /// <param name="path"></param>
        public void InvokePlaySound(string path)
        {
            // Called from CapturedLog with no alert, so a missing file is ignored quietly.
            InvokePlaySound(path, false);
        }

        /// <summary>
        /// 効果音再生ハンドラ
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isShowAlert"></param>
        public void InvokePlaySound(string path, bool isShowAlert)
        {
            // Marshals to the UI thread synchronously, like the other Invoke helpers in this
            // class.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    InvokePlaySound(path, isShowAlert);
                }));
                return;
            }

            //何か再生中なら止める
            InvokeStopSound();

            //指定された音声ファイルがない場合は、ファイルがなかったという情報を出す
            if (!File.Exists(path))
            {
                // Only callers that ask for an alert get the message box.
                if (isShowAlert)
                {
                    MessageBox.Show("指定されたファイルが見つかりません。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }

            //音量30%で再生する
            Utility.SetSoundVolume(30);
            // The volume is set again before every playback.
            Utility.PlaySound(path);
        }

        /// <summary>
        /// 効果音停止ハンドラ
        /// </summary>
        public void InvokeStopSound()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    InvokeStopSound();
                }));
                return;
            }

            // Runs on the UI thread, because it is also reached from InvokePlaySound before each
            // new sound.
            Utility.StopSound();
        }

        #endregion // アラーム処理

        #region ログビューア

        /// <summary>
        /// ログビューア表示切替ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogViewer_Click(object sender, EventArgs e)
        {
            // A viewer that exists but is hidden is closed, disposed and replaced; a visible one
            // is reused and brought to the front.
            if (logViewer != null && !logViewer.Visible)
            {
                logViewer.Close();
                logViewer.Dispose();
                logViewer = null;
            }

            if (logViewer == null || logViewer.IsDisposed)
            {
                logViewer = new LogViewerDialog(this);
            }
            logViewer.Visible = true;
            logViewer.Focus();
            logViewer.Activate();
        }

        #endregion // ログビューア

        #region タスクトレイ・通知アイコン

        /// <summary>
        /// 通知アイコンでダブルクリックした場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void taskTrayNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            //メイン画面を表示する
            viewMainTSMI.PerformClick();
        }

        /// <summary>
        /// コンテキストメニュー開く前の処理（停止だったら「監視開始」なり）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmTaskTray_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //タスクトレイの監視開始/停止メニューの表示を監視ボタンに合わせる
            toggleMonitorTSMI.Text = btnMonitor.Text + "(&M)";
        }

        /// <summary>
        /// 通知メニューで開くをクリックした場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void viewMainTSMI_Click(object sender, EventArgs e)
        {
            // Undoes the tray state set by CheckStartUp and MainForm_Resize by restoring the
            // window and its taskbar button.
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
        }

        /// <summary>
        /// 通知メニューで監視開始をクリックした場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toggleMonitorTSMI_Click(object sender, EventArgs e)
        {
            // Shares btnMonitor_Click, so the button caption stays the single record of the
            // monitoring state.
            btnMonitor.PerformClick();
        }

        /// <summary>
        /// 通知メニューで閉じるをクリックした場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exitTSMI_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing and FormClosed, which save the config, close the log writer
            // and stop both threads.
            Close();
        }

        /// <summary>
        /// BouyomiThreadの格納先を返す
        /// </summary>
        /// <returns></returns>
        public BouyomiThread GetBouyomiThread()
        {
            // The speech thread created in Load; it is null until Load has run.
            return bouyomiThread;
        }

        #endregion // タスクトレイ・通知アイコン
    }
}
