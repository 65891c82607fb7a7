/*
 * Builds a TargetInfo snapshot of the current, mouse-over, focus and previous targets plus the
 * 16-slot enmity table, and publishes it as TARGET_DATA. AnalyzeMemory reads four target pointers
 * from a block at the "TARGET" memory position, resolves each non-zero pointer into an ActorItem
 * through ActorItemHelper, stamps it with the map value read from "MAP", and keeps it only when
 * valid. The enmity table lies at a fixed 4652-byte offset from "CHARMAP"; entries without a name
 * get one looked up in the PC, NPC and monster workers' actor lists. The snapshot is published
 * only when at least one target or a target ID was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sharlayan.Core;

namespace RenvoNo
{
    public class TargetMonitor : AbstractMonitorBase
    {
        private TargetInfo LastTargetInfo { get; set; }

        /// <summary>
        /// Only stores the polling interval in the inherited field.
        /// </summary>
        public TargetMonitor(double timerInterval)
        {
            this.timerInterval = timerInterval;
        }

        protected override void AnalyzeMemory()
        {
            // Both the enmity table address and the whole pass depend on "CHARMAP", so without it
            // nothing is read.
            if (!MemoryMonitor.Instance.MemoryPositions.ContainsKey("CHARMAP")) { return; }
            try
            {
                // The enmity table starts 4652 bytes past the "CHARMAP" address.
                IntPtr enmityPtr = (IntPtr)MemoryMonitor.Instance.MemoryPositions["CHARMAP"].GetAddress() + 4652;
                var list = new List<EnmityEntry>();
                var result = new TargetInfo();
                // Without a "TARGET" position nothing is published, not even enmity data.
                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("TARGET")) {
                    var ptr = (IntPtr)MemoryMonitor.Instance.MemoryPositions["TARGET"];
                    // Becomes true once any valid target or a non-zero target ID is found; it
                    // alone decides whether TARGET_DATA is published.
                    bool hit = false;
                    if (ptr.ToInt64() > 0)
                    {
                        var isWin64 = MemoryMonitor.Instance.GetFFXIVProcess().IsWin64;
                        // 192 bytes are read at once so every field offset below (0, 72, 120, 128,
                        // 144) fits in a single block.
                        var target = MemoryMonitor.Instance.GetByteArray(ptr, 127 + 65);
                        // On 32-bit the pointer is read unsigned and widened to long, so addresses
                        // above 2 GB stay positive and pass the > 0 checks below.
                        var currentTargetPointer = isWin64 ? BitConverter.ToInt64(target, 0) : BitConverter.ToUInt32(target, 0);
                        var mouseOverTargetPointer = isWin64 ? BitConverter.ToInt64(target, 72) : BitConverter.ToUInt32(target, 72);
                        var focusTargetPointer = isWin64 ? BitConverter.ToInt64(target, 120) : BitConverter.ToUInt32(target, 120);
                        var previousTargetPointer = isWin64 ? BitConverter.ToInt64(target, 144) : BitConverter.ToUInt32(target, 144);
                        // Fallback target ID from the block; it is replaced by the resolved
                        // current target's ID whenever that actor decodes without throwing, even
                        // if it is then judged invalid.
                        var id = BitConverter.ToUInt32(target, 128);
                        // Each target slot is handled in its own try block, so a failed read of
                        // one target does not stop the others from being filled.
                        if (currentTargetPointer > 0)
                        {
                            try
                            {
                                var currentTarget =
                                    ActorItemHelper.ResolveActorFromBytes(
                                        MemoryMonitor.Instance.GetByteArray(new IntPtr(currentTargetPointer), 9200),
                                        false);
                                id = currentTarget.ID;
                                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("MAP"))
                                {
                                    try
                                    {
                                        // The map value is stamped onto each resolved target; a
                                        // failed map read leaves MapIndex unset but still keeps
                                        // the target.
                                        currentTarget.MapIndex = (uint)(MemoryMonitor.Instance.GetPlatformUInt((IntPtr)MemoryMonitor.Instance.MemoryPositions["MAP"], 0));
                                    }
                                    catch (Exception) { }
                                }
                                // Invalid actors leave their TargetInfo slot unset and do not set
                                // hit.
                                if (currentTarget.IsValid) { hit = true; result.CurrentTarget = currentTarget; }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (mouseOverTargetPointer > 0)
                        {
                            try
                            {
                                var mouseOverTarget =
                                    ActorItemHelper.ResolveActorFromBytes(
                                        MemoryMonitor.Instance.GetByteArray(new IntPtr(mouseOverTargetPointer), 9200),
                                        false);
                                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("MAP"))
                                {
                                    try
                                    {
                                        mouseOverTarget.MapIndex = (uint)(MemoryMonitor.Instance.GetPlatformUInt((IntPtr)MemoryMonitor.Instance.MemoryPositions["MAP"], 0));
                                    }
                                    catch (Exception) { }
                                }
                                if (mouseOverTarget.IsValid) { hit = true; result.MouseOverTarget = mouseOverTarget; }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (focusTargetPointer > 0)
                        {
                            try
                            {
                                var focusTarget =
                                    ActorItemHelper.ResolveActorFromBytes(
                                        MemoryMonitor.Instance.GetByteArray(new IntPtr(focusTargetPointer), 9200), false);
                                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("MAP"))
                                {
                                    try
                                    {
                                        focusTarget.MapIndex = (uint)(MemoryMonitor.Instance.GetPlatformUInt((IntPtr)MemoryMonitor.Instance.MemoryPositions["MAP"], 0));
                                    }
                                    catch (Exception) { }
                                }
                                if (focusTarget.IsValid) { hit = true; result.FocusTarget = focusTarget; }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        if (previousTargetPointer > 0)
                        {
                            try
                            {
                                var previousTarget = ActorItemHelper.ResolveActorFromBytes(MemoryMonitor.Instance.GetByteArray(new IntPtr(previousTargetPointer), 9200), false);
                                if (MemoryMonitor.Instance.MemoryPositions.ContainsKey("MAP"))
                                {
                                    try
                                    {
                                        // Unlike the other three slots, the map value here is read
                                        // with GetUInt32 rather than GetPlatformUInt.
                                        previousTarget.MapIndex = MemoryMonitor.Instance.GetUInt32((IntPtr)MemoryMonitor.Instance.MemoryPositions["MAP"], 0);
                                    }
                                    catch (Exception) { }
                                }
                                if (previousTarget.IsValid) { hit = true; result.PreviousTarget = previousTarget; }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        // A non-zero ID alone is enough to publish, even when no target actor was
                        // valid.
                        if (id > 0) { hit = true; result.CurrentTargetID = id; }
                    }
                    // 16件の側にデータがあるならば
                    if (result.CurrentTargetID > 0 && enmityPtr.ToInt64() > 0)
                    {
                        for (uint i = 0; i < 16; i++)
                        {
                            // Slots are 72 bytes apart, so slot 3 begins at enmityPtr + 216;
                            // within a slot the ID is at offset 64 and the enmity value at 68.
                            var ptr2 = enmityPtr.ToInt64() + (int)(i * 72);
                            var entry = new EnmityEntry()
                            {
                                Name = MemoryMonitor.Instance.GetString(new IntPtr(ptr2), 0, 256),
                                ID = (uint)MemoryMonitor.Instance.GetPlatformInt(new IntPtr(ptr2), 64),
                                Enmity = (uint)MemoryMonitor.Instance.GetPlatformInt(new IntPtr(ptr2), 68),
                            };
                            // The ID is unsigned, so this skips only slots whose ID is zero,
                            // leaving gaps out of the list.
                            if (entry.ID <= 0) { continue; }
                            // A blank name is filled from the first match found: PC actors by ID,
                            // then NPC actors by NPCID2, then monster actors by ID, each tried
                            // only while the name is still blank.
                            if(string.IsNullOrWhiteSpace(entry.Name)) {
                                // 名前指定がなされていない場合は、自分のActorListから名前を探す
                                if (PCWorkerDelegate.GetUniqueNPCEntities().Any(actor => actor.ID == entry.ID) ) {
                                    entry.Name = PCWorkerDelegate.GetUniqueNPCEntities().First(actor => actor.ID == entry.ID).Name;
                                }
                                if(string.IsNullOrWhiteSpace(entry.Name) && NPCWorkerDelegate.GetUniqueNPCEntities().Any(actor=>actor.NPCID2 == entry.ID)) {
                                    entry.Name = NPCWorkerDelegate.GetUniqueNPCEntities().First(actor=>actor.NPCID2 == entry.ID).Name;
                                }
                                if(string.IsNullOrWhiteSpace(entry.Name) && MonsterWorkerDelegate.GetUniqueNPCEntities().Any(actor=>actor.ID == entry.ID)) {
                                    entry.Name = MonsterWorkerDelegate.GetUniqueNPCEntities().First(actor=>actor.ID == entry.ID).Name;
                                }
                            }
                            list.Add(entry);
                        }
                    }
                    // Assigned even when empty, so a published snapshot always carries an enmity
                    // list.
                    result.EnmityEntries = list;
                    // Enmity entries alone never cause a publish; without a target hit the pass
                    // ends silently.
                    if (hit)
                    {
                        OnUpdateData(this, MemoryMonitor.MemoryDataType.TARGET_DATA, result);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
