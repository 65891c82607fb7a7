/*
 * Counts of NQ and HQ results for one named item, linked to its list row.
 */
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// アイテム採集情報。
    /// </summary>
    public class GatherData
    {
        public string Name { get; set; }

        public int CountNQ { get; set; }

        public int CountHQ { get; set; }

        public ListViewItem LVItem { get; set; }
    }
}
