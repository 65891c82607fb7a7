/*
 * Pairs a name and a target epoch time with a list of chat log items.
 */
using Sharlayan.Core;
using System.Collections.Generic;

namespace RenvoNo
{
    public class DeathReasonData
    {
        public string Name { get; set; }

        public long TargetTime { get; set; }

        public List<ChatLogItem> LogList { get; set; }

        public DeathReasonData()
        {
            this.Name = "";
            this.TargetTime = 0;
            this.LogList = new List<ChatLogItem>();
        }

        /// <summary>
        /// Shifts TargetTime by Consts.GMT_DIFF_SEC before conversion, giving "[MM/dd HH:mm:ss]
        /// Name".
        /// </summary>
        public override string ToString()
        {
            return Utility.EpochToDateTime(this.TargetTime + Consts.GMT_DIFF_SEC).ToString("[MM/dd HH:mm:ss]") + " " + this.Name;
        }
    }
}
