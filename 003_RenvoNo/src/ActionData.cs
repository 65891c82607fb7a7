/*
 * Holds one action's classification flags and its combo predecessors, and renders them as a
 * compact one-line summary. The constructor gives every field it sets a non-null starting value,
 * so ToString and code that adds to ComboFromList need no null checks for those fields. The
 * summary lists only flags that are true, so an action with no flags prints just its name in
 * braces.
 */
using System.Collections.Generic;
using System.Text;

namespace RenvoNo
{
	/// <summary>アクション計算用データクラス</summary>
	public class ActionData
	{
		/// <summary>アクション固有ID</summary>
		public int Id { get; set; }
		/// <summary>アクション名</summary>
		public string Name { get; set; }
		/// <summary>発動ジョブ</summary>
		public string Job { get; set; }
		/// <summary>攻撃アクションであるか否か</summary>
		public bool IsAttack { get; set; }
		/// <summary>回復アクションであるか否か</summary>
		public bool IsHeal { get; set; }
		/// <summary>範囲アクションであるか否か</summary>
		public bool IsAreaEffect { get; set; }
		/// <summary>継続アクションであるか否か</summary>
		public bool IsTimeEffect { get; set; }
		/// <summary>バフアクションであるか否か</summary>
		public bool IsBuff { get; set; }
		/// <summary>デバフアクションであるか否か</summary>
		public bool IsDebuff { get; set; }
		/// <summary>コンボ元 値コピー用</summary>
		public string ComboFromListStr { get; set; }
		/// <summary>コンボ時元アクションリスト</summary>
		public List<ActionData> ComboFromList { get; set; }
		/// <summary>計算から除外するものであるかどうか</summary>
		public bool IsExclude { get; set; }
		/// <summary>コンボ判定に使用するか否か</summary>
		public bool IsComboCheckHelper { get; set; }

		/// <summary>コンストラクタ</summary>
		public ActionData()
		{
			this.Id = 0;
			this.Name = "";
			this.IsAttack = false;
			this.IsHeal = false;
			this.IsAreaEffect = false;
			this.IsTimeEffect = false;
			this.IsBuff = false;
			this.IsDebuff = false;
			// An empty ComboFromListStr is what ToString reads as "no combo". ComboFromList starts
			// as an empty list so entries can be added to it directly.
			this.ComboFromListStr = "";
			this.ComboFromList = new List<ActionData>();
			this.IsExclude = false;
			this.IsComboCheckHelper = false;
		}

		/// <summary>文字列変換</summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// Builds "{Name", then one tag for each true flag in a fixed order, then the combo
			// text. For example, Name "A" with IsAttack and IsAreaEffect gives "{A, 攻撃, 範囲}".
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append(this.Name);
			if (this.IsAttack) {
				sb.Append(", 攻撃");
			}
			if (this.IsHeal) {
				sb.Append(", 回復");
			}
			if (this.IsAreaEffect) {
				sb.Append(", 範囲");
			}
			if (this.IsTimeEffect) {
				sb.Append(", 継続");
			}
			if (this.IsBuff) {
				sb.Append(", buff");
			}
			if (this.IsDebuff) {
				sb.Append(", debuff");
			}
			// The combo part is skipped only when the string is exactly empty, which is the
			// constructor's default.
			if (!"".Equals(this.ComboFromListStr)) {
				sb.Append(", コンボ:");
				sb.Append(this.ComboFromListStr);
			}
			sb.Append("}");

			return sb.ToString();
		}
	}
}
