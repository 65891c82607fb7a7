/*
 * Tests screens opened on a main window that the Harness starts, each built and run on the UI
 * thread through h.On. They cover the alarm manager's navigation filter, the alarm widget's timer
 * on close, and the crafter simulator link's data queue under lock. Chat logs reach the window by
 * invoking its private ArrivalCaptureLog event delegate directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Sharlayan.Core;
using Xunit;
using RenvoNo;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The alarm screens and the crafter simulator link, each opened on the main window as its own screen.
    /// </summary>
    public class AlarmScreenTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own temporary folder
        /// and listener, and Dispose removes them.
        /// </summary>
        private readonly Harness h = new Harness();

        public void Dispose()
        {
            h.Dispose();
        }

        [Fact]
        public void AlarmManager_StartPageAndOrdinaryLinksAreFollowed()
        {
            h.Open();
            foreach (string url in new[] { "http://alarms.example/alarmset/", "http://alarms.example/alarmset/list?page=2" })
            {
                bool cancelled = h.On(() =>
                {
                    using (AlarmManagerDialog dialog = new AlarmManagerDialog(h.Form))
                    {
                        WebBrowserNavigatingEventArgs e = new WebBrowserNavigatingEventArgs(new Uri(url), "");
                        // Invoking the protected OnNavigating on the dialog's private browser
                        // raises its Navigating handlers without loading the page; a set Cancel
                        // means the link was blocked.
                        typeof(WebBrowser).GetMethod("OnNavigating", Harness.Any).Invoke(Harness.F<WebBrowser>(dialog, "browser"), new object[] { e });
                        return e.Cancel;
                    }
                });
                Assert.False(cancelled, url);
            }
        }

        [Fact]
        public void AlarmWidget_ClosingStopsItsCheckTimer()
        {
            h.Open();
            XmlDocument dom = new XmlDocument();
            dom.LoadXml("<info id=\"a1\"><name>test</name><commands mode=\"detail\" /></info>");
            System.Timers.Timer timer = h.On(() =>
            {
                AlarmWidgetDialog widget = new AlarmWidgetDialog(h.Form, new AlarmData(Path.Combine(h.Dir, "a1.xml"), dom));
                widget.Show();
                // The timer is checked while the widget is shown and then returned, so that its
                // state after Close can be read off the UI thread.
                System.Timers.Timer t = Harness.F<System.Timers.Timer>(widget, "foregroundWindowCheckTimer");
                Assert.True(t.Enabled);
                widget.Close();
                return t;
            });
            Assert.False(timer.Enabled);
        }

        private static ChatLogItem Item(string message, short type0 = 0, short type1 = 0)
        {
            return new ChatLogItem { Message = message, LogType0 = type0, LogType1 = type1, TimeStamp = DateTime.Now };
        }

        private void Log(params ChatLogItem[] items)
        {
            // This reads the event's backing field; if nothing is subscribed it is null and
            // calling it throws.
            EventHandler<GenericEventArgs> handler = (EventHandler<GenericEventArgs>)typeof(MainForm).GetField("ArrivalCaptureLog", Harness.Any).GetValue(h.Form);
            handler(h.Form, new GenericEventArgs(items.ToList()));
        }

        [Fact]
        public void CrafterLink_CraftEndWaitsWhileTheQueueIsLocked()
        {
            h.Open();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            uint port = (uint)((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            CrafterSimulatorLinkDialog dialog = h.On(() =>
            {
                h.Form.Config.CrafterSimulatorPort = port;
                CrafterSimulatorLinkDialog d = new CrafterSimulatorLinkDialog(h.Form);
                d.Show();
                return d;
            });
            // Waits until the dialog's listener field has been set, reading it on the UI thread
            // each time.
            Harness.Wait(() => h.On(() => Harness.F<HttpListener>(dialog, "listener") != null));
            Queue<CraftLinkData> queue = Harness.F<Queue<CraftLinkData>>(dialog, "dataQueue");

            // A craft start, then an action log of types 8 and 66, whose name inside 「」 becomes
            // the action data.
            Log(Item("Aliceは木材の製作を開始した。"), Item("Aliceの「作業」", 8, 66));
            Thread end;
            // While this thread holds the queue, the completion log is raised on another thread;
            // after 500 ms the count must still be unchanged, because the append waits for the
            // lock.
            lock (queue)
            {
                // The HTTP thread holds the queue while it answers; the craft ends meanwhile.
                int queued = queue.Count;
                end = new Thread(() => Log(Item("Aliceは木材を完成させた！")));
                end.Start();
                Thread.Sleep(500);
                Assert.Equal(queued, queue.Count);
            }
            // Once the lock is released, the completion has to go through within 10 seconds.
            Assert.True(end.Join(10000));
            lock (queue)
            {
                // The queue must hold the three entries in arrival order: start, action, complete.
                Assert.Equal(new[] { Consts.LINKDATATYPE_CRAFT_START, Consts.LINKDATATYPE_ACTION, Consts.LINKDATATYPE_CRAFT_COMPLETE }, queue.Select(d => d.DataType).ToArray());
                Assert.Equal("作業", queue.ElementAt(1).Data["action"]);
            }
            h.On(dialog.Close);
        }
    }
}
