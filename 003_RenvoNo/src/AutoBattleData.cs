using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// 戦闘情報。
    /// </summary>
    public class AutoBattleData
    {
        /// <summary>
        /// 名称。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 説明。
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 戦闘開始時間。
        /// </summary>
        public long StartEpochTime { get; set; }

        /// <summary>
        /// 戦闘終了時間。
        /// </summary>
        public long EndEpochTime { get; set; }

        /// <summary>
        /// 戦闘開始のトリガーとなった文章。
        /// </summary>
        public string StartMessage { get; set; }

        /// <summary>
        /// 戦闘終了のトリガーとなった文章。
        /// </summary>
        public string EndMessage { get; set; }

        /// <summary>
        /// 戦闘中の行動記録。
        /// </summary>
        public List<AutoBattleActionData> ActionList { get; set; }

        /// <summary>
        /// EndEpochTime stays 0 while the battle runs.
        /// </summary>
        public AutoBattleData()
        {
            this.Name = "";
            this.Desc = "";
            this.StartEpochTime = 0;
            this.EndEpochTime = 0;
            this.StartMessage = "";
            this.EndMessage = "";
            this.ActionList = new List<AutoBattleActionData>();
        }
    }
}
