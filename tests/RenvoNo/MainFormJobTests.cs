using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using RenvoNo;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The chat reader's jobs, each from the main window.
    /// </summary>
    public class MainFormJobTests : IDisposable
    {
        private readonly Harness h = new Harness();

        public void Dispose()
        {
            h.Dispose();
        }

        private static AlarmData Rule(string type, string condition, RunType run, int voice, string fixedMessage = "", bool readName = false, bool enabled = true, string sound = "")
        {
            AlarmData ad = new AlarmData { Enabled = enabled, Name = type + condition, MessageCondition = condition, RunType = (int)run, VoiceType = voice, FixedMessage = fixedMessage, IsReadName = readName, SoundFile = sound };
            ad.MessageTypeList.Add(type);
            return ad;
        }

        /// <summary>
        /// Takes the next talk within 10 s. These rules send speed, tone and volume as -1.
        /// </summary>
        private void AssertTalk(int voice, string text)
        {
            Talk talk;
            Assert.True(h.Talks.TryTake(out talk, 10000), "no talk for " + text);
            Assert.Equal(text, talk.Text);
            Assert.Equal(voice, talk.Voice);
            Assert.Equal(new short[] { -1, -1, -1 }, new[] { talk.Speed, talk.Tone, talk.Volume });
        }

        [Fact]
        public void Monitoring_LabelFollowsTheGameAndTheButton()
        {
            h.Open();
            List<string> seen = new List<string>();
            // Records every text, so the short-lived search label can be checked after it is
            // replaced.
            h.On(() => h.F<Label>("lbMonitorStatus").TextChanged += (s, e) => seen.Add(((Label)s).Text));

            h.Click("btnMonitor");
            // The chat file does not exist yet. Creating it moves the status on to monitoring.
            Harness.Wait(() => "FF14未起動" == h.Status);
            File.WriteAllText(h.ChatFile, "");
            Harness.Wait(() => "ログ監視中" == h.Status);
            Assert.Contains(seen, s => s.StartsWith("ログ検索中("));

            h.Click("btnMonitor");
            // Stopping takes effect at once, without a wait.
            Assert.Equal("監視停止中", h.Status);
            Assert.Equal("監視開始", h.On(() => h.F<Button>("btnMonitor").Text));
        }

        [Fact]
        public void ChatLines_RunTheirRule_SpeakPlayOrStaySilent()
        {
            string wav = Path.Combine(h.Dir, "beep.wav");
            File.WriteAllBytes(wav, new byte[] { 0x52, 0x49, 0x46, 0x46, 36, 0, 0, 0, 0x57, 0x41, 0x56, 0x45 });
            // A line already in the file before monitoring starts. Only three talks are expected
            // below, so it is never spoken.
            h.Chat(Harness.Line(1, 10, "Old", "hello from the backlog"));
            // The static player is cleared, so the NotNull at the end shows that the sound rule
            // created it.
            typeof(Utility).GetField("soundPlayer", Harness.Any).SetValue(null, null);
            h.Open();
            h.On(() => h.Form.Config.AlarmList.AddRange(new[]
            {
                Rule("say", "", RunType.Read, 8, "never", enabled: false),
                Rule("say", "^hello", RunType.ReadMessage, 2, readName: true),
                Rule("party", "", RunType.Read, 3, "fixed text"),
                Rule("tell", "", RunType.PlaySound, 0, sound: wav),
            }));
            h.StartMonitoring();

            // Eve's type has no rule, Dan's message does not match ^hello, Bob's type reads fixed
            // text, and Carol's plays the sound. The last line's tail bytes expand to a phrase
            // from fixed_phrase.dat.
            h.Chat(Harness.Line(2, 10, "Alice", "hello there"),
                Harness.Line(3, 11, "Eve", "hello, no rule for shout"),
                Harness.Line(4, 10, "Dan", "bye, no enabled rule matches"),
                Harness.Line(5, 14, "Bob", "anything"),
                Harness.Line(6, 13, "Carol", "psst"),
                Harness.Line(7, 10, "Alice", "hello ", 0x02, 0x2E, 0x03, 0xA1, 0xFF, 0x03, 0x20, 0x66, 0x72, 0x69, 0x65, 0x6E, 0x64));

            AssertTalk(2, "Alice。hello there");
            AssertTalk(3, "fixed text");
            AssertTalk(2, "Alice。hello <こんにちは> friend");
            Talk extra;
            // No fourth talk: the disabled rule, the unmatched lines and the sound rule speak
            // nothing.
            Assert.False(h.Talks.TryTake(out extra, 500));
            Assert.NotNull(typeof(Utility).GetField("soundPlayer", Harness.Any).GetValue(null));
        }

        [Fact]
        public void ChatLines_OneThatDoesNotParse_IsSkippedAndMonitoringGoesOn()
        {
            // A line with no name field, already in the backlog.
            h.Chat(Encoding.UTF8.GetBytes("0000000A000A:no name in the backlog"));
            h.Open();
            h.On(() =>
            {
                h.F<CheckBox>("chkSaveLog").Checked = true;
                h.Form.Config.AlarmList.Add(Rule("say", "", RunType.ReadMessage, 1));
            });
            h.StartMonitoring();
            List<string> seen = new List<string>();
            h.On(() => h.F<Label>("lbMonitorStatus").TextChanged += (s, e) => seen.Add(((Label)s).Text));

            h.Chat(Encoding.UTF8.GetBytes("0000000B000A:no name"));
            // Lets the reader pass the bad line before the good one arrives.
            System.Threading.Thread.Sleep(500);
            h.Chat(Harness.Line(12, 10, "Alice", "still read"));

            AssertTalk(1, "still read");
            Harness.Wait(() => File.Exists(h.DayLog) && File.ReadAllText(h.DayLog).Contains("still read"));
            // The status label never changed, so monitoring did not stop or restart over the bad
            // line.
            Assert.Empty(seen);
            // Day log columns are time in decimal, 0, type, name, message. The bad lines are left
            // out.
            Assert.Equal(new[] { "12\t0\t10\tAlice\tstill read" }, File.ReadAllLines(h.DayLog, Encoding.UTF8));
        }

        [Fact]
        public void TestButton_SendsTheTestPhraseToBouyomiChan()
        {
            h.Open();
            // PerformClick does nothing on a button that cannot be selected, so its tab is shown
            // first.
            h.On(() => h.F<TabControl>("mainTabControl").SelectedIndex = 1);
            h.Click("btnTestBouyomi");
            AssertTalk(0, "読み上げテストを行います。音声が聞こえますか？");
        }

        [Fact]
        public void Rules_AddedEditedReorderedDisabledDeleted_KeptInConfig()
        {
            h.Open();
            Func<Form, bool> isDialog = f => f is AlarmConfigDialog;
            Action<Form, string, string, string> fill = (d, name, type, condition) => h.On(() =>
            {
                Harness.F<TextBox>(d, "tbName").Text = name;
                CheckedListBox types = Harness.F<CheckedListBox>(d, "clbMessageType");
                types.SetItemChecked(types.Items.IndexOf(type), true);
                Harness.F<TextBox>(d, "tbCondition").Text = condition;
            });
            // BeginInvoke, because OK may put up a message box, which blocks.
            Action<Form> ok = d => d.BeginInvoke(new MethodInvoker(() => Harness.F<Button>(d, "btnOK").PerformClick()));

            Form dialog = h.Modal("btnNew", isDialog);
            // "([a" is not a valid pattern. OK shows a message box and the dialog stays open.
            fill(dialog, "a", "say", "([a");
            ok(dialog);
            h.AnswerMessageBox();
            Assert.True(h.On(() => dialog.Visible));
            h.On(() => Harness.F<TextBox>(dialog, "tbCondition").Text = "hello");
            ok(dialog);
            Harness.Wait(() => 1 == h.On(() => h.Form.Config.AlarmList.Count));

            fill(h.Modal("btnNew", isDialog), "b", "party", "");
            ok(h.WaitModal(isDialog));
            Harness.Wait(() => 2 == h.On(() => h.Form.Config.AlarmList.Count));
            // Kept to show that editing changes this same object in place.
            AlarmData a = h.On(() => h.Form.Config.AlarmList[0]);

            h.On(() => h.F<CheckedListBox>("lbList").SelectedIndex = 0);
            dialog = h.Modal("btnEdit", isDialog);
            Assert.Equal("hello", h.On(() => Harness.F<TextBox>(dialog, "tbCondition").Text));
            h.On(() => Harness.F<TextBox>(dialog, "tbName").Text = "a2");
            ok(dialog);
            Harness.Wait(() => "a2" == a.Name && h.On(() => dialog.IsDisposed));

            h.On(() => h.F<CheckedListBox>("lbList").SelectedIndex = 0);
            // Rule a moves to index 1 and is then unchecked. Rule b, now at index 0, is deleted
            // after the confirmation box.
            h.Click("btnDown");
            h.On(() => h.F<CheckedListBox>("lbList").SetItemChecked(1, false));
            h.On(() => h.F<CheckedListBox>("lbList").SelectedIndex = 0);
            h.Modal("btnDelete", f => !(f is MainForm));
            h.AnswerMessageBox();
            Harness.Wait(() => 1 == h.On(() => h.Form.Config.AlarmList.Count));

            // Read back from disk: only the renamed, disabled rule remains.
            Configure saved = global::Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>("data/config.xml");
            AlarmData kept = saved.AlarmList.Single();
            Assert.Equal(new object[] { "a2", false, "hello", "say" }, new object[] { kept.Name, kept.Enabled, kept.MessageCondition, kept.MessageTypeList.Single() });
            Assert.Same(a, h.On(() => h.Form.Config.AlarmList.Single()));
        }

        [Fact]
        public void SaveLog_WritesEachLineOnce_AlsoAfterARestart()
        {
            // Two lines share time 11, and one message contains a tab.
            h.Chat(Harness.Line(10, 10, "A", "one"), Harness.Line(11, 10, "B", "two"), Harness.Line(11, 14, "C", "three\tfour"));
            h.Open();
            h.On(() => h.F<CheckBox>("chkSaveLog").Checked = true);
            h.StartMonitoring();
            Harness.Wait(() => File.Exists(h.DayLog) && 3 == File.ReadAllLines(h.DayLog).Length);
            h.Chat(Harness.Line(12, 10, "D", "four"));
            Harness.Wait(() => 4 == File.ReadAllLines(h.DayLog).Length);
            h.Click("btnMonitor");
            // Lets the stopped reader finish before monitoring starts again.
            System.Threading.Thread.Sleep(500);
            h.StartMonitoring();
            // E has the same time as D. It must still be written, and D must not be written again.
            h.Chat(Harness.Line(12, 10, "E", "five"));
            Harness.Wait(() => File.ReadAllText(h.DayLog).Contains("five"));
            h.Close();

            // After a restart, lines already in the day log are not written again.
            h.Open();
            h.StartMonitoring();
            h.Chat(Harness.Line(13, 10, "F", "six"));
            Harness.Wait(() => File.ReadAllText(h.DayLog).Contains("six"));
            System.Threading.Thread.Sleep(500);
            // The tab inside a message is written as is.
            Assert.Equal(new[] { "10\t0\t10\tA\tone", "11\t0\t10\tB\ttwo", "11\t0\t14\tC\tthree\tfour", "12\t0\t10\tD\tfour", "12\t0\t10\tE\tfive", "13\t0\t10\tF\tsix" },
                File.ReadAllLines(h.DayLog, Encoding.UTF8));
        }

        [Fact]
        public void Settings_KeptAcrossRestart_TrayMenuTogglesAndExits()
        {
            h.Open();
            h.On(() =>
            {
                h.F<CheckBox>("chkInTaskTray").Checked = true;
                h.F<CheckBox>("chkMonitorOnStart").Checked = true;
                h.F<NumericUpDown>("nudBouyomiPort").Value = 50123;
                h.Form.Location = new System.Drawing.Point(100, 120);
            });
            h.Close();

            Configure saved = global::Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>("data/config.xml");
            Assert.Equal(new object[] { true, true, 50123 }, new object[] { saved.IsInTaskTray, saved.IsMonitorOnStart, saved.BouyomiPort });
            // RectMainWindow begins with x and y.
            Assert.StartsWith("100,120,", saved.RectMainWindow);

            h.Open();
            Assert.Equal(new System.Drawing.Point(100, 120), h.On(() => h.Form.Location));
            // Monitor-on-start is in effect after reopening, so the button already offers to stop.
            Assert.Equal("監視停止", h.On(() => h.F<Button>("btnMonitor").Text));
            ToolStripMenuItem toggle = h.F<ToolStripMenuItem>("toggleMonitorTSMI");
            // The Opening handler sets the menu text from the monitoring state, so it runs before
            // the text is read.
            h.On(() => typeof(MainForm).GetMethod("cmTaskTray_Opening", Harness.Any).Invoke(h.Form, new object[] { null, new System.ComponentModel.CancelEventArgs() }));
            Assert.Equal("監視停止(&M)", h.On(() => toggle.Text));
            h.On(() => toggle.PerformClick());
            Assert.Equal("監視開始", h.On(() => h.F<Button>("btnMonitor").Text));
            // BeginInvoke, because exiting closes the form that Invoke would wait on.
            h.Form.BeginInvoke(new MethodInvoker(() => h.F<ToolStripMenuItem>("exitTSMI").PerformClick()));
            Harness.Wait(() => h.Form.IsDisposed);
        }
    }
}
