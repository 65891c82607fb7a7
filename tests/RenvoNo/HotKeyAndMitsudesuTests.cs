/*
 * Holds two tests: one that every control of the hot key dialog lies within its client area, and
 * one in which an actor 1.5 m from the current user is listed in red and the alert sound loads.
 */
using System.Drawing;
using System.Windows.Forms;
using Sharlayan.Core;
using Sharlayan.Models.ReadResults;
using Xunit;
using RenvoNo;
using RenvoNo.src.control;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The hot key dialog of the extended target settings.
    /// </summary>
    public class HotKeyDialogTests
    {
        [Fact]
        public void EveryControl_LiesInsideTheWindow()
        {
            using (HotKeyDialog dialog = new HotKeyDialog())
            {
                // Each top-level control's bounds must fit inside a rectangle of the client size
                // at the origin.
                Rectangle client = new Rectangle(Point.Empty, dialog.ClientSize);
                foreach (Control c in dialog.Controls)
                {
                    Assert.True(client.Contains(c.Bounds), c.Name + " " + c.Bounds + " outside " + client);
                }
            }
        }
    }

    /// <summary>
    /// The distance window that sounds when an actor comes within 2 m.
    /// </summary>
    public class MitsudesuFormTests
    {
        [Fact]
        public void ActorWithin2m_ListedInRedAndTheAlertPlays()
        {
            // The current user sits at the origin and actor 2 at X = 1.5, which is within 2 m.
            ActorItem me = new ActorItem { ID = 1 };
            ActorResult actors = new ActorResult();
            actors.CurrentPCs[1] = me;
            actors.CurrentPCs[2] = new ActorItem { ID = 2, X = 1.5 };
            // CurrentUser is static, so it is reset in finally and does not leak into other tests.
            ActorItem.CurrentUser = me;
            try
            {
                using (MitsudesuForm form = new MitsudesuForm())
                {
                    form.SetData(new ActorResultEventArgs { Value = actors });
                    // The first list row is expected in red, (255, 64, 64).
                    Assert.Equal(Color.FromArgb(255, 64, 64), Harness.F<ListView>(form, "listView1").Items[0].ForeColor);
                    // Mono's SoundPlayer.Play loads the file on its own thread.
                    System.Media.SoundPlayer player = Harness.F<System.Media.SoundPlayer>(form, "player");
                    Assert.True(System.Threading.SpinWait.SpinUntil(() => player.IsLoadCompleted, 5000));
                }
            }
            finally
            {
                ActorItem.CurrentUser = null;
            }
        }
    }
}
