// Stands in for BouyomiChan: the window that shows a plug-in's settings.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FNF.XmlSerializerSetting;

namespace FNF.BouyomiChanApp
{
    /// <summary>
    /// One tab with a PropertyGrid for each ISettingPropertyGrid field of the plug-in's SettingFormData,
    /// titled by its Title.
    /// </summary>
    public class FormPluginSetting : Form
    {
        public FormPluginSetting(ISettingFormData data)
        {
            this.Text = data.Title;
            this.ClientSize = new Size(480, 360);
            TabControl tabControl = new TabControl();
            tabControl.Dock = DockStyle.Fill;
            foreach (FieldInfo field in data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                ISettingPropertyGrid page = field.GetValue(data) as ISettingPropertyGrid;
                if (page == null)
                {
                    continue;
                }
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.SelectedObject = page;
                if (data.ExpandAll)
                {
                    grid.ExpandAllGridItems();
                }
                TabPage tabPage = new TabPage(page.GetName());
                tabPage.Controls.Add(grid);
                tabControl.TabPages.Add(tabPage);
            }
            this.Controls.Add(tabControl);
        }
    }
}
