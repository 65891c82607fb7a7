/*
 * Battle content records. A BattleData carries an id, a type, a name, level, member and time
 * limits, and a list of BattleDetailData sub-battles, each tied to an area name and an enemy name.
 * GetBattleDetailDataFromAreaName finds the sub-battle for an area.
 */
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// 戦闘データ。
    /// </summary>
    public class BattleData
    {
        /// <summary>
        /// ID。
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// コンテンツタイプ。
        /// </summary>
        public string TypeName { get; set; }
        
        /// <summary>
        /// コンテンツタイプ。
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// 戦闘アイテム名。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// レベル制限。
        /// </summary>
        public int LevelLimit { get; set; }

        /// <summary>
        /// 参加制限数。
        /// </summary>
        public int MemberLimit { get; set; }

        /// <summary>
        /// 時間制限。
        /// </summary>
        public int TimeLimit { get; set; }

        /// <summary>
        /// Sub-battles of this battle, searched in order by area name.
        /// </summary>
        public List<BattleDetailData> DetailList { get; set; }

        /// <summary>
        /// -1 marks every numeric field as unset, strings are empty and DetailList is an empty
        /// list.
        /// </summary>
        public BattleData()
        {
            this.Id = -1;
            this.TypeName = "";
            this.TypeId = -1;
            this.Name = "";
            this.LevelLimit = -1;
            this.MemberLimit = -1;
            this.TimeLimit = -1;
            this.DetailList = new List<BattleDetailData>();
        }

        /// <summary>
        /// Returns null for a null or empty area name. Otherwise it scans DetailList in order and
        /// returns the first entry whose AreaName equals the argument exactly (ordinal,
        /// case-sensitive), or null if none does.
        /// </summary>
        public BattleDetailData GetBattleDetailDataFromAreaName(string areaName)
        {
            BattleDetailData ret = null;
            if (areaName == null || "".Equals(areaName)) return ret;
            foreach (BattleDetailData item in this.DetailList)
            {
                if (item.AreaName.Equals(areaName))
                {
                    ret = item;
                    break;
                }
            }
            return ret;
        }
    }

    public class BattleDetailData
    {
        /// <summary>
        /// ID「Battle」。
        /// </summary>
        public int BattleId { get; set; }

        /// <summary>
        /// ID「サブ戦闘」。
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 領域名。
        /// </summary>
        public string AreaName { get; set; }

        /// <summary>
        /// 敵名。
        /// </summary>
        public string EnemyName { get; set; }
        /// <summary>
        /// Same -1 and empty-string defaults as BattleData.
        /// </summary>
        public BattleDetailData()
        {
            this.BattleId = -1;
            this.Id = -1;
            this.AreaName = "";
            this.EnemyName = "";
        }
    }
}
