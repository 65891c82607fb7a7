/*
 * Hosts each Calvivel list and tree-list control in a shown form and checks the rows, selections
 * and column widths it ends up with. It also round-trips a settings class through its XML file and
 * checks text shortening against widths measured with the same Graphics and Font. Each test gets a
 * fresh form from the field initializer. Dispose closes that form and deletes the settings file,
 * whose static path is shared by every test in the run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calvivel.Lib.Configure;
using Calvivel.View.ExListView;
using Calvivel.View.ExTreeListView;
using Xunit;

namespace RenvoNo.Tests.Calvivel
{
    using Utility = global::Calvivel.View.ExListView.Utility;

    /// <summary>
    /// The library's controls inside a shown form, and its settings and text helpers.
    /// </summary>
    public class CalvivelTests : IDisposable
    {
        public class SampleConfigure : AbstractConfigure
        {
            /// <summary>
            /// Being static, this one random temp path is shared by every instance and by Dispose.
            /// </summary>
            public static string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "calvivel-test-" + Guid.NewGuid().ToString("N") + ".xml");
            public string Name { get; set; }

            public SampleConfigure()
            {
                this.FilePath = Path;
            }

            public override void SetDefault()
            {
                // The load test expects this default back when the file is missing or unreadable.
                this.Name = "既定";
            }
        }

        private readonly Form form = new Form();

        public void Dispose()
        {
            form.Dispose();
            // File.Delete does not throw for a missing file, so tests that never write it are
            // unaffected.
            File.Delete(SampleConfigure.Path);
        }

        /// <summary>
        /// Shows the form and pumps messages with DoEvents before the test drives the control. The
        /// same control is returned, so it can wrap a new expression.
        /// </summary>
        private T Show<T>(T control) where T : Control
        {
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }

        private static string[] Texts(ListView view)
        {
            return view.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Only children are linked into a parent's Children. Roots stay detached until the caller
        /// adds them to view.Items.
        /// </summary>
        private static ExTreeListViewItem Node(ExTreeListView view, ExTreeListViewItem parent, string text)
        {
            ExTreeListViewItem item = new ExTreeListViewItem(view, parent);
            item.Text = text;
            if (parent != null)
                parent.Children.Add(item);
            return item;
        }

        [Fact]
        public void TreeList_ExpandInsertsChildren_CollapseRemovesSubtree_ReExpandBringsNestedBack()
        {
            ExTreeListView view = Show(new ExTreeListView { TreeIndent = ExTreeListView.Indent.Icon });
            view.Columns.Add("名前", 120);
            ExTreeListViewItem a = Node(view, null, "A"), a1 = Node(view, a, "A1"), b = Node(view, null, "B");
            Node(view, a1, "A1a");
            Node(view, a1, "A1b");
            Node(view, a, "A2");
            ExTreeListViewItem b1 = Node(view, b, "B1");
            view.Items.Add(a);
            view.Items.Add(b);

            // Expanding twice must not insert the children twice. b1 has no children, and b is
            // still collapsed, so expanding b1 adds no rows.
            a.Expand();
            a.Expand();
            a1.Expand();
            b1.Expand();
            Application.DoEvents();
            Assert.Equal(new[] { "A", "A1", "A1a", "A1b", "A2", "B" }, Texts(view));

            // Collapse drops the whole visible subtree, yet a1 keeps its expanded flag. That is
            // why re-expanding a brings A1a and A1b back.
            a.Collapse();
            Assert.Equal(new[] { "A", "B" }, Texts(view));
            Assert.True(a1.IsExpand);

            b.Expand();
            a.Expand();
            Application.DoEvents();
            Assert.Equal(new[] { "A", "A1", "A1a", "A1b", "A2", "B", "B1" }, Texts(view));
        }

        [Fact]
        public void ListView_SelectOne_ShiftRangeInEitherOrder_CtrlToggle_PanelMirrorsRows()
        {
            ExListView list = Show(new ExListView());
            FixedHeaderPanel panel = new FixedHeaderPanel { ParentView = list };
            list.SyncNamePanel = panel;
            list.IsFixedFirstColumn = false;
            form.Controls.Add(panel);
            list.Columns.Add("名前", 100);
            for (int i = 0; i < 6; i++)
                list.Items.Add("行" + i);
            Func<int[]> selected = () => list.Items.Cast<ListViewItem>().Where(i => i.Selected).Select(i => i.Index).ToArray();

            list.SelectItems(2);
            Assert.Equal(new[] { 2 }, selected());
            // Shift ranges are inclusive and order-free: (4,1) selects 1 to 4, then (3,5) replaces
            // it with 3 to 5.
            list.SelectItemsWithShiftKey(4, 1);
            Assert.Equal(new[] { 1, 2, 3, 4 }, selected());
            list.SelectItemsWithShiftKey(3, 5);
            Assert.Equal(new[] { 3, 4, 5 }, selected());
            // Ctrl toggles: row 4 goes off, row 0 comes on, and 6 (past the last row) changes
            // nothing, leaving 0, 3 and 5.
            list.SelectItemsWithCtrlKey(4);
            list.SelectItemsWithCtrlKey(0);
            list.SelectItemsWithCtrlKey(6);
            Assert.Equal(new[] { 0, 3, 5 }, selected());

            panel.SyncData();
            Assert.Equal(Texts(list), panel.Items.Select(i => i.Text).ToArray());
            Assert.Equal(new[] { true, false, false, true, false, true }, panel.Items.Select(i => i.Selected).ToArray());

            // Index 9, past the six rows, leaves no row selected.
            list.SelectItems(9);
            Assert.Empty(selected());
        }

        [Fact]
        public void ListView_HideThenShowColumns_GivesOldWidthBack_IgnoresColumnZeroAndUnknown()
        {
            ExListView list = Show(new ExListView());
            list.Columns.Add("名前", 100);
            list.Columns.Add("数", 80);
            list.Columns.Add("備考", 60);

            // Hidden columns get width 0, while column 0 and the unknown index 7 are left alone.
            // Hiding column 1 again must not lose its remembered width of 80.
            list.HideColumns(new[] { 1, 0, 7 });
            list.HideColumns(new[] { 1 });
            Assert.Equal(new[] { 100, 0, 60 }, list.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToArray());

            // Column 1 gets 80 back; 0, the unknown 7 and the never-hidden 2 keep their widths.
            list.ShowColumns(new[] { 1, 0, 7, 2 });
            Assert.Equal(new[] { 100, 80, 60 }, list.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToArray());
        }

        [Fact]
        public void LoadXMLConfigure_MissingOrBrokenFileGivesSavedDefaults_SavedFileLoads()
        {
            // With no file, the load gives SetDefault's value and also writes it to the file.
            SampleConfigure conf = AbstractConfigure.LoadXMLConfigure<SampleConfigure>(SampleConfigure.Path);
            Assert.Equal("既定", conf.Name);
            Assert.Contains("既定", File.ReadAllText(SampleConfigure.Path));

            // Truncated XML falls back to the defaults the same way.
            File.WriteAllText(SampleConfigure.Path, "<SampleConfigure><Name>");
            Assert.Equal("既定", AbstractConfigure.LoadXMLConfigure<SampleConfigure>(SampleConfigure.Path).Name);

            conf.Name = "保存した値";
            conf.SaveXMLConfigure();
            Assert.Equal("保存した値", AbstractConfigure.LoadXMLConfigure<SampleConfigure>(SampleConfigure.Path).Name);
        }

        [Fact]
        public void GetEllipsedText_ShortensOnlyWhatDoesNotFit()
        {
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10))
            {
                string text = "固定ヘッダの見出しテキスト";
                int width = (int)g.MeasureString(text, font).Width;

                Assert.Equal(text, Utility.GetEllipsedText(text, g, font, new Rectangle(0, 0, width + 1, 20)));
                string shortText = Utility.GetEllipsedText(text, g, font, new Rectangle(0, 0, width / 2, 20));
                Assert.EndsWith("...", shortText);
                Assert.StartsWith(shortText.Substring(0, shortText.Length - 3), text);
                Assert.True(g.MeasureString(shortText, font).Width <= width / 2);
                // With kept = shortText.Length - 3, this takes kept + 1 characters plus "...". It
                // must overflow, so the kept prefix is the longest that fits.
                Assert.True(g.MeasureString(text.Substring(0, shortText.Length - 2) + "...", font).Width > width / 2);
                // A 1-pixel box leaves only the ellipsis.
                Assert.Equal("...", Utility.GetEllipsedText(text, g, font, new Rectangle(0, 0, 1, 20)));
            }
        }
    }
}
