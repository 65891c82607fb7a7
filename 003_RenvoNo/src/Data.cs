/*
 * Defines plain data carriers passed between parts of the program: event arguments holding either
 * an arbitrary object or an array of peak sample values, an alarm rule, a speech request, and a
 * parsed log entry. The types contain no logic beyond constructors that fill in defaults.
 * AlarmData and LogData start with empty strings rather than null, and an alarm's type list starts
 * empty. GenericEventArgs.Value and StreamVolumeEventArgs.MaxSampleValues start as null until set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 汎用のイベント引数
    /// </summary>
    public class GenericEventArgs : EventArgs
    {
        /// <summary>
        /// Typed as object, so a receiver must cast to whatever type the sender stored; it stays
        /// null when the parameterless constructor is used.
        /// </summary>
        public object Value { get; set; }
        public GenericEventArgs()
        {
            Value = null;
        }
        public GenericEventArgs(object obj)
        {
            Value = obj;
        }
    }

    /// <summary>
    /// ストリーム波形データ用のイベント引数
    /// </summary>
    public class StreamVolumeEventArgs : EventArgs
    {
        /// <summary>
        /// 表示用の値
        /// </summary>
        public float[] MaxSampleValues { get; set; }
    }

    /// <summary>
    /// アラームデータの定義
    /// </summary>
    public partial class AlarmData
    {
        /// <summary>
        /// 有効フラグ
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// 表示名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 判定するログの種類リスト
        /// </summary>
        public List<string> MessageTypeList { get; set; }
        /// <summary>
        /// 判定するメッセージの部分文字列
        /// </summary>
        public string MessageCondition { get; set; }
        /// <summary>
        /// アラーム発生時の処理タイプ
        /// </summary>
        public int RunType { get; set; }
        /// <summary>
        /// メッセージ内の名前を読み上げるかどうか
        /// </summary>
        public bool IsReadName { get; set; }
        /// <summary>
        /// 棒読みちゃんに送る固定メッセージ
        /// </summary>
        public string FixedMessage { get; set; }
        /// <summary>
        /// 再生する音声ファイル名
        /// </summary>
        public string SoundFile { get; set; }
        /// <summary>
        /// 使用する棒読みちゃん声質
        /// </summary>
        public int VoiceType { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AlarmData()
        {
            // RunType and VoiceType take their defaults from Consts, so changing those constants
            // changes every newly created alarm.
            Enabled = true;
            Name = "";
            // Each alarm gets its own list, so two alarms never share type entries; it is non-null
            // unless a caller assigns null later.
            MessageTypeList = new List<string>();
            MessageCondition = "";
            RunType = Consts.RUNTYPE_READ_MESSAGE;
            IsReadName = false;
            FixedMessage = "";
            SoundFile = "";
            VoiceType = Consts.VOICETYPE_DEFAULT;
        }
        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>アラーム名</returns>
        public override string ToString()
        {
            // Controls that display items through ToString, such as a WinForms ListBox, show this
            // name, so an alarm with the default empty Name shows as a blank entry.
            return Name;
        }
    }

    /// <summary>
    /// 棒読みちゃん送信テキスト格納用のデータ
    /// </summary>
    public class BouyomiData
    {
        public string Text { get; set; }
        public int VoiceType { get; set; }
        public bool IsTest { get; set; }

        /// <summary>
        /// The constructors differ only in which fields are supplied: an omitted IsTest is false
        /// and an omitted VoiceType is Consts.VOICETYPE_DEFAULT. A text passed to the other
        /// constructors is stored as given, even if it is null.
        /// </summary>
        public BouyomiData()
        {
            Text = "";
            IsTest = false;
            VoiceType = Consts.VOICETYPE_DEFAULT;
        }

        public BouyomiData(string text)
        {
            Text = text;
            IsTest = false;
            VoiceType = Consts.VOICETYPE_DEFAULT;
        }

        public BouyomiData(string text, bool isTest)
        {
            Text = text;
            IsTest = isTest;
            VoiceType = Consts.VOICETYPE_DEFAULT;
        }

        public BouyomiData(string text, bool isTest, int voiceType)
        {
            Text = text;
            IsTest = isTest;
            VoiceType = voiceType;
        }
    }

    /// <summary>
    /// FF14用のログデータ
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// 生データ
        /// </summary>
        public byte[] RawData { get; set; }
        /// <summary>
        /// 生データの文字列変換
        /// </summary>
        public string RawBody { get; set; }
        /// <summary>
        /// 日付＆時刻
        /// </summary>
        public long Time { get; set; }
        /// <summary>
        /// ログの種類-大分類
        /// </summary>
        public short LogType0 { get; set; }
        /// <summary>
        /// ログの種類-小分類
        /// </summary>
        public short LogType1 { get; set; }
        /// <summary>
        /// メッセージに含まれる人名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 文末の名詞を含むかもしれない変換済みメッセージ
        /// </summary>
        public string RawMessage { get; set; }
        /// <summary>
        /// 文末の名詞を含まない変換済みメッセージ
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LogData()
        {
            // RawData alone starts as null, while the strings start empty and the numbers start at
            // zero, so readers must check RawData before using it.
            RawData = null;
            RawBody = "";
            Time = 0;
            LogType0 = 0;
            LogType1 = 0;
            Name = "";
            RawMessage = "";
            Message = "";
        }
    }
}
