namespace RenvoNo
{
    /// <summary>
    /// アラーム発生時の処理タイプ（Consts.RUNTYPE_*と同じ番号）
    /// </summary>
    public enum RunType
    {
        /// <summary>
        /// 受信メッセージを読み上げる
        /// </summary>
        ReadMessage = Consts.RUNTYPE_READ_MESSAGE,
        /// <summary>
        /// 固定メッセージを読み上げる
        /// </summary>
        Read = Consts.RUNTYPE_READ_FIXEDMESSAGE,
        /// <summary>
        /// 効果音を再生する
        /// </summary>
        PlaySound = Consts.RUNTYPE_PLAY_SOUND,
    }
}
