using System.Drawing;

namespace RenvoNo
{
    /// <summary>
    /// 表示する職業マップ情報データのうち、根幹となるものを表現する。
    /// </summary>
    public class JobUIBaseData
    {
        /// <summary>
        /// 表示する画像のアイコンIdのデフォルト。
        /// </summary>
        public int IconId { get; set; }

        /// <summary>
        /// Job名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 表示順。
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// 表示に使う色の種類。
        /// </summary>
        public JobUIColorType Color { get; set; }

        /// <summary>
        /// 最大タイマー値。
        /// </summary>
        public double MaxCount { get; set; }

        /// <summary>
        /// Role。
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        /// Values are set by the caller; the defaults are 0, null and the first enum value.
        /// </summary>
        public JobUIBaseData()
        {

        }
    }
}
