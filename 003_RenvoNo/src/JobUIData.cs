/*
 * One job display slot: a shared JobUIBaseData plus its own icon, timer value, color and end time.
 * Clone makes a copy that still points at the same base data.
 */
using System;
using System.Drawing;

namespace RenvoNo
{
    /// <summary>
    /// 表示する職業マップ情報データ。
    /// </summary>
    public class JobUIData
    {
        /// <summary>
        /// 根幹となるデータ。
        /// </summary>
        public JobUIBaseData BaseData { get; set; }

        /// <summary>
        /// 表示する画像のアイコンId。
        /// </summary>
        public int IconId { get; set; }

        /// <summary>
        /// タイマーに出す値。
        /// 負値で無効。
        /// </summary>
        public double Count { get; set; }

        /// <summary>
        /// 表示に使う色の種類。
        /// </summary>
        public JobUIColorType Color { get; set; }

        /// <summary>
        /// パーティエクストラ化リミット。
        /// </summary>
        public DateTime TimerTo { get; set; }

        /// <summary>
        /// -1 marks IconId unset and Count disabled, and TimerTo starts at DateTime.MinValue.
        /// </summary>
        public JobUIData()
        {
            this.IconId = -1;
            this.Count = -1;
            this.BaseData = null;
            this.Color = JobUIColorType.Default;
            this.TimerTo = DateTime.MinValue;
        }

        /// <summary>
        /// Shallow copy: BaseData is shared, not copied. TimerTo is left out, so the clone's
        /// TimerTo is DateTime.MinValue.
        /// </summary>
        public JobUIData Clone()
        {
            JobUIData newData = new JobUIData();
            newData.BaseData = this.BaseData;
            newData.IconId = this.IconId;
            newData.Count = this.Count;
            newData.Color = this.Color;
            return newData;
        }
    }
}
