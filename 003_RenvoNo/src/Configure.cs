using System.Collections.Generic;

namespace RenvoNo
{
    /// <summary>
    /// 設定（data/config.xml にXMLで保存される）
    /// </summary>
    public partial class Configure : Calvivel.Lib.Configure.AbstractConfigure
    {
        /// <summary>
        /// 棒読みちゃんのポート番号
        /// </summary>
        public int BouyomiPort { get; set; }

        /// <summary>
        /// 棒読みちゃん実行ファイルの場所
        /// </summary>
        public string BouyomiPath { get; set; }

        /// <summary>
        /// スタートアップに登録するかどうか
        /// </summary>
        public bool IsStartUp { get; set; }

        /// <summary>
        /// 最小化時にタスクトレイに格納するかどうか
        /// </summary>
        public bool IsInTaskTray { get; set; }

        /// <summary>
        /// 起動直後にログ監視を開始するかどうか
        /// </summary>
        public bool IsMonitorOnStart { get; set; }

        /// <summary>
        /// 起動時に棒読みちゃんも起動するかどうか
        /// </summary>
        public bool IsRunBouyomi { get; set; }

        /// <summary>
        /// ログを保存するかどうか
        /// </summary>
        public bool IsSaveLog { get; set; }

        /// <summary>
        /// スタートアップ起動時のお知らせを表示済みかどうか
        /// </summary>
        public bool IsOnceAlartForTaskTray { get; set; }

        /// <summary>
        /// メイン画面の位置と大きさ（Utility.WindowRectToStringの形式）
        /// </summary>
        public string RectMainWindow { get; set; }

        /// <summary>
        /// 読み上げ・アラーム設定のリスト（上にあるものが優先）
        /// </summary>
        public List<AlarmData> AlarmList { get; set; }

        /// <summary>
        /// コンストラクタ（LoadXMLConfigureは保存先を設定しないため、ここで設定する）
        /// </summary>
        public Configure()
        {
            FilePath = Consts.FILE_CONFIG;
            AlarmList = new List<AlarmData>();
        }

        /// <summary>
        /// 初期値を設定する
        /// </summary>
        public override void SetDefault()
        {
            FilePath = Consts.FILE_CONFIG;
            BouyomiPort = 50001;
            BouyomiPath = "";
            IsStartUp = false;
            IsInTaskTray = false;
            IsMonitorOnStart = false;
            IsRunBouyomi = false;
            IsSaveLog = false;
            IsOnceAlartForTaskTray = false;
            RectMainWindow = "";
            AlarmList = new List<AlarmData>();
        }

        /// <summary>
        /// ウィジェットの拡大率（％、100で等倍）
        /// </summary>
        public int WidgetScale { get; set; } = 100;

        /// <summary>
        /// ウィジェットの不透明度（％）
        /// </summary>
        public int WidgetOpacity { get; set; } = 100;

        /// <summary>
        /// ウィジェットの配色パターン（Consts.COLOR_PATTERN_*）
        /// </summary>
        public int ColorPattern { get; set; } = Consts.COLOR_PATTERN_BLACK1;

        /// <summary>
        /// カレントターゲット画面の位置と大きさ
        /// </summary>
        public string RectCurrentTargetWindow { get; set; } = "";

        /// <summary>
        /// フォーカスターゲット画面の位置と大きさ
        /// </summary>
        public string RectFocusTargetWindow { get; set; } = "";

        /// <summary>
        /// TPメーター画面の位置と大きさ
        /// </summary>
        public string RectTPMeterWindow { get; set; } = "";

        /// <summary>
        /// [ALLAGAN ROT HELPER] ステータス画面の位置と大きさ
        /// </summary>
        public string RectAllaganRotStatusWindow { get; set; } = "";
    }
}
