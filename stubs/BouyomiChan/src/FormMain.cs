// Stands in for BouyomiChan: the host's main form, its voice controls and its plug-in list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FNF.BouyomiChanApp
{
    /// <summary>
    /// Main window: voice, speed, tone and volume that plug-ins read, and the loaded plug-ins with their settings.
    /// </summary>
    public class FormMain : Form
    {
        public TrackBar trackBarVolume;
        public TrackBar trackBarSpeed;
        public TrackBar trackBarTone;
        public ComboBox comboBoxVoiceType;

        /// <summary>
        /// Plug-ins begun when the form is first shown and ended when it closes.
        /// </summary>
        public List<IPlugin> Plugins = new List<IPlugin>();

        private ListBox listBoxPlugins;

        public FormMain()
        {
            this.Text = "棒読みちゃん";
            this.ClientSize = new Size(420, 330);

            this.comboBoxVoiceType = new ComboBox();
            this.comboBoxVoiceType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxVoiceType.Items.AddRange(Enum.GetNames(typeof(VoiceType)));
            this.comboBoxVoiceType.SelectedIndex = 0;
            this.trackBarSpeed = NewTrackBar(50, 300, 100);
            this.trackBarTone = NewTrackBar(50, 200, 100);
            this.trackBarVolume = NewTrackBar(0, 100, 100);
            AddRow("声質", this.comboBoxVoiceType, 10);
            AddRow("速度", this.trackBarSpeed, 45);
            AddRow("音程", this.trackBarTone, 95);
            AddRow("音量", this.trackBarVolume, 145);

            this.listBoxPlugins = new ListBox();
            this.listBoxPlugins.SetBounds(10, 200, 290, 120);
            this.Controls.Add(this.listBoxPlugins);
            Button buttonSetting = new Button();
            buttonSetting.Text = "プラグイン設定";
            buttonSetting.SetBounds(310, 200, 100, 30);
            buttonSetting.Click += (s, e) => ShowPluginSetting();
            this.Controls.Add(buttonSetting);

            this.Shown += (s, e) => BeginPlugins();
            this.FormClosed += (s, e) => EndPlugins();
        }

        private static TrackBar NewTrackBar(int min, int max, int value)
        {
            TrackBar trackBar = new TrackBar();
            trackBar.Minimum = min;
            trackBar.Maximum = max;
            trackBar.Value = value;
            trackBar.TickFrequency = 10;
            return trackBar;
        }

        private void AddRow(string caption, Control control, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.SetBounds(10, top + 4, 50, 20);
            control.SetBounds(70, top, 340, 45);
            this.Controls.Add(label);
            this.Controls.Add(control);
        }

        private void BeginPlugins()
        {
            foreach (IPlugin plugin in this.Plugins)
            {
                plugin.Begin();
                this.listBoxPlugins.Items.Add(plugin.Name + " " + plugin.Version);
            }
            if (this.listBoxPlugins.Items.Count > 0)
            {
                this.listBoxPlugins.SelectedIndex = 0;
            }
        }

        private void EndPlugins()
        {
            foreach (IPlugin plugin in this.Plugins)
            {
                plugin.End();
            }
        }

        private void ShowPluginSetting()
        {
            if (this.listBoxPlugins.SelectedIndex < 0 || this.Plugins[this.listBoxPlugins.SelectedIndex].SettingFormData == null)
            {
                return;
            }
            new FormPluginSetting(this.Plugins[this.listBoxPlugins.SelectedIndex].SettingFormData).Show(this);
        }
    }
}
