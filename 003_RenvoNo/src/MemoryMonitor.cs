/*
 * Keeps one eagerly built MemoryMonitor and finds the running game client by process name. The
 * 64-bit name is searched first, so if both clients run the 64-bit one is returned, with IsWin64
 * telling which name matched.
 */
using System.Diagnostics;

namespace RenvoNo
{
    /// <summary>
    /// ゲームのメモリ監視（ゲームプロセスの取得）
    /// </summary>
    public partial class MemoryMonitor
    {
        /// <summary>
        /// 64bit版クライアント(DirectX 11)のプロセス名
        /// </summary>
        private const string PROCESS_NAME_WIN64 = "ffxiv_dx11";

        /// <summary>
        /// 32bit版クライアント(DirectX 9)のプロセス名
        /// </summary>
        private const string PROCESS_NAME_WIN32 = "ffxiv";

        /// <summary>
        /// 唯一のインスタンス
        /// </summary>
        public static MemoryMonitor Instance { get; } = new MemoryMonitor();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private MemoryMonitor()
        {
        }

        /// <summary>
        /// 起動中のゲームプロセスを取得する
        /// </summary>
        /// <returns>ゲームプロセス（起動していなければnull）</returns>
        public ProcessData GetProcess()
        {
            Process[] processes = Process.GetProcessesByName(PROCESS_NAME_WIN64);
            if (processes.Length > 0)
            {
                // With several matches the first array element is taken; that order is not
                // guaranteed.
                return new ProcessData() { Process = processes[0], IsWin64 = true };
            }

            processes = Process.GetProcessesByName(PROCESS_NAME_WIN32);
            if (processes.Length > 0)
            {
                return new ProcessData() { Process = processes[0], IsWin64 = false };
            }

            // Null means neither name is running; ForceNotifyCurrentPlayer then does nothing.
            return null;
        }
    }
}
