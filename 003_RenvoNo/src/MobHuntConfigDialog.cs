using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// モブハント設定ダイアログ（モブハントウィジェットの親ウィンドウ）
    /// </summary>
    public class MobHuntConfigDialog : Form
    {
    }
}
