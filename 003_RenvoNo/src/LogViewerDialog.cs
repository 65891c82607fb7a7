using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// ログビューア（未完成：メイン画面のボタンは無効のまま）
    /// </summary>
    public partial class LogViewerDialog : Form
    {
        /// <summary>
        /// メイン画面
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mainForm">メイン画面</param>
        public LogViewerDialog(MainForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
        }
    }
}
