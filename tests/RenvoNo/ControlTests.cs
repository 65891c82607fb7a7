/*
 * Two groups of tests. The first paints ExImageButton through its protected OnPaint with a clip
 * region and compares that with a full paint. The second opens JobUIDialog on a Harness main
 * window, with a job data file written beforehand. It feeds the dialog by invoking the window's
 * private Arrival* event delegates, and checks its gauge timer, its event subscriptions after
 * Close, and its widget's drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Sharlayan.Core;
using Xunit;
using RenvoNo;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The image button drawn as the framework draws it: OnPaint with the region to repaint.
    /// </summary>
    public class ExImageButtonTests
    {
        /// <summary>
        /// Each call paints into a fresh bitmap the size of the button, with the clip set both on
        /// the Graphics and in the PaintEventArgs, as a partial repaint would set them.
        /// </summary>
        private static Bitmap Paint(ExImageButton button, Rectangle clip)
        {
            Bitmap bmp = new Bitmap(button.Width, button.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SetClip(clip);
                typeof(Control).GetMethod("OnPaint", Harness.Any).Invoke(button, new object[] { new PaintEventArgs(g, clip) });
            }
            return bmp;
        }

        [Fact]
        public void PartialRepaint_DrawsTheSameAsAFullPaint()
        {
            using (ExImageButton button = new ExImageButton { ButtonText = "ABCDEFGHIJKL", Size = new Size(140, 30) })
            using (Bitmap full = Paint(button, button.ClientRectangle))
            using (Bitmap right = Paint(button, new Rectangle(70, 0, 70, 30)))
            {
                // Only the right half, x from 70 to 139, is compared, since that is all the
                // clipped paint draws.
                for (int x = 70; x < 140; x++)
                {
                    for (int y = 0; y < 30; y++)
                    {
                        Assert.Equal(full.GetPixel(x, y), right.GetPixel(x, y));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The job UI dialog and its widget, fed by the main window's Arrival* events.
    /// </summary>
    public class JobUITests : IDisposable
    {
        private readonly Harness h = new Harness();
        private JobUIDialog dialog;

        public JobUITests()
        {
            // The job data file goes into the data folder before the window opens, with five
            // tab-separated rows.
            File.WriteAllText(Path.Combine(h.Dir, "data", "job_ui.dat"),
                "1\tエーテルフロー\t1\tDefault\t3\tSMN\n" +
                "2\tバハムートエーテル\t2\tDefault\t3\tSMN\n" +
                "3\tトランス深度\t3\tDefault\t3\tSMN\n" +
                "4\tトランス・バハムート\t4\tDefault\t16\tSMN\n" +
                "5\tサモン・バハムート\t5\tDefault\t20\tSMN\n", Encoding.UTF8);
            h.Open();
            dialog = h.On(() =>
            {
                JobUIDialog d = new JobUIDialog(h.Form);
                d.Show();
                return d;
            });
        }

        public void Dispose()
        {
            // The dialog is closed on the UI thread before the harness closes the main window and
            // deletes its folder.
            h.On(() => dialog.Close());
            h.Dispose();
        }

        private void Raise(string name, object value)
        {
            EventHandler<GenericEventArgs> handler = (EventHandler<GenericEventArgs>)typeof(MainForm).GetField(name, Harness.Any).GetValue(h.Form);
            // If nothing is subscribed, the event field is null and the raise is skipped.
            if (null != handler)
            {
                handler(h.Form, new GenericEventArgs(value));
            }
        }

        private static List<ChatLogItem> Action(string action)
        {
            // Builds a single battle log of types 8 and 43 whose message carries the action's name
            // inside 「」.
            return new List<ChatLogItem> { new ChatLogItem { LogType0 = 8, LogType1 = 43, Message = "Aliceの「" + action + "」" } };
        }

        [Fact]
        public void LogsArrivingWhileTheGaugesAreCounted_NeitherThrows()
        {
            // Fonts left by earlier windows are finalized first: libgdiplus may crash when its
            // finalizer deletes fonts while the widget redraws at this rate.
            GC.Collect();
            // Waits for the finalizers queued by the collection above to finish before the threads
            // start.
            GC.WaitForPendingFinalizers();
            List<Exception> errors = new List<Exception>();
            DateTime end = DateTime.Now.AddSeconds(2);
            // Even rounds send the trance action and odd rounds another action, so the gauge is
            // added and removed in turn.
            Func<int, List<ChatLogItem>> logs = i => (0 == i % 2) ? Action("トランス・バハムート") : Action("デスフレア");
            Thread[] threads =
            {
                // A battle log that adds and removes the trance gauge, and the timer's tick, which
                // counts the gauges down with no log (an empty list, as UpdateTimer_Elapsed passes).
                new Thread(() => { for (int i = 0; DateTime.Now < end; i++) { try { Raise("ArrivalCaptureLog", logs(i)); } catch (Exception e) { lock (errors) errors.Add(e); } } }),
                new Thread(() => { while (DateTime.Now < end) { try { Raise("ArrivalCaptureLog", new List<ChatLogItem>()); } catch (Exception e) { lock (errors) errors.Add(e); } } }),
            };
            foreach (Thread t in threads)
            {
                t.IsBackground = true;
                t.Start();
            }
            foreach (Thread t in threads)
            {
                // A thread still running after 15 seconds counts as a deadlock.
                Assert.True(t.Join(15000), "hung");
            }
            // Errors are reduced to distinct type-and-message strings, so one fault raised many
            // times shows once.
            Assert.Empty(errors.Select(e => e.GetType().Name + ": " + e.Message).Distinct());
        }

        [Fact]
        public void Close_StopsTheGaugeTimer()
        {
            System.Timers.Timer timer = Harness.F<System.Timers.Timer>(dialog, "updateTimer");
            int ticks = 0;
            timer.Elapsed += (s, e) => Interlocked.Increment(ref ticks);
            // Proves the timer really ticks before Close, so a zero count afterwards means
            // something.
            Harness.Wait(() => 0 < ticks);

            h.On(() => dialog.Close());
            // 200 ms lets a tick already in flight land before the count is reset; then 1.5
            // seconds must pass with no tick.
            Thread.Sleep(200);
            Interlocked.Exchange(ref ticks, 0);
            Thread.Sleep(1500);
            Assert.Equal(0, ticks);
        }

        [Fact]
        public void Close_LeavesTheMainWindowsEvents()
        {
            h.On(() => dialog.Close());

            foreach (string name in new[] { "ArrivalPCData", "ArrivalActionData", "ArrivalCaptureLog" })
            {
                Delegate handler = (Delegate)typeof(MainForm).GetField(name, Harness.Any).GetValue(h.Form);
                // None of the three events may keep a handler whose target is the closed dialog; a
                // null field counts as empty.
                Assert.DoesNotContain(dialog, (handler == null ? new Delegate[0] : handler.GetInvocationList()).Select(d => d.Target));
            }
            // Raising a log after Close must not throw.
            Raise("ArrivalCaptureLog", Action("トランス・バハムート"));
        }

        [Fact]
        public void Widget_GaugesWithoutBaseData_AreSortedWithoutError()
        {
            JobUIWidget widget = Harness.F<JobUIWidget>(dialog, "widget");
            // Two default gauges with no base data, passed to UpdateData with null as its first
            // argument.
            Dictionary<string, JobUIData> gauges = new Dictionary<string, JobUIData> { { "a", new JobUIData() }, { "b", new JobUIData() } };
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            // Console output is captured so that exceptions caught while drawing become visible;
            // the old writer is restored in finally even if UpdateData throws.
            Console.SetOut(output);
            try
            {
                h.On(() => widget.UpdateData(null, gauges));
            }
            finally
            {
                Console.SetOut(oldOut);
            }
            // The drawing block writes what it catches to the console.
            Assert.Equal("", output.ToString());
        }
    }
}
