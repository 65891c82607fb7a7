/*
 * Holds the run state of one alarm or timer command: the parent AlarmData, the running command
 * name, an enabled flag, start ticks and a run count, plus display settings and interrupt entries.
 * Each interrupt entry is an AlarmTimerCommandInteruptData that carries an elapsed time with
 * title, text, voice, sound-effect and parameter strings. Both classes are plain property bags.
 * Their constructors set every string to an empty string and every list to a new empty list, so
 * readers can compare to "" and enumerate without null checks.
 */
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// アラーム・タイマー用データ。
    /// コマンドで使うので、引数で渡す情報を増やしてある。
    /// </summary>
    public class AlarmTimerCommandData
    {
        /// <summary>
        /// 親データ。
        /// </summary>
        public AlarmData Data { get; set; }

        /// <summary>
        /// 動作中のコマンド名。
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// 有効かどうか。
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// 開始() ticks。
        /// </summary>
        public long StartTicks { get; set; }

        /// <summary>
        /// すでに発動した回数。
        /// </summary>
        public int RunCount { get; set; }

        /// <summary>
        /// Title through IsShowAlways are display settings kept with the command. Nothing in this
        /// class reads them.
        /// </summary>
        public string Title { get; set; }

        public int GraphType { get; set; }

        public double Time { get; set; }

        public bool IsShowAlways { get; set; }

        /// <summary>
        /// Each entry here carries its own elapsed Time, so the list can hold several interrupts
        /// for one command.
        /// </summary>
        public List<AlarmTimerCommandInteruptData> InteruptDataList { get; set; }

        /// <summary>
        /// 処理済みのInteruptDataList。foreach中に有効にしたりできないのでこれも使うようにした。
        /// </summary>
        public List<AlarmTimerCommandInteruptData> ProcessedInteruptDataList { get; set; }

        public int LoopCount { get; set; }

        public string StopIfParam { get; set; }

        /// <summary>
        /// Data is the only reference left null. The two lists are separate empty instances, so
        /// adding to one never shows up in the other.
        /// </summary>
        public AlarmTimerCommandData()
        {
            this.Data = null;
            this.CommandName = "";
            this.IsEnabled = false;
            this.StartTicks = 0;
            this.RunCount = 0;
            this.Title = "";
            this.GraphType = 0;
            this.Time = 0;
            this.IsShowAlways = false;
            this.InteruptDataList = new List<AlarmTimerCommandInteruptData>();
            this.ProcessedInteruptDataList = new List<AlarmTimerCommandInteruptData>();
            this.LoopCount = 0;
            this.StopIfParam = "";
        }
    }

    /// <summary>
    /// アラーム・タイマー用割込データ。
    /// </summary>
    public class AlarmTimerCommandInteruptData
    {
        /// <summary>
        /// 経過秒。
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// 表示するタイトル。
        /// </summary>
        public string ViewTitle { get; set; }

        /// <summary>
        /// 表示するテキスト。
        /// </summary>
        public string ViewText { get; set; }

        /// <summary>
        /// 読み上げるテキスト。
        /// </summary>
        public string VoiceText { get; set; }

        /// <summary>
        /// 音声を読み上げ中でも打ち切って読み上げるかどうか。
        /// </summary>
        public bool IsVoiceInterupt { get; set; }

        /// <summary>
        /// 再生する効果音ファイルのパス。
        /// </summary>
        public string SEFile { get; set; }

        /// <summary>
        /// 演出機能パラメタ。
        /// </summary>
        public string SetParam { get; set; }

        /// <summary>
        /// Unset fields compare equal to an empty string rather than being null, and voice
        /// interruption starts off.
        /// </summary>
        public AlarmTimerCommandInteruptData()
        {
            this.Time = 0;
            this.ViewTitle = "";
            this.ViewText = "";
            this.VoiceText = "";
            this.IsVoiceInterupt = false;
            this.SEFile = "";
            this.SetParam = "";
        }
    }
}
