using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// One BouyomiChan remote-talk frame as received.
    /// </summary>
    internal sealed class Talk
    {
        public short Speed, Tone, Volume, Voice;
        public string Text;
    }

    /// <summary>
    /// The program started as Program.Main starts it (MainForm on its own STA message loop), in a folder of its own
    /// (the working folder holds data/), with the chat file named by the game stand-in's variable and a TCP listener
    /// taking BouyomiChan's remote talk on a free port.
    /// </summary>
    internal sealed class Harness : IDisposable
    {
        public const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        public readonly string Dir;
        public readonly string ChatFile;
        public readonly string DayLog = global::RenvoNo.Utility.ResolvePath("tr_logs/" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        public MainForm Form;
        public readonly BlockingCollection<Talk> Talks = new BlockingCollection<Talk>();
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly string oldDir = Environment.CurrentDirectory;
        private Thread ui;

        public Harness()
        {
            Dir = Path.Combine(Path.GetTempPath(), "renvono-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Dir, "data"));
            File.WriteAllText(Path.Combine(Dir, "data", "fixed_phrase.dat"), "03A1FF\tこんにちは\n", Encoding.UTF8);
            ChatFile = Path.Combine(Dir, "chat.txt");
            Environment.SetEnvironmentVariable("RENVONO_CHATLOG_FILE", ChatFile);
            Environment.CurrentDirectory = Dir;
            File.Delete(DayLog);
            listener.Start();
            Thread t = new Thread(Listen);
            t.IsBackground = true;
            t.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (BinaryReader br = new BinaryReader(client.GetStream()))
                    {
                        Assert.Equal(1, br.ReadInt16());
                        Talk talk = new Talk { Speed = br.ReadInt16(), Tone = br.ReadInt16(), Volume = br.ReadInt16(), Voice = br.ReadInt16() };
                        Assert.Equal(0, br.ReadByte());
                        talk.Text = Encoding.UTF8.GetString(br.ReadBytes(br.ReadInt32()));
                        Talks.Add(talk);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the main window and points its BouyomiChan port at the listener.
        /// </summary>
        public void Open()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Form = new MainForm();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(15000));
            On(() => Form.Config.BouyomiPort = Port);
        }

        public void Close()
        {
            if (ui != null && ui.IsAlive)
            {
                On(Form.Close);
                Assert.True(ui.Join(10000));
            }
        }

        public void Dispose()
        {
            Close();
            listener.Stop();
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(Dir, true);
            File.Delete(DayLog);
        }

        public void On(Action action)
        {
            Form.Invoke(new MethodInvoker(() => action()));
        }

        public T On<T>(Func<T> func)
        {
            T result = default(T);
            Form.Invoke(new MethodInvoker(() => result = func()));
            return result;
        }

        /// <summary>
        /// A private field of the main window (controls, threads).
        /// </summary>
        public T F<T>(string name)
        {
            return (T)typeof(MainForm).GetField(name, Any).GetValue(Form);
        }

        public static T F<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public void Click(string button)
        {
            On(() => F<Button>(button).PerformClick());
        }

        public string Status
        {
            get { return On(() => F<Label>("lbMonitorStatus").Text); }
        }

        /// <summary>
        /// Starts monitoring and waits until the chat file is being watched.
        /// </summary>
        public void StartMonitoring()
        {
            Click("btnMonitor");
            Wait(() => "ログ監視中" == Status);
        }

        public static void Wait(Func<bool> condition, int ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Raw bytes of one chat entry: 8 hex digits of time, two type bytes, name and message.
        /// </summary>
        public static byte[] Line(long time, int type, string name, string message, params byte[] tail)
        {
            byte[] head = Encoding.UTF8.GetBytes(time.ToString("X8") + "00" + type.ToString("X2") + ":" + name + ":" + message);
            return head.Concat(tail).ToArray();
        }

        public void Chat(params byte[][] lines)
        {
            using (FileStream fs = new FileStream(ChatFile, FileMode.Append))
            {
                foreach (byte[] line in lines)
                {
                    fs.Write(line, 0, line.Length);
                    fs.WriteByte(0x0A);
                }
            }
        }

        /// <summary>
        /// Clicks a button whose handler shows a modal window, and returns that window once it is up.
        /// </summary>
        public Form Modal(string button, Func<Form, bool> match)
        {
            Form.BeginInvoke(new MethodInvoker(() => F<Button>(button).PerformClick()));
            return WaitModal(match);
        }

        public Form WaitModal(Func<Form, bool> match)
        {
            Form found = null;
            Wait(() => (found = On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)))) != null);
            return found;
        }

        /// <summary>
        /// Answers the message box that is up with its OK button.
        /// </summary>
        public void AnswerMessageBox()
        {
            Form box = WaitModal(f => !(f is MainForm) && !(f is AlarmConfigDialog));
            On(() => Controls(box).OfType<Button>().First(b => b.Text == "OK").PerformClick());
            Wait(() => !On(() => box.Visible));
        }

        public static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c))
                {
                    yield return child;
                }
            }
        }
    }
}
