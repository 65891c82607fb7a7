using System.Text;
using System.Windows.Forms;

namespace RenvoNo
{
	/// <summary>ウィジェット結合用データクラス</summary>
	public class WidgetJoinData
	{
		/// <summary>結合ウィジェット</summary>
		public BaseWidget JoinWidget { get; set; }
		/// <summary>ウィジェット結合辺</summary>
		public JoinSide Side { get; set; }
		/// <summary>ウィジェット結合辺定義列挙子
		/// <para>辺によって名付けルールが異なる。</para>
		/// <para>上辺・下辺は左から右。右辺・左辺は上から下。</para>
		/// </summary>
		public enum JoinSide
		{
			/// <summary>
			/// Listed clockwise from the top-left corner. Each name is the side followed by the end
			/// of that side.
			/// </summary>
			TopLeft,
			TopRight,
			RightTop,
			RightBottom,
			BottomRight,
			BottomLeft,
			LeftBottom,
			LeftTop
		}

		/// <summary>文字列変換</summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("WidgetJoinData [");
			// A null widget prints "WidgetJoinData [null]" with no side. Otherwise the output is
			// like "WidgetJoinData [RenvoNo.CurrentTargetWidget, TopLeft]".
			if (JoinWidget == null) {
				sb.Append("null");
			} else {
				sb.Append(JoinWidget.GetType().ToString());
				sb.Append(", ");
				sb.Append(Side);
			}
			sb.Append("]");
			return sb.ToString();
		}
	}
}
