/*
 * Shows a topmost overlay listing the ten actors nearest to the current user, taken from the PC,
 * NPC and monster maps of each update. SetData builds DistanceData rows, sorts them and fills the
 * list. It also colors rows closer than 2 and starts a sound through PlaySound, which limits
 * playback to one start per two seconds. Double-clicking the list toggles the window frame.
 */
using Sharlayan.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenvoNo.src.control
{
    public partial class MitsudesuForm : Form
    {
        private string SoundFile = Utility.ResolvePath("data/mitsudesu.wav");
        private System.Media.SoundPlayer player;

        private DateTime lastPlayTime = DateTime.MinValue;

        public MitsudesuForm()
        {
            InitializeComponent();
            this.player = new System.Media.SoundPlayer(SoundFile);
            // Black pixels become see-through. The list's black background, set by the designer,
            // therefore disappears and only its text shows.
            this.TransparencyKey = System.Drawing.Color.Black;
            this.TopMost = true;
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Can be called from a worker thread: Invoke re-enters this method on the UI thread and
        /// blocks the caller until it finishes.
        /// </summary>
        public void SetData(ActorResultEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    SetData(e);
                }));
            }
            else
            {
                List<ActorItem> pcs = e.Value.CurrentPCs.Values.ToList<ActorItem>();
                List<ActorItem> npcs = e.Value.CurrentNPCs.Values.ToList<ActorItem>();
                List<ActorItem> monsters = e.Value.CurrentMonsters.Values.ToList<ActorItem>();
                
                ActorItem me = ActorItem.CurrentUser;
                // Without a current user no distances can be measured, so the list keeps whatever
                // it showed before.
                if (me == null)
                {
                    return;
                }

                // PC labels start at 1, while NPC and Monster labels start at 0. Each counter
                // rises only for actors that are kept, so the current user never takes a number.
                int pcnt = 1;
                List<DistanceData> distanceList = new List<DistanceData>();
                foreach(ActorItem pc in pcs)
                {
                    if(pc.ID != me.ID)
                    {
                        DistanceData data = new DistanceData();
                        data.Name = "PC#" + pcnt;
                        data.Actor = pc;
                        data.Distance = pc.Coordinate.DistanceTo(me.Coordinate);
                        pcnt++;
                        distanceList.Add(data);
                    }
                }
                int npcnt = 0;
                foreach (ActorItem npc in npcs)
                {
                    if (npc.ID != me.ID)
                    {
                        DistanceData data = new DistanceData();
                        data.Name = "NPC#" + npcnt;
                        data.Actor = npc;
                        data.Distance = npc.Coordinate.DistanceTo(me.Coordinate);
                        npcnt++;

                        distanceList.Add(data);
                    }
                }
                int mpcnt = 0;
                foreach (ActorItem monster in monsters)
                {
                    if (monster.ID != me.ID)
                    {
                        DistanceData data = new DistanceData();
                        data.Name = "Monster#" + mpcnt;
                        data.Actor = monster;
                        data.Distance = monster.Coordinate.DistanceTo(me.Coordinate);
                        mpcnt++;
                        distanceList.Add(data);
                    }
                }

                // Sorts nearest first. List.Sort is not stable, so actors at equal distance may
                // swap places between updates.
                distanceList.Sort((DistanceData a, DistanceData b) =>
                {
                    if (a.Distance < b.Distance)
                        return -1;
                    if (a.Distance > b.Distance)
                        return 1;
                    return 0;
                });

                bool hit = false;
                listView1.BeginUpdate();
                listView1.Items.Clear();
                // Shows at most the ten nearest actors. A shorter list ends the loop early.
                for (int i=0; i<10; i++)
                {
                    if (i >= distanceList.Count)
                        break;

                    DistanceData data = distanceList[i];
                    ListViewItem item = new ListViewItem();
                    // For example, a PC at 1.5 shows as "1.50m PC#1" and is colored red by the
                    // next check.
                    item.Text = $"{data.Distance:f2}" + "m "+ data.Name;
                    if (data.Distance < 2)
                    {
                        hit = true;
                        item.ForeColor = System.Drawing.Color.FromArgb(255, 64, 64);
                    }
                    listView1.Items.Add(item);
                }
                listView1.EndUpdate();

                // One sound request covers the whole update, however many rows were close.
                if(hit)
                {
                    PlaySound();
                }
            }
        }

        private void PlaySound()
        {
            DateTime now = DateTime.Now;

            // Plays only when more than 2 seconds have passed since the last start. lastPlayTime
            // begins at DateTime.MinValue, so the first hit always plays.
            if(now.Subtract(lastPlayTime).TotalSeconds > 2)
            {
                player.Play();
                lastPlayTime = now;
            }
        }

        private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Toggles between the tool-window frame and no frame at all.
            if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedToolWindow)
            {
                this.FormBorderStyle = FormBorderStyle.None;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            }
        }
    }


    /// <summary>
    /// One list candidate: the label built in SetData, the actor it came from, and its distance
    /// from the current user.
    /// </summary>
    public class DistanceData
    {
        public string Name { get; set; }
        public ActorItem Actor { get; set; }
        public double Distance { get; set; }
    }
}
