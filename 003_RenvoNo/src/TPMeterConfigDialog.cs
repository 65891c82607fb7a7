using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// TPメーター設定ダイアログ（TPメーターの親ウィンドウ）
    /// </summary>
    public class TPMeterConfigDialog : Form
    {
    }
}
