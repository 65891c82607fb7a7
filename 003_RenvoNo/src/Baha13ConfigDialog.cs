using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// クルザスバハ13層攻略設定ダイアログ（バハ13層ウィジェットの親ウィンドウ）
    /// </summary>
    public class Baha13ConfigDialog : Form
    {
    }
}
