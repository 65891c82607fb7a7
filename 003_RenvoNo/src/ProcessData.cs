using System.Diagnostics;

namespace RenvoNo
{
    /// <summary>
    /// The game process and whether it runs as 64-bit.
    /// </summary>
    public class ProcessData
    {
        public Process Process { get; set; }

        public bool IsWin64 { get; set; }

        /// <summary>
        /// The game process's id, for callers that compare it as a Process.
        /// </summary>
        public int Id
        {
            get { return this.Process.Id; }
        }

        /// <summary>
        /// Lets callers that hold the game process as a Process take it directly; null stays null.
        /// </summary>
        public static implicit operator Process(ProcessData data)
        {
            return data == null ? null : data.Process;
        }
    }
}
