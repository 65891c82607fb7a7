using System;
using System.IO;
using System.Windows.Forms;
using Calvivel.Lib.Configure;
using Calvivel.View.ExTreeListView;

namespace CalvivelExample
{
    /// <summary>
    /// Settings of the example, kept in example.xml beside the program.
    /// </summary>
    public class ExampleConfigure : AbstractConfigure
    {
        public int StartCount { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public ExampleConfigure()
        {
            this.FilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example.xml");
        }

        public override void SetDefault()
        {
            this.StartCount = 0;
            this.Width = 480;
            this.Height = 320;
        }
    }

    /// <summary>
    /// A window with a tree in an ExTreeListView; the fold box or a double click opens and closes a node.
    /// The number of starts is counted up and saved at each start; the window size is read from the settings.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            ExampleConfigure conf = AbstractConfigure.LoadXMLConfigure<ExampleConfigure>(new ExampleConfigure().FilePath);
            conf.StartCount++;
            conf.SaveXMLConfigure();

            Form form = new Form();
            form.Text = "Calvivel サンプル（起動 " + conf.StartCount + " 回目）";
            form.Width = conf.Width;
            form.Height = conf.Height;

            ExTreeListView view = new ExTreeListView();
            view.Dock = DockStyle.Fill;
            view.TreeIndent = ExTreeListView.Indent.Icon;
            view.FullRowSelect = true;
            view.Columns.Add("名前", 200);
            view.Columns.Add("数", 80);
            form.Controls.Add(view);

            ExTreeListViewItem food = AddNode(view, null, "食材", "3");
            ExTreeListViewItem fish = AddNode(view, food, "魚", "2");
            AddNode(view, fish, "マグロ", "1");
            AddNode(view, fish, "サバ", "4");
            AddNode(view, food, "塩", "10");
            ExTreeListViewItem tool = AddNode(view, null, "道具", "1");
            AddNode(view, tool, "包丁", "1");
            view.Items.Add(food);
            view.Items.Add(tool);
            food.Expand();
            fish.Expand();

            Application.Run(form);
        }

        private static ExTreeListViewItem AddNode(ExTreeListView view, ExTreeListViewItem parent, string name, string count)
        {
            ExTreeListViewItem item = new ExTreeListViewItem(view, parent);
            item.Text = name;
            item.SubItems.Add(count);
            if (parent != null)
                parent.Children.Add(item);
            return item;
        }
    }
}
