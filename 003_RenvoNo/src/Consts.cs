/*
 * Holds the shared constants for the program: relative paths for data, log, config, phrase,
 * chat-tab and icon files; integer codes for monitor states, log queue kinds, voice types and
 * widget colour patterns; fixed LogIDs and marker strings that are matched in incoming messages;
 * and the UTC+9 offset in seconds (3600 × 9 = 32400). Two static dictionaries translate in both
 * directions between chat type names and game LogIDs. Emote and Etc each map to several LogIDs. In
 * the reverse map, each of those LogIDs points back to the same name. The class is partial, so
 * other declarations may add members to it.
 */
namespace RenvoNo
{
    public partial class Consts
    {
        // 各ファイル/ディレクトリの名称
        public const string DIR_DATA          = "data";                // アプリ動作に必要な各種データを格納するディレクトリ名
        public const string DIR_LOG           = "tr_logs";             // ログを格納するディレクトリ名
        /// <summary>
        /// The file paths hard-code the "data/" prefix instead of building on DIR_DATA, so renaming
        /// that directory means editing each path as well. As relative paths, they resolve against
        /// the process's current working directory.
        /// </summary>
        public const string FILE_CONFIG       = "data/config.xml";     // 設定内容を格納するファイルのパス
        public const string FILE_FIXED_PHRASE = "data/fixed_phrase.dat"; // 定型文を格納するファイルのパス
        public const string FILE_CHAT_TAB_DATA = "data/chat_tab.dat"; // 監視対象のチャットタブデータを格納するファイルのパス
        public const string FILE_ICON = "data/icon.ico";             // アイコンを格納するファイルのパス
        
        // 監視モードの状態
        public const int MONITOR_NONE       = -1; // (不正値)
        /// <summary>
        /// The codes rise with monitoring progress: 0 means stopped, 1 means searching for the log,
        /// and 2 means running. The value -1 sits outside that range as the invalid marker.
        /// </summary>
        public const int MONITOR_STOP       = 0;  // READYキャラが居ないので監視停止中
        public const int MONITOR_SEARCH_LOG = 1;  // READYキャラは居るがログが特定できていないので監視対象ログを移し始めるところを検索中
        public const int MONITOR_RUN        = 2;  // READYキャラが居てログも特定できたので、監視対象ログを追記時にログの行を読み取り発声しているところ
        
        // ログストックキューの種類
        public const int RUNTYPE_READ_MESSAGE      = 0; // 受信メッセージ（外部発話）用キュー
        /// <summary>
        /// The three queue kinds are numbered 0 to 2 with no gap, so they can index a three-element
        /// array or serve as distinct switch labels.
        /// </summary>
        public const int RUNTYPE_READ_FIXEDMESSAGE = 1; // 受信メッセージ（定型文）用キュー
        public const int RUNTYPE_PLAY_SOUND        = 2; // 受信メッセージ（ワンポイント再生効果音）用キュー
        
        // 特定のLogID定義 
        public const int LOGID_SYSTEM        = 57; // 外部システムメッセージ
        public const int LOGID_GATHER        = 67; // 採取短縮行動結果
        public const int LOGID_CRAFT         = 66; // 製作短縮行動結果
        /// <summary>
        /// This shares the value 57 with LOGID_SYSTEM, so a LogID of 57 alone cannot tell a system
        /// message from a boss attack. C# rejects duplicate case values, so both constants cannot
        /// be case labels in the same switch.
        /// </summary>
        public const int LOGID_BATTLE_BOSS   = 57; // 戦闘行動（ボスの攻撃）
        public const int LOGID_BATTLE_ACTION = 43; // 戦闘行動（戦闘アビリティ対象に影響を与えた）
        public const int LOGID_TARGET_OWN    = 4;  // ターゲット行動（自分のターゲット対象状況）
        public const int LOGID_TARGET_PARTY  = 8;  // ターゲット行動（パーティメンバーのターゲット対象状況）
        /// <summary>
        /// The type-name maps also assign 20 to LinkShell5, so this LogID overlaps that chat
        /// channel.
        /// </summary>
        public const int LOGID_TARGET_ENEMY  = 20; // ターゲット行動（敵のターゲット対象状況）
        
        // 受信メッセージ中の特殊文字定義
        public const string MARK_HQ    = "◆"; // HQアイテムであることを示す記号
        public const string MARK_ARROW = "⇒"; // ゲームシステム側が付与してくる矢印記号
        
        // ヒューリスティクスチェック用
        public const int CHAT_ITEM_HEIGHT = 17; // チャットログ１行の高さ
        
        // 採取短縮行動の失敗時との判別に使う文字列
        public const string GATHER_NAME_FAILURE = "(獲得失敗)";
        
        // 採取短縮行動の２つ以上獲得時との判別に使う文字列
        public const string MARK_GATHER_MULTI = "×";
        
        // 内部の時間はサーバ時間を基軸にしているため時差ぶんを考慮して時間表示しなおすのに使う秒数
        public const int GMT_DIFF_SEC = 3600 * 9;
        
        // Configで真偽値として扱われるカラムの値
        public const string TRUE_FLAG  = "1"; // ログ保存有効
        /// <summary>
        /// The flags are kept as the strings "1" and "0", so config values must be compared as
        /// text; a value such as "true" or " 1" equals neither flag.
        /// </summary>
        public const string FALSE_FLAG = "0"; // ログ保存無効
        
        // チャットタイプ名<->LogIDマップ
        public static System.Collections.Generic.Dictionary<string, int[]> TYPENAME_LOGID_MAP = new System.Collections.Generic.Dictionary<string, int[]>() {
            {"Say"         , new int[] {10}},
            {"Yell"        , new int[] {30}},
            {"Shout"       , new int[] {11}},
            {"Tell"        , new int[] {13}},
            {"Party"       , new int[] {14}},
            {"Emote"       , new int[] {28, 29}},
            {"FreeCompany" , new int[] {24}},
            {"LinkShell1"  , new int[] {16}},
            {"LinkShell2"  , new int[] {17}},
            {"LinkShell3"  , new int[] {18}},
            {"LinkShell4"  , new int[] {19}},
            {"LinkShell5"  , new int[] {20}},
            {"LinkShell6"  , new int[] {21}},
            {"LinkShell7"  , new int[] {22}},
            {"LinkShell8"  , new int[] {23}},
            {"Etc"         , new int[] {61, 68, 255}}
        };

        // LogID<->チャットタイプ名マップ
        public static System.Collections.Generic.Dictionary<int, string> LOGID_TYPENAME_MAP = new System.Collections.Generic.Dictionary<int, string>()
        {
            {10, "Say"},
            {30, "Yell"},
            {11, "Shout"},
            {13, "Tell"},
            {14, "Party"},
            {28, "Emote"},
            {29, "Emote"},
            {24, "FreeCompany"},
            {16, "LinkShell1"},
            {17, "LinkShell2"},
            {18, "LinkShell3"},
            {19, "LinkShell4"},
            {20, "LinkShell5"},
            {21, "LinkShell6"},
            {22, "LinkShell7"},
            {23, "LinkShell8"},
            {61, "Etc"},
            {68, "Etc"}
        };

        // 音声の種類
        public const int VOICETYPE_DEFAULT  = 0;
        /// <summary>
        /// The voice codes run from 0 to 8 without gaps, and 0 is the default.
        /// </summary>
        public const int VOICETYPE_FEMALE1  = 1;
        public const int VOICETYPE_FEMALE2  = 2;
        public const int VOICETYPE_MALE1    = 3;
        public const int VOICETYPE_MALE2    = 4;
        public const int VOICETYPE_NEUTRAL  = 5;
        public const int VOICETYPE_ROBOT    = 6;
        public const int VOICETYPE_MACHINE1 = 7;
        public const int VOICETYPE_MACHINE2 = 8;

        // ウィジェットの配色パターン
        public const int COLOR_PATTERN_BLACK1   = 0; // 黒背景（既定）
        /// <summary>
        /// Only these two patterns exist: 0 is the default black background and 1 is the white one.
        /// </summary>
        public const int COLOR_PATTERN_FFXIVAPP = 1; // 白背景
    }
}
