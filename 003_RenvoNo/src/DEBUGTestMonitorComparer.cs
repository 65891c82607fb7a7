/*
 * Orders ListView rows for a debug monitor. Rows titled "ID", "TargetID" and "Name" come first, in
 * that order. Next come rows whose text starts with "cast" in any case, then rows with a pink
 * background, and finally the rest in string order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace RenvoNo
{
	#region Comparer

	/// <summary>ListView用ソート処理</summary>
	internal class DEBUGTestMonitorComparer : IComparer
	{
		/// <summary>セル比較</summary>
		/// <param name="obj0">セル0</param>
		/// <param name="obj1">セル1</param>
		public int Compare(Object obj0, Object obj1)
		{
			int ret = 0;

			ListViewItem item0 = (ListViewItem)obj0;
			ListViewItem item1 = (ListViewItem)obj1;

			if ("ID".Equals(item0.Text)) {
				return -1;
			}
			if ("ID".Equals(item1.Text)) {
				return 1;
			}

			if ("TargetID".Equals(item0.Text)) {
				return -1;
			}
			if ("TargetID".Equals(item1.Text)) {
				return 1;
			}

			if ("Name".Equals(item0.Text)) {
				return -1;
			}
			if ("Name".Equals(item1.Text)) {
				return 1;
			}

			// Each "cast" row scores 1, and subtracting sort0 from sort1 puts it before the
			// others. For example, "Cast1" against "hp" gives 0 − 1 = −1, so "Cast1" sorts first.
			int sort0 = (item0.Text.ToLower().StartsWith("cast")) ? 1 : 0;
			int sort1 = (item1.Text.ToLower().StartsWith("cast")) ? 1 : 0;

			ret = sort1 - sort0;

			if (ret == 0) {
				// Highlighted rows first
				sort0 = (item0.BackColor == Color.Pink) ? 1 : 0;
				sort1 = (item1.BackColor == Color.Pink) ? 1 : 0;

				ret = sort1 - sort0;
				if (ret == 0) {
					// Rest
					ret = item0.Text.CompareTo(item1.Text);
				}
			}

			return ret;
		}
	}

	#endregion
}
