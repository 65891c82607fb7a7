/*
 * Maps fixed-phrase IDs to text read from a tab-separated definition file, through one shared
 * instance. The static field is created on first use of the class, and its constructor loads the
 * file then. LoadFixedPhraseMap is private and only the constructor calls it, so changes to the
 * file take effect only after the program restarts. TranslateFixedPhrase never fails for an
 * unknown ID and always wraps its result in angle brackets.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 定型文情報を扱うクラス
    /// </summary>
    public class FixedPhraseManager
    {
        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        private static FixedPhraseManager instance = new FixedPhraseManager();
        /// <summary>
        /// 定型文の番号と文章の対応表
        /// </summary>
        private Dictionary<string, string> fixedPhraseMap;

        /// <summary>
        /// インスタンスの取得 
        /// </summary>
        /// <returns>インスタンス</returns>
        public static FixedPhraseManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private FixedPhraseManager()
        {
            fixedPhraseMap = new Dictionary<string, string>();
            LoadFixedPhraseMap();
        }

        /// <summary>
        /// 定型文の変換処理
        /// </summary>
        /// <param name="str">定型文ID</param>
        /// <returns>定型文</returns>
        public string TranslateFixedPhrase(string str)
        {
            // With key "A" mapped to "text", "A" returns "<text>", and a missing "B" returns
            // "<不明タグ:B>". A null ID throws from ContainsKey.
            string msg = "不明タグ:" + str;
            if (fixedPhraseMap.ContainsKey(str))
            {
                msg = fixedPhraseMap[str];
            }
            return "<" + msg + ">";
        }

        /// <summary>
        /// 定型文定義ファイルの読み込み
        /// </summary>
        private void LoadFixedPhraseMap()
        {
            fixedPhraseMap.Clear();
            // A missing file is not reported. The map stays empty, and every lookup returns the
            // unknown-tag form.
            if (!File.Exists(Consts.FILE_FIXED_PHRASE))
            {
                return;
            }
            List<string[]> dataList = Utility.LoadTSVByArray(Consts.FILE_FIXED_PHRASE);
            // A null result means the read failed. Because this runs inside the constructor, the
            // warning box appears the first time the class is used.
            if (null == dataList)
            {
                MessageBox.Show("定型文定義ファイルの読み込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            foreach (string[] row in dataList)
            {
                // Rows that split into any other number of fields, such as one or three, are
                // skipped without notice.
                if (2 == row.Length)
                {
                    string key = row[0];
                    string value = row[1];

                    // When a key repeats, the first row wins and later rows are ignored.
                    if (!fixedPhraseMap.ContainsKey(key))
                    {
                        fixedPhraseMap[key] = value;
                    }
                }
            }
        }
    }
}
