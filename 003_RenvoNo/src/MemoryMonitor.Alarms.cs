/*
 * Raises ArrivalPlayerData on demand with the reader's current player, or raises nothing when no
 * game process is found or player info is not available.
 */
using System;
using Sharlayan;

namespace RenvoNo
{
    /// <summary>
    /// ゲームのメモリ監視（プレイヤー情報の通知）
    /// </summary>
    public partial class MemoryMonitor
    {
        /// <summary>
        /// プレイヤー情報到着通知（値はSharlayan.Core.CurrentPlayer）
        /// </summary>
        public event EventHandler<GenericEventArgs> ArrivalPlayerData;

        /// <summary>
        /// 現在のプレイヤー情報をすぐに通知する（ゲームが起動していなければ何もしない）
        /// </summary>
        public void ForceNotifyCurrentPlayer()
        {
            // GetProcess comes first, so Reader is not asked when no game runs.
            if (GetProcess() == null || !Reader.CanGetPlayerInfo())
            {
                return;
            }
            ArrivalPlayerData?.Invoke(this, new GenericEventArgs(Reader.GetCurrentPlayer().CurrentPlayer));
        }
    }
}
