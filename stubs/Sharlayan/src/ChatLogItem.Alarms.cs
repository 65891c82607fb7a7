// Stands in for the game-memory reader library (Sharlayan): when a chat line was written.
using System;

namespace Sharlayan.Core
{
    public partial class ChatLogItem
    {
        public DateTime TimeStamp { get; set; }
    }
}
