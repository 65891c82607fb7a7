using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// [ALLAGAN ROT HELPER] 設定ダイアログ（ステータス表示ダイアログの親ウィンドウ）
    /// </summary>
    public class AllaganRotConfigDialog : Form
    {
    }
}
