/*
 * Detects battles from captured chat log lines and records what enemies do during each one. While
 * IsAnalyze is true, log batches from MemoryMonitor arrive in Instance_CaptureLog. A damage or
 * seal-countdown line opens a new AutoBattleData, later lines go to CheckAction for ready and use
 * patterns, and the battle closes after a spell without damage lines or on a seal-lifted line. NPC
 * lists feed an EntityPopManager whose pop and unpop events add marker entries. Every entry passes
 * through AddActionData, which drops near-duplicates and appends to the last battle in BattleData;
 * status changes and new entries are announced through the three events.
 */
using Sharlayan.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenvoNo
{
    public class AutoBattleAnalyzer
    {
        /// <summary>
        /// Backing field; change it through IsAnalyze so that a running battle is closed and
        /// listeners are told.
        /// </summary>
        private bool isAnalyze;

        public bool IsAnalyze
        {
            // Turning analysis off while a battle runs closes that battle with the current clock.
            // UpdateAnalyzeStatus fires on every set, even when the value does not change.
            set
            {
                this.isAnalyze = value;
                if (!this.isAnalyze && this.isInBattle)
                {
                    this.EndBattle(null);
                }
                if (this.UpdateAnalyzeStatus != null)
                {
                    this.UpdateAnalyzeStatus.Invoke(this, new GenericEventArgs(this.isAnalyze));
                }
            }
            get
            {
                return this.isAnalyze;
            }
        }

        /// <summary>
        /// All detected battles in order. The last element is the one that AddActionData and
        /// EndBattle work on.
        /// </summary>
        public List<AutoBattleData> BattleData { get; set; }

        private bool isInBattle;

        public bool IsInBattle
        {
            get
            {
                return this.isInBattle;
            }
        }

        public event EventHandler<GenericEventArgs> UpdateAnalyzeStatus;

        public event EventHandler<GenericEventArgs> UpdateBattleStatus;

        public event EventHandler<GenericEventArgs> AddAction;

        /// <summary>
        /// lastDamageLogEpochTime is the time of the latest damage line in the current battle and
        /// drives the end-by-silence check. lastLogEpochTime is the time of the latest line of any
        /// kind and becomes the timestamp of pop and unpop entries.
        /// </summary>
        private long lastDamageLogEpochTime;
        private long lastLogEpochTime;
        private MainForm mainForm;
        private EntityPopManager popManager;

        /// <summary>
        /// IsAnalyze is set before BattleData is created. With no battle running the setter does
        /// not reach EndBattle, and no UpdateAnalyzeStatus handler is attached yet.
        /// </summary>
        public AutoBattleAnalyzer(MainForm mainForm)
        {
            this.mainForm = mainForm;
            this.IsAnalyze = false;

            this.BattleData = new List<AutoBattleData>();

            this.popManager = new EntityPopManager();
            this.popManager.PopEntity += PopManager_PopEntity;
            this.popManager.UnpopEntity += PopManager_UnpopEntity;

            MemoryMonitor.Instance.ArrivalNPCData += Instance_ArrivalNPCData;
            MemoryMonitor.Instance.CaptureLog += Instance_CaptureLog;
        }

        /// <summary>
        /// ログ行を使ってデバッグ用にテスト運転。
        /// </summary>
        /// <param name="line"></param>
        public void DEBUG_LogLine(string line)
        {
            // Expects tab-separated fields in this order: time (only the part before a comma is
            // kept), log type, log subtype, name and message.
            string[] arrs = line.Trim().Split(new string[] { "\t" }, StringSplitOptions.None);
            if (arrs.Length < 5) return;//AutoBattle用の分析ログじゃない場合はスルー。
            
            string epochTime = arrs[0].Split(new string[] { "," }, StringSplitOptions.None)[0];
            string logType = arrs[1];
            string logSubType = arrs[2];
            string name = arrs[3];
            string message = arrs[4];

            GenericEventArgs gea = new GenericEventArgs();
            // POP and UNPOP lines bypass EntityPopManager and call the handlers directly. Spaces
            // are removed before matching, so the parsed name has none, and a bad number makes
            // Parse throw. A POP or UNPOP line that fails the pattern does nothing.
            if (message.StartsWith("POP:") || message.StartsWith("UNPOP:"))
            {
                bool isPop = message.StartsWith("POP:");
                ActorItem ai = new ActorItem();
                Match m = Regex.Match(message.Replace(" ", ""), ":name=(.*?),id=(.*?),hpmax=(.*?),hpcurrent=(.*?),x=(.*?),y=(.*?),z=(.*?)$");
                if (m.Groups[0].Length > 0)
                {
                    ai.Name = m.Groups[1].Value;
                    ai.ID = uint.Parse(m.Groups[2].Value);
                    ai.HPMax = int.Parse(m.Groups[3].Value);
                    ai.HPCurrent = int.Parse(m.Groups[4].Value);
                    ai.X = double.Parse(m.Groups[5].Value);
                    ai.Y = double.Parse(m.Groups[6].Value);
                    ai.Z = double.Parse(m.Groups[7].Value);
                    ai.Coordinate = new Sharlayan.Core.Coordinate(ai.X, ai.Z, ai.Y);
                    gea.Value = ai;
                    if (isPop)
                    {
                        this.PopManager_PopEntity(this, gea);
                    }
                    else
                    {
                        this.PopManager_UnpopEntity(this, gea);
                    }
                    return;
                }
            }
            else
            {
                // Any other line becomes a one-item chat batch fed through the same path as
                // captured logs. Its time, type and subtype must parse as numbers.
                Sharlayan.Core.ChatLogItem cli = new Sharlayan.Core.ChatLogItem();
                cli.EpochTime = long.Parse(epochTime);
                cli.CaptureTimeTicks = DateTime.Now.Ticks;
                cli.LogType0 = short.Parse(logType);
                cli.LogType1 = short.Parse(logSubType);
                cli.Name = name;
                cli.Message = message;
                List<Sharlayan.Core.ChatLogItem> list = new List<Sharlayan.Core.ChatLogItem>();
                list.Add(cli);
                gea.Value = list;
                this.Instance_CaptureLog(this, gea);
            }
        }

        /// <summary>
        /// 戦闘顕彰アプリケーション開始用のログ処理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Instance_CaptureLog(object sender, GenericEventArgs e)
        {
            // Batches are ignored while analysis is off. lastLogEpochTime is updated for every
            // line, before the battle checks.
            if (!this.IsAnalyze) return;
            List<Sharlayan.Core.ChatLogItem> sourceList = (List<Sharlayan.Core.ChatLogItem>)e.Value;
            foreach (Sharlayan.Core.ChatLogItem item in sourceList)
            {
                this.lastLogEpochTime = item.EpochTime;
                if (!this.isInBattle)
                {
                    // Only a line ending in damage or in the 15-second seal countdown opens a
                    // battle, and that opening line is not itself checked for actions.
                    if (item.Message.EndsWith("ダメージ。") || item.Message.EndsWith("の封鎖まであと15秒"))//先頭15秒用）
                    {
                        this.StartBattle(item);
                    }
                }
                else
                {
                    // A damage line refreshes the silence timer before the check below, so a
                    // damage line never ends the battle by timeout.
                    if (item.Message.EndsWith("ダメージ。"))
                    {
                        this.lastDamageLogEpochTime = item.EpochTime;
                    }
                    // The battle ends once no damage line has come for BattleAnalyzeInterval,
                    // measured in EpochTime units. With last damage at 1000 and an interval of 30,
                    // a line at 1029 keeps the battle going and a line at 1030 ends it. The check
                    // runs only when a line arrives, and the return drops the rest of the batch.
                    if (this.lastDamageLogEpochTime + this.mainForm.Config.BattleAnalyzeInterval <= item.EpochTime)
                    {
                        this.EndBattle(item);
                        return;
                    }
                    else if (item.Message.EndsWith("の封鎖が解かれた……"))
                    {
                        // A seal-lifted line also ends the battle and drops the rest of the batch.
                        this.EndBattle(item);
                        return;
                    }
                    else
                    {
                        this.CheckAction(item);
                    }
                }
            }

        }

        /// <summary>
        /// Names the battle from the local clock. StartMessage is the triggering line only for seal
        /// lines and the fixed text "ダメージ" otherwise. Setting lastDamageLogEpochTime to the start
        /// time measures silence from the start. The battle is added before the start marker, so
        /// AddActionData appends the marker to it.
        /// </summary>
        private void StartBattle(Sharlayan.Core.ChatLogItem log)
        {
            AutoBattleData data = new AutoBattleData();
            data.Name = "Battle at " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            data.Desc = "";
            data.StartEpochTime = log.EpochTime;
            data.EndEpochTime = 0;
            if (log.Message.Contains("封鎖"))
            {
                data.StartMessage = log.Message;
            }
            else
            {
                data.StartMessage = "ダメージ";
            }

            this.BattleData.Add(data);

            this.lastDamageLogEpochTime = log.EpochTime;
            this.isInBattle = true;
            if (this.UpdateBattleStatus != null)
            {
                this.UpdateBattleStatus.Invoke(this, new GenericEventArgs(this.isInBattle));
            }

            AutoBattleActionData actionData = new AutoBattleActionData()
            {
                ActionType = AutoBattleActionData.ACTION_TYPE_ACTION,
                EpochTime = log.EpochTime,
                Name = "",
                ActionName = "",
                Message = "戦闘開始",
            };
            this.AddActionData(actionData);
        }

        /// <summary>
        /// Does nothing unless a battle is running, which is what EndBattle requires.
        /// </summary>
        public void ForceEndBattle()
        {
            if (this.BattleData != null && this.BattleData.Count > 0 && this.isInBattle)
            {
                this.EndBattle(null);
            }
        }

        /// <summary>
        /// Always closes the last battle, even when none is running, so callers call it only while
        /// a battle is running.
        /// </summary>
        private void EndBattle(Sharlayan.Core.ChatLogItem log)
        {
            if (this.BattleData != null && this.BattleData.Count > 0)
            {
                // Without a log line (analysis switched off or a forced end), the end time comes
                // from the current clock through Utility.DateTimeToEpoch.
                if (log != null)
                {
                    this.BattleData[this.BattleData.Count - 1].EndEpochTime = log.EpochTime;
                }
                else
                {
                    this.BattleData[this.BattleData.Count - 1].EndEpochTime = Utility.DateTimeToEpoch(DateTime.Now);
                }
                // EndMessage is set only for seal lines, so a battle ended by silence keeps an
                // empty EndMessage.
                if (log != null && log.Message.Contains("封鎖"))
                {
                    this.BattleData[this.BattleData.Count - 1].EndMessage = log.Message;
                }

                // Clearing isInBattle lets the next damage or countdown line start a new battle.
                this.isInBattle = false;
                this.lastDamageLogEpochTime = 0;
                if (this.UpdateBattleStatus != null)
                {
                    this.UpdateBattleStatus.Invoke(this, new GenericEventArgs(this.isInBattle));
                }
            }
        }

        /// <summary>
        /// ログ行からアクション情報を解析する。
        /// </summary>
        /// <param name="log"></param>
        private void CheckAction(Sharlayan.Core.ChatLogItem log)
        {
            // Tries the "readies" pattern first, then the "uses" pattern. The greedy name group in
            // the second pattern means "AのBの「C」" gives name "AのB" and action "C". A line whose
            // name fails IsEnemyName, or that matches neither pattern, is ignored.
            Match m = null;
            m = Regex.Match(log.Message, "^(.*)は「(.*?)」の構え。$");
            if (m.Groups[0].Length > 0)
            {
                string name = m.Groups[1].Value;
                string actionName = m.Groups[2].Value;
                if (this.IsEnemyName(name))
                {
                    AutoBattleActionData actionData = new AutoBattleActionData()
                    {
                        ActionType = AutoBattleActionData.ACTION_TYPE_READY,
                        EpochTime = log.EpochTime,
                        Name = name,
                        ActionName = actionName,
                        Message = log.Message,
                    };
                    this.AddActionData(actionData);

                    return;
                }
            }

            m = Regex.Match(log.Message, "^(.*)の「(.*?)」$");
            if (m.Groups[0].Length > 0)
            {
                string name = m.Groups[1].Value;
                string actionName = m.Groups[2].Value;
                if (this.IsEnemyName(name))
                {
                    AutoBattleActionData actionData = new AutoBattleActionData()
                    {
                        ActionType = AutoBattleActionData.ACTION_TYPE_ACTION,
                        EpochTime = log.EpochTime,
                        Name = name,
                        ActionName = actionName,
                        Message = log.Message,
                    };
                    this.AddActionData(actionData);

                    return;
                }
            }
        }

        /// <summary>
        /// Records only enemies with HPMax of at least 1000. The entry is stamped with the latest
        /// log line's time rather than a pop time, and it starts disabled.
        /// </summary>
        private void PopManager_PopEntity(object sender, GenericEventArgs e)
        {
            if (!this.IsAnalyze) return;
            Sharlayan.Core.ActorItem ai = (Sharlayan.Core.ActorItem)e.Value;
            if (!this.IsEnemyName(ai.Name)) return;
            if (ai.HPMax < 1000) return;

            AutoBattleActionData actionData = new AutoBattleActionData()
            {
                ActionType = AutoBattleActionData.ACTION_TYPE_POP,
                EpochTime = this.lastLogEpochTime,
                Name = ai.Name,
                Message = "POP: " + ai.Name,
                Enabled = false,
            };
            this.AddActionData(actionData);
        }

        /// <summary>
        /// Uses the same filters as pop but has no IsAnalyze check. AddActionData still needs a
        /// battle in BattleData.
        /// </summary>
        private void PopManager_UnpopEntity(object sender, GenericEventArgs e)
        {
            Sharlayan.Core.ActorItem ai = (Sharlayan.Core.ActorItem)e.Value;
            if (!this.IsEnemyName(ai.Name)) return;
            if (ai.HPMax < 1000) return;

            AutoBattleActionData actionData = new AutoBattleActionData()
            {
                ActionType = AutoBattleActionData.ACTION_TYPE_UNPOP,
                EpochTime = this.lastLogEpochTime,
                Name = ai.Name,
                Message = "UNPOP: " + ai.Name,
                Enabled = false,
            };
            this.AddActionData(actionData);
        }

        /// <summary>
        /// 行動データを追加する。
        /// </summary>
        /// <param name="data"></param>
        private void AddActionData(AutoBattleActionData data)
        {
            // Drops the entry when no battle exists. Otherwise the entry is compared only with the
            // last entry of the most recent battle, whether or not that battle is still running.
            // An entry with a different type, name or message is added. An identical entry is
            // added only if it is more than 1 later: with the last entry at 100, a copy at 101 is
            // dropped and one at 102 is kept.
            bool isAdd = true;
            if (this.BattleData == null || this.BattleData.Count == 0)
            {
                isAdd = false;
            }
            else
            {
                if (this.BattleData[this.BattleData.Count - 1].ActionList.Count == 0)
                {
                    isAdd = true;
                }
                else
                {
                    AutoBattleActionData lastData = this.BattleData[this.BattleData.Count - 1].ActionList.Last();
                    if (lastData.ActionType != data.ActionType || !lastData.Name.Equals(data.Name) || !lastData.Message.Equals(data.Message))
                    {
                        isAdd = true;
                    }
                    else
                    {
                        if (lastData.EpochTime + 1 < data.EpochTime)
                        {
                            isAdd = true;
                        }
                        else
                        {
                            isAdd = false;
                        }
                    }
                }
            }

            if (isAdd)
            {
                this.BattleData[this.BattleData.Count - 1].ActionList.Add(data);
                if (this.AddAction != null)
                {
                    // Listeners get a dictionary with the keys "battleData" (the battle appended
                    // to) and "actionData".
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("battleData", this.BattleData[this.BattleData.Count - 1]);
                    parameters.Add("actionData", data);
                    this.AddAction.Invoke(this, new GenericEventArgs(parameters));
                }
            }
        }

        /// <summary>
        /// NPC lists reach the pop manager only while analyzing.
        /// </summary>
        private void Instance_ArrivalNPCData(object sender, GenericEventArgs e)
        {
            if (!this.IsAnalyze) return;
            this.popManager.SetCurrentData((List<Sharlayan.Core.ActorItem>)e.Value);
        }

        // 敵の名前かどうかを判定する。絶対ではない。
        private bool IsEnemyName(string name)
        {
            // Names made only of ASCII letters, digits and spaces are not treated as enemies.
            if (System.Text.RegularExpressions.Regex.Match(name, "^[a-zA-Z0-9 ]+$").Success)
            {
                return false;
            }
            // Names ending in "・エギ" or starting with "フェアリー・" or "オートタレット・" are excluded too. Any
            // other name, including an empty one, counts as an enemy.
            if (name.EndsWith("・エギ") || name.StartsWith("フェアリー・") || name.StartsWith("オートタレット・"))
            {
                return false;
            }
            return true;
        }
    }
}
