/*
 * Starts the updater's Windows Forms message loop on an STA thread, with visual styles and GDI+
 * text rendering, and runs until MainForm closes.
 */
using System;
using System.Windows.Forms;

namespace RenvoNoUpdater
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
