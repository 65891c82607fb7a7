// Stands in for the game-memory reader library (Sharlayan): one chat log line as read from the game.
using System;

namespace Sharlayan.Core
{
    /// <summary>
    /// One chat log line: its time, its two log type bytes and its text.
    /// </summary>
    public class ChatLogItem
    {
        public DateTime TimeStamp { get; set; }

        public short LogType0 { get; set; }

        public short LogType1 { get; set; }

        public string Message { get; set; }
    }
}
