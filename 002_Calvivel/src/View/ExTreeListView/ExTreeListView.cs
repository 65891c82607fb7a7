/*
 * Makes an owner-drawn details ListView behave as a tree. ExTreeListViewItem holds its children
 * and parent; expanding inserts its children as rows directly below it, and collapsing removes
 * them. Items call into their view to change rows, then record their own expand state, which the
 * view reads when re-expanding nested subtrees. Drawing indents the first column by depth and, in
 * Icon mode, draws a plus or minus box that a click toggles; a double click toggles the selected
 * item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Calvivel.View.ExTreeListView
{
    public class ExTreeListView : ListView
    {
        /// <summary>
        /// None uses default drawing, Space indents text by depth, and Icon indents and adds a fold
        /// box; Line is custom drawn with neither indent nor box.
        /// </summary>
        public enum Indent { None, Space, Icon, Line }

        public Indent TreeIndent { get; set; }
        public int SpaceIndentSize {get;set;}
        public bool IsItemDblClickToggle { get; set; }
    
        public ExTreeListView()
            : base()
        {
            this.View = System.Windows.Forms.View.Details;
            this.TreeIndent = Indent.None;
            this.SpaceIndentSize = 12;
            this.IsItemDblClickToggle = true;
            // OwnerDraw routes rows to DrawSubItem, while headers keep default drawing.
            this.OwnerDraw = true;

            this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(ExTreeListView_DrawColumnHeader);
            this.DrawSubItem += new DrawListViewSubItemEventHandler(ExTreeListView_DrawSubItem);

            this.DoubleClick += new EventHandler(ExTreeListView_DoubleClick);
            this.Click += new EventHandler(ExTreeListView_Click);
        }

        private void ExTreeListView_Click(object sender, EventArgs e)
        {
            // The cursor is read when the event is handled and converted to client coordinates for
            // the hit test; every hit item is cast to ExTreeListViewItem.
            Point nowPos = Cursor.Position;
            Point relPos = this.PointToClient(nowPos);
            ListViewHitTestInfo hitInfo = this.HitTest(relPos);
            if (hitInfo == null || hitInfo.Item == null)
                return;
            ExTreeListViewItem item = (ExTreeListViewItem)hitInfo.Item;

            // The fold box is drawn only in Icon mode, so the other modes have nothing to click.
            if (Indent.Icon != this.TreeIndent || !item.IsExpandable())
                return;

            // Must match the box drawn in DrawSubItem, where x = textRect.X - 13 = Bounds.X + 4 +
            // level*SpaceIndentSize and y = Bounds.Y + 2 + 1. The edge test is inclusive, so with
            // Bounds.X 0, level 2 and an indent of 12, clicks at x 28 through 36 hit.
            Rectangle foldRect = new Rectangle(hitInfo.Item.Bounds.X + 4 + item.GetLevel()*SpaceIndentSize, hitInfo.Item.Bounds.Y + 3, 8, 8);
            if(IsIncludePointInRect(foldRect,relPos))
            {
                if (item.IsExpand) 
                    item.Collapse();
                else
                    item.Expand();
            }
        }

        private void ExTreeListView_DoubleClick(object sender, EventArgs e)
        {
            if (!IsItemDblClickToggle)
                return;
            if(this.SelectedItems.Count==0)
                return;
            // Toggles the first selected item, which must be an ExTreeListViewItem.
            ExTreeListViewItem ti = (ExTreeListViewItem)this.SelectedItems[0];

            if (ti.IsExpand)
                ti.Collapse();
            else
                ti.Expand();
        }

        private void ExTreeListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Paints each cell itself: fills the background, then draws the text 4 pixels right and 2
        /// down. Column 0 is indented by depth in Space and Icon modes, and Icon mode reserves 13
        /// more pixels for the box. Example: level 2, indent 12, Icon mode moves the text 4+24+13 =
        /// 41 pixels right.
        /// </summary>
        private void ExTreeListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (Indent.None == this.TreeIndent)
            {
                e.DrawDefault = true;
                return;
            }

            ExTreeListViewItem item = (ExTreeListViewItem)e.Item;

            Rectangle nowRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            // The fill leaves the cell's bottom pixel row unpainted.
            nowRect.Height--;

            Rectangle textRect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
            textRect.X += 4;
            textRect.Y += 2;
            textRect.Width -= 4;
            //左端のアイテムでツリーレイアウトの場合、レベルの深さ分オフセット与える
            if (e.ColumnIndex == 0 && Indent.Space == this.TreeIndent)
            {
                int level = item.GetLevel();
                textRect.X += this.SpaceIndentSize * level;
                textRect.Width -= this.SpaceIndentSize * level;
            }
            int foldingRectSize = 13;
            if (e.ColumnIndex == 0 && Indent.Icon == this.TreeIndent)
            {
                int level = item.GetLevel();
                textRect.X += this.SpaceIndentSize * level + foldingRectSize;
                textRect.Width -= this.SpaceIndentSize * level + foldingRectSize;
            }

            TextFormatFlags flags = TextFormatFlags.EndEllipsis;

            // Selection colors win; otherwise a non-first column uses its own subitem colors only
            // when the item does not force its style onto subitems.
            Color backColor = this.BackColor;
            Color foreColor = this.ForeColor;
            if (e.Item.Selected)
            {
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
            }
            else if (e.ColumnIndex != 0 && !e.Item.UseItemStyleForSubItems)
            {
                backColor = e.SubItem.BackColor;
                foreColor = e.SubItem.ForeColor;
            }
            else
            {
                backColor = e.Item.BackColor;
                foreColor = e.Item.ForeColor;
            }

            Brush back = new SolidBrush(backColor);
            e.Graphics.FillRectangle(back, nowRect);

            if (e.ColumnIndex == 0 && Indent.Icon == this.TreeIndent && item.IsExpandable())
            {
                int x = textRect.X - foldingRectSize;
                int y = textRect.Y + 1;
                e.Graphics.DrawRectangle(Pens.Gray, x, y, 8, 8);
                // A minus when expanded; a plus, with the vertical stroke added, when collapsed.
                if (item.IsExpand)
                {
                    e.Graphics.DrawLine(Pens.Black, x + 2, y + 4, x + 6, y + 4);
                }
                else
                {
                    e.Graphics.DrawLine(Pens.Black, x + 4, y + 2, x + 4, y + 6);
                    e.Graphics.DrawLine(Pens.Black, x + 2, y + 4, x + 6, y + 4);
                }
            }
            

            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font, textRect, foreColor, flags);

            back.Dispose();
        }

        /// <summary>
        /// Wraps the whole recursive insert in one BeginUpdate/EndUpdate. It does not set IsExpand;
        /// ExTreeListViewItem.Expand does that after this returns.
        /// </summary>
        public void Expand(ExTreeListViewItem lvItem)
        {
            Expand(lvItem, true);
        }
        private void Expand(ExTreeListViewItem lvItem, bool isFirst)
        {
            if (!lvItem.IsExpandable())
                return;
            if (isFirst) BeginUpdate();

            int index = lvItem.Index + 1;
            //insert into reverse direction, else add order is = me, me+1, me+2....
            //so add order is reverse
            for (int i = lvItem.Children.Count-1; i >= 0; i--)
            {
                ExTreeListViewItem item = lvItem.Children[i];
                Items.Insert(index, item);

                // Children that were open bring their subtrees back, placed right after them.
                // Example with children A and B: B goes to index with its rows below it, then A is
                // inserted at index, pushing B down, giving A, A's rows, B, B's rows.
                if (item.IsExpand)
                   Expand(item, false);
            }

            if (isFirst) EndUpdate();
        }

        public void Collapse(ExTreeListViewItem lvItem)
        {
            Collapse(lvItem, true);
        }
        /// <summary>
        /// Removes every descendant row depth-first whatever the children's flags, and leaves those
        /// flags unchanged, so a later Expand reopens the same subtrees.
        /// </summary>
        private void Collapse(ExTreeListViewItem lvItem, bool isFirst)
        {
            if (!lvItem.IsExpandable())
                return;
            if (isFirst) BeginUpdate();

            for (int i = 0; i < lvItem.Children.Count; i++)
            {
                ExTreeListViewItem item = lvItem.Children[i];
                Collapse(item, false);

                Items.Remove(item);
            }

            if (isFirst)
            {
                EndUpdate();
                lvItem.Text = lvItem.Text;
            }
        }

        private bool IsIncludePointInRect(Rectangle rect, Point pt)
        {
            return IsIncludePointInRect(rect.Left, rect.Top, rect.Right, rect.Bottom, pt.X, pt.Y);
        }
        private bool IsIncludePointInRect(int left, int top, int right, int bottom, int x, int y)
        {
            if (left <= x && right >= x)
            {
                if (top <= y && bottom >= y)
                {
                    return true;
                }
            }
            return false;
        }
    }


    /// <summary>
    /// Tree node that is also a list row; Children define its subtree, parentView performs the row
    /// changes and parentData gives its depth.
    /// </summary>
    public class ExTreeListViewItem : ListViewItem
    {
        public List<ExTreeListViewItem> Children { get; set; }
        private ExTreeListView parentView;
        private ExTreeListViewItem parentData;
        public bool IsExpand{ get; private set; }
        private int level = -1;

        public ExTreeListViewItem(ExTreeListView parentView, ExTreeListViewItem parentData)
            : base()
        {
            this.parentView = parentView;
            this.parentData = parentData;
            this.Children = new List<ExTreeListViewItem>();
            this.IsExpand = false;
        }
        public void Expand()
        {
            // No-op when already expanded; the flag is set only after the view has inserted the
            // rows.
            if (IsExpand)
                return;

            parentView.Expand(this);
            IsExpand = true;
        }
        public void Collapse()
        {
            if (!IsExpand)
                return;
            
            parentView.Collapse(this);
            IsExpand = false;
        }

        /// <summary>
        /// True when there is at least one child, whatever the expand state.
        /// </summary>
        public bool IsExpandable()
        {
            return !(0 == Children.Count);
        }

        /// <summary>
        /// Depth is computed once from the parent chain and cached: root 0, child 1, grandchild 2.
        /// parentData is fixed at construction, so the cached value stays valid.
        /// </summary>
        public int GetLevel()
        {
            if (-1 == level)
            {
                if (parentData == null)
                    level = 0;
                else
                    level = parentData.GetLevel() + 1;
            }
            return level;
        }
    }
}
