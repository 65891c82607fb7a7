/*
 * Tallies for item desynthesis. Each source item has counts of attempts, HQ items and successes,
 * plus a map to DesynthesisGainData records with counts of their own. Both classes link to a
 * tree-list row.
 */
using Calvivel.View.ExTreeListView;
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// アイテム分解情報。
    /// </summary>
    public class DesynthesisData
    {
        public string Name { get; set; }

        public int Count { get; set; }

        public int HQCount { get; set; }

        public int SuccessCount { get; set; }

        public Dictionary<string, DesynthesisGainData> GainMap { get; set; }

        public ExTreeListViewItem LVItem { get; set; }

        /// <summary>
        /// LVItem is not set here and starts null. GainMap starts empty and is keyed by a name
        /// string.
        /// </summary>
        public DesynthesisData()
        {
            this.Name = "";
            this.Count = 0;
            this.HQCount = 0;
            this.SuccessCount = 0;
            this.GainMap = new Dictionary<string, DesynthesisGainData>();
        }
    }

    /// <summary>
    /// 分解で得たアイテム情報。
    /// </summary>
    public class DesynthesisGainData
    {
        public string Name { get; set; }

        public int Count { get; set; }

        public int HQCount { get; set; }

        public int TimingCount { get; set; }

        public ExTreeListViewItem LVItem { get; set; }

        public DesynthesisGainData()
        {
            this.Name = "";
            this.Count = 0;
            this.HQCount = 0;
            this.TimingCount = 0;
        }
    }
}
