/*
 * Keeps each alarm widget's rectangle as an id/rect pair in a list, so it is saved with the rest
 * of the settings. Both methods scan the list in order and stop at the first entry whose AlarmId
 * equals the argument, using case-sensitive string equality. The getter returns "" when no entry
 * matches. The setter updates the first match or appends a new entry, so as long as entries are
 * added only through it, each id appears once.
 */
using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// 設定（アラーム画面、クラフタシミュ連携）
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// アラームのコマンド表示をするかどうか
        /// </summary>
        public bool IsShowCommandView { get; set; } = true;

        /// <summary>
        /// クラフタシミュ連携のポート番号
        /// </summary>
        public uint CrafterSimulatorPort { get; set; } = 51080;

        /// <summary>
        /// クラフタシミュ連携画面の位置と大きさ
        /// </summary>
        public string RectCrafterSimulatorLinkWindow { get; set; } = "";

        /// <summary>
        /// アラームウィジェットの位置と大きさ（アラームIDごと）
        /// </summary>
        public List<AlarmWidgetRect> RectAlarmWidgetWindowList { get; set; } = new List<AlarmWidgetRect>();

        /// <summary>
        /// アラームウィジェットの位置と大きさを取得する
        /// </summary>
        /// <param name="alarmId">アラームID</param>
        /// <returns>位置と大きさ（未保存なら空文字）</returns>
        public string GetRectAlarmWidgetWindow(string alarmId)
        {
            foreach (AlarmWidgetRect item in RectAlarmWidgetWindowList)
            {
                if (item.AlarmId == alarmId)
                {
                    return item.Rect;
                }
            }
            // An empty string means nothing is saved, matching the other rectangle settings.
            return "";
        }

        /// <summary>
        /// アラームウィジェットの位置と大きさを設定する
        /// </summary>
        /// <param name="alarmId">アラームID</param>
        /// <param name="rect">位置と大きさ</param>
        public void SetRectAlarmWidgetWindow(string alarmId, string rect)
        {
            foreach (AlarmWidgetRect item in RectAlarmWidgetWindowList)
            {
                if (item.AlarmId == alarmId)
                {
                    item.Rect = rect;
                    return;
                }
            }
            // Example: setting "A" twice updates the one "A" entry, while a first call for "B"
            // adds a second entry.
            RectAlarmWidgetWindowList.Add(new AlarmWidgetRect() { AlarmId = alarmId, Rect = rect });
        }
    }

    /// <summary>
    /// アラームウィジェット1つの位置と大きさ（設定ファイル保存用）
    /// </summary>
    public class AlarmWidgetRect
    {
        /// <summary>
        /// アラームID
        /// </summary>
        public string AlarmId { get; set; }

        /// <summary>
        /// 位置と大きさ（Utility.WindowRectToStringの形式）
        /// </summary>
        public string Rect { get; set; }
    }
}
