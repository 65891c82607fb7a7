/*
 * Describes one phase by its number, its start and end in cumulative seconds, a tower time and a
 * list of tower directions.
 */
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// フェイズデータ。
    /// </summary>
    public class PhaseData
    {
        /// <summary>
        /// フェイズ数。
        /// </summary>
        public int Phase { get; set; }

        /// <summary>
        /// 開始秒（累積時間）。
        /// </summary>
        public int TimeFromSec { get; set; }

        /// <summary>
        /// 終了秒（累積時間）。
        /// </summary>
        public int TimeToSec { get; set; }

        /// <summary>
        /// 塔発生秒（累積時間ではないので注意。）
        /// </summary>
        public int TowerGageTimeSec { get; set; }

        public List<AvatorTimingWidget.TowerDirection> TowerList { get; set; }

        /// <summary>
        /// -1 marks the phase and both times as unset, the tower time starts at 0 and the tower
        /// list starts empty.
        /// </summary>
        public PhaseData()
        {
            this.Phase = -1;
            this.TimeFromSec = -1;
            this.TimeToSec = -1;
            this.TowerGageTimeSec = 0;
            this.TowerList = new List<AvatorTimingWidget.TowerDirection>();
        }
    }
}
