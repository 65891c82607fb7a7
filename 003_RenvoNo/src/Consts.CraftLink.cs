namespace RenvoNo
{
    /// <summary>
    /// Constants of the crafter simulator link: the kinds of data sent and the craft results.
    /// </summary>
    public partial class Consts
    {
        // クラフタシミュ連携データの種類
        public const int LINKDATATYPE_NONE           = 0;
        public const int LINKDATATYPE_STATUS         = 1; // ジョブデータ
        public const int LINKDATATYPE_ACTION         = 2; // 生産アクション
        public const int LINKDATATYPE_CRAFT_START    = 3; // 製作開始
        public const int LINKDATATYPE_CRAFT_COMPLETE = 4; // 製作終了

        // 製作結果
        public const int CRAFTRESULT_SUCCESS = 0; // 完成
        public const int CRAFTRESULT_FAILURE = 1; // 失敗
        public const int CRAFTRESULT_CANCEL  = 2; // 中止
    }
}
