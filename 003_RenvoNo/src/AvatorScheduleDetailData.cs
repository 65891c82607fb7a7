/*
 * Two small schedule records. The first is a timing point in total seconds with its phase, its
 * second within the phase and a read flag. The second is a skip that jumps from one second to
 * another, with text to read.
 */
using System;

namespace RenvoNo
{
    /// <summary>
    /// タイミング管理に使うデータ。
    /// </summary>
    [Serializable]
    public class AvatorScheduleDetailData
    {
        /// <summary>
        /// 通算時間（秒）。
        /// </summary>
        public int TimeSec { get; set; }

        /// <summary>
        /// フェイズ数。
        /// </summary>
        public int Phase { get; set; }

        /// <summary>
        /// フェイズ内通算時間。
        /// </summary>
        public int TimeSecInPhase { get; set; }

        /// <summary>
        /// 読み上げ済みかどうか。
        /// </summary>
        public bool IsRead { get; set; }

        /// <summary>
        /// -1 marks Phase and TimeSecInPhase as not yet assigned.
        /// </summary>
        public AvatorScheduleDetailData(int timeSec)
        {
            this.TimeSec = timeSec;
            this.Phase = -1;
            this.TimeSecInPhase = -1;
            this.IsRead = false;
        }

        /// <summary>
        /// Same as the other constructor, except that TimeSec is also -1.
        /// </summary>
        public AvatorScheduleDetailData()
        {
            this.TimeSec = -1;
            this.Phase = -1;
            this.TimeSecInPhase = -1;
            this.IsRead = false;
        }
    }

    /// <summary>
    /// スキップに使うデータ。
    /// </summary>
    public class AvatorScheduleSkipData
    {
        /// <summary>
        /// スキップを開始する時刻。
        /// </summary>
        public int SkipStartTimeSec { get; set; }

        /// <summary>
        /// スキップして到達する時刻。
        /// </summary>
        public int SkipToTimeSec { get; set; }

        /// <summary>
        /// 読み上げるテキスト。
        /// </summary>
        public string ReadText { get; set; }

        /// <summary>
        /// The empty body leaves both seconds at 0 and ReadText null, unlike the -1 defaults of the
        /// detail class.
        /// </summary>
        public AvatorScheduleSkipData()
        {

        }
    }
}
