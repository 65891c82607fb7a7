namespace RenvoNo
{
	/// <summary>
	/// アヴォタイミングウィジェット
	/// </summary>
	public class AvatorTimingWidget : BaseWidget
	{
		/// <summary>塔の方角（PhaseData.TowerListの要素）</summary>
		public enum TowerDirection
		{
		}

		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="atConfigDialog">アヴォタイミング設定ダイアログ</param>
		public AvatorTimingWidget(MainForm mainForm, AvatorTimingConfigDialog atConfigDialog)
			: base(mainForm, "RectAvatorTimingWidget")
		{
		}
	}
}
