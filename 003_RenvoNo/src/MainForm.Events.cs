using System;

namespace RenvoNo
{
    /// <summary>
    /// メインのウィンドウクラス（各ウィンドウへのデータ到着通知）
    /// </summary>
    public partial class MainForm
    {
        /// <summary>
        /// PC情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalPCData;

        /// <summary>
        /// NPC情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalNPCData;

        /// <summary>
        /// PC・NPC情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalPCNPCData;

        /// <summary>
        /// ターゲット情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalTargetData;

        /// <summary>
        /// プレイヤー情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalPlayerData;

        /// <summary>
        /// ログ取得通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalCaptureLog;

        /// <summary>
        /// アクション情報到着通知
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalActionData;
    }
}
