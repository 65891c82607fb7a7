/*
 * Keeps the in-memory list of alarm definitions read from XML files under data/alarms and
 * validates their structure. The constructor first deletes bundled default files whose MD5 still
 * matches a known digest, then loads and sorts the remaining valid files, then gives any alarm
 * without an id a new one and saves it. IsValidAlarm is the common check used by loading, by
 * AddAlarm and by ValidateAlarm. It returns null for a good document or a message text, while
 * ValidateAlarm turns failures into exceptions. The XML loader, id generator and validator are
 * static and can be used without the singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace RenvoNo
{
    public class AlarmManager
    {
        /// <summary>
        /// The instance is built by a static field initializer declared at the end of the class, so
        /// file cleanup and loading happen on first use of the class.
        /// </summary>
        public static AlarmManager GetInstance()
        {
            return instance;
        }

        private List<AlarmData> alarmList = new List<AlarmData>();


        private AlarmManager()
        {
            // 古いファイルを消す
            DeleteOldAlarms();
            // Loading must come before AdjustData, which only fixes alarms already in the list.
            LoadAlarmList();
            AdjustData();
        }


        // 古いファイルを消す
        private void DeleteOldAlarms()
        {
            // Keys are lower-case file names compared against the lower-cased name on disk. A file
            // is removed only when its digest equals the listed one, so a default file the user
            // has edited is kept.
            Dictionary<string, string> sumMap = new Dictionary<string, string>
            {
                { "defaultdata_bahamut_turn5_00.xml", "a9778cf2f1aec7ad6469806dd3b320a8" },
                { "defaultdata_bahamut_turn5_01.xml", "8a80ff66fdb1ef93fdcf7b792620d24a" },
                { "defaultdata_bahamut_turn9_01.xml", "fdd5db65d5eb4d1ff6331a172fae4e68" },
                { "defaultdata_bahamut_turn9_02.xml", "138f8597230749c996e4b86b771c3067" },
                { "defaultdata_bahamut_turn9_04.xml", "ff1e73013314e8f04f0bd75ca34cadbc" },
            };
            // 消すファイルのリスト
            List<FileInfo> deleteFiles = new List<FileInfo>();
            DirectoryInfo di = new DirectoryInfo(@"data/alarms");
            // GetFiles throws DirectoryNotFoundException if data/alarms does not exist, which
            // would fail construction of the singleton.
            foreach (FileInfo fi in di.GetFiles())
            {
                string lowerName = fi.Name.ToLower();
                if (sumMap.ContainsKey(lowerName))
                {
                    string oldSum = sumMap[lowerName];
                    string fileSum = fi.MD5Sum();
                    if (oldSum.Equals(fileSum))
                        deleteFiles.Add(fi);
                }
            }

            foreach (FileInfo fi in deleteFiles)
            {
                // Failures to delete are ignored, and the file then goes on to be loaded like any
                // other alarm.
                try
                {
                    fi.Delete();
                }catch(Exception)
                { }
            }
        }

        public List<AlarmData> GetAlarmList()
        {
            return this.alarmList;
        }

        /// <summary>
        /// Does nothing for an alarm not in the list; otherwise it calls the alarm's own Delete
        /// before dropping it from the list.
        /// </summary>
        public void DeleteAlarm(AlarmData alarmData)
        {
            if (alarmList.Contains(alarmData))
            {
                alarmData.Delete();
                alarmList.Remove(alarmData);
            }
        }

        /// <summary>
        /// Appends without validation or a duplicate check, unlike the file-path overload.
        /// </summary>
        public void AddAlarm(AlarmData alarmData)
        {
            alarmList.Add(alarmData);
        }

        // 対象ファイルを読み込み、拡張子とアラーム構成をチェックする
        // 正常ならアラームデータを追加する
        public AlarmData AddAlarm(string filePath)
        {
            // Each failed check returns null, with no reason given: a missing file, a name not
            // ending in ".xml", a path containing "コピー", unparsable XML, or an invalid alarm
            // structure.
            if (!File.Exists(filePath))
                return null;

            if (!filePath.EndsWith(".xml"))
                return null;

            if (filePath.Contains("コピー"))
                return null;

            // xmlのロード
            XmlDocument dom = LoadAlarmXml(filePath);
            if (dom == null)
                return null;

            // アラームとして正常かチェック
            if (IsValidAlarm(dom) != null)
                return null;

            AlarmData alarmData = new AlarmData(filePath, dom);
            alarmList.Add(alarmData);
            return alarmData;
        }

        /// <summary>
        /// Only a null or empty id counts as missing; a new 16-character id is assigned and the
        /// file is saved right away.
        /// </summary>
        private void AdjustData()
        {
            foreach (AlarmData alarmData in alarmList)
            {
                bool needSave = false;

                string id = alarmData.GetId();
                if (id == null || "".Equals(id))
                {
                    alarmData.SetId(CreateAlarmId());
                    needSave = true;
                }

                if (needSave)
                {
                    alarmData.Save();
                }
            }
        }

        public void LoadAlarmList()
        {
            // The list is cleared first, so calling this again replaces the contents rather than
            // appending.
            alarmList.Clear();

            List<AlarmData> list = new List<AlarmData>();

            DirectoryInfo di = new DirectoryInfo(@"data/alarms");
            foreach (FileInfo fi in di.GetFiles())
            {
                // Invalid or unparsable files are skipped without any message, so only files that
                // pass IsValidAlarm reach the list.
                if (fi.Name.EndsWith(".xml") && !fi.Name.Contains("コピー"))
                {
                    // ファイルを開く
                    XmlDocument dom = LoadAlarmXml(fi.FullName);
                    if (dom != null)
                    {
                        // アラームとして正常かチェック
                        string checkResult = IsValidAlarm(dom);
                        if (checkResult == null)
                        {
                            AlarmData alarmData = new AlarmData(fi.FullName, dom);
                            list.Add(alarmData);
                        }
                    }
                }
            }

            // ソート
            while (true)
            {
                if (list.Count == 0)
                    break;

                // This is a selection sort on GetIndex, ascending. Because the comparison is
                // strict, equal indexes keep the order in which GetFiles returned them. For
                // example, indexes 3, 1, 3 give 1, then the first 3, then the second 3.
                AlarmData minAlarm = null;
                foreach (AlarmData alarm in list)
                {
                    if (minAlarm == null || alarm.GetIndex() < minAlarm.GetIndex())
                        minAlarm = alarm;
                }
                if (minAlarm == null)
                    break;
                alarmList.Add(minAlarm);
                list.Remove(minAlarm);
            }
        }

        // アラームとして正常な場合はアラームIDを返す
        // 異常な場合は例外をスローする
        public string ValidateAlarm(string filePath)
        {
            // Unlike AddAlarm, every failure here is raised as an Exception with a message, and a
            // valid alarm must also carry a non-empty id attribute on /info.
            XmlDocument dom = LoadAlarmXml(filePath);
            if (dom == null)
                throw new Exception("DOM構成が不正です。");

            string checkResult = IsValidAlarm(dom);
            if (checkResult != null)
                throw new Exception("アラーム構成が不正です。");

            string id = "";
            XmlNode infoNode = dom.SelectSingleNode(@"/info");
            if (infoNode == null)
                throw new Exception("アラーム構成が不正です。");
            id = infoNode.GetNodeAttrValue("id");
            if (id == null || "".Equals(id))
                throw new Exception("アラーム構成が不正です。");

            return id;
        }

        public static XmlDocument LoadAlarmXml(string path)
        {
            // Any load or parse exception is written to the console and reported as a null result,
            // which all callers treat as an invalid file.
            XmlDocument dom = new XmlDocument();
            try
            {
                dom.Load(path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

            return dom;
        }

        // alarmId生成
        public static string CreateAlarmId()
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first 16 are kept, for
            // example "3f2a9c0b7e1d4a55".
            return Guid.NewGuid().ToString("N").Substring(0, 16);
        }

        // 正しいアラーム要素が定義されているかどうか
        public static string IsValidAlarm(XmlDocument dom)
        {
            // A null result means valid. The /info child elements are checked in a fixed order,
            // and the first missing one returns its message at once.
            string result = null;

            // 名称
            XmlNode name = dom.SelectSingleNode(@"/info/name");
            if (name == null)
                return "アラーム名称が定義されていません。";

            XmlNode comment = dom.SelectSingleNode(@"/info/comment");
            if (comment == null)
                return "アラームコメントが定義されていません。";

            XmlNode index = dom.SelectSingleNode(@"/info/index");
            if (index == null)
                return "順序情報が定義されていません。";

            XmlNode mode = dom.SelectSingleNode(@"/info/mode");
            if (mode == null)
                return "モード情報が定義されていません。";

            XmlNode cmdsSimple = dom.SelectSingleNode(@"/info/commands[@mode='simple']");
            if (cmdsSimple == null)
                return "アラームコマンド(簡易)が定義されていません。";

            XmlNode cmdsDetail = dom.SelectSingleNode(@"/info/commands[@mode='detail']");
            if (cmdsDetail == null)
                return "アラームコマンド(詳細)が定義されていません。";

            // アラーム名が重複してないかチェック
            Dictionary<string, bool> cmdNameDict = new Dictionary<string, bool>();

            // command詳細
            foreach (XmlNode cmd in dom.SelectNodes(@"/info/commands/command"))
            {
                // typeチェック
                string type = cmd.GetNodeAttrValue("type");
                // The command type must be one of six exact, case-sensitive values; a missing
                // attribute is reported as "null".
                if (!"autostart".Equals(type) && !"autostop".Equals(type) && !"init".Equals(type) 
                    && !"action".Equals(type) && !"timer".Equals(type) && !"simpleset".Equals(type))
                {
                    result = "type属性値が不正です: " + (type == null ? "null " : type);
                    break;
                }
                // enabledチェック
                string enabled = cmd.GetNodeAttrValue("enabled");
                // The enabled attribute may be omitted, but when present it must be exactly "true"
                // or "false".
                if(enabled != null && !"true".Equals(enabled) && !"false".Equals(enabled))
                {
                    result = "enabled属性値が不正です:" + (enabled == null ? "null" : enabled);
                    break;
                }
                // アラーム名存在チェック
                string cmdName = cmd.GetNodeAttrValue("name");
                if(cmdName == null || "".Equals(cmdName))
                {
                    result = "name属性値が不正です:" + (cmdName == null ? "null" : cmdName);
                    break;
                }
                // アラーム名重複チェック
                if (cmdNameDict.ContainsKey(cmdName))
                {
                    // Names must be unique across all commands, because the selection covers both
                    // the simple and the detail commands blocks.
                    result = "name属性値が重複しています:" + cmdName;
                    break;
                }
                cmdNameDict[cmdName] = true;

                // コマンド要素
                foreach (XmlNode cmdChildNode in cmd.ChildNodes)
                {
                    // Every child element of a command must be a tag listed in alarmNeedPattern;
                    // the break here leaves only this child loop.
                    if (!alarmNeedPattern.ContainsKey(cmdChildNode.Name))
                    {
                        result = "未対応のタグです:" + cmdChildNode.Name;
                        break;
                    }

                    foreach (string needAttr in alarmNeedPattern[cmdChildNode.Name])
                    {
                        string attrVal = cmdChildNode.GetNodeAttrValue(needAttr);
                        // Only presence is checked, so an attribute with an empty value passes.
                        if (attrVal == null)
                        {
                            result = cmdChildNode.Name + "タグに" + needAttr + "属性が存在しません。";
                            break;
                        }
                    }
                }
            }

            return result;
        }

        // アラームのタグごとに必須属性を定義したマップ
        private static Dictionary<string, string[]> alarmNeedPattern = new Dictionary<string, string[]>
        {
            { "msgtypes", new string[]{ } },
            { "msg", new string[]{ "condition" } },
            { "read", new string[]{ "type", "isReadName", "fixedMsg", "seFile" } },
            { "ifmsg", new string[]{ "values" } },
            { "ifparam", new string[]{ "values" } },
            { "set", new string[]{ "values" } },
            { "view", new string[]{ "type" } },
            { "voice", new string[]{ "text" } },
            { "se", new string[]{ "file" } },
            { "call", new string[]{ "time", "to" } },
            { "timer", new string[]{ "title", "type", "time", "show" } },
            { "timerinterupt", new string[]{ "time", "viewtitle", "viewtext", "voicetext", "sefile", "setparam" } },
            { "timerloop", new string[]{ "count" } },
            { "timerstop", new string[]{ "ifparam" } },
        };

        /// <summary>
        /// This initializer must stay below alarmNeedPattern: static fields are initialized in
        /// textual order, and the constructor's validation reads that map, which would otherwise
        /// still be null.
        /// </summary>
        private static AlarmManager instance = new AlarmManager();

    }
}
