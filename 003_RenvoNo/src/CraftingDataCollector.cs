/*
 * Collects crafting-step samples from the game chat log and from memory reads of the player, and
 * posts them as one JSON form field when a craft completes, fails or is aborted. Log batches
 * arrive through MainForm's ArrivalCaptureLog event. A start message creates baseData. Later lines
 * of the chosen log types are grouped by timestamp in tmpLogList, and AnalyzeActionLogs turns each
 * group into at most one queued CraftingData. A 500 ms timer samples class, level, craftsmanship,
 * control and statuses into playerDataList, and each group uses the sample taken 500–1200 ms
 * before it began. The log handler and the group timer share the per-craft state under the queue's
 * lock.
 */
using Sharlayan;
using Sharlayan.Core;
using Sharlayan.Core.Enums;
using Sharlayan.Models.ReadResults;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    ///  調整データ収集クラス
    /// </summary>
    public class CraftingDataCollector
    {
        /// <summary>
        ///  データ送信URL
        /// </summary>
        private const string COLLECT_URL = "https://collector.example/crafter/collector/index.php";

        /// <summary>
        ///  保持する生産者情報数
        /// </summary>
        private const int PLAYER_DATA_COUNT = 100;

        /// <summary>
        ///  ログの時刻データをTickから秒に変換
        /// </summary>
        private const float TICK_TO_SEC = 10000000.0f;

        /// <summary>
        ///  ログ時刻の同一範囲
        /// </summary>
        private const float LOG_SPAN = 1;

        /// <summary>
        ///  メインウィンドウのインスタンス
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        ///  現在作成中状態であるか
        /// </summary>
        private bool isCrafting;

        /// <summary>
        ///  ログ出力グループ判定用タイマー
        /// </summary>
        private System.Timers.Timer logGroupTimer;

        /// <summary>
        ///  対象のアクション一覧
        /// </summary>
        private readonly Dictionary<string, CraftingActionData> TARGET_ACTIONS = new Dictionary<string, CraftingActionData>() {
            { "作業", new CraftingActionData() { Action = "作業", ActionType = 0, Effect = 120 }},
            { "模範作業", new CraftingActionData() { Action = "模範作業", ActionType = 0, Effect = 150 }},
            { "注視作業", new CraftingActionData() { Action = "注視作業", ActionType = 0, Effect = 200 }},
            { "集中作業", new CraftingActionData() { Action = "集中作業", ActionType = 0, Effect = 300 }},
            { "下地作業", new CraftingActionData() { Action = "下地作業", ActionType = 0, Effect = 300 }},
            { "突貫作業", new CraftingActionData() { Action = "突貫作業", ActionType = 0, Effect = 500 }},
            { "ヘイスティタッチ", new CraftingActionData() { Action = "ヘイスティタッチ", ActionType = 1, Effect = 100 }},
            { "加工", new CraftingActionData() { Action = "加工", ActionType = 1, Effect = 100 }},
            { "中級加工", new CraftingActionData() { Action = "中級加工", ActionType = 1, Effect = 125 }},
            { "集中加工", new CraftingActionData() { Action = "集中加工", ActionType = 1, Effect = 150 }},
            { "倹約加工", new CraftingActionData() { Action = "倹約加工", ActionType = 1, Effect = 100 }},
            { "注視加工", new CraftingActionData() { Action = "注視加工", ActionType = 1, Effect = 150 }},
            { "下地加工", new CraftingActionData() { Action = "下地加工", ActionType = 1, Effect = 200 }},
            { "精密作業", new CraftingActionData() { Action = "精密作業", ActionType = 1, Effect = 100 }},
        };

        /// <summary>
        ///  基本データ
        /// </summary>
        private CraftingData baseData;

        /// <summary>
        ///  データ格納キュー
        /// </summary>
        private Queue<CraftingData> dataQueue;

        /// <summary>
        ///  作業ログ取得用テンポラリ
        /// </summary>
        private List<ChatLogItem> tmpLogList = new List<ChatLogItem>();

        /// <summary>
        ///  ログ取得したベース時刻
        /// </summary>
        private DateTime logBaseTime = DateTime.MinValue;

        /// <summary>
        ///  ログ取得したグループの開始時刻
        /// </summary>
        private DateTime logGroupStartTime = DateTime.MinValue;

        /// <summary>
        ///  プレイヤーデータタイマー
        /// </summary>
        private System.Timers.Timer playerDataUpdateTimer;

        /// <summary>
        ///  プレイヤーデータ一時退避リスト
        /// </summary>
        private List<CraftingPlayerData> playerDataList = new List<CraftingPlayerData>();

        /// <summary>
        ///  コンテンツレシピ情報
        /// </summary>
        private Dictionary<string, double> recipeLvMap = new Dictionary<string, double>();

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="mainForm">メインフォーム</param>
        public CraftingDataCollector(MainForm mainForm)
        {
            this.mainForm = mainForm;
            this.dataQueue = new Queue<CraftingData>();
            // Recipe levels are loaded once, before any log can arrive; products missing from the
            // file get RecipeLv 0 in StartCraft.
            this.InitRecipeLvMap();

            // The sampling timer stays off until StartCraft. System.Timers.Timer raises Elapsed on
            // a thread-pool thread, so its handler runs alongside the log handler and shares
            // baseData and playerDataList with it.
            this.playerDataUpdateTimer = new System.Timers.Timer();
            this.playerDataUpdateTimer.Interval = 500;
            this.playerDataUpdateTimer.Elapsed += this.PlayerDataUpdateTimer_Elapsed;
            this.playerDataUpdateTimer.Enabled = false;

            // Once started, this timer fires 1 s after a group's first line, which closes the
            // group even when no later log line arrives. Stop() leaves it idle until the first
            // group starts.
            this.logGroupTimer = new System.Timers.Timer();
            this.logGroupTimer.Elapsed += this.LogGroupTimer_Elapsed;
            this.logGroupTimer.Interval = 1000;
            this.logGroupTimer.Stop();

            // Subscribing last means no log batch can be handled before the timers and the recipe
            // map exist.
            this.mainForm.ArrivalCaptureLog += this.MainForm_ArrivalCaptureLog;
        }

        /// <summary>
        ///  レシピ情報の初期化
        /// </summary>
        private void InitRecipeLvMap()
        {
            // A missing file or a null load leaves the map empty. Rows without exactly two columns
            // are skipped, and on a duplicate product the first row wins.
            this.recipeLvMap.Clear();

            if (!File.Exists("data/recipe_map.dat"))
            {
                return;
            }

            List<string[]> tempData = Utility.LoadTSVByArray("data/recipe_map.dat");
            if (tempData == null)
            {
                return;
            }

            foreach (string[] recipe in tempData)
            {
                if (recipe.Length != 2)
                {
                    continue;
                }

                string product = recipe[0];
                string recipeLv = recipe[1];

                if (!this.recipeLvMap.ContainsKey(product))
                {
                    // Double.Parse uses the current culture and throws on a non-numeric level,
                    // which would escape the constructor.
                    this.recipeLvMap[product] = Double.Parse(recipeLv);
                }
            }
        }

        #region "イベント処理"
        /// <summary>
        ///  ログデータ受領イベント
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント情報</param>
        private void MainForm_ArrivalCaptureLog(object sender, GenericEventArgs e)
        {
            // The group timer also changes the log list and the queue, so both run under the
            // queue's lock.
            lock (this.dataQueue)
            {
                // When collection is switched off, state is reset only if the sampling timer is
                // running, that is, during a craft. The lines of this batch are dropped either
                // way.
                if (!this.mainForm.Config.IsCollectCraftingLog)
                {
                    if (this.playerDataUpdateTimer.Enabled)
                    {
                        this.playerDataUpdateTimer.Stop();
                        this.logGroupTimer.Stop();
                        this.isCrafting = false;
                        this.tmpLogList.Clear();
                        this.baseData = null;
                        this.dataQueue.Clear();
                    }
                    return;
                }

                // e.Value must be a List<ChatLogItem>, or the cast throws. Lines are handled in
                // order, so a start and an end inside one batch both take effect.
                List<ChatLogItem> tempList = (List<ChatLogItem>)e.Value;
                foreach (ChatLogItem log in tempList)
                {
                    // End messages are matched by how the sentence ends and close the craft only
                    // while isCrafting. Timers stop first, AnalyzeActionLogs then flushes the
                    // pending group into the queue, and only after that does SendData read the
                    // queue.
                    if (log.Message.EndsWith("を完成させた！"))
                    {
                        if (this.isCrafting)
                        {
                            this.playerDataUpdateTimer.Stop();
                            this.logGroupTimer.Stop();
                            this.AnalyzeActionLogs();
                            try
                            {
                                this.SendData();
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                            // Setting baseData to null makes any later sampling tick skip the
                            // class and level lookup until the next StartCraft.
                            this.isCrafting = false;
                            this.tmpLogList.Clear();
                            this.baseData = null;
                            this.dataQueue.Clear();
                        }
                    }
                    else if (log.Message.EndsWith("は製作に失敗した……"))
                    {
                        // Failure and abort end the craft in the same way as completion, so the
                        // samples of a partial craft are still sent.
                        if (this.isCrafting)
                        {
                            this.playerDataUpdateTimer.Stop();
                            this.logGroupTimer.Stop();
                            this.AnalyzeActionLogs();
                            this.SendData();
                            this.isCrafting = false;
                            this.tmpLogList.Clear();
                            this.baseData = null;
                            this.dataQueue.Clear();
                        }
                    }
                    else if (log.Message.EndsWith("は製作を中止した。"))
                    {
                        if (this.isCrafting)
                        {
                            this.playerDataUpdateTimer.Stop();
                            this.logGroupTimer.Stop();
                            this.AnalyzeActionLogs();
                            this.SendData();
                            this.isCrafting = false;
                            this.tmpLogList.Clear();
                            this.baseData = null;
                            this.dataQueue.Clear();
                        }
                    }
                    else if (log.Message.EndsWith("製作を開始した。") || log.Message.EndsWith("製作練習を開始した。"))
                    {
                        if (!this.isCrafting)
                        {
                            this.StartCraft(log.Message);
                        }
                    }
                    else if (this.isCrafting)
                    {
                        // Other lines count only during a craft, only with LogType0 8, and only
                        // with one of the four listed LogType1 values.
                        if (8 == log.LogType0)
                        {
                            if (66 == log.LogType1 || 43 == log.LogType1 || 174 == log.LogType1 || 176 == log.LogType1)
                            {
                                // A line opens a new group when no group is open or when it is
                                // more than TICK_TO_SEC ticks (1 s) after the group's first line;
                                // the old group is analyzed first. Example: with a base of
                                // 10:00:00.0, a line at 00.8 joins the group and a line at 01.2
                                // starts a new one.
                                if (DateTime.MinValue == this.logBaseTime || this.logBaseTime.Ticks + (long)TICK_TO_SEC < log.TimeStamp.Ticks)
                                {
                                    this.AnalyzeActionLogs();
                                    this.tmpLogList.Clear();
                                    this.tmpLogList.Add(log);
                                    this.logBaseTime = log.TimeStamp;
                                    // logGroupStartTime uses the local clock, not the log
                                    // timestamp, because player samples are stamped with
                                    // DateTime.Now and the two are compared. Stop then Start
                                    // restarts the 1 s window for this group.
                                    this.logGroupStartTime = DateTime.Now;
                                    this.logGroupTimer.Stop();
                                    this.logGroupTimer.Start();
                                }
                                else
                                {
                                    this.tmpLogList.Add(log);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  ロググループ時刻確認用タイマーイベント
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント情報</param>
        private void LogGroupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first keeps the auto-resetting timer from firing again for the same group.
            // If an end message already closed the craft, tmpLogList is empty and the analysis
            // returns at once.
            this.logGroupTimer.Stop();
            lock (this.dataQueue)
            {
                this.AnalyzeActionLogs();
                this.tmpLogList.Clear();
                // Clearing logBaseTime makes the next matching line open a new group.
                this.logBaseTime = DateTime.MinValue;
            }
        }
        #endregion

        /// <summary>
        ///  生産開始イベント
        /// </summary>
        /// <param name="msg">ログメッセージ</param>
        private void StartCraft(string msg)
        {
            // The character decoded from these bytes is removed from the product name below.
            byte[] bytes = { 0xEE, 0x82, 0xBB };
            string ng = Encoding.UTF8.GetString(bytes);

            // Group 1 is the lazily matched text between the earliest "は" and the following "の製作".
            // A message that does not match leaves no craft started.
            Match match = Regex.Match(msg, "は(.*?)の製作.*?を開始した。$");
            if (0 != match.Groups[0].Length)
            {
                string product = match.Groups[1].Value;
                // Angle-bracket tags are stripped so that the name can match the keys of
                // recipe_map.dat.
                product = Regex.Replace(product, "<.*?>", "");
                product = product.Replace(ng, "");

                this.isCrafting = true;
                this.baseData = new CraftingData();
                this.baseData.UID = this.mainForm.Config.APUID;
                // Lv int.MinValue marks the class and level as not read yet. The sampling timer
                // fills them, and AnalyzeActionLogs drops groups until it has.
                this.baseData.Lv = int.MinValue;
                this.baseData.RecipeLv = this.recipeLvMap.ContainsKey(product) ? this.recipeLvMap[product] : 0d;
                this.baseData.Product = product;

                // The new craft starts with an empty queue, no open group and no group time.
                this.dataQueue.Clear();
                this.logBaseTime = DateTime.MinValue;
                this.tmpLogList.Clear();
                this.logGroupTimer.Stop();
                this.logGroupStartTime = DateTime.MinValue;
                this.playerDataUpdateTimer.Start();
            }
        }

        /// <summary>
        ///  アクションデータ作成処理
        /// </summary>
        private void AnalyzeActionLogs()
        {
            // Turns one log group into at most one queued sample. It needs an action name from
            // TARGET_ACTIONS, a non-zero gain, the level and a player sample matching the group's
            // start, and it returns without queuing when any of these is missing. Both callers
            // hold the queue lock.
            if (this.tmpLogList.Count == 0)
            {
                return;
            }

            // アクション名取得
            string actionName = null;
            ChatLogItem actionName_log = null;
            // The first line ending with 「name」, or containing 「name」 ⇒, gives the action; the
            // lines after it are not checked for names.
            foreach (ChatLogItem log in this.tmpLogList)
            {
                Match match = null;
                Match match_Line1 = Regex.Match(log.Message, "の「(.*?)」$");
                Match match_Line2 = Regex.Match(log.Message, "の「(.*?)」 ⇒ ");

                // ログの1行目と2行目どちらか
                if (match_Line1.Groups[0].Length != 0)
                {
                    match = match_Line1;
                }
                else if (match_Line2.Groups[0].Length != 0)
                {
                    match = match_Line2;
                }

                if (match != null)
                {
                    actionName = match.Groups[1].Value;
                    actionName_log = log;
                    break;
                }
            }

            // Collectable synthesis, and any name missing from TARGET_ACTIONS, produces no sample.
            if (actionName == null || "収集品制作" == actionName)
            {
                return;
            }

            // 対象アクションと一致で無い場合は抜ける
            if (!this.TARGET_ACTIONS.ContainsKey(actionName))
            {
                return;
            }

            CraftingActionData targetAction = this.TARGET_ACTIONS[actionName];

            // 値の変動(増加した値)を探す
            int valueAdd = 0;
            // Every other line is checked for a progress gain or a quality gain. When several
            // lines match, the last parsed value wins; values that are not numbers are ignored.
            foreach (ChatLogItem log in this.tmpLogList)
            {
                if (log == actionName_log)
                {
                    continue;
                }

                Match match_Line1 = Regex.Match(log.Message, "作業が (.*?)進んだ。$");
                if (match_Line1.Groups[0].Length != 0)
                {
                    // 作業進捗Up
                    int value = 0;
                    if (int.TryParse(match_Line1.Groups[1].Value, out value))
                    {
                        valueAdd = value;
                    }
                }
                else
                {
                    // 品質上昇
                    Match match_Line2 = Regex.Match(log.Message, "品質が (.*?)上昇した。$");
                    if (match_Line2.Groups[0].Length != 0)
                    {
                        int value = 0;
                        if (int.TryParse(match_Line2.Groups[1].Value, out value))
                        {
                            valueAdd = value;
                        }
                    }
                }
            }

            // A gain of zero, or no gain found, produces no sample.
            if (valueAdd == 0)
            {
                // アクション結果判定できなかった
                return;
            }

            // 依存する固定値が未取得または初回ログ取得時刻がログ集約秒数よりも大きく離れている場合は抜ける
            if (this.baseData == null || this.baseData.Lv == int.MinValue)
            {
                return;
            }

            if (DateTime.MinValue == this.logGroupStartTime)
            {
                return;
            }

            // 収集しているプレイヤー情報から該当の情報を採用
            CraftingPlayerData playerData = new CraftingPlayerData();
            // The sampling thread adds to playerDataList under the same SyncRoot lock.
            lock (((System.Collections.ICollection)this.playerDataList).SyncRoot)
            {
                // Samples are scanned from newest to oldest. The first one taken at least 500 ms
                // and under 1200 ms before the group started is used, and the scan stops at the
                // first sample that is 1200 ms or older. Example: samples at t-0.2 s (too new,
                // skipped) and t-0.7 s (used).
                for (int i = this.playerDataList.Count - 1; i >= 0; i--)
                {

                    CraftingPlayerData checkPlayerData = this.playerDataList[i];
                    TimeSpan span = this.logGroupStartTime.Subtract(checkPlayerData.RegistTime);
                    if (span.TotalMilliseconds >= 1200)
                    {
                        // 取得可能最も古い時刻
                        break;
                    }
                    else if (span.TotalMilliseconds >= 500)
                    {
                        playerData.Craftmanship = checkPlayerData.Craftmanship;
                        playerData.Control = checkPlayerData.Control;
                        // The status list is shared by reference with the stored sample.
                        playerData.StatusList = checkPlayerData.StatusList;
                        break;
                    }
                }
            }

            // Craftmanship 0 is the default of the new object, so it means no sample fell inside
            // the window.
            if (playerData.Craftmanship == 0)
            {
                return;
            }

            // Buffs are "id,stacks" pairs joined by "|", for example "49,3|12,1". Status 254 sets
            // extraData, which halves RealValue below.
            string buffs = "";
            bool extraData = false;
            foreach (StatusItem status in playerData.StatusList)
            {
                if ("" != buffs)
                {
                    buffs += "|";
                }
                buffs += status.StatusID + "," + status.Stacks;

                if (status.StatusID == 254)
                {
                    extraData = true;
                }
            }

            CraftingData crafting = new CraftingData();
            crafting.UID = this.baseData.UID;
            crafting.Class = this.baseData.Class;
            crafting.Lv = this.baseData.Lv;
            crafting.RecipeLv = this.baseData.RecipeLv;
            crafting.Product = this.baseData.Product;
            crafting.ActionData = targetAction;
            crafting.Craftmanship = playerData.Craftmanship;
            crafting.Control = playerData.Control;
            crafting.RawValue = valueAdd;
            crafting.Buffs = buffs;

            // RealValue scales the raw gain to a 100 % effect: raw / Effect * 100, halved when
            // status 254 is present, then truncated. Example: 中級加工 (Effect 125) with a gain of 250
            // gives 200, or 100 with status 254. Every table entry has a non-zero Effect.
            double realValue = valueAdd;
            realValue = realValue / crafting.ActionData.Effect * 100;
            if (extraData)
            {
                realValue /= 2;
            }
            crafting.RealValue = (int)realValue;

            // Samples are queued in the order their groups close, and SendData keeps that order.
            this.dataQueue.Enqueue(crafting);
        }

        /// <summary>
        /// キューにあるデータの送信処理
        /// </summary>
        private void SendData()
        {
            // Builds the JSON by concatenating strings. The craft-wide fields come from the first
            // queued item, and each item adds one action object. An empty queue sends nothing.
            List<CraftingData> dataList = new List<CraftingData>();
            dataList.AddRange(this.dataQueue.ToArray());
            if (dataList.Count == 0)
            {
                return;
            }

            List<string> actionList = new List<string>();
            foreach (CraftingData data in dataList)
            {
                string action = "";
                action += "{";
                action = action + "\"action\": \"" + data.ActionData.Action + "\",";
                action = action + "\"actionType\": " + data.ActionData.ActionType + ",";
                action = action + "\"effect\": " + data.ActionData.Effect + ",";
                action = action + "\"isLng1\": " + data.IsLng1 + ",";
                action = action + "\"isLng2\": " + data.IsLng2 + ",";
                action = action + "\"craftmanship\": " + data.Craftmanship + ",";
                action = action + "\"control\": " + data.Control + ",";
                action = action + "\"buffs\": \"" + data.Buffs + "\",";
                action = action + "\"rawValue\": " + data.RawValue + ",";
                action = action + "\"realValue\": " + data.RealValue;
                action += "}";
                actionList.Add(action);
            }

            CraftingData baseData = dataList[0];
            string json = "{";
            json = json + "\"uid\": \"" + baseData.UID + "\",";
            json = json + "\"class\": \"" + baseData.Class + "\",";
            json = json + "\"lv\": " + baseData.Lv + ",";
            json = json + "\"recipeLv\": " + baseData.RecipeLv + ",";
            json = json + "\"product\": \"" + baseData.Product + "\",";
            json += "\"actions\": [";
            for (int i = 0; i < actionList.Count; i++)
            {
                if (i != 0)
                {
                    json += ", ";
                }
                json += actionList[i];
            }
            json += "]}";

            // The JSON is printed to the console before the request.
            Console.WriteLine(json);

            try
            {
                Encoding encoding = Encoding.UTF8;
                // The JSON is URL-encoded as UTF-8 into a single json form field. The encoded text
                // is ASCII, so the ASCII byte count is the exact Content-Length.
                string param = "json=" + HttpUtility.UrlEncode(json, encoding);
                byte[] bs = Encoding.ASCII.GetBytes(param);

                WebRequest req = WebRequest.Create(COLLECT_URL);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ContentLength = bs.Length;

                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);
                }

                // The response body is read and printed. GetResponse throws WebException on error
                // statuses; it is caught below and only printed, so the caller resets the craft
                // either way.
                using (StreamReader reader = new StreamReader(req.GetResponse().GetResponseStream(), encoding))
                {
                    Console.WriteLine(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("request failure");
                Console.WriteLine(ex.Message);
            }
        }

        #region "内部クラス"
        /// <summary>
        ///  プレイヤーデータ更新タイマー
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">イベント情報</param>
        private void PlayerDataUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs every 500 ms during a craft. When player info cannot be read, the tick records
            // nothing.
            if (!Reader.CanGetPlayerInfo())
            {
                return;
            }

            CurrentPlayerResult result = Reader.GetCurrentPlayer();
            if (result == null || result.CurrentPlayer == null)
            {
                return;
            }

            CurrentPlayer playerInfo = result.CurrentPlayer;

            // The class and level are read once per craft, on the first tick after StartCraft.
            // Jobs outside the eight crafters keep level 1. The log thread may set baseData to null
            // at any time, so it is read once.
            CraftingData baseData = this.baseData;
            // On the first usable tick after StartCraft, the class and level are written into
            // baseData. A job other than the eight listed keeps level 1.
            if (baseData != null && baseData.Lv == int.MinValue)
            {
                baseData.Class = playerInfo.Job.ToString();

                int lv = 1;
                if (playerInfo.Job == Actor.Job.CRP)
                {
                    lv = playerInfo.CPT;
                }
                else if (playerInfo.Job == Actor.Job.BSM)
                {
                    lv = playerInfo.BSM;
                }
                else if (playerInfo.Job == Actor.Job.ARM)
                {
                    lv = playerInfo.ARM;
                }
                else if (playerInfo.Job == Actor.Job.GSM)
                {
                    lv = playerInfo.GSM;
                }
                else if (playerInfo.Job == Actor.Job.LTW)
                {
                    lv = playerInfo.LTW;
                }
                else if (playerInfo.Job == Actor.Job.WVR)
                {
                    lv = playerInfo.WVR;
                }
                else if (playerInfo.Job == Actor.Job.ALC)
                {
                    lv = playerInfo.ALC;
                }
                else if (playerInfo.Job == Actor.Job.CUL)
                {
                    lv = playerInfo.CUL;
                }
                baseData.Lv = lv;
            }

            if (!Reader.CanGetActors())
            {
                return;
            }

            // A sample is stored only when the player is found among the current PCs by name,
            // because the statuses come from that actor entry; the first matching name is used.
            ActorResult actors = Reader.GetActors();
            if (actors != null && actors.CurrentPCs != null)
            {
                ActorItem actor = null;
                foreach (ActorItem item in actors.CurrentPCs.Values)
                {
                    if (item.Name.Equals(playerInfo.Name))
                    {
                        actor = item;
                        break;
                    }
                }

                if (actor != null)
                {
                    CraftingPlayerData playerData = new CraftingPlayerData();
                    playerData.Craftmanship = playerInfo.Craftmanship;
                    playerData.Control = playerInfo.Control;
                    // RegistTime uses DateTime.Now, the same clock as logGroupStartTime. The
                    // statuses are copied into a new list.
                    playerData.RegistTime = DateTime.Now;
                    playerData.StatusList = new List<StatusItem>();
                    playerData.StatusList.AddRange(actor.StatusItems);
                    lock (((System.Collections.ICollection)this.playerDataList).SyncRoot)
                    {
                        this.playerDataList.Add(playerData);

                        // 情報保持制限
                        if (this.playerDataList.Count > PLAYER_DATA_COUNT)
                        {
                            this.playerDataList.RemoveAt(0);
                        }
                    }
                }
            }
        }
        #endregion

    }

    /// <summary>
    ///  Crafting 統計データ項目
    /// </summary>
    class CraftingData
    {
        // 固定値
        public string UID { get; set; }
        public string Class { get; set; }
        /// <summary>
        /// Holds int.MinValue until the sampling timer reads the level.
        /// </summary>
        public int Lv { get; set; }
        /// <summary>
        /// 0 when the product is not in recipe_map.dat.
        /// </summary>
        public double RecipeLv { get; set; }
        public string Product { get; set; }

        // 収集データ
        public CraftingActionData ActionData { get; set; }
        public int IsLng1 { get; set; }
        public int IsLng2 { get; set; }
        public int Craftmanship { get; set; }
        public int Control { get; set; }
        public string Buffs { get; set; }
        /// <summary>
        /// RawValue is the gain read from the log, and RealValue is that gain scaled by Effect.
        /// </summary>
        public int RawValue { get; set; }
        public int RealValue { get; set; }
    }

    /// <summary>
    ///  アクションデータ項目
    /// </summary>
    class CraftingActionData
    {
        public string Action { get; set; }
        /// <summary>
        /// TARGET_ACTIONS uses 0 or 1 here, and Effect is the percentage that RealValue divides by.
        /// </summary>
        public int ActionType { get; set; }
        public int Effect { get; set; }
    }

    /// <summary>
    ///  プレイヤー情報項目
    /// </summary>
    class CraftingPlayerData
    {
        public string Class { get; set; }
        public int Lv { get; set; }
        public int Craftmanship { get; set; }
        public int Control { get; set; }
        public List<StatusItem> StatusList { get; set; }
        /// <summary>
        /// Local DateTime.Now at the moment of sampling.
        /// </summary>
        public DateTime RegistTime { get; set; }
    }

}
