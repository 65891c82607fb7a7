/*
 * Holds a set of unsigned 64-bit chat-log position values. A BattleIndexData node ties one
 * recorded battle (its start and end times, matched BattleData and sub-battle, and nested boss
 * entries) to its tree-list row and analysis dialog.
 */
using Calvivel.View.ExTreeListView;
using System;
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// Plain holder of seven ulong values; nothing here relates or checks them.
    /// </summary>
    public class ChatLogPointers
    {
        public ulong LineCount { get; set; }

        public ulong OffsetArrayStart { get; set; }

        public ulong OffsetArrayPos { get; set; }

        public ulong OffsetArrayEnd { get; set; }

        public ulong LogStart { get; set; }

        public ulong LogNext { get; set; }

        public ulong LogEnd { get; set; }
    }

    public class BattleIndexData
    {
        /// <summary>
        /// Battleの世代。
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// データベースに登録してあるBattleデータ。
        /// </summary>
        public BattleData BD { get; set; }

        /// <summary>
        /// データベースに登録してあるBattleデータ。
        /// </summary>
        public BattleDetailData BDDetail { get; set; }

        /// <summary>
        /// 開始日時。
        /// </summary>
        public long StartTime { get; set; }

        /// <summary>
        /// 終了日時。
        /// </summary>
        public long EndTime { get; set; }

        /// <summary>
        /// ボスリスト。
        /// </summary>
        public List<BattleIndexData> BossDataList { get; set; }

        /// <summary>
        /// 一覧画面のツリーで使用しているデータ。
        /// </summary>
        public ExTreeListViewItem LVItem { get; set; } 

        /// <summary>
        /// Analysis dialog for this entry; null until one is assigned.
        /// </summary>
        public BattleAnalyzeDialog BADialog { get; set; }

        /// <summary>
        /// BDDetail is not set here, so it starts null like BD. BossDataList starts empty.
        /// </summary>
        public BattleIndexData()
        {
            this.Index = 0;
            this.BD = null;
            this.StartTime = 0;
            this.EndTime = 0;
            this.BossDataList = new List<BattleIndexData>();
            this.LVItem = null;
            this.BADialog = null;
        }
    }
}
