/*
 * Builds a string map for one crafting event, to be turned into JSON and stamped with a data type
 * and the local time at creation.
 */
using System;
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// 生産連携アプリ向けの連携データ。
    /// </summary>
    public class CraftLinkData
    {
        /// <summary>
        /// データ種別。
        /// </summary>
        public int DataType { get; set; }

        /// <summary>
        /// 生産アクションの時間。
        /// </summary>
        public DateTime ActionTime { get; set; }

        /// <summary>
        /// JSONに変換する用のデータ。
        /// </summary>
        public Dictionary<string, string> Data { get; private set; }

        public CraftLinkData()
        {
            this.DataType = Consts.LINKDATATYPE_NONE;
            this.ActionTime = DateTime.Now;
            this.Data = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds dataType and time (local DateTime ticks) to Data and returns Data itself, not a
        /// copy. A second call throws ArgumentException because Dictionary.Add rejects keys that
        /// already exist.
        /// </summary>
        public Dictionary<string, string> GetForJsonData()
        {
            this.Data.Add("dataType", this.DataType.ToString());
            this.Data.Add("time", this.ActionTime.Ticks.ToString());
            return this.Data;
        }
    }
}
