using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// アヴォタイミング設定ダイアログ（アヴォタイミング・アヴォ位置ウィジェットの親ウィンドウ）
    /// </summary>
    public class AvatorTimingConfigDialog : Form
    {
    }
}
