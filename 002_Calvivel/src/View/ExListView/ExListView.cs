/*
 * Extends a details-mode ListView so a separate FixedHeaderPanel, laid over its left edge, can
 * mirror the first column. WndProc catches item messages and copies inserts, first-column text
 * changes, deletes, clear-all and sorts into the panel's item list, keeping panel rows
 * index-aligned with list rows. Selection and scroll position reach the panel lazily:
 * SelectedIndexChanged only sets a flag, and each WM_PAINT copies selection and recomputes the top
 * row from item 0's position. Size and column-width events resize the panel, and other columns can
 * be hidden by zero width and later restored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Calvivel.View.ExListView
{
    //
    //フレームの先頭列に適用
    //
    public class ExListView : ListView
    {
        #region for LVM Hook
        /// <summary>
        /// Mirrors the native list-view item record in sequential layout so PtrToStructure can read
        /// the record an item message points to; the hooks read only iItem, iSubItem, pszText and
        /// iImage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LVITEM
        {
            public ExListView.ListViewItemFlags mask;
            public int iItem;
            public int iSubItem;
            public int state;
            public ListViewItemStates stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int lParam;
            public int iIndent;
        }
        #region ListViewItem Flags
        /// <summary>
        /// Bit values for the mask member; the hooks read fields without checking these bits.
        /// </summary>
        public enum ListViewItemFlags
        {
            LVIF_TEXT = 0x0001,
            LVIF_IMAGE = 0x0002,
            LVIF_PARAM = 0x0004,
            LVIF_STATE = 0x0008,
            LVIF_INDENT = 0x0010,
            LVIF_NORECOMPUTE = 0x0800
        }
        #endregion
        #endregion

        /// <summary>
        /// Pixel offsets and row heights that UpdateTopIndex uses to turn item 0's Y position into
        /// a row index; on Vista the constructor sets ITEM_HEIGHT and TOP_INDEX_POS_NORMAL to 16.
        /// </summary>
        private int TOP_INDEX_POS_NORMAL = 18;
        private int TOP_INDEX_POS_XP = 22;
        private int TOP_INDEX_POS_VISTA = 24;
        private int ITEM_HEIGHT = 13;
        private int ITEM_HEIGHT_WIN7 = 16;
        private int OS_VER = Consts.OS_WINXP;
        /// <summary>
        /// Last top row pushed to the panel; -1 means none, and UpdateTopIndex writes the panel
        /// only when its result differs from this.
        /// </summary>
        private int topIndex = -1;

        /// <summary>
        /// Holds a hidden column's index and the width to restore; -1 marks an unset entry.
        /// </summary>
        public class HideColumnInfo
        {
            public int Index;
            public int PreWidth;

            public HideColumnInfo()
            {
                Index = -1;
                PreWidth = -1;
            }
        }

        /// <summary>
        /// One entry per hidden column. HideColumn refuses duplicates, so a stored width is never
        /// overwritten by the zero width of a column that is already hidden.
        /// </summary>
        private List<HideColumnInfo> hideColumnInfoList = new List<HideColumnInfo>();
        private bool isFixedFirstColumn = true;
        public bool IsFixedFirstColumn
        {
            get
            {
                return this.isFixedFirstColumn;
            }
            set
            {
                // Also shows or hides an assigned panel at once; while it is hidden, the resize,
                // enable and selection-flag handlers do nothing.
                this.isFixedFirstColumn = value;
                if (this.syncNamePanel != null)
                {
                    this.syncNamePanel.Visible = isFixedFirstColumn;
                }
            }
        }

        /// <summary>
        /// Set by SelectedIndexChanged and cleared by the next WM_PAINT, so a burst of selection
        /// changes costs one copy to the panel.
        /// </summary>
        private bool isSelectedEventOcuurs;

        private FixedHeaderPanel syncNamePanel;
        public FixedHeaderPanel SyncNamePanel
        {
            get
            {
                return this.syncNamePanel;
            }
            set
            {
                // Mirroring starts as soon as this is set, so items added before that are missing
                // from the panel and its indexes no longer match the list's.
                this.syncNamePanel = value;
            }
        }

        public ExListView()
            : base()
        {
            this.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.ColumnWidthChangingEvent);
            this.ColumnWidthChanged += new ColumnWidthChangedEventHandler(this.ColumnWidthChangedEvent);
            this.SizeChanged += new EventHandler(this.SizeChangedEvent);
            this.SelectedIndexChanged += new EventHandler(this.SelectedIndexChangedEvent);
            this.EnabledChanged += new EventHandler(this.EnabledChangedEvent);

            this.isSelectedEventOcuurs = false;


            this.View = System.Windows.Forms.View.Details;
            this.FullRowSelect = true;
            this.GridLines = true;
            // Keeps selected rows highlighted when the control loses focus.
            this.HideSelection = false;

            // Vista is detected once here, while Windows 7 is checked again on every
            // UpdateTopIndex call.
            if (Consts.OS_WINVISTA == Utility.GetOS())
            {
                OS_VER = Consts.OS_WINVISTA;
                this.ITEM_HEIGHT = 16;
                this.TOP_INDEX_POS_NORMAL = 16;
            }
        }
        /// <summary>
        /// Places the panel one pixel inside the list's top-left corner, sized to the first
        /// column's width (0 with no columns) and the full list height. SyncNamePanel must already
        /// be set, since it is used here without a null check. DoResizeSyncNamePanel later trims
        /// the size for scroll bars.
        /// </summary>
        public void InitHeader()
        {
            int fixedColumnWidth = 0;
            if (this.Columns.Count != 0)
            {
                fixedColumnWidth = this.Columns[0].Width;
            }

            this.syncNamePanel.Location = new Point(this.Left + 1, this.Top + 1);
            this.syncNamePanel.Size = new Size(fixedColumnWidth, this.Height);
            this.syncNamePanel.Visible = this.isFixedFirstColumn;

            this.syncNamePanel.BringToFront();
        }

        /// <summary>
        /// Single selection: selects the item at index and clears every other, touching only items
        /// whose state differs; an index matching no item clears all.
        /// </summary>
        public void SelectItems(int index)
        {
            foreach (ListViewItem item in this.Items)
            {
                if (index == item.Index)
                {
                    if (!item.Selected)
                        item.Selected = true;
                }
                else if (item.Selected)
                    item.Selected = false;
            }
        }

        /// <summary>
        /// Toggles one item; an index at or past Count is ignored.
        /// </summary>
        public void SelectItemsWithCtrlKey(int index)
        {
            if (index < this.Items.Count)
            {
                this.Items[index].Selected = !this.Items[index].Selected;
            }
        }
        /// <summary>
        /// Selects the inclusive range between the two indexes in either order and deselects
        /// everything else; for example, (5, 2) selects 2 through 5.
        /// </summary>
        public void SelectItemsWithShiftKey(int startIndex, int endIndex)
        {
            if (endIndex < startIndex)
            {
                int tempIndex = endIndex;
                endIndex = startIndex;
                startIndex = tempIndex;
            }
            foreach (ListViewItem item in this.Items)
            {
                if (item.Index >= startIndex && item.Index <= endIndex)
                {
                    if (!item.Selected)
                        item.Selected = true;
                }
                else if (item.Selected)
                    item.Selected = false;
            }
        }
        private void SelectedIndexChangedEvent(object sender, EventArgs e)
        {
            if (this.syncNamePanel == null || !this.syncNamePanel.Visible)
                return;

            this.isSelectedEventOcuurs = true;
        }

        /// <summary>
        /// Copies selection row by row; the panel must hold at least as many rows as the list.
        /// </summary>
        private void SyncSelectedIndex()
        {
            if (this.syncNamePanel == null)
                return;

            for (int i = 0; i < Items.Count; i++)
            {
                this.syncNamePanel.Items[i].Selected = Items[i].Selected;
            }
        }

        private void SizeChangedEvent(object sender, EventArgs e)
        {
            this.DoResizeSyncNamePanel();
        }
        private void ColumnWidthChangingEvent(object sender, ColumnWidthChangingEventArgs e)
        {
            this.DoResizeSyncNamePanel();
        }
        private void ColumnWidthChangedEvent(object sender, ColumnWidthChangedEventArgs e)
        {
            this.DoResizeSyncNamePanel();
        }
        private void EnabledChangedEvent(object sender, EventArgs e)
        {
            if (this.syncNamePanel == null || !this.syncNamePanel.Visible)
                return;

            this.syncNamePanel.Enabled = this.Enabled;
        }
        /// <summary>
        /// Sizes the panel to the first column plus border, clipped to the width left of a vertical
        /// scroll bar, and to the list height above a horizontal one. Example: Height 200, a
        /// horizontal bar of 17, column 0 at 100 and Width 300 without a vertical bar give height
        /// 200-17-2-1 = 180 and width 100+2-1 = 101. With no columns a width of 120 is assumed.
        /// Refresh runs only when the size actually changed.
        /// </summary>
        public void DoResizeSyncNamePanel()
        {
            if (this.syncNamePanel == null || !this.syncNamePanel.Visible)
                return;

            bool isVScrollBar = false;
            bool isHScrollBar = false;

            // Scroll bar presence comes from the window style bits.
            uint dwStyle = APIWrapper.GetWindowLong(this.Handle);
            if ((dwStyle & APIWrapper.WS_VSCROLL) == APIWrapper.WS_VSCROLL)
            {
                isVScrollBar = true;
            }
            if ((dwStyle & APIWrapper.WS_HSCROLL) == APIWrapper.WS_HSCROLL)
            {
                isHScrollBar = true;
            }

            Rectangle rect = this.syncNamePanel.Bounds;
            int orgSnp_Height = 0;
            int orgSnp_Width = 0;
            orgSnp_Height = this.Height;
            if (isHScrollBar)
            {
                orgSnp_Height -= SystemInformation.HorizontalScrollBarHeight;
            }
            orgSnp_Height -= 2;

            if (this.Columns.Count != 0)
            {
                orgSnp_Width = this.Columns[0].Width;
            }
            else
            {
                orgSnp_Width = 120;
            }
            orgSnp_Width += 2;

            int maxWidth = this.Width;
            if (isVScrollBar)
            {
                maxWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            // Stops the panel from covering the vertical scroll bar when column 0 is wider than
            // the visible area.
            if (orgSnp_Width > maxWidth)
            {
                orgSnp_Width = maxWidth;
            }

            orgSnp_Width -= 1;
            orgSnp_Height -= 1;
            if (orgSnp_Width != rect.Width ||
                orgSnp_Height != rect.Height)
            {
                this.syncNamePanel.Width = orgSnp_Width;
                this.syncNamePanel.Height = orgSnp_Height;
                this.syncNamePanel.Refresh();
            }
        }

        /// <summary>
        /// The insert, text, delete and clear hooks read the message data and update the panel
        /// before the list applies the change. The sort hook runs after base.WndProc so it copies
        /// the already sorted order. Every message still reaches the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (Consts.WM_PAINT == m.Msg)
            {
                this.HookWMPaint();
            }
            else if (Consts.LVM_INSERTITEMA == m.Msg || Consts.LVM_INSERTITEMW == m.Msg)
            {
                this.HookLVMInsertItem(m.LParam);
            }
            else if (Consts.LVM_SETITEMTEXTA == m.Msg || Consts.LVM_SETITEMTEXTW == m.Msg)
            {
                this.HookLVMSetItemText(m.LParam);
            }
            else if (Consts.LVM_DELETEITEM == m.Msg)
            {
                this.HookLVMDeleteItem(m.WParam);
            }
            else if (Consts.LVM_DELETEALLITEMS == m.Msg)
            {
                this.HookLVMDeleteAllItems();
            }

            base.WndProc(ref m);
            if (Consts.LVM_SORTITEMS == m.Msg || Consts.LVM_SORTITEMSEX == m.Msg)
            {
                this.HookLVMSortItem();
            }
        }
        /// <summary>
        /// Rebuilds each panel row by position from the sorted list's text, selection, back color
        /// and image index; the panel must hold as many rows as the list.
        /// </summary>
        private void HookLVMSortItem()
        {
            if (this.syncNamePanel == null)
                return;

            for (int i = 0; i < Items.Count; i++)
            {
                FixedHeaderItem item = new FixedHeaderItem(Items[i].Text);
                item.Selected = Items[i].Selected;
                item.BackgroundColor = Items[i].BackColor;
                item.ImageIndex = Items[i].ImageIndex;

                this.syncNamePanel.Items[i] = item;
            }
        }

        private void HookLVMInsertItem(IntPtr lParam)
        {
            if (this.syncNamePanel == null)
                return;

            // New panel rows start unselected on the window color; selection is copied later by
            // paint, and colors only by a sort.
            LVITEM item = (LVITEM)Marshal.PtrToStructure(lParam, typeof(LVITEM));
            // The text is read as UTF-16, which fits the wide message; the panel item goes to the
            // insert position in the message, or to the end when that lies past the last row.
            String itemText = Marshal.PtrToStringUni(item.pszText);

            FixedHeaderItem nextItem = new FixedHeaderItem(itemText);
            nextItem.Selected = false;
            nextItem.BackgroundColor = SystemColors.Window;
            nextItem.ImageIndex = item.iImage;

            this.syncNamePanel.Items.Insert(Math.Min(item.iItem, this.syncNamePanel.Items.Count), nextItem);
        }

        private void HookLVMSetItemText(IntPtr lParam)
        {
            if (this.syncNamePanel == null)
                return;

            LVITEM item = (LVITEM)Marshal.PtrToStructure(lParam, typeof(LVITEM));
            // Only subitem 0 is mirrored; other columns, and rows past the panel's count, are
            // ignored.
            if (0 != item.iSubItem)
                return;
            if (item.iItem >= this.syncNamePanel.Items.Count)
                return;

            String itemText = Marshal.PtrToStringUni(item.pszText);
            this.syncNamePanel.Items[item.iItem].Text = itemText;
        }

        private void HookLVMDeleteItem(IntPtr wParam)
        {
            if (this.syncNamePanel == null)
                return;
            // wParam carries the row index, removed from the panel before the list removes its own
            // row.
            int index = (int)wParam;

            this.syncNamePanel.Items.RemoveAt(index);
        }

        private void HookLVMDeleteAllItems()
        {
            if (this.syncNamePanel == null)
                return;

            this.syncNamePanel.Items.Clear();
            // Both top indexes go back to -1 so the next UpdateTopIndex pushes a fresh value.
            this.syncNamePanel.TopIndex = -1;
            this.topIndex = -1;
        }

        /// <summary>
        /// Runs before the list paints: applies any pending selection, then the scroll position,
        /// then repaints a visible panel. UpdateTopIndex runs even while the panel is hidden.
        /// </summary>
        private void HookWMPaint()
        {
            if (isSelectedEventOcuurs)
            {
                this.SyncSelectedIndex();
                this.isSelectedEventOcuurs = false;
            }

            this.UpdateTopIndex();

            if (this.syncNamePanel == null || !this.syncNamePanel.Visible)
                return;

            this.syncNamePanel.Refresh();
        }

        /// <summary>
        /// Derives the first visible row from how far item 0 sits above the client area, with
        /// offsets chosen by visual styles and OS. Example with styles on XP: Position.Y -30 gives
        /// (-30-22)/13 = -4 after integer truncation, negated to 4. On Windows 7 the formula
        /// differs: Y -40 gives (40+24)/16 = 4. With no items the result is -1, and with no panel
        /// it is 0.
        /// </summary>
        public int UpdateTopIndex()
        {
            //topIndexを再設定する
            if (this.syncNamePanel == null)
                return 0;

            int index = -1;
            if (0 != Items.Count)
            {
                ListViewItem firstItem = Items[0];

                if (System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
                {
                    if (Consts.OS_WIN7 == Utility.GetOS())
                    {
                        index = (0 - firstItem.Position.Y + this.TOP_INDEX_POS_VISTA) / this.ITEM_HEIGHT_WIN7;
                    }
                    else if (Consts.OS_WINVISTA == this.OS_VER)
                    {
                        index = (0 - (firstItem.Position.Y - TOP_INDEX_POS_VISTA) / ITEM_HEIGHT);
                    }
                    else
                    {
                        index = (0 - (firstItem.Position.Y - TOP_INDEX_POS_XP) / ITEM_HEIGHT);
                    }
                }
                else
                {
                    index = (0 - (firstItem.Position.Y - TOP_INDEX_POS_NORMAL) / ITEM_HEIGHT);
                }
            }

            if (index != this.topIndex)
            {
                this.topIndex = index;
                this.syncNamePanel.TopIndex = this.topIndex;
                System.Console.WriteLine("setTopIndex=" + this.topIndex);
            }
            return this.topIndex;
        }

        public void HideColumns(int[] indexes)
        {
            // One BeginUpdate/EndUpdate pair around the loop, so several width changes repaint
            // once.
            this.BeginUpdate();
            foreach (int index in indexes)
            {
                this.HideColumn(index);
            }
            this.EndUpdate();
        }

        private void HideColumn(int index)
        {
            // Column 0 is never hidden because the panel mirrors it; out-of-range and already
            // hidden indexes are ignored.
            if (index >= Columns.Count)
                return;
            if (index == 0)
                return;

            bool isHide = false;
            foreach (HideColumnInfo hi in hideColumnInfoList)
            {
                if (hi.Index == index)
                {
                    isHide = true;
                    break;
                }
            }
            if (!isHide)
            {
                HideColumnInfo hi = new HideColumnInfo();
                hi.Index = index;
                // Width is captured before it is zeroed so ShowColumn can restore it.
                hi.PreWidth = Columns[index].Width;
                hideColumnInfoList.Add(hi);

                StartHideColumn(hi);
            }
        }

        public void ShowColumns(int[] indexes)
        {
            BeginUpdate();
            foreach (int index in indexes)
            {
                this.ShowColumn(index);
            }
            EndUpdate();
        }

        /// <summary>
        /// Restores the saved width and drops the record; column 0 and columns that are not hidden
        /// are left alone.
        /// </summary>
        public void ShowColumn(int index)
        {
            if (index == 0)
                return;

            HideColumnInfo hi = null;
            foreach (HideColumnInfo o in hideColumnInfoList)
            {
                if (o.Index == index)
                {
                    hi = o;
                    break;
                }
            }
            if (hi != null)
            {
                EndHideColumn(hi);
                hideColumnInfoList.Remove(hi);
            }
        }

        private void StartHideColumn(HideColumnInfo hi)
        {
            Columns[hi.Index].Width = 0;
        }

        private void EndHideColumn(HideColumnInfo hi)
        {
            Columns[hi.Index].Width = hi.PreWidth;
        }
    }
}
