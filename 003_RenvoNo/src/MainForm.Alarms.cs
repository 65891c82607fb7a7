/*
 * Passes alarm work from the main window to the AlarmManager singleton and re-raises player data
 * from the memory monitor. The methods fit a replace flow: ProxyValidateAlarm checks a file and
 * gives its ID, CheckAlarmIdExist finds an alarm with that ID, StopAlarms removes it and any alarm
 * loaded from the same file path and then deletes that file, and AddAlarmByFile loads the new one;
 * none of them enforces that order.
 */
using System.IO;

namespace RenvoNo
{
    /// <summary>
    /// メインのウィンドウクラス（XMLアラームの管理、プレイヤー情報の中継）
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// アラームファイルが正常か確認する（不正なら例外をスローする）
        /// </summary>
        /// <param name="filePath">アラームファイルのパス</param>
        /// <returns>アラームID</returns>
        public string ProxyValidateAlarm(string filePath)
        {
            return AlarmManager.GetInstance().ValidateAlarm(filePath);
        }

        /// <summary>
        /// 同じIDのアラームを探す
        /// </summary>
        /// <param name="alarmId">アラームID</param>
        /// <returns>同じIDのアラーム（無ければnull）</returns>
        public AlarmData CheckAlarmIdExist(string alarmId)
        {
            foreach (AlarmData alarmData in AlarmManager.GetInstance().GetAlarmList())
            {
                // Ordinal, case-sensitive match; the first alarm in list order wins.
                if (alarmId.Equals(alarmData.GetId()))
                {
                    return alarmData;
                }
            }
            return null;
        }

        /// <summary>
        /// 上書きされるアラームを止めて消す
        /// </summary>
        /// <param name="filePath">同じ名前のファイルのパス（無ければ空文字）</param>
        /// <param name="alarmData">同じIDのアラーム（無ければnull）</param>
        public void StopAlarms(string filePath, AlarmData alarmData)
        {
            AlarmManager manager = AlarmManager.GetInstance();
            if (alarmData != null)
            {
                manager.DeleteAlarm(alarmData);
            }
            // Loops over an array copy, so deletions do not disturb the enumeration.
            foreach (AlarmData sameFileAlarm in manager.GetAlarmList().ToArray())
            {
                if (sameFileAlarm.GetFilePath().Equals(filePath))
                {
                    manager.DeleteAlarm(sameFileAlarm);
                }
            }
            // The file goes only after its alarms, and only for a non-empty path that exists.
            if (!"".Equals(filePath) && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// アラームファイルを読み込んで追加する
        /// </summary>
        /// <param name="filePath">アラームファイルのパス</param>
        public void AddAlarmByFile(string filePath)
        {
            AlarmManager.GetInstance().AddAlarm(filePath);
        }

        /// <summary>
        /// メモリ監視からのプレイヤー情報を各ウィンドウに通知する
        /// </summary>
        private void MemoryMonitor_ArrivalPlayerData(object sender, GenericEventArgs e)
        {
            // Re-raises the same arguments with the main form as sender.
            ArrivalPlayerData?.Invoke(this, e);
        }
    }
}
