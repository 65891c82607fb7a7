/*
 * One recorded event inside an auto-detected battle: when it happened, which of four kinds it is,
 * who acted, the action name and the raw log message, plus an enabled flag and a phase string.
 */
namespace RenvoNo
{
    public class AutoBattleActionData
    {
        /// <summary>
        /// 発生時間。
        /// </summary>
        public long EpochTime { get; set; }
    
        /// <summary>
        /// 行動タイプ。
        /// </summary>
        public int ActionType { get; set; }
        /// <summary>
        /// Values for ActionType: a used action, a readied action, and an entity appearing or
        /// vanishing. AutoBattleAnalyzer creates the last two with Enabled false.
        /// </summary>
        public const int ACTION_TYPE_ACTION = 0;
        public const int ACTION_TYPE_READY = 1;
        public const int ACTION_TYPE_POP = 2;
        public const int ACTION_TYPE_UNPOP = 3;

        /// <summary>
        /// 行動主体者名。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 行動名。
        /// </summary>
        public string ActionName { get; set; }

        /// <summary>
        /// ゲーム上のログで出力されたメッセージ。
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 有効かどうか。
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// フェイズ数。
        /// </summary>
        public string Phase { get; set; }

        /// <summary>
        /// New entries default to an enabled used action, with every string empty rather than null.
        /// </summary>
        public AutoBattleActionData()
        {
            this.EpochTime = 0;
            this.ActionType = AutoBattleActionData.ACTION_TYPE_ACTION;
            this.Name = "";
            this.ActionName = "";
            this.Message = "";
            this.Enabled = true;
            this.Phase = "";
        }

        /// <summary>
        /// Renders only time, type and message, for example "{time=120, type =ready, msg=X}". An
        /// ActionType outside the four constants leaves the type text empty.
        /// </summary>
        public override string ToString()
        {
            string result = "{time=";
            result += this.EpochTime.ToString();
            result += ", type =";
            if (this.ActionType == AutoBattleActionData.ACTION_TYPE_ACTION)
            {
                result += "action";
            }
            else if (AutoBattleActionData.ACTION_TYPE_READY == this.ActionType)
            {
                result += "ready";
            }
            else if (AutoBattleActionData.ACTION_TYPE_POP == this.ActionType)
            {
                result += "pop";
            }
            else if (AutoBattleActionData.ACTION_TYPE_UNPOP == this.ActionType)
            {
                result += "unpop";
            }
            result += ", msg=" + this.Message + "}";
            return result;
        }
    }
}
