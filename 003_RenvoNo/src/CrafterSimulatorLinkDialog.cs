/*
 * Bridges live game data to a local HTTP client. The main form's chat-log and player-status events
 * become CraftLinkData records, which are queued and handed out as a JSON array each time the
 * client polls the listener. A craft works as a small state machine: a start message sets
 * isCrafting, action log lines are grouped by timestamp into one action record per group, and a
 * completion, failure or cancel message flushes the open group and queues the end record.
 * dataQueue is both the outgoing buffer and the lock for the grouping state, because log events,
 * timer callbacks and HTTP callbacks arrive on different threads. The listener starts when the
 * form is first shown and stops on close, when the window bounds are also saved.
 */
using Newtonsoft.Json;
using Sharlayan.Core;
using Sharlayan.Core.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;

namespace RenvoNo
{
    public partial class CrafterSimulatorLinkDialog : Form
    {
        /// <summary>
        /// Source of Config (port, window bounds) and of the two data events subscribed in Load.
        /// </summary>
        MainForm mainForm;
        /// <summary>
        /// Null means the link is stopped; btnToggleLink_Click and StartListen test this to choose
        /// between starting and stopping.
        /// </summary>
        HttpListener listener;

        /// <summary>
        /// Debounces port edits: each change restarts it, so the port is saved once, 100 ms after
        /// the last change.
        /// </summary>
        System.Timers.Timer portUpdateTimer;

        /// <summary>
        /// Records waiting for the next poll; also the lock object for tmpLogList and logBaseTime.
        /// Created in Load before the event handlers are attached.
        /// </summary>
        Queue<CraftLinkData> dataQueue;

        /// <summary>
        /// Action log lines of the group being collected; AnalyzeActionLogs turns them into at most
        /// one action record.
        /// </summary>
        private List<ChatLogItem> tmpLogList = new List<ChatLogItem>();
        /// <summary>
        /// Timestamp of the first line of the open group; DateTime.MinValue means no group is open,
        /// so the next action line starts one.
        /// </summary>
        private DateTime logBaseTime = DateTime.MinValue;
        /// <summary>
        /// Set by StartCraft and cleared by CompleteCraft; gates action grouping and suppresses
        /// status records during a craft.
        /// </summary>
        bool isCrafting;
        /// <summary>
        /// Fires 1000 ms after a group starts and flushes it, even if no later line arrives to
        /// close it.
        /// </summary>
        System.Timers.Timer logGroupTimer;
        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000,000 ticks make one second.
        /// </summary>
        private const float TICK_TO_SEC = 10000000.0F;
        /// <summary>
        /// Group window in seconds: with 1.0 a group spans 10,000,000 ticks after its first line.
        /// </summary>
        private const float LOG_SPAN = 1.0F;

        #region Formイベント関連

        public CrafterSimulatorLinkDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            this.InitializeComponent();
        }

        /// <summary>
        /// フォームロード
        /// </summary>
        private void CrafterSimulatorLinkDialog_Load(object sender, EventArgs e)
        {
            // Restores the saved bounds before the rest of the setup.
            Utility.RestoreWindowRect(this, mainForm.Config.RectCrafterSimulatorLinkWindow, true);

            // Must exist before the subscriptions below, because both handlers enqueue into it and
            // lock on it.
            dataQueue = new Queue<CraftLinkData>();

            this.mainForm.ArrivalCaptureLog += this.mainForm_ArrivalCaptureLog;
            this.mainForm.ArrivalPlayerData += this.mainForm_ArrivalPlayerData;

            // Asks the memory monitor to report the current player again; the same call is made on
            // /gamelink/init.
            MemoryMonitor.Instance.ForceNotifyCurrentPlayer();

            // Both timers are created stopped; only nudPort_ValueChanged and the action grouping
            // start them.
            portUpdateTimer = new System.Timers.Timer();
            portUpdateTimer.Elapsed += this.portUpdateTimer_Elapsed;
            portUpdateTimer.Interval = 100;
            portUpdateTimer.Stop();

            logGroupTimer = new System.Timers.Timer();
            logGroupTimer.Elapsed += logGroupTimer_Elapsed;
            logGroupTimer.Interval = 1000;
            logGroupTimer.Stop();
        }

        /// <summary>
        /// フォーム描画完了時
        /// </summary>
        private void CrafterSimulatorLinkDialog_Shown(object sender, EventArgs e)
        {
            // Listening starts on first display; if it fails, a warning is shown and the dialog
            // stays open in the stopped state.
            this.StartListen();
        }

        /// <summary>
        /// クローズ時
        /// </summary>
        private void CrafterSimulatorLinkDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.StopListen();
            // Bounds are saved only in the Normal state, so minimized or maximized geometry never
            // replaces the stored rectangle.
            if (this.WindowState == FormWindowState.Normal)
            {
                this.mainForm.Config.RectCrafterSimulatorLinkWindow = Utility.WindowRectToString(this);
                this.mainForm.Config.SaveXMLConfigure();
            }

            // Detaching keeps the main form from calling into the closed dialog.
            this.mainForm.ArrivalCaptureLog -= this.mainForm_ArrivalCaptureLog;
            this.mainForm.ArrivalPlayerData -= this.mainForm_ArrivalPlayerData;

        }

        /// <summary>
        /// クローズ済み
        /// </summary>
        private void CrafterSimulatorLinkDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Timers are released only here, after FormClosing has stopped the listener and
            // detached the events.
            this.portUpdateTimer.Dispose();
            this.logGroupTimer.Dispose();
        }

        #endregion

        #region サーバ起動イベント

        private void btnToggleLink_Click(object sender, EventArgs e)
        {
            if (this.listener == null)
            {
                this.StartListen();
            }
            else
            {
                this.StopListen();
            }
        }

        /// <summary>
        /// Opens an HttpListener on localhost at the configured port and arms the first
        /// asynchronous accept; OnRequest re-arms itself after each request.
        /// </summary>
        private void StartListen()
        {
            if (this.listener != null)
            {
                // Already running: only resyncs the status controls.
                this.UpdateLinkStatus(true);
                return;
            }

            this.listener = new HttpListener();
            this.listener.Prefixes.Add("http://localhost:" + this.mainForm.Config.CrafterSimulatorPort + "/");
            try
            {
                this.listener.Start();
                // Only one accept is pending at a time; OnRequest queues the next one when it
                // finishes.
                this.listener.BeginGetContext(OnRequest, this.listener);

                this.UpdateLinkStatus(true);
                this.OutputLog("サーバ起動");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // StopListen discards the listener that failed to start and sets the controls back
                // to stopped before the warning appears.
                this.StopListen();
                MessageBox.Show("連携機能の起動に失敗しました。ポート番号を変更する等を試してみてください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Handles one polled request. A local request to /gamelink/init clears the queue, and any
        /// other local path drains the whole queue into the reply. Init and non-local requests both
        /// get an empty JSON array.
        /// </summary>
        private void OnRequest(IAsyncResult result)
        {
            HttpListener listener = (HttpListener)result.AsyncState;
            // The pending callback still fires after StopListen; returning here ends the accept
            // loop without re-arming it.
            if (!listener.IsListening)
            {
                return;
            }

            HttpListenerRequest request = null;
            HttpListenerResponse response = null;
            StreamReader reader = null;
            StreamWriter writer = null;

            try
            {
                HttpListenerContext listenerContext = listener.EndGetContext(result);

                request = listenerContext.Request;
                response = listenerContext.Response;
                reader = new StreamReader(request.InputStream);
                writer = new StreamWriter(response.OutputStream);

                string body = reader.ReadToEnd();

                string responseJson = "";

                List<Dictionary<string, string>> sendDatas = new List<Dictionary<string, string>>();
                // Only requests from the local machine can read or clear the queue.
                if (request.IsLocal)
                {
                    if ("/gamelink/init" == request.Url.AbsolutePath)
                    {
                        this.OutputLog("接続開始");

                        lock (this.dataQueue)
                        {
                            // Records from before the client connected are dropped, so a new
                            // session starts from an empty queue.
                            this.dataQueue.Clear();
                        }

                        MemoryMonitor.Instance.ForceNotifyCurrentPlayer();
                    }
                    else
                    {
                        lock (this.dataQueue)
                        {
                            // Draining under the lock means a record added concurrently by a log
                            // or timer thread lands in either this reply or the next one.
                            while (this.dataQueue.Count != 0)
                            {
                                CraftLinkData dequeData = this.dataQueue.Dequeue();
                                sendDatas.Add(dequeData.GetForJsonData());
                            }
                        }

                        if (0 != sendDatas.Count)
                        {
                            this.OutputLog("データ送信");
                        }
                    }
                }

                // An empty list serializes as "[]", which is the reply for init, for empty polls
                // and for non-local requests.
                responseJson = JsonConvert.SerializeObject(sendDatas);
                response.AddHeader("Content-Type", "application/json; charset=utf-8");
                // Echoes the caller's Origin header so that a browser page from another origin may
                // read the reply.
                response.AddHeader("Access-Control-Allow-Origin", request.Headers["Origin"]);
                writer.Write(responseJson);
                writer.Flush();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
                // Closes the writer and reader before the response; any close error is only
                // written to the console.
                try
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }

                    if (reader != null)
                    {
                        reader.Close();
                    }

                    if (response != null)
                    {
                        response.Close();
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }

            try
            {
                // Re-arms the accept loop; if the listener has been stopped meanwhile, the call
                // throws and the loop ends quietly.
                listener.BeginGetContext(OnRequest, listener);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Aborts and then stops the listener, ignoring errors from either step. It always resets
        /// the controls and writes a log line, even when nothing was running.
        /// </summary>
        private void StopListen()
        {
            if (this.listener != null)
            {
                try
                {
                    this.listener.Abort();
                }
                catch (Exception)
                { }

                try
                {
                    this.listener.Stop();
                }
                catch (Exception)
                { }

                // Null marks the stopped state for btnToggleLink_Click and StartListen.
                this.listener = null;
            }
            this.UpdateLinkStatus(false);
            this.OutputLog("サーバ停止");
        }

        private void UpdateLinkStatus(bool isLinked)
        {
            this.lbStatus.Text = isLinked ? "連携起動中" : "連携停止中";
            this.lbStatus.ForeColor = isLinked ? Color.Blue : Color.Red ;
            this.btnToggleLink.Text = isLinked ? "停止" : "起動" ;
            // The port can only be edited while stopped; a new value takes effect at the next
            // StartListen.
            this.nudPort.Enabled = !isLinked;

            this.Refresh();
        }

        private void nudPort_ValueChanged(object sender, EventArgs e)
        {
            // Stop followed by Start resets the 100 ms countdown. Example: changes at 0, 50 and
            // 120 ms lead to one save at about 220 ms with the last value.
            this.portUpdateTimer.Stop();
            this.portUpdateTimer.Start();
        }

        private void portUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.portUpdateTimer.Stop();

            // Runs on a timer thread; the decimal is cast to uint, within the 49152 to 65535 range
            // set on the control.
            this.mainForm.Config.CrafterSimulatorPort = (uint)this.nudPort.Value;
            this.mainForm.Config.SaveXMLConfigure();
        }

        #endregion

        #region 解析関連

        /// <summary>
        /// Queues a status record with the current crafting job's name, its level and the crafting
        /// stats. Values other than CurrentPlayer are ignored.
        /// </summary>
        private void mainForm_ArrivalPlayerData(object sender, GenericEventArgs e)
        {
            if (e == null || e.Value == null)
            {
                return;
            }

            if (!(e.Value is CurrentPlayer))
            {
                return;
            }

            // クラフト中は更新不要
            if (this.isCrafting)
            {
                return;
            }

            CurrentPlayer player = (CurrentPlayer)e.Value;

            CraftLinkData sendData = new CraftLinkData();
            sendData.DataType = Consts.LINKDATATYPE_STATUS;
            
            string jobName = "";
            int jobLv = 0;
            // Each crafting job maps to its display name and its own level field; any other job
            // returns before anything is queued.
            switch (player.Job)
            {
                case Actor.Job.CPT: 
                    jobName = "木工師";
                    jobLv = player.CPT;
                    break;
                case Actor.Job.BSM:
                    jobName = "鍛冶師";
                    jobLv = player.BSM;
                    break;
                case Actor.Job.ARM:
                    jobName = "甲冑師";
                    jobLv = player.ARM;
                    break;
                case Actor.Job.GSM:
                    jobName = "彫金師";
                    jobLv = player.GSM;
                    break;
                case Actor.Job.LTW:
                    jobName = "革細工師";
                    jobLv = player.LTW;
                    break;
                case Actor.Job.WVR:
                    jobName = "裁縫師";
                    jobLv = player.WVR;
                    break;
                case Actor.Job.ALC:
                    jobName = "錬金術師";
                    jobLv = player.ALC;
                    break;
                case Actor.Job.CUL:
                    jobName = "調理師";
                    jobLv = player.CUL;
                    break;
                default:
                    return;
            }

            sendData.Data["jobName"] = jobName;
            sendData.Data["jobLv"] = jobLv.ToString();
            // All values are sent as strings; cp is the maximum value.
            sendData.Data["craftmanship"] = player.Craftmanship.ToString();
            sendData.Data["control"] = player.Control.ToString();
            sendData.Data["cp"] = player.CPMax.ToString();

            this.OutputLog("ジョブデータ更新");
            lock (this.dataQueue)
            {
                this.dataQueue.Enqueue(sendData);
            }
        }

        /// <summary>
        /// Handles captured chat lines in order. An end message flushes the open action group
        /// before queueing the end record, so the last action comes before the completion in the
        /// queue. A start message opens a craft only when none is running.
        /// </summary>
        private void mainForm_ArrivalCaptureLog(object sender, GenericEventArgs e)
        {
            foreach (ChatLogItem chatLogItem in (List<ChatLogItem>)e.Value)
            {
                // 完成
                if (chatLogItem.Message.EndsWith("を完成させた！"))
                {
                    // End messages outside a craft are ignored.
                    if (this.isCrafting)
                    {
                        lock (this.dataQueue)
                        {
                            this.AnalyzeActionLogs();
                            // Clearing under the same lock keeps logGroupTimer from analyzing a
                            // group that was already flushed.
                            this.tmpLogList.Clear();
                        }
                        
                        this.CompleteCraft(Consts.CRAFTRESULT_SUCCESS);
                    }
                    continue;
                }

                // 失敗
                if (chatLogItem.Message.EndsWith("は製作に失敗した……"))
                {
                    if (this.isCrafting)
                    {
                        lock (this.dataQueue)
                        {
                            this.AnalyzeActionLogs();
                            this.tmpLogList.Clear();
                        }
                        
                        this.CompleteCraft(Consts.CRAFTRESULT_FAILURE);
                    }
                    continue;
                }

                // 中止
                if (chatLogItem.Message.EndsWith("は製作を中止した。"))
                {
                    if (this.isCrafting)
                    {
                        lock (this.dataQueue)
                        {
                            this.AnalyzeActionLogs();
                            this.tmpLogList.Clear();
                        }

                        this.CompleteCraft(Consts.CRAFTRESULT_CANCEL);
                    }
                    continue;
                }

                // 製作開始検知
                if (chatLogItem.Message.EndsWith("の製作を開始した。"))
                {
                    if (!this.isCrafting)
                    {
                        // StartCraft extracts the item name from the whole message.
                        this.StartCraft(chatLogItem.Message);
                    }
                    continue;
                }

                // クラフトアクション
                if (this.isCrafting && chatLogItem.LogType0 == 8)
                {
                    // Only lines with these type values feed action groups; other chat lines
                    // during a craft are dropped.
                    if (chatLogItem.LogType1 == 66
                        || chatLogItem.LogType1 == 43
                        || chatLogItem.LogType1 == 174
                        || chatLogItem.LogType1 == 176)
                    {
                        // Opens a new group when none is open, or when this line is more than
                        // LOG_SPAN after the group's first line. Example: with the base at 10.0 s,
                        // a line at 10.8 s joins the group, while one at 11.2 s flushes it and
                        // becomes the new base.
                        if (DateTime.MinValue == this.logBaseTime ||
                            (this.logBaseTime.Ticks + (long)(TICK_TO_SEC * LOG_SPAN)) < chatLogItem.TimeStamp.Ticks)
                        {
                            // グループの基準時間を超えていたら送信
                            lock (this.dataQueue)
                            {
                                this.AnalyzeActionLogs();
                                this.tmpLogList.Clear();
                                this.tmpLogList.Add(chatLogItem);
                                this.logBaseTime = chatLogItem.TimeStamp;
                                this.logGroupTimer.Stop();
                                // The one-second timer restarts from the new group's start, not
                                // from each added line.
                                this.logGroupTimer.Start();
                            }
                        }
                        else
                        {
                            // 登録だけ
                            lock (this.dataQueue)
                            {
                                // Lines within the window only join the group; the timer keeps
                                // counting from the group's start.
                                this.tmpLogList.Add(chatLogItem);
                            }
                        }
                    }
                }

            }
        }

        // ログ受け取り時間が空いたら存在するグループを流して次のグループを流す
        private void logGroupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread; it flushes a group once its second has passed with no line
            // to close it.
            this.logGroupTimer.Stop();

            lock (this.dataQueue)
            {
                this.AnalyzeActionLogs();
                this.tmpLogList.Clear();
                
                // MinValue lets the next action line open a group without comparing it against the
                // flushed base.
                this.logBaseTime = DateTime.MinValue;
            }
        }

        // ロググループ解析
        private void AnalyzeActionLogs()
        {
            // 空なら何もしない
            if (this.tmpLogList.Count == 0)
            {
                return;
            }

            // Callers hold the dataQueue lock, and the enqueue at the end relies on that. The
            // first line that names an action decides the skill and the result; the other lines
            // add buffs, durability, progress and quality.
            bool isSuccess = true;
            string skillName = null;
            ChatLogItem targetLog = null;

            // 解析に耐えられるログか確認(終端付近にアクション名を含む行があるか)
            foreach (ChatLogItem item in this.tmpLogList)
            {
                // 成功
                Match successMatch = Regex.Match(item.Message, "の「(.*?)」$");

                // 失敗
                Match failMatch = Regex.Match(item.Message, "の「(.*?)」 ⇒ ");

                Match targetMatch = null;                
                // An empty group 0 means no match. The success pattern needs the quoted name at
                // the very end of the line; the failure pattern needs it followed by " ⇒ ".
                if (successMatch.Groups[0].Length != 0)
                {
                    targetMatch = successMatch;
                }
                else if (failMatch.Groups[0].Length != 0)
                {
                    targetMatch = failMatch;
                }
                
                // The loop stops at the first line naming an action; that line becomes targetLog
                // and is skipped in the detail scan below.
                if (targetMatch != null)
                {
                    targetLog = item;
                    skillName = targetMatch.Groups[1].Value;
                    
                    // 失敗表記がなければ成功として終了
                    if (item.Message.IndexOf(" ⇒ 失敗") == -1)
                    {
                        break;
                    }
                    isSuccess = false;
                    break; 
                }
            }

            // A group with no action line, or whose action is this one name, queues nothing.
            if (skillName == null || "蒐集品制作" == skillName)
            {
                return;
            }

            
            CraftLinkData craftLinkData = new CraftLinkData();
            craftLinkData.DataType = Consts.LINKDATATYPE_ACTION;
            // アクションの発動時の判定を統一する為、発生開始時間を基準とする
            craftLinkData.ActionTime = targetLog.TimeStamp;

            // These defaults mean no effect; the lines scanned below overwrite them.
            craftLinkData.Data["action"] = skillName;
            craftLinkData.Data["result"] = isSuccess ? "success" : "failure";
            craftLinkData.Data["addBuff"] = "";
            craftLinkData.Data["removeBuff"] = "";
            craftLinkData.Data["dur"] = "0";
            craftLinkData.Data["proc"] = "0";
            craftLinkData.Data["quality"] = "0";

            foreach (ChatLogItem target in this.tmpLogList)
            {
                if (target == targetLog)
                {
                    continue;
                }

                Match tmpMatch = null;
                
                // 追加
                tmpMatch = Regex.Match(target.Message, "に「(.*?)」の効果。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    // Several buffs are joined with commas; two effect lines A and B give "A,B".
                    if ("" != craftLinkData.Data["addBuff"])
                    {
                        craftLinkData.Data["addBuff"] += ",";
                    }
                    craftLinkData.Data["addBuff"] += tmpMatch.Groups[1].Value;
                    continue;
                }

                // 削除
                tmpMatch = Regex.Match(target.Message, "の「(.*?)」が切れた。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    if ("" != craftLinkData.Data["removeBuff"])
                    {
                        craftLinkData.Data["removeBuff"] += ",";
                    }
                    craftLinkData.Data["removeBuff"] += tmpMatch.Groups[1].Value;
                    continue;
                }

                // 耐久(減)
                tmpMatch = Regex.Match(target.Message, "耐久が (.*?)減少した。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    int iVal = 0;
                    if (int.TryParse(tmpMatch.Groups[1].Value, out iVal))
                    {
                        // A decrease is stored as a negative number: "耐久が 10減少した。" gives "-10". A
                        // later durability line in the same group overwrites it, and text that
                        // fails to parse leaves it unchanged.
                        craftLinkData.Data["dur"] = ((-1) * iVal).ToString();
                    }
                    continue;
                }

                // 耐久(増)
                tmpMatch = Regex.Match(target.Message, "耐久が (.*?)上昇した。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    int iVal = 0;
                    if (int.TryParse(tmpMatch.Groups[1].Value, out iVal))
                    {
                        craftLinkData.Data["dur"] = iVal.ToString();
                    }
                    continue;
                }

                // 進度
                tmpMatch = Regex.Match(target.Message, "作業が (.*?)進んだ。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    int iVal = 0;
                    if (int.TryParse(tmpMatch.Groups[1].Value, out iVal))
                    {
                        // As with dur and quality, the last parsable line in the group wins.
                        craftLinkData.Data["proc"] = iVal.ToString();
                    }
                    continue;
                }

                // 品質
                tmpMatch = Regex.Match(target.Message, "品質が (.*?)上昇した。$");
                if (tmpMatch.Groups[0].Length != 0)
                {
                    int iVal = 0;
                    if (int.TryParse(tmpMatch.Groups[1].Value, out iVal))
                    {
                        craftLinkData.Data["quality"] = iVal.ToString();
                    }
                    continue;
                }

            }

            // No lock here, because every caller already holds dataQueue.
            this.dataQueue.Enqueue(craftLinkData);
            this.OutputLog("アクションデータ追加");

        }

        // クラフト開始
        private void StartCraft(String msg)
        {
            // \ee\82\bb　掃除するやつ
            byte[] haifun = { 238, 130, 187 };
            // The bytes are decoded once and removed from the item name below.
            String sHaifun = Encoding.UTF8.GetString(haifun);
            
            // Captures the item name between は and the start suffix; a line that doesn't fit this
            // pattern leaves the craft state unchanged.
            Match startMatch = Regex.Match(msg, "は(.*?)の製作を開始した。$");
            if (startMatch.Groups[0].Length != 0)
            {
                string itemName = startMatch.Groups[1].Value;
                // Removes any <...> tag text from the name.
                itemName = Regex.Replace(itemName, "<.*?>", "");
                itemName = itemName.Replace(sHaifun, "");

                CraftLinkData craftLinkData = new CraftLinkData();
                craftLinkData.DataType = Consts.LINKDATATYPE_CRAFT_START;
                craftLinkData.Data["item"] = itemName;
                lock (this.dataQueue)
                {
                    this.dataQueue.Enqueue(craftLinkData);
                }
                this.OutputLog("クラフト開始");

                // The state changes after the start record is queued; resetting logBaseTime makes
                // the first action line open a fresh group.
                this.isCrafting = true;
                this.logBaseTime = DateTime.MinValue;
            }
        }

        // クラフト完了
        private void CompleteCraft(int result)
        {
            CraftLinkData craftLinkData = new CraftLinkData();
            craftLinkData.DataType = Consts.LINKDATATYPE_CRAFT_COMPLETE;
            // result is one of the CRAFTRESULT constants, sent as its integer text.
            craftLinkData.Data["result"] = result.ToString();
            lock (this.dataQueue)
            {
                this.dataQueue.Enqueue(craftLinkData);
            }
            this.OutputLog("クラフト終了");

            // Clearing the flag lets status records and a new start message through again.
            this.isCrafting = false;
        }

        #endregion

        // ログ出力
        private void OutputLog(string msg)
        {
            // Called from request, timer and log threads; Invoke blocks until the UI thread has
            // written the line.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    OutputLog(msg);
                }));
                return;
            }

            DateTime now = DateTime.Now;
            string nowStr = now.ToString("MM/dd HH:mm:ss");
            // The newest line goes on top, in the form "MM/dd HH:mm:ss >> msg".
            this.tbLog.Text = nowStr + " >> " + msg + "\r\n" + this.tbLog.Text;
        }
    }
}
