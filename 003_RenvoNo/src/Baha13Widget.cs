namespace RenvoNo
{
	/// <summary>
	/// クルザスバハ13層攻略ウィジェット
	/// </summary>
	public class Baha13Widget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="parent">親設定ダイアログ</param>
		public Baha13Widget(MainForm mainForm, Baha13ConfigDialog parent)
			: base(mainForm, "RectBaha13Widget")
		{
		}
	}
}
