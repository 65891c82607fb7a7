namespace RenvoNo
{
	/// <summary>
	/// アラームウィジェット
	/// </summary>
	public class AlarmWidget : BaseWidget
	{
		/// <summary>コンストラクタ（WidgetManagerが生成する）</summary>
		/// <param name="mainForm">メインフォーム</param>
		/// <param name="alarmData">アラームデータ</param>
		public AlarmWidget(MainForm mainForm, AlarmData alarmData)
			: base(mainForm, "RectAlarmWidget")
		{
		}
	}
}
