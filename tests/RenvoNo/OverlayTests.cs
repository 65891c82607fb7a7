using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using RenvoNo;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The overlay screens from other versions, each made on the main window's thread as the program would make it
    /// (a dialog with its constructor, a widget through WidgetManager) and shown.
    /// </summary>
    public class OverlayTests : IDisposable
    {
        private readonly Harness h = new Harness();

        public OverlayTests()
        {
            h.Open();
        }

        public void Dispose()
        {
            h.Dispose();
        }

        private T Show<T>(Func<T> make) where T : Form
        {
            T overlay = h.On(make);
            h.On(() => overlay.Show());
            return overlay;
        }

        [Fact]
        public void TargetDialogs_Closed_StopTheirForegroundTimer()
        {
            foreach (Form dialog in new Form[] { Show(() => new CurrentTargetDialog(h.Form)), Show(() => new FocusTargetDialog(h.Form)) })
            {
                System.Timers.Timer timer = Harness.F<System.Timers.Timer>(dialog, "foregroundWindowCheckTimer");
                Assert.True(timer.Enabled);

                h.On(dialog.Close);

                Assert.True(h.On(() => dialog.IsDisposed));
                Assert.False(timer.Enabled, dialog.GetType().Name + " keeps its timer running");
            }
        }

        /// <summary>
        /// Holds the status list's lock with the list emptied, as UpdateStatus does between Clear and AddRange, and
        /// asks for a redraw meanwhile: the redraw must wait for the refill instead of reading the list.
        /// </summary>
        private void AssertRedrawWaitsForRefill(Form overlay, MethodInvoker redraw)
        {
            List<AllaganRotStatusData> list = Harness.F<List<AllaganRotStatusData>>(overlay, "statusList");
            IAsyncResult drawn;
            lock (list)
            {
                list.Clear();
                drawn = overlay.BeginInvoke(redraw);
                bool drewMeanwhile = drawn.AsyncWaitHandle.WaitOne(1000);
                list.AddRange(new[] { new AllaganRotStatusData { Index = 0, Name = "Alice", RollName = "T" } });
                Assert.False(drewMeanwhile, overlay.GetType().Name + " drew its list while it was being refilled");
            }
            Assert.True(drawn.AsyncWaitHandle.WaitOne(10000));
            overlay.EndInvoke(drawn);
            h.On(overlay.Close);
        }

        [Fact]
        public void AllaganRotDialog_Redraw_WaitsForStatusRefill()
        {
            AllaganRotDialog dialog = Show(() => new AllaganRotDialog(h.Form, null));
            AssertRedrawWaitsForRefill(dialog, dialog.ForceUpdateView);
        }

        [Fact]
        public void AllaganRotWidget_Redraw_WaitsForStatusRefill()
        {
            AllaganRotWidget widget = Show(() => WidgetManager.Instance.CreateAllaganRotWidget(h.Form, null));
            AssertRedrawWaitsForRefill(widget, widget.ForceUpdateView);
        }
    }
}
