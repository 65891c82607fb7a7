namespace RenvoNo
{
	/// <summary>
	/// ヘイトリストウィジェット
	/// </summary>
	public class HateListWidget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		public HateListWidget(MainForm mainForm)
			: base(mainForm, "RectHateListWidget")
		{
		}
	}
}
