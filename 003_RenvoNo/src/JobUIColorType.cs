namespace RenvoNo
{
    /// <summary>
    /// ジョブUIの表示に使う色の種類（名前は data/job_ui.dat の4列目と照合される）
    /// </summary>
    public enum JobUIColorType
    {
        /// <summary>
        /// 既定の色
        /// </summary>
        Default,
    }
}
