/*
 * Per-item crafting tallies with no constructor. Every counter and sum starts at 0, and Name and
 * LVItem start null, so readers must handle a null Name.
 */
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// アイテム製作情報。
    /// </summary>
    public class CraftData
    {
        public string Name { get; set; }

        /// <summary>
        /// 生産回数。
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Outcome counters split by quality (NQ, HQ, NG) and by Normal or Easy. Nothing in the
        /// class keeps them consistent with Count or with each other, so each update must touch
        /// every matching counter.
        /// </summary>
        public int CountNormal { get; set; }

        public int CountEasy { get; set; }

        public int CountNQ { get; set; }

        public int CountNQNormal { get; set; }

        public int CountNQEasy { get; set; }

        public int CountHQ { get; set; }

        public int CountHQNormal { get; set; }

        public int CountHQEasy { get; set; }

        public int CountNG { get; set; }

        public int CountNGNormal { get; set; }

        public int CountNGEasy { get; set; }

        /// <summary>
        /// 経過ターン合計。
        /// </summary>
        public int TurnSum { get; set; }

        /// <summary>
        /// 品質上昇合計。
        /// </summary>
        public int QualityUpSum { get; set; }

        /// <summary>
        /// 品質合計。
        /// </summary>
        public int QualitySum { get; set; }

        /// <summary>
        /// 進捗上昇成功合計。
        /// </summary>
        public int WorkUpSuccessSum { get; set; }

        /// <summary>
        /// 進捗成功合計。
        /// </summary>
        public int WorkSuccessSum { get; set; }

        /// <summary>
        /// 進捗上昇合計。
        /// </summary>
        public int WorkUpSum { get; set; }

        /// <summary>
        /// 進捗合計。
        /// </summary>
        public int WorkSum { get; set; }

        /// <summary>
        /// List row for this item; null until assigned.
        /// </summary>
        public ListViewItem LVItem { get; set; }
    }
}
