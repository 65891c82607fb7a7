namespace RenvoNo
{
    /// <summary>
    /// 設定（ウィジェットと拡張ターゲット、ジョブUI、TPメーターの設定）
    /// </summary>
    public partial class Configure
    {
        /// <summary>
        /// カレントターゲットウィジェットの位置と大きさ
        /// </summary>
        public string RectCurrentTargetWidget { get; set; } = "";

        /// <summary>
        /// フォーカスターゲットウィジェットの位置と大きさ
        /// </summary>
        public string RectFocusTargetWidget { get; set; } = "";

        /// <summary>
        /// ヘイトリストウィジェットの位置と大きさ
        /// </summary>
        public string RectHateListWidget { get; set; } = "";

        /// <summary>
        /// ルノーリストウィジェットの位置と大きさ
        /// </summary>
        public string RectRanudListWidget { get; set; } = "";

        /// <summary>
        /// アラガンロットウィジェットの位置と大きさ
        /// </summary>
        public string RectAllaganRotWidget { get; set; } = "";

        /// <summary>
        /// アヴォタイミングウィジェットの位置と大きさ
        /// </summary>
        public string RectAvatorTimingWidget { get; set; } = "";

        /// <summary>
        /// アヴォ位置ウィジェットの位置と大きさ
        /// </summary>
        public string RectAvatorTimingLocationWidget { get; set; } = "";

        /// <summary>
        /// TPメーターウィジェットの位置と大きさ
        /// </summary>
        public string RectTPMeterWidget { get; set; } = "";

        /// <summary>
        /// 拡張ターゲットウィジェットの位置と大きさ
        /// </summary>
        public string RectExtendedTargetWidget { get; set; } = "";

        /// <summary>
        /// アラームウィジェットの位置と大きさ
        /// </summary>
        public string RectAlarmWidget { get; set; } = "";

        /// <summary>
        /// モブハントウィジェットの位置と大きさ
        /// </summary>
        public string RectMobHuntWidget { get; set; } = "";

        /// <summary>
        /// バハ13層ウィジェットの位置と大きさ
        /// </summary>
        public string RectBaha13Widget { get; set; } = "";

        /// <summary>
        /// アレキ零式4層ウィジェットの位置と大きさ
        /// </summary>
        public string RectAlexZero4CarnageWidget { get; set; } = "";

        /// <summary>
        /// ジョブUIウィジェットの位置と大きさ
        /// </summary>
        public string RectJobUIWidget { get; set; } = "";

        /// <summary>
        /// 拡張ターゲット設定画面の位置と大きさ
        /// </summary>
        public string RectEXTargetConfigWindow { get; set; } = "";

        /// <summary>
        /// ジョブUI設定画面の位置と大きさ
        /// </summary>
        public string RectJobUIWindow { get; set; } = "";

        /// <summary>
        /// 拡張ターゲットを自動で選択するかどうか
        /// </summary>
        public bool IsAutoEXTarget { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットの枠が空いていない場合に古いものを押し出すかどうか
        /// </summary>
        public bool IsPopOldEXTarget { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットをゲーム内デザインにあわせるかどうか
        /// </summary>
        public bool IsShowEXTargetGameDesign { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットのステータスを表示するかどうか
        /// </summary>
        public bool IsShowEXTargetStatus { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットのステータスをテキストで表示するかどうか
        /// </summary>
        public bool IsShowEXTargetStatusText { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットのステータスは自分が与えたもののみ表示するかどうか
        /// </summary>
        public bool IsShowEXTargetStatusWithMe { get; set; } = false;

        /// <summary>
        /// 拡張ターゲットのステータス表示最大数（1～9）
        /// </summary>
        public int EXTargetStatusCount { get; set; } = 5;

        /// <summary>
        /// 拡張ターゲット設定（空いている枠に追加）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet0 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（空いている枠に追加）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet0Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（1番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet1 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（1番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet1Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（2番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet2 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（2番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet2Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（3番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet3 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（3番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet3Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（4番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet4 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（4番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet4Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（5番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetSet5 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット設定（5番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetSet5Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（直前に追加したもの）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset0 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（直前に追加したもの）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset0Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（1番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset1 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（1番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset1Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（2番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset2 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（2番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset2Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（3番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset3 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（3番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset3Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（4番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset4 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（4番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset4Mod { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（5番）のホットキー（仮想キーコード、0で未設定）
        /// </summary>
        public int HotKeyEXTargetUnset5 { get; set; } = 0;

        /// <summary>
        /// 拡張ターゲット解除（5番）のホットキーの装飾キー（ALT=1, CTRL=2, SHIFT=4）
        /// </summary>
        public int HotKeyEXTargetUnset5Mod { get; set; } = 0;

        /// <summary>
        /// 独自ジョブUIを表示するかどうか
        /// </summary>
        public bool IsJobUIShow { get; set; } = true;

        /// <summary>
        /// 独自ジョブUIを移動モードにするかどうか
        /// </summary>
        public bool IsJobUIMoveMode { get; set; } = true;

        /// <summary>
        /// TPメーターの位置と倍率を手動で決めるかどうか
        /// </summary>
        public bool IsTPMeterViewManual { get; set; } = false;

        /// <summary>
        /// TPメーターを常に不透明にするかどうか
        /// </summary>
        public bool IsTPMeterIgnoreOpacity { get; set; } = false;

        /// <summary>
        /// TPメーターの倍率（0でウィジェットの拡大率、それ以外は40+20×値％）
        /// </summary>
        public int TPMeterScale { get; set; } = 0;

        /// <summary>
        /// TPメーターの位置補正（横）
        /// </summary>
        public int TPMeterAdjustX { get; set; } = 0;

        /// <summary>
        /// TPメーターの位置補正（縦）
        /// </summary>
        public int TPMeterAdjustY { get; set; } = 0;
    }
}
