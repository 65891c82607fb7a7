/*
 * Reads the table of actor pointers at the "CHARMAP" memory position, resolves each actor's bytes
 * into an ActorItem, and sorts the actors into player and non-player lists. AnalyzeMemory runs the
 * whole pass; it publishes the non-empty lists through OnUpdateData as NPC_DATA, PC_DATA and a
 * combined PC_AND_NPC_DATA list. All reads go through the shared MemoryMonitor.Instance, whose
 * MemoryPositions decide which steps can run. Setting IsForceDebug0 makes the next successful pass
 * dump both lists once to the first open MainForm via ShowDebug0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sharlayan.Core;
using Sharlayan.Core.Enums;

namespace RenvoNo
{
    public class MonsterMonitor : AbstractMonitorBase
    {
        /// <summary>
        /// One-shot request flag: AnalyzeMemory clears it before dumping, so each set produces at
        /// most one debug dump, and only from a pass that gets that far without an exception.
        /// </summary>
        public bool IsForceDebug0
        {
            get;
            set;
        }
        private List<byte> testData = new List<byte>();

        /// <summary>
        /// The interval is only stored in the inherited field here; the debug flag starts cleared.
        /// </summary>
        public MonsterMonitor(double timerInterval)
        {
            IsForceDebug0 = false;
            this.timerInterval = timerInterval;
        }

        protected override void AnalyzeMemory()
        {
            // Without a "CHARMAP" position there is no table to read, so the pass ends before any
            // lookup or publish.
            if (!MemoryMonitor.Instance.MemoryPositions.ContainsKey("CHARMAP")) { return; }
            try
            {
                // Stays zero when "TARGET" is missing or its cast throws, which later skips the
                // target-ID read for the first actor.
                IntPtr currentTargetPointer = IntPtr.Zero;
                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("TARGET"))
                {
                    try
                    {
                        currentTargetPointer = (IntPtr)MemoryMonitor.Instance.MemoryPositions["TARGET"];
                    }
                    catch (Exception) { }
                }
                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("MAP"))
                {
                    try
                    {
                        // The result of this read is discarded, and any exception from it is
                        // swallowed.
                        MemoryMonitor.Instance.GetPlatformUInt((IntPtr)MemoryMonitor.Instance.MemoryPositions["MAP"], 0);
                    }
                    catch (Exception) { }
                }
                // Pointer width follows the process: 8 bytes on 64-bit, 4 on 32-bit, so the
                // 1372-slot table is read as one block of 8 × 1372 = 10976 or 4 × 1372 = 5488
                // bytes.
                int length = MemoryMonitor.Instance.GetProcess().IsWin64 ? 8 : 4;
                int size = 1372;
                byte[] byteArray = MemoryMonitor.Instance.GetByteArray((IntPtr)MemoryMonitor.Instance.MemoryPositions["CHARMAP"], length * size);
                var addresses = new Dictionary<IntPtr, IntPtr>();
                var firstAddress = true;
                var firstAddressPointer = IntPtr.Zero;
                var prevToAdd = IntPtr.Zero;
                for (var i = 0; i < size; i++)
                {
                    IntPtr ptr;
                    if (MemoryMonitor.Instance.GetProcess().IsWin64)
                    {
                        ptr = new IntPtr(BitConverter.ToInt64(byteArray, i * length));
                    }
                    else
                    {
                        ptr = new IntPtr(BitConverter.ToInt32(byteArray, i * length));
                    }
                    // Empty slots are skipped and neither become the first pointer nor reset the
                    // proximity check.
                    if (ptr == IntPtr.Zero) { continue; }
                    // The first non-zero slot is remembered before the proximity check, and
                    // because prevToAdd is still zero at that point it is always kept.
                    if (firstAddress) {
                        firstAddressPointer = ptr;
                        firstAddress = false;
                    }
                    // A pointer more than 16,777,216 (256³) away from the last accepted one is
                    // dropped; skipped pointers do not update prevToAdd, so the next slot is again
                    // compared with the last kept one.
                    if (IntPtr.Zero != prevToAdd && Math.Abs(prevToAdd.ToInt64() - ptr.ToInt64()) > (256 * 256 * 256)) {
                        continue;
                    }
                    prevToAdd = ptr;
                    // Keying the dictionary by the pointer collapses duplicate slots into a single
                    // actor read.
                    addresses[ptr] = ptr;
                }
                var list = new List<ActorItem>();
                var pcList = new List<ActorItem>();
                var emoteList = new List<ActorItem>();
                foreach (var address in addresses)
                {
                    // Each kept actor is read as a 9200-byte block and handed to ActorItemHelper
                    // for decoding.
                    var bytes = MemoryMonitor.Instance.GetByteArray(new IntPtr(address.Value.ToInt64()), 9200);
                    // Only the entry equal to the first non-zero table slot is treated as the
                    // current target when decoding.
                    bool isCurrentTarget = address.Value.ToInt64() == firstAddressPointer.ToInt64();
                    var actor = ActorItemHelper.ResolveActorFromBytes(bytes, isCurrentTarget);
                    // For that first entry, when a target position is known, TargetID is replaced
                    // by the unsigned value at byte 116 of a 128-byte read at "TARGET".
                    if (isCurrentTarget && currentTargetPointer.ToInt64() > 0)
                    {
                        var currentTargetBytes = MemoryMonitor.Instance.GetByteArray(currentTargetPointer, 128);
                        var currentTargetId = BitConverter.ToUInt32(currentTargetBytes, 116);
                        actor.TargetID = (int)currentTargetId;
                    }
                    // Invalid actors are never added to any list.
                    if (!actor.IsValid)
                    {
                        pcList.Remove(actor);
                        list.Remove(actor);
                        continue;
                    }
                    // Gathering points, minions and aetherytes go only to emoteList and are left
                    // out of every published list.
                    if (Actor.Type.Gathering == actor.Type)
                    {
                        emoteList.Add(actor);
                    }
                    else if (Actor.Type.Minion == actor.Type)
                    {
                        emoteList.Add(actor);
                    }
                    else if (Actor.Type.Aetheryte == actor.Type)
                    {
                        emoteList.Add(actor);

                    }
                    else if (Actor.Type.PC == actor.Type)
                    {
                        // こちらで完結させたのでPCはNPCリストに入れずとも
                        // EnmityWatcherに取り込むことで名前を表示可能になる
                        // 今後もしPCを使って別のコンポーネントを作りたくなった
                        // としても、BattleParticipantsと重複が発生してトラブる
                        // だけなのでNPCリストには入れないでおく
                        pcList.Add(actor);
                    }
                    else if (Actor.Type.Monster == actor.Type)
                    {
                        // Monsters and NPCs share the list published as NPC_DATA.
                        list.Add(actor);
                    }
                    else if (Actor.Type.NPC == actor.Type)
                    {
                        list.Add(actor);
                    }
                    else
                    {
                        // マウント用Actor
                        list.Add(actor);
                        emoteList.Add(actor);
                    }
                }
                // Each list is published only when non-empty, so listeners keep their last data
                // when a pass finds nothing.
                if (list.Any())
                {
                    OnUpdateData(this, MemoryMonitor.MemoryDataType.NPC_DATA, list);
                }
                if (pcList.Any())
                {
                    OnUpdateData(this, MemoryMonitor.MemoryDataType.PC_DATA, pcList);
                }
                if(pcList.Any() || list.Any())
                {
                    // Players are added before non-players, so the combined list is ordered PCs
                    // first.
                    var combinedList = new List<ActorItem>();
                    combinedList.AddRange(pcList);
                    combinedList.AddRange(list);
                    OnUpdateData(this, MemoryMonitor.MemoryDataType.PC_AND_NPC_DATA, combinedList);
                }
                if (IsForceDebug0)
                {
                    // Cleared before dumping so an exception inside ShowDebug0 cannot repeat the
                    // dump on every pass.
                    IsForceDebug0 = false;
                    ShowDebug0(pcList);
                    ShowDebug0(list);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Writes a timestamped block per list to the first open MainForm's log, with count, then
        /// per actor name, HP, MP, coordinate and each status entry; it does nothing if no MainForm
        /// is open.
        /// </summary>
        private void ShowDebug0(List<ActorItem> actorList) {
            MainForm mf = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form is MainForm)
                {
                    mf = (MainForm)form;
                    break;
                }
            }
            if (mf == null) { return; }
            mf.DEBUG_AddPTLog("*********************** START DEBUG STATUS at " + DateTime.Now.ToString());
            mf.DEBUG_AddPTLog("Member Count: " + actorList.Count);
            for (var i = 0; i < actorList.Count; i++)
            {
                var actor = actorList[i];
                mf.DEBUG_AddPTLog(i + " : " + actor.Name);
                mf.DEBUG_AddPTLog("HP : " + actor.HPCurrent + " / " + actor.HPMax);
                mf.DEBUG_AddPTLog("MP : " + actor.MPCurrent + " / " + actor.MPMax);
                mf.DEBUG_AddPTLog("Coord : " + actor.Coordinate);
                for (var k = 0; k < actor.StatusEntries.Count; k++)
                {
                    var stEnt = actor.StatusEntries[k];
                    mf.DEBUG_AddPTLog("  st" + k + ":ID=" + stEnt.StatusID + "/NAME=" + stEnt.StatusName + "/TGT=" + stEnt.TargetName + "/ISFC=" + stEnt.IsCompanyAction + "/DUR " + stEnt.Duration);
                }
                mf.DEBUG_AddPTLog("--------------------------");
            }
            mf.DEBUG_AddPTLog("*********************** END DEBUG STATUS");
        }
    }
}
