/*
 * A plain holder for one log record: raw and adjusted timestamps, two type codes, a name and a
 * message.
 */
namespace RenvoNo
{
	/// <summary>ログ保存用クラス</summary>
	public class LogObject
	{
		/// <summary>生タイムスタンプ</summary>
		public long RawTime { get; set; }
		public long AdjustTime { get; set; }
		public int LogType0 { get; set; }
		public int LogType1 { get; set; }
		public string Name { get; set; }
		public string Message { get; set; }
	}
}
