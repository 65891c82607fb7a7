namespace RenvoNo
{
	/// <summary>
	/// アヴォ位置ウィジェット
	/// </summary>
	public class AvatorTimingLocationWidget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="atConfigDialog">アヴォタイミング設定ダイアログ</param>
		public AvatorTimingLocationWidget(MainForm mainForm, AvatorTimingConfigDialog atConfigDialog)
			: base(mainForm, "RectAvatorTimingLocationWidget")
		{
		}
	}
}
