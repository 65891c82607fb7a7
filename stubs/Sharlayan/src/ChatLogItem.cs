// Stands in for the game-memory reader library (Sharlayan): one chat log line.
namespace Sharlayan.Core
{
    /// <summary>
    /// A chat line with its two type codes.
    /// </summary>
    public partial class ChatLogItem
    {
        public short LogType0 { get; set; }

        public short LogType1 { get; set; }

        public string Message { get; set; }
    }
}
