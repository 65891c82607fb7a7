using System;
using Sharlayan.Models.ReadResults;

namespace RenvoNo
{
    /// <summary>
    /// アクター情報（PC、NPC、モンスター）のイベント引数
    /// </summary>
    public class ActorResultEventArgs : EventArgs
    {
        /// <summary>
        /// 読み取ったアクター情報
        /// </summary>
        public ActorResult Value { get; set; }
    }
}
