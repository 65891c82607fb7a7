/*
 * Loads skill definitions from the tab-separated file data/action.dat into a name-keyed map when
 * the singleton is first created, and serves lookups by name. Loading runs in two passes: first
 * every row becomes an ActionData, then each entry's comma-separated combo text is turned into
 * references to other loaded entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenvoNo
{
    public class ActionDataManager
    {
        /// <summary>
        /// Created by the static initializer, so the file is read once, when the class is first
        /// used, and is not reloaded afterwards.
        /// </summary>
        private static ActionDataManager instance = new ActionDataManager();
        public static ActionDataManager GetInstance()
        {
            return instance;
        }


        // name key のマップ
        private Dictionary<string, ActionData> actionDataMap = new Dictionary<string, ActionData>();

        #region 初期化処理
        private ActionDataManager()
        {
            LoadActionData();
        }

        /// <summary>
        /// Returns null when no skill has this exact, case-sensitive name; a null name makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public ActionData GetActionDataFromName(string name)
        {
            ActionData ret = null;
            if (actionDataMap.ContainsKey(name))
                ret = actionDataMap[name];
            return ret;
        }

        private void LoadActionData()
        {
            // A missing file is not an error: the map simply stays empty and every lookup returns
            // null.
            actionDataMap.Clear();
            if (!File.Exists("data/action.dat"))
                return;
            List<string[]> rows = Utility.LoadTSVByArray("data/action.dat", 13);
            if (rows == null)
            {
                MessageBox.Show("アクション定義ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            foreach (string[] item in rows)
            {
                // Only rows with exactly 13 columns whose first column does not start with '#' are
                // used; int.Parse throws on a non-numeric id.
                if (13 == item.Length && !item[0].StartsWith("#"))
                {
                    ActionData ad = new ActionData
                    {
                        Id = int.Parse(item[0]),
                        Name = item[1],
                        Job = item[2],
                        IsAttack = "1".Equals(item[3]),
                        IsHeal = "1".Equals(item[4]),
                        IsAreaEffect = "1".Equals(item[5]),
                        IsTimeEffect = "1".Equals(item[6]),
                        IsBuff = "1".Equals(item[7]),
                        IsDebuff = "1".Equals(item[8]),
                        ComboFromListStr = item[9],
                        IsExclude = "1".Equals(item[11]),
                        IsComboCheckHelper = "1".Equals(item[12])
                    };

                    // 同名のスキルは最初のを認識する
                    if (!actionDataMap.ContainsKey(ad.Name))
                        actionDataMap[ad.Name] = ad;
                }
            }

            // 連続情報復元
            foreach (ActionData ad in actionDataMap.Values)
            {
                // This runs after every row is loaded, so a combo may name a skill defined further
                // down the file. For example, "A,,B" yields A and B, and any name not in the map
                // is silently dropped.
                string[] comboNames = ad.ComboFromListStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in comboNames)
                {
                    if (!"".Equals(s) && actionDataMap.ContainsKey(s))
                        ad.ComboFromList.Add(actionDataMap[s]);
                }
            }
        }


        #endregion


    }
}
