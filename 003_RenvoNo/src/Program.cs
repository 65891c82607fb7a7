/*
 * Enables visual styles before any control is created, then runs MainForm's message loop on an STA
 * thread until that form closes.
 */
using System;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// メインエントリポイント
    /// </summary>
    static class Program
    {
        /// <summary>
        /// メインエントリポイント
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
