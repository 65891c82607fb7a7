/*
 * Per-person tallies for battle analysis. Each BattleAnalyzePersonData maps action names to a
 * BattleAnalyzeActionData that holds a use count and per-name counts of connected actions. Entries
 * are created on demand by GetActionData. LastAction and LastActionTime hold the previous action
 * and its time.
 */
using System;
using System.Collections.Generic;

namespace RenvoNo
{
    public class BattleAnalyzeActionData
    {
        public ActionData Action { get; set; }

        public int Count { get; set; }

        public Dictionary<string, int> ConnectActionMap { get; set; }

        public BattleAnalyzeActionData()
        {
            this.Action = null;
            this.Count = 0;
            this.ConnectActionMap = new Dictionary<string, int>();
        }

        /// <summary>
        /// Counts by the connected action's Name. The first call for a name stores 1 and each later
        /// call adds 1, so two calls with an action named "X" leave {"X": 2}.
        /// </summary>
        public void AddConnectionAction(ActionData connectActionData)
        {
            if (this.ConnectActionMap.ContainsKey(connectActionData.Name))
            {
                this.ConnectActionMap[connectActionData.Name]++;
            }
            else
            {
                this.ConnectActionMap[connectActionData.Name] = 1;
            }
        }

        /// <summary>
        /// Reads Action.Name, so Action must be set first; it is null after construction.
        /// </summary>
        public override string ToString()
        {
            return "{Name=" + this.Action.Name + ", Count=" + this.Count + "}";
        }
    }

    public class BattleAnalyzePersonData
    {
        public string Name { get; set; }

        public string JobClass { get; set; }

        public Consts.JOBCLASS_CHECK_STATUS JobClassCheckStatus { get; set; }

        public Dictionary<string, BattleAnalyzeActionData> ActionMap { get; set; }

        public BattleAnalyzeActionData LastAction { get; set; }

        public long LastActionTime { get; set; }

        public BattleAnalyzePersonData()
        {
            this.Name = "";
            this.JobClass = "";
            this.JobClassCheckStatus = Consts.JOBCLASS_CHECK_STATUS.JOBCLASS_STATUS_UNKNOWN;
            this.ActionMap = new Dictionary<string, BattleAnalyzeActionData>();
            this.LastAction = null;
            this.LastActionTime = 0;
        }

        /// <summary>
        /// Gets or creates an entry keyed by action name. A new entry keeps the ActionData it was
        /// created with, so a later ActionData with the same name returns that entry and is not
        /// stored. Count starts at 0 and is not changed here.
        /// </summary>
        public BattleAnalyzeActionData GetActionData(ActionData action)
        {
            BattleAnalyzeActionData ret = null;
            if (this.ActionMap.ContainsKey(action.Name))
            {
                ret = this.ActionMap[action.Name];
            }
            else
            {
                ret = new BattleAnalyzeActionData();
                ret.Action = action;
                this.ActionMap[action.Name] = ret;
            }
            return ret;
        }

        public override string ToString()
        {
            return "{Name=" + this.Name + ", Job=" + this.JobClass + "}";
        }
    }
}
