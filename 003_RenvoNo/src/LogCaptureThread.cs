/*
 * Runs a background loop that gets a new object from Create, has it run SearchLogMemoryInfo, and
 * then streams parsed log lines to subscribers until monitoring is turned off, the thread is ended
 * or the reading child fails. While SearchLogMemoryInfo blocks the main loop, a progress child
 * thread polls the object's Progress every 500 ms and the changes are reported as status messages.
 * After a successful search, a monitor child thread reads new log data every 50 ms, turns each
 * byte record into a LogData, and raises per-line and per-batch events. StartMonitor, StopMonitor
 * and StopThread only set flags or cancel child work; Run polls those flags and reports each
 * distinct status once through UpdateMonitorStatus. Every event here is raised on one of these
 * worker threads, not on the thread that created the instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace RenvoNo
{
    public class LogCaptureThread
    {
        public event EventHandler<GenericEventArgs> CaptureLog;                 // ログ更新
        public event EventHandler<GenericEventArgs> CaptureLogSetComplete;      // ログ更新セット完了
        public event EventHandler<GenericEventArgs> UpdateMonitorStatus;        // ログ監視ステータス更新
        public int Progress { get; set; }   // ログ検索進捗

        private int logCaptureInterval = 50;    // ログ取得周期[ms]
        /// <summary>
        /// With the 50 ms interval this is a 1 s pause between passes of Run.
        /// </summary>
        private int normalWaitCount = 20;   // 通常待ち時間[logCaptureInterval]
        /// <summary>
        /// With the 50 ms interval this is a 3 s pause, used for the pass after a failure.
        /// </summary>
        private int longWaitCount = 60; // 長待ち時間[logCaptureInterval]

        private int monitorStatus = Consts.MONITOR_NONE; // 監視状態（0：停止中、1：ログ検索中、2：ログ監視中）
        private string monitorText = ""; // 監視状態メッセージ

        /// <summary>
        /// The result of FixedPhraseManager.GetInstance is not kept; the call is made here, on the
        /// constructing thread, before any worker thread starts, and the monitor child fetches it
        /// again later.
        /// </summary>
        public LogCaptureThread(MainForm mainForm)
        {
            this.mainForm = mainForm;
            this.isEndThread = false;
            this.isMonitorLog = false;
            this.Progress = 0;

            FixedPhraseManager.GetInstance();
        }

        // スレッド開始
        public void StartThread()
        {
            // The thread field is never cleared, so each instance runs Run at most once and a
            // second call does nothing.
            if (this.thread != null)
            {
                return;
            }

            this.thread = new Thread(this.Run);
            this.thread.Start();
        }

        // 監視停止
        public void StopMonitor()
        {
            // The instance field is read once, so the loop clearing it after the search cannot
            // leave null between the check and the call.
            LogCaptureChildProgreeThread progressThreadInst = this.logCaptureChildProgressThreadInst;
            if (progressThreadInst != null)
            {
                progressThreadInst.AbortThread();
            }
            this.isMonitorLog = false;
        }

        // 監視開始
        public void StartMonitor()
        {
            this.isMonitorLog = true;
        }

        // スレッド終了
        public void StopThread()
        {
            if (this.thread == null)
            {
                return;
            }

            // Cancelling first lets a SearchLogMemoryInfo call in progress on the capture thread
            // return; exceptions from the cancel are ignored so the shutdown steps below still
            // run.
            if (this.mi != null)
            {
                try
                {
                    this.mi.CancelSearching();
                }
                catch (Exception)
                {
                }
            }

            // Read once, as in StopMonitor, so the loop clearing it cannot leave null here.
            LogCaptureChildProgreeThread progressThreadInst = this.logCaptureChildProgressThreadInst;
            if (progressThreadInst != null)
            {
                progressThreadInst.AbortThread();
            }

            // The flag is set before the abort so that, if Run is between sleeps rather than
            // aborted mid-call, its wait loops and the checks after the search still see the end
            // request.
            this.isEndThread = true;
            if (this.thread.IsAlive == true)
            {
                this.thread.Abort();
            }
        }

        /// <summary>
        /// Each pass waits (1 s, or 3 s after a failure), then, if monitoring is on, creates the
        /// object, searches, and runs the monitor child until a stop signal; the pass ends in a
        /// status update and either a retry or a break out of the loop.
        /// </summary>
        public void Run()
        {
            Console.WriteLine("start thread:LogCaptureThread");

            bool isFast = false;
            bool isFail = false;
            OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
            while (true)
            {
                if (isFast == false)
                {
                    // The wait is split into 50 ms sleeps so an end request is noticed within one
                    // interval instead of after the whole 1 s or 3 s.
                    for (int i = 0; i < (isFail ? this.longWaitCount : this.normalWaitCount); i++)
                    {
                        if (this.isEndThread == true)
                        {
                            break;
                        }

                        System.Threading.Thread.Sleep(this.logCaptureInterval);
                    }
                    isFail = false;
                }
                else
                {
                    // パラレル処理で実行されたが、ふつう最短でループ最初に戻ってくるので何もしない
                    isFast = false;
                }

                if (this.isEndThread == true)
                {
                    break;
                }

                // With monitoring off, the loop keeps cycling at the 1 s pace; the status is
                // re-sent each time, but OnUpdateMonitorStatus drops it once it is unchanged.
                if (this.isMonitorLog == false)
                {
                    OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
                    continue;
                }

                try
                {
                    // A new object is made on every pass, so each retry starts the search from
                    // scratch; a null result is a failure and makes the next pass wait 3 s.
                    this.mi = LogManipulate.FFXIVLogMemoryInfo.Create();
                    if (this.mi == null)
                    {
                        OnUpdateMonitorStatus(Consts.MONITOR_STOP, "FF14未起動");
                        isFail = true;
                        continue;
                    }

                    // 先頭ログの解析
                    this.Progress = 0;
                    // The progress child is started before the search because SearchLogMemoryInfo
                    // runs on this thread and returns only when finished, so progress can only be
                    // reported from another thread meanwhile.
                    this.logCaptureChildProgressThreadInst = new LogCaptureChildProgreeThread(this.mi);
                    this.logCaptureChildProgressThreadInst.ProgressSearchLog += this.logCaptureChildProgressThreadInst_ProgressSearchLog;
                    this.logCaptureChildProgressThread = new System.Threading.Thread(this.logCaptureChildProgressThreadInst.Run);
                    this.logCaptureChildProgressThread.Start();

                    OnUpdateMonitorStatus(Consts.MONITOR_SEARCH_LOG, "ログ検索中");

                    bool ret = this.mi.SearchLogMemoryInfo();

                    // StopThread, not AbortThread, is used here: the search has already returned,
                    // so the child only needs to leave its loop without calling CancelSearching.
                    this.logCaptureChildProgressThreadInst.StopThread();
                    this.logCaptureChildProgressThreadInst = null;
                    this.logCaptureChildProgressThread = null;

                    // A false result after StopMonitor is an ordinary stop, while a false result
                    // with monitoring still on is shown as a failure, unless the thread is ending,
                    // which leaves the loop at once.
                    if (ret == false)
                    {
                        if (this.isMonitorLog == false)
                        {
                            OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
                        }
                        else
                        {
                            if (this.isEndThread == true)
                            {
                                break;
                            }

                            OnUpdateMonitorStatus(Consts.MONITOR_STOP, "ログ取得失敗");
                        }

                        isFail = true;
                        continue;
                    }

                    OnUpdateMonitorStatus(Consts.MONITOR_RUN, "ログ監視中");

                    // ログ監視
                    this.logCaptureChildMonitorThreadInst = new LogCaptureChildMonitorThread(this.mi);
                    this.logCaptureChildMonitorThreadInst.CaptureLog += this.logCaptureChildMonitorThreadInst_CaptureLog;
                    this.logCaptureChildMonitorThreadInst.CaptureLogSetComplete += this.logCaptureChildMonitorThreadInst_CaptureLogSetComplete;
                    this.logCaptureChildMonitorThread = new Thread(this.logCaptureChildMonitorThreadInst.Run);
                    this.logCaptureChildMonitorThread.Start();

                    // Polls every 50 ms for the three exit signals; isTmpBreak is set from the
                    // monitor child's thread when it reports a failure through a null log.
                    while (true)
                    {
                        if (this.isEndThread == true)
                        {
                            break;
                        }
                        if (this.isMonitorLog == false)
                        {
                            break;
                        }
                        if (this.isTmpBreak == true)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(this.logCaptureInterval);
                    }

                    // After the wait loop, CancelSearching is called and IsCancelPending is polled
                    // up to 100 times at 5 ms, about 500 ms at most, before the child thread is
                    // joined.
                    this.mi.CancelSearching();
                    for (int i = 0; i < 100; i++)
                    {
                        if (this.mi.IsCancelPending == false)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(5);
                    }
                    // The child gets up to 500 ms to end on its own; only if it is still alive
                    // after that is it aborted.
                    if (this.logCaptureChildMonitorThread != null && this.logCaptureChildMonitorThread.IsAlive == true)
                    {
                        this.logCaptureChildMonitorThread.Join(500);
                        if (this.logCaptureChildMonitorThread.IsAlive == true)
                        {
                            this.logCaptureChildMonitorThread.Abort();
                        }
                    }
                    this.logCaptureChildMonitorThread = null;

                    // A child failure and a monitoring stop both lead to a retry with the 3 s
                    // wait.
                    if (this.isTmpBreak == true)
                    {
                        this.isTmpBreak = false;
                        OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
                        isFail = true;
                    }
                    else
                    {
                        if (this.isMonitorLog == false)
                        {
                            OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
                            isFail = true;
                        }
                        else { 
                            // The inner loop only exits on three signals, so reaching here with
                            // isTmpBreak clear and monitoring still on means isEndThread was set,
                            // and the outer loop ends.
                            OnUpdateMonitorStatus(Consts.MONITOR_STOP, "監視停止中");
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the pass is reported as an error status, then the same
                    // cleanup as after a normal search is done for whichever children exist.
                    Console.WriteLine("** main capture thread exception:" + ex.Message);
                    OnUpdateMonitorStatus(Consts.MONITOR_STOP, "エラー発生：監視停止中");
                    isFail = true;

                    // A search that threw leaves its progress thread running; it is stopped as
                    // after a normal search.
                    if (this.logCaptureChildProgressThreadInst != null)
                    {
                        this.logCaptureChildProgressThreadInst.StopThread();
                        this.logCaptureChildProgressThreadInst = null;
                        this.logCaptureChildProgressThread = null;
                    }

                    // mi is null here if Create itself threw, and there is nothing to cancel.
                    if (this.mi != null)
                    {
                        this.mi.CancelSearching();
                        for (int i = 0; i < 100; i++)
                        {
                            if (this.mi.IsCancelPending == false)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(5);
                        }
                    }
                    if (this.logCaptureChildMonitorThread != null && this.logCaptureChildMonitorThread.IsAlive == true)
                    {
                        this.logCaptureChildMonitorThread.Join(500);
                        if (this.logCaptureChildMonitorThread.IsAlive == true)
                        {
                            this.logCaptureChildMonitorThread.Abort();
                        }
                    }

                    if (this.isEndThread == true)
                    {
                        break;
                    }

                    // This extra wait is 180 × 50 ms = 9 s, and because isFail is set the next
                    // pass also waits 3 s first, so a retry after an exception comes about 12 s
                    // later.
                    for (int i = 0; i < this.longWaitCount * 3; i++)
                    {
                        System.Threading.Thread.Sleep(this.logCaptureInterval);
                    }
                    continue;
                }
            }

            Console.WriteLine("end thread:LogCaptureThread");
        }

        /// <summary>
        /// Runs on the progress child's thread; the event value is the object's Progress, unboxed
        /// here to int.
        /// </summary>
        private void logCaptureChildProgressThreadInst_ProgressSearchLog(object sender, GenericEventArgs e)
        {
            OnProgressSearchLog((int)(e.Value), false, false);
        }

        private void OnProgressSearchLog(int newProgress, bool isComplete, bool isSuccess)
        {
            // Only a changed value is reported, so a search stuck at, say, 42 sends "ログ検索中(42)"
            // once rather than every 500 ms.
            if (this.Progress != newProgress)
            {
                this.Progress = newProgress;
                OnUpdateMonitorStatus(Consts.MONITOR_SEARCH_LOG, "ログ検索中(" + newProgress.ToString() + ")");
            }
        }

        /// <summary>
        /// Runs on the monitor child's thread; a null value is the child's failure signal and is
        /// turned into isTmpBreak for Run instead of being passed on.
        /// </summary>
        private void logCaptureChildMonitorThreadInst_CaptureLog(object sender, GenericEventArgs e)
        {
            LogData dt = (LogData)(e.Value);
            if (e.Value == null)
            {
                this.isTmpBreak = true;
                return;
            }

            OnCaptureLog(dt);
        }

        /// <summary>
        /// Forwards a single parsed line to this class's own subscribers with this instance as the
        /// sender.
        /// </summary>
        private void OnCaptureLog(LogData log)
        {
            if (this.CaptureLog != null)
            {
                this.CaptureLog(this, new GenericEventArgs(log));
            }
        }

        private void logCaptureChildMonitorThreadInst_CaptureLogSetComplete(object sender, GenericEventArgs e)
        {
            OnCaptureLogSetComplete(e);
        }

        /// <summary>
        /// Forwards the batch event args unchanged, so the value is still the child's
        /// List&lt;LogData&gt;.
        /// </summary>
        private void OnCaptureLogSetComplete(GenericEventArgs e)
        {
            if (this.CaptureLogSetComplete != null)
            {
                this.CaptureLogSetComplete(this, e);
            }
        }

        private void OnUpdateMonitorStatus(int status, string message)
        {
            // Repeated identical status and message pairs are dropped, so the 1 s idle loop does
            // not flood subscribers.
            if (this.monitorStatus == status && message.Equals(this.monitorText))
            {
                return;
            }
            this.monitorStatus = status;
            this.monitorText = message;

            if (this.UpdateMonitorStatus != null)
            {
                // Subscribers get a dictionary with key "status" holding the int and key "message"
                // holding the text.
                Dictionary<string, Object> statusData = new Dictionary<string, object>();
                statusData["status"] = status;
                statusData["message"] = message;
                this.UpdateMonitorStatus(this, new GenericEventArgs(statusData));
            }
        }

        private MainForm mainForm;
        /// <summary>
        /// Set by Run on each pass and handed to both children, so Run, StopThread and the children
        /// can all call into the same object.
        /// </summary>
        private LogManipulate.FFXIVLogMemoryInfo mi;

        private Thread thread;              // 監視スレッド

        private Thread logCaptureChildProgressThread;               // ログ検索スレッド
        private LogCaptureChildProgreeThread logCaptureChildProgressThreadInst;

        private Thread logCaptureChildMonitorThread;                // 監視スレッド
        private LogCaptureChildMonitorThread logCaptureChildMonitorThreadInst;

        private bool isEndThread;   // メインスレッド終了指定
        private bool isMonitorLog;  // ログ監視指定
        private bool isTmpBreak;    // キャプチャ一時停止信号

        /// <summary>
        /// Reports progress during a search and can also cancel the search; AbortThread and
        /// StopThread only set flags, which the loop checks every 500 ms.
        /// </summary>
        private class LogCaptureChildProgreeThread
        {
            public event EventHandler<GenericEventArgs> ProgressSearchLog;

            public LogCaptureChildProgreeThread(LogManipulate.FFXIVLogMemoryInfo mi)
            {
                this.mi = mi;
            }

            // スレッド本体
            public void Run()
            {
                Console.WriteLine("start thread:LogCaptureChildProgreeThread");

                try
                {
                    while (true)
                    {
                        // Aborting cancels the search on the shared object and waits up to 50
                        // polls of 5 ms, about 250 ms, while IsCancelPending stays true before
                        // exiting.
                        if (this.isAbort == true)
                        {
                            this.mi.CancelSearching();
                            for (int i = 0; i < 50; i++)
                            {
                                if (this.mi.IsCancelPending == false)
                                {
                                    break;
                                }
                                System.Threading.Thread.Sleep(5);
                            }
                            break;
                        }
                        if (this.isStop == true)
                        {
                            break;
                        }

                        if (this.ProgressSearchLog != null)
                        {
                            // Reports the current Progress value every 500 ms whether or not it
                            // has changed; the parent handler filters out repeats.
                            this.ProgressSearchLog(this, new GenericEventArgs(this.mi.Progress));
                        }
                        System.Threading.Thread.Sleep(this.threadWaitMsec);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("** progress thread exception:" + ex.Message);
                }
                Console.WriteLine("end thread:LogCaptureChildProgreeThread");
            }

            public void AbortThread()
            {
                this.isAbort = true;
            }

            public void StopThread()
            {
                this.isStop = true;
            }

            private LogManipulate.FFXIVLogMemoryInfo mi;
            private bool isAbort;
            private bool isStop;
            private int threadWaitMsec = 500;
        }

        /// <summary>
        /// Reads new log records in a loop, parses them into LogData, and raises them one by one
        /// and as a batch; an exception ends the loop and is reported as a null CaptureLog.
        /// </summary>
        private class LogCaptureChildMonitorThread
        {
            public event EventHandler<GenericEventArgs> CaptureLog;             // ログ１行毎の新情報取得イベント
            public event EventHandler<GenericEventArgs> CaptureLogSetComplete;  // ログセット１回分の新情報取得完了イベント

            public LogCaptureChildMonitorThread(LogManipulate.FFXIVLogMemoryInfo mi)
            {
                this.mi = mi;
                this.fpManager = FixedPhraseManager.GetInstance();
            }

            // スレッド本体
            public void Run()
            {
                Console.WriteLine("start thread:LogCaptureChildMonitorThread");

                try
                {
                    // One list is reused for every read; it is cleared at the start of each pass,
                    // and each batch event is given this same list object.
                    List<LogData> newLogs = new List<LogData>();
                    while (true)
                    {
                        newLogs.Clear();

                        // Null entries are skipped with a console message; an empty entry ends the
                        // read only after the first read.
                        foreach (byte[] data in this.mi.GetNewLogsData())
                        {
                            if (data == null)
                            {
                                Console.WriteLine("data is null");
                                continue;
                            }

                            // Empty data and a line that does not parse leave log null. Such an
                            // entry is neither added to the batch nor sent, because a null log is
                            // the parent's error signal and the batch's handler reads each entry.
                            LogData log = null;
                            if (data.Length != 0)
                            {
                                log = ParseByteData(data);
                            }
                            if (log != null)
                            {
                                newLogs.Add(log);
                            }
                            // On the first read after the search, lines already in the log are
                            // only collected into the batch, not sent one by one. On later reads,
                            // each parsed line is sent, and an empty entry ends this read.
                            if (this.isFirstRead == false)
                            {
                                if (this.CaptureLog != null && log != null)
                                {
                                    this.CaptureLog(this, new GenericEventArgs(log));
                                }

                                if (data.Length == 0)
                                {
                                    break;
                                }
                            }
                        }

                        // From the second read on, each line is sent on its own as well as in the
                        // batch.
                        this.isFirstRead = false;

                        // A read with no parsed lines raises no batch event.
                        if (newLogs.Count != 0)
                        {
                            if (this.CaptureLogSetComplete != null)
                            {
                                this.CaptureLogSetComplete(this, new GenericEventArgs(newLogs));
                            }
                        }

                        // Reads are spaced 50 ms apart; the loop has no exit of its own and ends
                        // only by exception or by the parent's abort.
                        System.Threading.Thread.Sleep(50);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("** capture thread exception:" + ex.Message);
                    // The null value tells the parent handler to set isTmpBreak, which makes Run
                    // stop this child and retry.
                    if (this.CaptureLog != null)
                    {
                        this.CaptureLog(this, new GenericEventArgs(null));
                    }
                }

                Console.WriteLine("end thread:LogCaptureChildMonitorThread");
            }

            private LogManipulate.FFXIVLogMemoryInfo mi;

            private FixedPhraseManager fpManager;

            /// <summary>
            /// True only for the first read, whose lines already existed when monitoring began.
            /// </summary>
            private bool isFirstRead = true;

            /// <summary>
            /// The bytes are first turned into text tags, then decoded as UTF-8 and split as
            /// "header:name:message"; a body with fewer than two colons gives null, which the
            /// caller skips.
            /// </summary>
            private LogData ParseByteData(byte[] byteData)
            {
                LogData log = new LogData();

                // コードタグ⇒テキストタグ変換
                byte[] replacedByteData = ReplaceTagCodeToText(byteData);

                log.RawData = byteData;
                log.RawBody = Encoding.UTF8.GetString(replacedByteData);

                // Splitting into at most 3 parts keeps any colons in the message inside sp[2].
                string[] sp = log.RawBody.Split(new string[] { ":" }, 3, StringSplitOptions.None);
                if (sp.Length < 3)
                {
                    return null;
                }
                // A shorter header leaves Time and both LogType fields at their defaults. For a
                // header of "00000A3C0039", Time is 0x00000A3C = 2620, LogType0 is 0x00 = 0 and
                // LogType1 is 0x39 = 57.
                if (sp[0].Length >= 12)
                {
                    try
                    {
                        // Each hex field is parsed separately, so a bad field becomes 0 without
                        // losing the others.
                        log.Time = Convert.ToInt64(sp[0].Substring(0, 8), 16);
                    }
                    catch (Exception)
                    {
                        log.Time = 0;
                    }

                    try
                    {
                        log.LogType0 = Convert.ToInt16(sp[0].Substring(8, 2), 16);
                    }
                    catch (Exception)
                    {
                        log.LogType0 = 0;
                    }
                    try
                    {
                        log.LogType1 = Convert.ToInt16(sp[0].Substring(10, 2), 16);
                    }
                    catch (Exception)
                    {
                        log.LogType1 = 0;
                    }
                }
                log.Name = sp[1];
                log.RawMessage = sp[2];
                // RawMessage keeps the "{HEX}" tags made by ReplaceTagCodeToText, while Message
                // has them replaced.
                log.Message = TranslateTag(log.RawMessage);

                return log;
            }

            /// <summary>
            /// Replaces "{...}" tags of digits and uppercase letters with the text from
            /// TranslateFixedPhrase, one distinct tag per pass, until no tag remains.
            /// </summary>
            private string TranslateTag(string msg)
            {
                string tmp = msg;
                while (true)
                {
                    // A failed match has an empty group 0, which ends the loop; upper-case hex
                    // from X2 formatting always fits the pattern.
                    Match ma = Regex.Match(tmp, @"\{([0-9A-Z]+)\}");
                    if (ma.Groups[0].Length == 0)
                    {
                        break;
                    }

                    string code = ma.Groups[1].Value;
                    // 定型文取得
                    string str = fpManager.TranslateFixedPhrase(code);

                    // Replace swaps every copy of the same tag at once, so a repeated tag costs
                    // one lookup.
                    tmp = tmp.Replace(ma.Groups[0].Value, str);
                }

                return tmp;
            }

            // 簡易コードは置き換える
            // {702A2>以外のコードは無視して先に進む
            // {702A2>の後にさらに{}続くことがある
            private byte[] ReplaceTagCodeToText(byte[] byteData)
            {
                // Copies bytes through, but a 0x02 byte starts a sequence: the next byte picks the
                // mode, and the byte after that is a length N covering the N bytes that follow.
                // With a 0x2E mode byte, the sequence becomes the text "{LLHH...}"; with any other
                // mode byte it is dropped. On an exception the bytes produced so far are returned.
                List<byte> ret = new List<byte>();
                try
                {
                    bool isReadNext = false;    // 次の1byteは立ち読み＋その後は直接読み
                    bool isCode2 = false;

                    bool isConvFixedPhrase = false;
                    bool isSkipBlock = false;
                    int cntSkipByte = -1;

                    StringBuilder selectedFixedPhraseHexCodes = new StringBuilder();

                    int length = byteData.Length;
                    for (int i = 0; i < length; i++)
                    {
                        byte bt = byteData[i];
                        if (isReadNext == true)
                        {
                            // 読み飛ばし中
                            ret.Add(bt);
                        }
                        else if (isSkipBlock == true)
                        {
                            // FRの置き換え中
                            if (-1 == cntSkipByte)
                            {
                                // The length byte is both the countdown start and the first hex
                                // pair of the tag.
                                cntSkipByte = System.Convert.ToInt16(bt);
                                selectedFixedPhraseHexCodes.Append(bt.ToString("X2"));
                            }
                            else
                            {
                                cntSkipByte--;
                                // Only the bytes before the last one of the block are kept as hex;
                                // for 02 2E 03 AA BB CC the output is "{03AABB}" and CC is
                                // consumed without being added.
                                if (0 == cntSkipByte)
                                {
                                    isSkipBlock = false;

                                    // The tag is written as UTF-8 text into the output, so
                                    // ParseByteData later decodes it like any other part of the
                                    // body.
                                    string replacedText = "{" + selectedFixedPhraseHexCodes.ToString() + "}";
                                    ret.AddRange(Encoding.UTF8.GetBytes(replacedText));
                                }
                                else
                                {
                                    selectedFixedPhraseHexCodes.Append(bt.ToString("X2"));
                                }
                            }
                        }
                        else if (isConvFixedPhrase == true)
                        {
                            // 定型文ID待ち
                            if (-1 == cntSkipByte)
                            {
                                // In this mode the length byte and the N bytes after it are
                                // consumed with nothing written, so for 02 10 02 11 22 nothing
                                // reaches the output.
                                cntSkipByte = System.Convert.ToInt16(bt);
                            }
                            else
                            {
                                cntSkipByte--;
                                if (0 == cntSkipByte)
                                {
                                    isConvFixedPhrase = false;
                                }
                            }
                        }
                        else if (isCode2 == true)
                        {
                            // サブタイプ待ち
                            cntSkipByte = -1;
                            // The mode byte itself is never copied to the output in either branch.
                            if (0x2E == bt)
                            {
                                isCode2 = false;
                                isSkipBlock = true;
                                selectedFixedPhraseHexCodes.Clear();
                            }
                            else
                            {
                                isCode2 = false;
                                // 定型文置き換えに
                                isConvFixedPhrase = true;
                            }
                        }
                        else if (0x02 == bt)
                        {
                            // The 0x02 byte is not copied; the next byte is read as the mode.
                            isCode2 = true;
                        }
                        else
                        {
                            // Any byte outside a sequence, including the UTF-8 bytes of ordinary
                            // text, is copied unchanged.
                            ret.Add(bt);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only written to the console, and the partial result is still
                    // returned.
                    System.Console.WriteLine(ex.Message);
                }

                return ret.ToArray();
            }
        }
    }
}
