namespace RenvoNo
{
	/// <summary>
	/// アレキサンダー零式４層サポートウィジェット
	/// </summary>
	public class AlexZero4CarnageWidget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		public AlexZero4CarnageWidget(MainForm mainForm)
			: base(mainForm, "RectAlexZero4CarnageWidget")
		{
		}
	}
}
