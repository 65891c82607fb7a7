namespace RenvoNo
{
	/// <summary>
	/// フォーカスターゲットウィジェット
	/// </summary>
	public class FocusTargetWidget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		public FocusTargetWidget(MainForm mainForm)
			: base(mainForm, "RectFocusTargetWidget")
		{
		}
	}
}
