/*
 * Hosts the settings window for a five-slot extended target list and owns that list. On load it
 * copies configuration into the controls, registers global hotkeys through User32, subscribes to
 * the main form's actor and target events, and then opens the widget that draws the slots. Hotkey
 * messages arriving in WndProc fill or clear slots from the last received target. Each actor
 * snapshot either refreshes the manually chosen slots or, in auto mode, rebuilds them from
 * monsters that carry the user's qualifying statuses. After load, slot changes run under
 * lockForEXTargetList and reach the widget through UpdateData once that lock is released, and
 * closing undoes the registrations and subscriptions and disposes the widget.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Sharlayan.Core;
using Sharlayan.Core.Enums;
using Sharlayan.Models.ReadResults;
using Calvivel.Lib.Win32;

namespace RenvoNo
{
    public class ExtendedTargetConfigDialog : Form
    {
        /// <summary>
        /// Measured in DateTime ticks of 100 ns, so 100000000 ticks is 10 seconds. In auto mode, a
        /// slot whose actor is no longer among the candidates is kept until this long after its
        /// ActivateTime.
        /// </summary>
        private const long EXPIRES_AUTO_TARGET_LIMIT = 100000000;

        /// <summary>
        /// Number of slots; Load fills exTargetList to exactly this size, and
        /// Set/UnsetExtendedTarget index slots 0 to 4 directly, so changing it means changing those
        /// branches and the twelve hotkey ids too.
        /// </summary>
        private const int MAX_EXTARGET_COUNT = 5;

        /// <summary>
        /// Win32 message sent to a window when one of its registered hotkeys is pressed; WParam
        /// carries the id given to RegisterHotKey.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        // 親フォームへの参照
        private MainForm mainForm;

        // 拡張ターゲットウィジェットへの参照
        private ExtendedTargetWidget exDialog;

        /// <summary>
        /// True only while Load copies configuration into controls, so the change handlers return
        /// early instead of writing the same values back, saving the file and refreshing the
        /// widget.
        /// </summary>
        private bool isForce;

        /// <summary>
        /// User actor handed to the widget; it is assigned only when an actor snapshot actually
        /// changed the slots.
        /// </summary>
        private ActorItem playerInfo;
        /// <summary>
        /// Latest target snapshot from the main form; SetExtendedTarget copies its CurrentTarget
        /// into a slot.
        /// </summary>
        private TargetInfo targetInfo;

        /// <summary>
        /// Slot list in display order; an empty slot has Entity null and Id -1, and the same
        /// ExTargetData objects are reused rather than replaced.
        /// </summary>
        private List<ExTargetData> exTargetList = new List<ExTargetData>();

        // 拡張ターゲットウィジェット側のlockとネストしてdeadlockしないようにすること
        private object lockForEXTargetList = new object();

        /// <summary>
        /// Increasing counter; each assignment takes the next value as its Id, so a higher Id means
        /// a later assignment. Popping the oldest slot and unsetting the latest both depend on
        /// this, and the first Id given out is 1.
        /// </summary>
        private int idSequence;

        /// <summary>
        /// Only stores the owner and builds controls; slots, hotkeys and subscriptions wait for
        /// Load because they need the window handle and configuration.
        /// </summary>
        public ExtendedTargetConfigDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: slots exist before the event handlers that index them are subscribed,
        /// isForce covers the control updates, and hotkeys need the handle that exists by Load.
        /// </summary>
        private void ExtendedTargetConfigDialog_Load(object sender, EventArgs e)
        {
            // Creates the five empty slots; later code only overwrites their fields and never adds
            // or removes entries.
            for (int p = 0; p < MAX_EXTARGET_COUNT; p++)
            {
                exTargetList.Add(new ExTargetData { Id = -1, Entity = null });
            }

            // Restores the saved window bounds from the main form's configuration.
            Utility.RestoreWindowRect(this, mainForm.Config.RectEXTargetConfigWindow, false);

            // The configuration type is looked up by name so that each hotkey button's Tag can
            // select its pair of properties through reflection.
            Type tConfig = Type.GetType("RenvoNo.Configure");

            isForce = true;

            chkShowStatus.Checked = mainForm.Config.IsShowEXTargetStatus;
            nudStatusCount.Value = mainForm.Config.EXTargetStatusCount;
            chkShowStatusWithMe.Checked = mainForm.Config.IsShowEXTargetStatusWithMe;
            chkShowStatusText.Checked = mainForm.Config.IsShowEXTargetStatusText;
            chkIsOnGameDesign.Checked = mainForm.Config.IsShowEXTargetGameDesign;

            chkPopOldEXTarget.Checked = mainForm.Config.IsPopOldEXTarget;

            // Each Tagged button shows its current hotkey. For example, Tag "HotKeyEXTargetSet1"
            // reads HotKeyEXTargetSet1Mod and HotKeyEXTargetSet1; if either property is missing or
            // null, the placeholder text is kept.
            foreach (TabPage page in tabCtrlHotKey.TabPages)
            {
                foreach (Control c in page.Controls)
                {
                    if (c is Button && c.Tag != null)
                    {
                        string txt = "（未設定）";
                        string sM = (string)c.Tag + "Mod";
                        string sK = (string)c.Tag;
                        System.Reflection.PropertyInfo pInfoM = tConfig.GetProperty(sM);
                        System.Reflection.PropertyInfo pInfoK = tConfig.GetProperty(sK);
                        if(null != pInfoK && null != pInfoM)
                        {
                            object objMod = pInfoM.GetValue(mainForm.Config, null);
                            object objKey = pInfoK.GetValue(mainForm.Config, null);
                            if((null != objKey) && (null != objMod))
                            {
                                txt = Utility.GetHotKeyText((int)objMod, (int)objKey);
                            }
                        }
                        c.Text = txt;
                    }
                }
            }

            chkAutoTarget.Checked = mainForm.Config.IsAutoEXTarget;

            // The hotkey tabs are disabled in auto mode, which matches SetExtendedTarget ignoring
            // set hotkeys while auto mode is on.
            tabCtrlHotKey.Enabled = !mainForm.Config.IsAutoEXTarget;

            isForce = false;

            // Clears any earlier registration of all twelve ids before registering only those with
            // both a modifier and a key configured.
            UnregistHotKeys();
            RegistHotKeys();

            // From here on, actor and target snapshots drive the slots; the handlers are removed
            // again in FormClosing with equal delegates.
            mainForm.ArrivalTargetData += new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);

            mainForm.ArrivalPCNPCData += new EventHandler<GenericEventArgs>(mainForm_ArrivalPCNPCData);

            // The widget is opened last, after the slots exist, so its first UpdateData already
            // has five entries to draw.
            ShowWidget();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closes and disposes the widget, ignoring any exception from either call, so the rest of
        /// the shutdown still runs.
        /// </summary>
        private void ExtendedTargetConfigDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (exDialog != null && !exDialog.IsDisposed)
            {
                try {
                    exDialog.Close();
                }
                catch (Exception) {}

                try
                {
                    exDialog.Dispose();
                }
                catch (Exception)
                {
                }
            }

            // Bounds are stored only in the normal window state, so minimized or maximized bounds
            // never replace the saved rectangle.
            if (WindowState == FormWindowState.Normal)
            {
                mainForm.Config.RectEXTargetConfigWindow = Utility.WindowRectToString(this);
                mainForm.Config.SaveXMLConfigure();
            }

            // Removing with a new delegate works because delegates for the same method and target
            // compare equal.
            mainForm.ArrivalTargetData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalTargetData);

            mainForm.ArrivalPCNPCData -= new EventHandler<GenericEventArgs>(mainForm_ArrivalPCNPCData);

            // Hotkeys are released here, while this window's handle still exists, since they are
            // registered against that handle.
            UnregistHotKeys();
        }

        /// <summary>
        /// Disposes the form once it has closed; the Dispose override below also frees the designer
        /// components.
        /// </summary>
        private void ExtendedTargetConfigDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Like the other option handlers, this one skips updates made by Load, then writes the
        /// option into the configuration, saves it and redraws the widget.
        /// </summary>
        private void chkIsOnGameDesign_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsShowEXTargetGameDesign = chkIsOnGameDesign.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        private void chkShowStatus_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsShowEXTargetStatus = chkShowStatus.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        private void nudStatusCount_ValueChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.EXTargetStatusCount = (int)nudStatusCount.Value;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        private void chkShowStatusWithMe_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsShowEXTargetStatusWithMe = chkShowStatusWithMe.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        private void chkShowStatusText_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsShowEXTargetStatusText = chkShowStatusText.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        /// <summary>
        /// Switching modes clears every slot, so neither mode starts with slots chosen under the
        /// other's rules; idSequence keeps counting and is not reset.
        /// </summary>
        private void chkAutoTarget_CheckedChanged(object sender, EventArgs e)
        {
            if(isForce)
            {
                return;
            }

            tabCtrlHotKey.Enabled = !chkAutoTarget.Checked;

            mainForm.Config.IsAutoEXTarget = chkAutoTarget.Checked;
            mainForm.Config.SaveXMLConfigure();

            lock (lockForEXTargetList)
            {
                for (int p = 0; p < MAX_EXTARGET_COUNT; p++)
                {
                    exTargetList[p].Id = -1;
                    exTargetList[p].Entity = null;
                }
            }

            UpdateData();
        }

        private void chkPopOldEXTarget_CheckedChanged(object sender, EventArgs e)
        {
            if (isForce)
            {
                return;
            }

            mainForm.Config.IsPopOldEXTarget = chkPopOldEXTarget.Checked;
            mainForm.Config.SaveXMLConfigure();
            UpdateData();
        }

        /// <summary>
        /// Shared by all twelve hotkey buttons; the button's Tag names the configuration property
        /// for the key and the Tag plus "Mod" names the property for the modifier.
        /// </summary>
        private void btnHotKeySetUnset_Click(object sender, EventArgs e)
        {
            if(isForce)
            {
                return;
            }

            if (sender == null || !(sender is Button))
            {
                return;
            }

            Button btn = (Button)sender;
            Type tConfig = Type.GetType("RenvoNo.Configure");
            // These stay 0 when either property is missing or null, and the dialog then opens with
            // no current hotkey.
            int HotKeyMod = 0;
            int HotKeyKey = 0;

            System.Reflection.PropertyInfo pInfoM = null;
            System.Reflection.PropertyInfo pInfoK = null;

            string sM = (string)btn.Tag + "Mod";
            string sK = (string)btn.Tag;
            pInfoM = tConfig.GetProperty(sM);
            pInfoK = tConfig.GetProperty(sK);
            if(null != pInfoK && null != pInfoM)
            {
                object objMod = pInfoM.GetValue(mainForm.Config, null);
                object objKey = pInfoK.GetValue(mainForm.Config, null);
                if((null != objKey) && (null != objMod))
                {
                    HotKeyMod = (int)objMod;
                    HotKeyKey = (int)objKey;
                }
            }

            HotKeyDialog hkDialog = new HotKeyDialog();

            hkDialog.ModKey = HotKeyMod;
            hkDialog.Key = HotKeyKey;

            DialogResult rst = hkDialog.ShowDialog();

            // Unsetting stores 0 for both values; RegistHotKeysHelper skips such pairs, so that id
            // stays unregistered after the re-registration below.
            if (DialogResult.OK == rst)
            {
                if (hkDialog.IsUnset)
                {
                    HotKeyMod = 0;
                    HotKeyKey = 0;
                }
                else
                {
                    HotKeyMod = hkDialog.ModKey;
                    HotKeyKey = hkDialog.Key;
                }

                pInfoM.SetValue(mainForm.Config, HotKeyMod, null);
                pInfoK.SetValue(mainForm.Config, HotKeyKey, null);
                mainForm.Config.SaveXMLConfigure();

                btn.Text = Utility.GetHotKeyText(HotKeyMod, HotKeyKey);

                // Re-registers every hotkey so that the changed pair takes effect immediately.
                UnregistHotKeys();
                RegistHotKeys();
            }

            hkDialog.Dispose();
        }

        /// <summary>
        /// Ids 0x1000 to 0x1005 are the set hotkeys and 0x1100 to 0x1105 the unset hotkeys; WndProc
        /// maps them back with the same numbers, and index 0 in each group is the "first empty" or
        /// "latest" variant.
        /// </summary>
        private void RegistHotKeys()
        {
            RegistHotKeysHelper(0x1000, mainForm.Config.HotKeyEXTargetSet0Mod, mainForm.Config.HotKeyEXTargetSet0);
            RegistHotKeysHelper(0x1001, mainForm.Config.HotKeyEXTargetSet1Mod, mainForm.Config.HotKeyEXTargetSet1);
            RegistHotKeysHelper(0x1002, mainForm.Config.HotKeyEXTargetSet2Mod, mainForm.Config.HotKeyEXTargetSet2);
            RegistHotKeysHelper(0x1003, mainForm.Config.HotKeyEXTargetSet3Mod, mainForm.Config.HotKeyEXTargetSet3);
            RegistHotKeysHelper(0x1004, mainForm.Config.HotKeyEXTargetSet4Mod, mainForm.Config.HotKeyEXTargetSet4);
            RegistHotKeysHelper(0x1005, mainForm.Config.HotKeyEXTargetSet5Mod, mainForm.Config.HotKeyEXTargetSet5);

            RegistHotKeysHelper(0x1100, mainForm.Config.HotKeyEXTargetUnset0Mod, mainForm.Config.HotKeyEXTargetUnset0);
            RegistHotKeysHelper(0x1101, mainForm.Config.HotKeyEXTargetUnset1Mod, mainForm.Config.HotKeyEXTargetUnset1);
            RegistHotKeysHelper(0x1102, mainForm.Config.HotKeyEXTargetUnset2Mod, mainForm.Config.HotKeyEXTargetUnset2);
            RegistHotKeysHelper(0x1103, mainForm.Config.HotKeyEXTargetUnset3Mod, mainForm.Config.HotKeyEXTargetUnset3);
            RegistHotKeysHelper(0x1104, mainForm.Config.HotKeyEXTargetUnset4Mod, mainForm.Config.HotKeyEXTargetUnset4);
            RegistHotKeysHelper(0x1105, mainForm.Config.HotKeyEXTargetUnset5Mod, mainForm.Config.HotKeyEXTargetUnset5);
        }

        /// <summary>
        /// Registers a hotkey only when both the modifier and the key are nonzero; the result of
        /// RegisterHotKey is not checked, so a hotkey that fails to register just stays silent.
        /// </summary>
        private void RegistHotKeysHelper(int id, int mod, int key)
        {
            if (mod == 0 || key == 0)
            {
                return;
            }

            User32.RegisterHotKey(this.Handle, id, mod, key);
        }

        /// <summary>
        /// Unregisters all twelve ids whether or not they were registered, so it can be called
        /// before the first registration as well.
        /// </summary>
        private void UnregistHotKeys()
        {
            User32.UnregisterHotKey(this.Handle, 0x1000);
            User32.UnregisterHotKey(this.Handle, 0x1001);
            User32.UnregisterHotKey(this.Handle, 0x1002);
            User32.UnregisterHotKey(this.Handle, 0x1003);
            User32.UnregisterHotKey(this.Handle, 0x1004);
            User32.UnregisterHotKey(this.Handle, 0x1005);

            User32.UnregisterHotKey(this.Handle, 0x1100);
            User32.UnregisterHotKey(this.Handle, 0x1101);
            User32.UnregisterHotKey(this.Handle, 0x1102);
            User32.UnregisterHotKey(this.Handle, 0x1103);
            User32.UnregisterHotKey(this.Handle, 0x1104);
            User32.UnregisterHotKey(this.Handle, 0x1105);
        }

        /// <summary>
        /// Handles each actor snapshot. In auto mode it picks candidate monsters and then expires,
        /// compacts and fills the slots. In manual mode it refreshes the slots' actors from the
        /// snapshot and clears slots whose actor is dead or absent. The widget is redrawn only when
        /// something changed.
        /// </summary>
        void mainForm_ArrivalPCNPCData(object sender, GenericEventArgs e)
        {
            if (null == e || null == e.Value)
            {
                return;
            }

            if (!(e.Value is List<ActorItem>))
            {
                return;
            }
            List<ActorItem> data = (List<ActorItem>)e.Value;

            if (0 == data.Count)
            {
                return;
            }

            // May be null; auto candidates are then never collected, and manual mode falls back to
            // the snapshot's first actor.
            ActorItem user = ActorItem.CurrentUser;

            // 自動ターゲット用に情報を整理する（ユーザー不明の間は空のまま）
            Dictionary<uint, ActorItem> autoTargetList = new Dictionary<uint, ActorItem>();

            // 対象が重複したら無視する
            Dictionary<string, bool> checkDup = new Dictionary<string, bool>();

            if (mainForm.Config.IsAutoEXTarget && null != user)
            {
                // 自動ターゲット
                autoTargetList = new Dictionary<uint, ActorItem>();

                foreach (ActorItem entity in data)
                {
                    // プレイヤーとペット類は対象外
                    if (Actor.Type.PC == entity.Type ||
                            entity.Name.StartsWith("フェアリー・") ||
                            entity.Name.EndsWith("・エギ") ||
                            entity.Name.StartsWith("オートタレット"))
                    {
                        continue;
                    }

                    // Actors with the same name and HP text count once, and the first one seen is
                    // kept. For example, two actors named "X" both at "500/500" give one key,
                    // "X-500/500".
                    string key = entity.Name + "-" + entity.HPString;

                    if (checkDup.ContainsKey(key))
                    {
                        continue;
                    }
                    checkDup[key] = true;

                    bool isValidStatus = false;

                    // An actor qualifies when any status cast by the user passes the check below
                    // with code 0; one such status is enough.
                    foreach (StatusItem status in entity.StatusItems)
                    {
                        if (status.CasterID != user.ID)
                        {
                            continue;
                        }

                        if (0 == GetCodeValidStatusForAutoTarget(status, user, entity))
                        {
                            isValidStatus = true;
                            break;
                        }
                    }

                    // Actors already in a slot stay candidates even without a qualifying status,
                    // so they are refreshed instead of being expired.
                    if (!isValidStatus)
                    {
                        // すでにターゲットされてるものはオートターゲットソースに含める
                        foreach (ExTargetData ex in exTargetList)
                        {
                            if (null != ex.Entity)
                            {
                                if (ex.Entity.ID == entity.ID)
                                {
                                    isValidStatus = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (isValidStatus)
                    {
                        if (!autoTargetList.ContainsKey(entity.ID))
                        {
                            autoTargetList.Add(entity.ID, entity);
                        }
                    }
                }
            }

            bool isUpdated = false;
            // Read once for the expiry test and for new assignments; refreshed slots read the
            // clock again at assignment time.
            long currentTime = DateTime.Now.Ticks;

            // The widget call happens after this block, outside the lock, so its own lock is never
            // taken while this one is held.
            lock (lockForEXTargetList)
            {
                if (mainForm.Config.IsAutoEXTarget)
                {
                    // リストから削除されたか死んでしまったターゲット削除
                    foreach (ExTargetData ex in exTargetList)
                    {
                        // Expiry example: a slot activated at time T whose actor is missing at T+5
                        // s gives a difference of 50000000, which is below the limit, so the slot
                        // is kept; at T+10 s or later it is cleared.
                        if (null != ex.Entity && !autoTargetList.ContainsKey(ex.Entity.ID))
                        {
                            // リストにないものは EXPIRES_AUTO_TARGET_LIMIT 経過済みの場合削除
                            if (!(currentTime - ex.ActivateTime < EXPIRES_AUTO_TARGET_LIMIT))
                            {
                                autoTargetList.Remove(ex.Entity.ID);
                                ex.Entity = null;
                                ex.Id = -1;
                                isUpdated = true;
                            }
                        }
                        else if (null != ex.Entity && autoTargetList.ContainsKey(ex.Entity.ID))
                        {
                            // 死んでいる
                            if (0 == autoTargetList[ex.Entity.ID].HPCurrent)
                            {
                                // Dropping the dead actor from the candidates also stops the fill
                                // loop below from putting it back into a slot.
                                autoTargetList.Remove(ex.Entity.ID);
                                ex.Entity = null;
                                ex.Id = -1;
                                isUpdated = true;
                            }
                        }
                    }

                    // 空いてるターゲットを上から詰める
                    for (int p = 1; p < MAX_EXTARGET_COUNT; p++)
                    {
                        if (null == exTargetList[p].Entity)
                        {
                            continue;
                        }

                        // Bubbles each occupied slot upward past empty ones. For example, [empty,
                        // A, empty, B, empty]: A moves to 0; B moves 3 to 2 to 1 and stops at A,
                        // giving [A, B, empty, empty, empty].
                        for (int y = p; 1 <= y; y--)
                        {
                            int i = y;
                            int q = y - 1;

                            if (null != exTargetList[q].Entity)
                            {
                                break;
                            }

                            exTargetList[q].Id = exTargetList[i].Id;
                            exTargetList[q].Entity = exTargetList[i].Entity;
                            exTargetList[q].ActivateTime = exTargetList[i].ActivateTime;

                            exTargetList[i].Id = -1;
                            exTargetList[i].Entity = null;
                            exTargetList[i].ActivateTime = -1;

                            isUpdated = true;
                        }
                    }

                    // 空いている枠に追加する
                    foreach (uint idx in autoTargetList.Keys)
                    {
                        // For each candidate, the scan either refreshes the slot that already
                        // holds it or remembers the first empty slot for it.
                        int empty = -1;
                        ActorItem appendEntity = autoTargetList[idx];

                        for(int p = 0; p < exTargetList.Count; p++)
                        {
                            if (null != exTargetList[p].Entity)
                            {
                                // すでに登録済みであれば、リストの中身を更新して時間更新したら次のエンティティに進む
                                if (exTargetList[p].Entity.ID == appendEntity.ID)
                                {
                                    // Resetting is needed because an empty slot may have been seen
                                    // before the slot holding this actor; without it the actor
                                    // would be added a second time.
                                    empty = -1;
                                    exTargetList[p].Entity = appendEntity;
                                    exTargetList[p].ActivateTime = DateTime.Now.Ticks;
                                    isUpdated = true;
                                    break;
                                }
                            }

                            // 空をさす
                            if (-1 == empty && null == exTargetList[p].Entity)
                            {
                                empty = p;
                                isUpdated = true;
                            }
                        }

                        // A new actor is placed only when a slot is free and its HP is nonzero.
                        // When all five slots are occupied, further candidates are ignored until a
                        // slot expires.
                        if (-1 != empty && 0 != appendEntity.HPCurrent)
                        {
                            idSequence++;

                            exTargetList[empty].Id = idSequence;
                            exTargetList[empty].Entity = appendEntity;
                            exTargetList[empty].ActivateTime = currentTime;
                            isUpdated = true;
                        }
                    }
                }
                else
                {
                    // リストのコピーを作る
                    List<ExTargetData> exTargetListCopy = new List<ExTargetData>();

                    // The copy holds the same slot objects. Each slot matched below is removed
                    // from it, so whatever remains afterward is a slot whose actor was absent from
                    // this snapshot.
                    exTargetListCopy.AddRange(exTargetList);

                    // 検知したエンティティのリストでなるべく更新する
                    foreach (ActorItem entity in data)
                    {
                        // With no known user, the first actor in the snapshot becomes the player
                        // passed to the widget.
                        if (null == user)
                        {
                            user = entity;
                        }

                        foreach (ExTargetData w in exTargetList)
                        {
                            if (null == w.Entity)
                            {
                                continue;
                            }

                            // A matched slot is marked as updated even if nothing changed, so any
                            // occupied slot seen in the snapshot causes a redraw.
                            if (w.Entity.ID == entity.ID)
                            {
                                // 死んだら解除する
                                if (0 == entity.HPCurrent)
                                {
                                    w.Entity = null;
                                    w.Id = -1;
                                }
                                else
                                {
                                    w.Entity = entity;
                                }

                                isUpdated = true;
                                exTargetListCopy.Remove(w);
                            }
                        }
                    }

                    // ターゲットが見つからない場合削除しとく
                    foreach (ExTargetData w in exTargetListCopy)
                    {
                        // Slots whose actor was not in the snapshot are cleared; empty slots are
                        // skipped and do not count as an update.
                        if (null == w.Entity)
                        {
                            continue;
                        }

                        w.Entity = null;
                        w.Id = -1;
                        isUpdated = true;
                    }
                }
            }

            // playerInfo is replaced only together with a redraw.
            if (isUpdated)
            {
                playerInfo = user;
                UpdateData();
            }
        }

        /// <summary>
        /// Returns 0 when the status makes the target an auto-target candidate. 1 means the target
        /// is not a monster, 2 means an invalid or unnamed status or one about to end, and 3 means
        /// a status whose name starts with one of the listed prefixes. Callers test only for 0.
        /// </summary>
        private int GetCodeValidStatusForAutoTarget(StatusItem se, ActorItem currentPlayer, ActorItem target)
        {
            int rstCd = 0;

            if (Actor.Type.Monster != target.Type)
            {
                return 1;
            }

            // The duration test excludes only values strictly between 0 and 0.1: 0.05 gives 2,
            // while 0 passes this check.
            if (!se.IsValid() ||
                    "???".Equals(se.StatusName) ||
                    0 < se.Duration && se.Duration < 0.1)
            {
                return 2;
            }

            if (se.StatusName.StartsWith("魔人のレクイエム") ||
                    se.StatusName.StartsWith("時神のピーアン") ||
                    se.StatusName.StartsWith("旅神のメヌエット") ||
                    se.StatusName.StartsWith("賢人のバラード") ||
                    se.StatusName.StartsWith("スウィフトソング")||
                    se.StatusName.StartsWith("軍神のパイオン")
                    )
            {
                return 3;
            }

            return rstCd;
        }

        /// <summary>
        /// Keeps the latest target snapshot for the set hotkeys; slots are not redrawn here.
        /// </summary>
        void mainForm_ArrivalTargetData(object sender, GenericEventArgs e)
        {
            targetInfo = ((TargetResult)e.Value).TargetInfo;
        }

        /// <summary>
        /// The base handler runs first; hotkey ids are then split into the set group and the unset
        /// group.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (WM_HOTKEY == m.Msg)
            {
                int hkId = (int)m.WParam;

                if (0x1000 == hkId ||
                        0x1001 == hkId ||
                        0x1002 == hkId ||
                        0x1003 == hkId ||
                        0x1004 == hkId ||
                        0x1005 == hkId)
                {
                    SetExtendedTarget(hkId);
                }

                if (0x1100 == hkId ||
                        0x1101 == hkId ||
                        0x1102 == hkId ||
                        0x1103 == hkId ||
                        0x1104 == hkId ||
                        0x1105 == hkId)
                {
                    UnsetExtendedTarget(hkId);
                }
            }
        }

        private void SetExtendedTarget(int hkId)
        {
            Console.WriteLine("set: " + hkId);

            if (null == targetInfo || null == targetInfo.CurrentTarget)
            {
                return;
            }

            // Set hotkeys do nothing in auto mode; unset hotkeys still clear slots.
            if (mainForm.Config.IsAutoEXTarget)
            {
                return;
            }

            bool isUpdated = false;
            int empty = -1;

            lock (lockForEXTargetList)
            {
                // Hotkeys 0x1001 to 0x1005 address slots 0 to 4. An occupied slot is overwritten
                // only when popping old targets is enabled; otherwise no branch matches and
                // nothing changes.
                if (0x1001 == hkId && (null == exTargetList[0].Entity || mainForm.Config.IsPopOldEXTarget))
                {
                    empty = 0;
                }
                else if (0x1002 == hkId && (null == exTargetList[1].Entity || mainForm.Config.IsPopOldEXTarget))
                {
                    empty = 1;
                }
                else if (0x1003 == hkId && (null == exTargetList[2].Entity || mainForm.Config.IsPopOldEXTarget))
                {
                    empty = 2;
                }
                else if (0x1004 == hkId && (null == exTargetList[3].Entity || mainForm.Config.IsPopOldEXTarget))
                {
                    empty = 3;
                }
                else if (0x1005 == hkId && (null == exTargetList[4].Entity || mainForm.Config.IsPopOldEXTarget))
                {
                    empty = 4;
                }
                else if (0x1000 == hkId)
                {
                    // 空き領域を探す
                    for (int p = 0; p < MAX_EXTARGET_COUNT; p++)
                    {
                        // The first-empty hotkey takes the lowest free index.
                        if (null == exTargetList[p].Entity)
                        {
                            empty = p;
                            break;
                        }
                    }

                    // 空いてなければ一番古いものを上書き
                    if (-1 == empty && mainForm.Config.IsPopOldEXTarget)
                    {
                        // All slots are full here, so every Id is at least 1 and the smallest Id
                        // is the oldest assignment. For example, Ids [3, 7, 4, 9, 5] choose slot
                        // 0.
                        int seq = int.MaxValue;

                        for (int p = 0; p < MAX_EXTARGET_COUNT; p++)
                        {
                            if (exTargetList[p].Id < seq)
                            {
                                empty = p;
                                seq = exTargetList[p].Id;
                            }
                        }
                    }
                }

                // Each assignment takes a new Id, so the target becomes the newest slot for both
                // popping and unsetting.
                if (-1 != empty)
                {
                    idSequence++;

                    exTargetList[empty].Id = idSequence;
                    exTargetList[empty].Entity = targetInfo.CurrentTarget;
                    isUpdated = true;
                }
            }

            if (isUpdated)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Hotkeys 0x1101 to 0x1105 clear slots 0 to 4 when they are occupied, and 0x1100 clears
        /// the most recently assigned slot.
        /// </summary>
        private void UnsetExtendedTarget(int hkId)
        {
            Console.WriteLine("unset: " + hkId);
            bool isUpdated = false;

            lock (lockForEXTargetList)
            {
                if (0x1101 == hkId && null != exTargetList[0].Entity)
                {
                    exTargetList[0].Entity = null;
                    exTargetList[0].Id = -1;
                    isUpdated = true;
                }
                else if (0x1102 == hkId && null != exTargetList[1].Entity)
                {
                    exTargetList[1].Entity = null;
                    exTargetList[1].Id = -1;
                    isUpdated = true;
                }
                else if (0x1103 == hkId && null != exTargetList[2].Entity)
                {
                    exTargetList[2].Entity = null;
                    exTargetList[2].Id = -1;
                    isUpdated = true;
                }
                else if (0x1104 == hkId && null != exTargetList[3].Entity)
                {
                    exTargetList[3].Entity = null;
                    exTargetList[3].Id = -1;
                    isUpdated = true;
                }
                else if (0x1105 == hkId && null != exTargetList[4].Entity)
                {
                    exTargetList[4].Entity = null;
                    exTargetList[4].Id = -1;
                    isUpdated = true;
                }
                else if (0x1100 == hkId)
                {
                    int pos = -1;
                    // Starting at -1 lets any occupied slot win, since assigned Ids are at least
                    // 1. For example, Ids [3, 7, 4] clear slot 1.
                    int seq = -1;

                    for (int p = 0; p < MAX_EXTARGET_COUNT; p++)
                    {
                        ExTargetData w = exTargetList[p];

                        if (null != w.Entity)
                        {
                            if (w.Id > seq)
                            {
                                pos = p;
                                seq = w.Id;
                            }
                        }
                    }

                    if (-1 != pos)
                    {
                        exTargetList[pos].Entity = null;
                        exTargetList[pos].Id = -1;
                        isUpdated = true;
                    }
                }
            }

            if (isUpdated)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// The widget is created through the WidgetManager singleton with this dialog passed in,
        /// and is then shown and brought to the front.
        /// </summary>
        private void ShowWidget()
        {
            exDialog = WidgetManager.Instance.CreateExtendedTargetWidget(mainForm, this);
            exDialog.Show();
            exDialog.Activate();
            exDialog.Focus();
        }

        /// <summary>
        /// Sends the player and the slot list itself to the widget, skipping a closed widget; any
        /// exception from the widget is discarded so the caller continues.
        /// </summary>
        private void UpdateData()
        {
            if (exDialog != null && !exDialog.IsDisposed)
            {
                try
                {
                    exDialog.UpdateData(playerInfo, exTargetList);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Disposes the designer components together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Each hotkey button's Tag must match a configuration property name,
        /// and btnHotKeyUnset6 carries the Tag for unset 0. The status count is limited to 1
        /// through 9, and the status text checkbox starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedTargetConfigDialog));
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.label8 = new Label();
            this.chkPopOldEXTarget = new CheckBox();
            this.label10 = new Label();
            this.label11 = new Label();
            this.label12 = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.label15 = new Label();
            this.chkShowStatus = new CheckBox();
            this.chkShowStatusWithMe = new CheckBox();
            this.nudStatusCount = new NumericUpDown();
            this.label16 = new Label();
            this.btnHotKeySet0 = new Button();
            this.btnHotKeySet1 = new Button();
            this.btnHotKeySet2 = new Button();
            this.btnHotKeySet3 = new Button();
            this.btnHotKeySet4 = new Button();
            this.btnHotKeySet5 = new Button();
            this.btnHotKeyUnset5 = new Button();
            this.btnHotKeyUnset4 = new Button();
            this.btnHotKeyUnset3 = new Button();
            this.btnHotKeyUnset2 = new Button();
            this.btnHotKeyUnset1 = new Button();
            this.btnHotKeyUnset6 = new Button();
            this.tabCtrlHotKey = new TabControl();
            this.tabPageHotKeySet = new TabPage();
            this.label1 = new Label();
            this.tabPageHotKeyUnset = new TabPage();
            this.label2 = new Label();
            this.btnClose = new Button();
            this.chkShowStatusText = new CheckBox();
            this.chkIsOnGameDesign = new CheckBox();
            this.chkAutoTarget = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudStatusCount)).BeginInit();
            this.tabCtrlHotKey.SuspendLayout();
            this.tabPageHotKeySet.SuspendLayout();
            this.tabPageHotKeyUnset.SuspendLayout();
            this.SuspendLayout();
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 162);
            this.label3.Name = "label3";
            this.label3.Size = new Size(100, 12);
            this.label3.TabIndex = 10;
            this.label3.Text = "空いている枠に追加";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new Point(11, 17);
            this.label4.Name = "label4";
            this.label4.Size = new Size(56, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "1番に設定";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Location = new Point(11, 46);
            this.label5.Name = "label5";
            this.label5.Size = new Size(56, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "2番に設定";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.Location = new Point(11, 75);
            this.label6.Name = "label6";
            this.label6.Size = new Size(56, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "3番に設定";
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.Location = new Point(11, 104);
            this.label7.Name = "label7";
            this.label7.Size = new Size(56, 12);
            this.label7.TabIndex = 6;
            this.label7.Text = "4番に設定";
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Location = new Point(11, 133);
            this.label8.Name = "label8";
            this.label8.Size = new Size(56, 12);
            this.label8.TabIndex = 8;
            this.label8.Text = "5番に設定";
            //
            // chkPopOldEXTarget
            //
            this.chkPopOldEXTarget.AutoSize = true;
            this.chkPopOldEXTarget.Location = new Point(15, 186);
            this.chkPopOldEXTarget.Name = "chkPopOldEXTarget";
            this.chkPopOldEXTarget.Size = new Size(276, 16);
            this.chkPopOldEXTarget.TabIndex = 12;
            this.chkPopOldEXTarget.Text = "空いていない場合は古いものを押し出す（上書きする）";
            this.chkPopOldEXTarget.UseVisualStyleBackColor = true;
            this.chkPopOldEXTarget.CheckedChanged += new EventHandler(this.chkPopOldEXTarget_CheckedChanged);
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Location = new Point(11, 133);
            this.label10.Name = "label10";
            this.label10.Size = new Size(56, 12);
            this.label10.TabIndex = 8;
            this.label10.Text = "5番を解除";
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Location = new Point(11, 104);
            this.label11.Name = "label11";
            this.label11.Size = new Size(56, 12);
            this.label11.TabIndex = 6;
            this.label11.Text = "4番を解除";
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Location = new Point(11, 75);
            this.label12.Name = "label12";
            this.label12.Size = new Size(56, 12);
            this.label12.TabIndex = 4;
            this.label12.Text = "3番を解除";
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Location = new Point(11, 46);
            this.label13.Name = "label13";
            this.label13.Size = new Size(56, 12);
            this.label13.TabIndex = 2;
            this.label13.Text = "2番を解除";
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.Location = new Point(11, 17);
            this.label14.Name = "label14";
            this.label14.Size = new Size(56, 12);
            this.label14.TabIndex = 0;
            this.label14.Text = "1番を解除";
            //
            // label15
            //
            this.label15.AutoSize = true;
            this.label15.Location = new Point(11, 162);
            this.label15.Name = "label15";
            this.label15.Size = new Size(132, 12);
            this.label15.TabIndex = 10;
            this.label15.Text = "直前に追加したものを解除";
            //
            // chkShowStatus
            //
            this.chkShowStatus.AutoSize = true;
            this.chkShowStatus.Location = new Point(12, 12);
            this.chkShowStatus.Name = "chkShowStatus";
            this.chkShowStatus.Size = new Size(121, 16);
            this.chkShowStatus.TabIndex = 0;
            this.chkShowStatus.Text = "ステータスを表示する";
            this.chkShowStatus.UseVisualStyleBackColor = true;
            this.chkShowStatus.CheckedChanged += new EventHandler(this.chkShowStatus_CheckedChanged);
            //
            // chkShowStatusWithMe
            //
            this.chkShowStatusWithMe.AutoSize = true;
            this.chkShowStatusWithMe.Location = new Point(31, 64);
            this.chkShowStatusWithMe.Name = "chkShowStatusWithMe";
            this.chkShowStatusWithMe.Size = new Size(152, 16);
            this.chkShowStatusWithMe.TabIndex = 3;
            this.chkShowStatusWithMe.Text = "自分が与えたもののみ表示";
            this.chkShowStatusWithMe.UseVisualStyleBackColor = true;
            this.chkShowStatusWithMe.CheckedChanged += new EventHandler(this.chkShowStatusWithMe_CheckedChanged);
            //
            // nudStatusCount
            //
            this.nudStatusCount.Location = new Point(100, 39);
            this.nudStatusCount.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this.nudStatusCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudStatusCount.Name = "nudStatusCount";
            this.nudStatusCount.Size = new Size(47, 19);
            this.nudStatusCount.TabIndex = 2;
            this.nudStatusCount.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudStatusCount.ValueChanged += new EventHandler(this.nudStatusCount_ValueChanged);
            //
            // label16
            //
            this.label16.AutoSize = true;
            this.label16.Location = new Point(29, 41);
            this.label16.Name = "label16";
            this.label16.Size = new Size(65, 12);
            this.label16.TabIndex = 1;
            this.label16.Text = "表示最大数";
            //
            // btnHotKeySet0
            //
            this.btnHotKeySet0.Location = new Point(149, 157);
            this.btnHotKeySet0.Name = "btnHotKeySet0";
            this.btnHotKeySet0.Size = new Size(148, 23);
            this.btnHotKeySet0.TabIndex = 11;
            this.btnHotKeySet0.Tag = "HotKeyEXTargetSet0";
            this.btnHotKeySet0.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet0.UseVisualStyleBackColor = true;
            this.btnHotKeySet0.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeySet1
            //
            this.btnHotKeySet1.Location = new Point(149, 12);
            this.btnHotKeySet1.Name = "btnHotKeySet1";
            this.btnHotKeySet1.Size = new Size(148, 23);
            this.btnHotKeySet1.TabIndex = 1;
            this.btnHotKeySet1.Tag = "HotKeyEXTargetSet1";
            this.btnHotKeySet1.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet1.UseVisualStyleBackColor = true;
            this.btnHotKeySet1.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeySet2
            //
            this.btnHotKeySet2.Location = new Point(149, 41);
            this.btnHotKeySet2.Name = "btnHotKeySet2";
            this.btnHotKeySet2.Size = new Size(148, 23);
            this.btnHotKeySet2.TabIndex = 3;
            this.btnHotKeySet2.Tag = "HotKeyEXTargetSet2";
            this.btnHotKeySet2.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet2.UseVisualStyleBackColor = true;
            this.btnHotKeySet2.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeySet3
            //
            this.btnHotKeySet3.Location = new Point(149, 70);
            this.btnHotKeySet3.Name = "btnHotKeySet3";
            this.btnHotKeySet3.Size = new Size(148, 23);
            this.btnHotKeySet3.TabIndex = 5;
            this.btnHotKeySet3.Tag = "HotKeyEXTargetSet3";
            this.btnHotKeySet3.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet3.UseVisualStyleBackColor = true;
            this.btnHotKeySet3.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeySet4
            //
            this.btnHotKeySet4.Location = new Point(149, 99);
            this.btnHotKeySet4.Name = "btnHotKeySet4";
            this.btnHotKeySet4.Size = new Size(148, 23);
            this.btnHotKeySet4.TabIndex = 7;
            this.btnHotKeySet4.Tag = "HotKeyEXTargetSet4";
            this.btnHotKeySet4.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet4.UseVisualStyleBackColor = true;
            this.btnHotKeySet4.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeySet5
            //
            this.btnHotKeySet5.Location = new Point(149, 128);
            this.btnHotKeySet5.Name = "btnHotKeySet5";
            this.btnHotKeySet5.Size = new Size(148, 23);
            this.btnHotKeySet5.TabIndex = 9;
            this.btnHotKeySet5.Tag = "HotKeyEXTargetSet5";
            this.btnHotKeySet5.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeySet5.UseVisualStyleBackColor = true;
            this.btnHotKeySet5.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset5
            //
            this.btnHotKeyUnset5.Location = new Point(149, 128);
            this.btnHotKeyUnset5.Name = "btnHotKeyUnset5";
            this.btnHotKeyUnset5.Size = new Size(148, 23);
            this.btnHotKeyUnset5.TabIndex = 9;
            this.btnHotKeyUnset5.Tag = "HotKeyEXTargetUnset5";
            this.btnHotKeyUnset5.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset5.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset5.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset4
            //
            this.btnHotKeyUnset4.Location = new Point(149, 99);
            this.btnHotKeyUnset4.Name = "btnHotKeyUnset4";
            this.btnHotKeyUnset4.Size = new Size(148, 23);
            this.btnHotKeyUnset4.TabIndex = 7;
            this.btnHotKeyUnset4.Tag = "HotKeyEXTargetUnset4";
            this.btnHotKeyUnset4.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset4.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset4.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset3
            //
            this.btnHotKeyUnset3.Location = new Point(149, 70);
            this.btnHotKeyUnset3.Name = "btnHotKeyUnset3";
            this.btnHotKeyUnset3.Size = new Size(148, 23);
            this.btnHotKeyUnset3.TabIndex = 5;
            this.btnHotKeyUnset3.Tag = "HotKeyEXTargetUnset3";
            this.btnHotKeyUnset3.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset3.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset3.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset2
            //
            this.btnHotKeyUnset2.Location = new Point(149, 41);
            this.btnHotKeyUnset2.Name = "btnHotKeyUnset2";
            this.btnHotKeyUnset2.Size = new Size(148, 23);
            this.btnHotKeyUnset2.TabIndex = 3;
            this.btnHotKeyUnset2.Tag = "HotKeyEXTargetUnset2";
            this.btnHotKeyUnset2.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset2.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset2.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset1
            //
            this.btnHotKeyUnset1.Location = new Point(149, 12);
            this.btnHotKeyUnset1.Name = "btnHotKeyUnset1";
            this.btnHotKeyUnset1.Size = new Size(148, 23);
            this.btnHotKeyUnset1.TabIndex = 1;
            this.btnHotKeyUnset1.Tag = "HotKeyEXTargetUnset1";
            this.btnHotKeyUnset1.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset1.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset1.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // btnHotKeyUnset6
            //
            this.btnHotKeyUnset6.Location = new Point(149, 157);
            this.btnHotKeyUnset6.Name = "btnHotKeyUnset6";
            this.btnHotKeyUnset6.Size = new Size(148, 23);
            this.btnHotKeyUnset6.TabIndex = 11;
            this.btnHotKeyUnset6.Tag = "HotKeyEXTargetUnset0";
            this.btnHotKeyUnset6.Text = "CTRL+SHIFT+ALT+XXX";
            this.btnHotKeyUnset6.UseVisualStyleBackColor = true;
            this.btnHotKeyUnset6.Click += new EventHandler(this.btnHotKeySetUnset_Click);
            //
            // tabCtrlHotKey
            //
            this.tabCtrlHotKey.Controls.Add(this.tabPageHotKeySet);
            this.tabCtrlHotKey.Controls.Add(this.tabPageHotKeyUnset);
            this.tabCtrlHotKey.Location = new Point(13, 130);
            this.tabCtrlHotKey.Name = "tabCtrlHotKey";
            this.tabCtrlHotKey.SelectedIndex = 0;
            this.tabCtrlHotKey.Size = new Size(329, 275);
            this.tabCtrlHotKey.TabIndex = 7;
            //
            // tabPageHotKeySet
            //
            this.tabPageHotKeySet.Controls.Add(this.label1);
            this.tabPageHotKeySet.Controls.Add(this.label4);
            this.tabPageHotKeySet.Controls.Add(this.label3);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet2);
            this.tabPageHotKeySet.Controls.Add(this.label5);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet1);
            this.tabPageHotKeySet.Controls.Add(this.label6);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet3);
            this.tabPageHotKeySet.Controls.Add(this.label7);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet0);
            this.tabPageHotKeySet.Controls.Add(this.label8);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet4);
            this.tabPageHotKeySet.Controls.Add(this.btnHotKeySet5);
            this.tabPageHotKeySet.Controls.Add(this.chkPopOldEXTarget);
            this.tabPageHotKeySet.Location = new Point(4, 22);
            this.tabPageHotKeySet.Name = "tabPageHotKeySet";
            this.tabPageHotKeySet.Padding = new Padding(3);
            this.tabPageHotKeySet.Size = new Size(321, 249);
            this.tabPageHotKeySet.TabIndex = 0;
            this.tabPageHotKeySet.Text = "ターゲット設定";
            this.tabPageHotKeySet.UseVisualStyleBackColor = true;
            //
            // label1
            //
            this.label1.Font = new Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new Point(11, 214);
            this.label1.Name = "label1";
            this.label1.Size = new Size(286, 30);
            this.label1.TabIndex = 13;
            this.label1.Text = "※ホットキーを押した瞬間にターゲットしているキャラクターを拡張ターゲットとして設定します。";
            //
            // tabPageHotKeyUnset
            //
            this.tabPageHotKeyUnset.Controls.Add(this.label2);
            this.tabPageHotKeyUnset.Controls.Add(this.label14);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset5);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset6);
            this.tabPageHotKeyUnset.Controls.Add(this.label13);
            this.tabPageHotKeyUnset.Controls.Add(this.label15);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset4);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset1);
            this.tabPageHotKeyUnset.Controls.Add(this.label12);
            this.tabPageHotKeyUnset.Controls.Add(this.label10);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset3);
            this.tabPageHotKeyUnset.Controls.Add(this.btnHotKeyUnset2);
            this.tabPageHotKeyUnset.Controls.Add(this.label11);
            this.tabPageHotKeyUnset.Location = new Point(4, 22);
            this.tabPageHotKeyUnset.Name = "tabPageHotKeyUnset";
            this.tabPageHotKeyUnset.Padding = new Padding(3);
            this.tabPageHotKeyUnset.Size = new Size(321, 249);
            this.tabPageHotKeyUnset.TabIndex = 1;
            this.tabPageHotKeyUnset.Text = "ターゲット解除";
            this.tabPageHotKeyUnset.UseVisualStyleBackColor = true;
            //
            // label2
            //
            this.label2.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new Point(11, 188);
            this.label2.Name = "label2";
            this.label2.Size = new Size(286, 30);
            this.label2.TabIndex = 14;
            this.label2.Text = "※HP0、または範囲外になったターゲットは自動的に解除されます。";
            //
            // btnClose
            //
            this.btnClose.Location = new Point(263, 411);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            //
            // chkShowStatusText
            //
            this.chkShowStatusText.AutoSize = true;
            this.chkShowStatusText.Enabled = false;
            this.chkShowStatusText.Location = new Point(31, 86);
            this.chkShowStatusText.Name = "chkShowStatusText";
            this.chkShowStatusText.Size = new Size(84, 16);
            this.chkShowStatusText.TabIndex = 5;
            this.chkShowStatusText.Text = "テキスト表示";
            this.chkShowStatusText.UseVisualStyleBackColor = true;
            this.chkShowStatusText.CheckedChanged += new EventHandler(this.chkShowStatusText_CheckedChanged);
            //
            // chkIsOnGameDesign
            //
            this.chkIsOnGameDesign.AutoSize = true;
            this.chkIsOnGameDesign.Location = new Point(189, 64);
            this.chkIsOnGameDesign.Name = "chkIsOnGameDesign";
            this.chkIsOnGameDesign.Size = new Size(152, 16);
            this.chkIsOnGameDesign.TabIndex = 4;
            this.chkIsOnGameDesign.Text = "ゲーム内デザインにあわせる";
            this.chkIsOnGameDesign.UseVisualStyleBackColor = true;
            this.chkIsOnGameDesign.CheckedChanged += new EventHandler(this.chkIsOnGameDesign_CheckedChanged);
            //
            // chkAutoTarget
            //
            this.chkAutoTarget.AutoSize = true;
            this.chkAutoTarget.Location = new Point(31, 108);
            this.chkAutoTarget.Name = "chkAutoTarget";
            this.chkAutoTarget.Size = new Size(266, 16);
            this.chkAutoTarget.TabIndex = 6;
            this.chkAutoTarget.Text = "オートターゲット（デバフ・DOT等の対象を自動選択）";
            this.chkAutoTarget.UseVisualStyleBackColor = true;
            this.chkAutoTarget.CheckedChanged += new EventHandler(this.chkAutoTarget_CheckedChanged);
            //
            // ExtendedTargetConfigDialog
            //
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(354, 443);
            this.Controls.Add(this.chkAutoTarget);
            this.Controls.Add(this.chkIsOnGameDesign);
            this.Controls.Add(this.chkShowStatusText);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tabCtrlHotKey);
            this.Controls.Add(this.nudStatusCount);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.chkShowStatusWithMe);
            this.Controls.Add(this.chkShowStatus);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ExtendedTargetConfigDialog";
            this.Text = "拡張ターゲット設定";
            this.FormClosing += new FormClosingEventHandler(this.ExtendedTargetConfigDialog_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ExtendedTargetConfigDialog_FormClosed);
            this.Load += new EventHandler(this.ExtendedTargetConfigDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudStatusCount)).EndInit();
            this.tabCtrlHotKey.ResumeLayout(false);
            this.tabPageHotKeySet.ResumeLayout(false);
            this.tabPageHotKeySet.PerformLayout();
            this.tabPageHotKeyUnset.ResumeLayout(false);
            this.tabPageHotKeyUnset.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer container released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private CheckBox chkPopOldEXTarget;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private CheckBox chkShowStatus;
        private CheckBox chkShowStatusWithMe;
        private NumericUpDown nudStatusCount;
        private Label label16;
        private Button btnHotKeySet0;
        private Button btnHotKeySet1;
        private Button btnHotKeySet2;
        private Button btnHotKeySet3;
        private Button btnHotKeySet4;
        private Button btnHotKeySet5;
        private Button btnHotKeyUnset5;
        private Button btnHotKeyUnset4;
        private Button btnHotKeyUnset3;
        private Button btnHotKeyUnset2;
        private Button btnHotKeyUnset1;
        private Button btnHotKeyUnset6;
        private TabControl tabCtrlHotKey;
        private TabPage tabPageHotKeySet;
        private TabPage tabPageHotKeyUnset;
        private Button btnClose;
        private Label label1;
        private CheckBox chkShowStatusText;
        private Label label2;
        private CheckBox chkIsOnGameDesign;
        private CheckBox chkAutoTarget;
    }
}
