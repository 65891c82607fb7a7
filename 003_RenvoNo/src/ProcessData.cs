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
    }
}
