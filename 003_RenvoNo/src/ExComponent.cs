/*
 * Supplies three WinForms pieces: a column comparer for sorting ListView items, a panel painted as
 * a button with centred text and image, and a themed button that opens a context menu beneath
 * itself. Each control keeps a little mouse state (hovering, pressed) from its mouse events and
 * reads it back when painting. The image button repaints on every state change, and the drop-down
 * button resets to normal when its menu closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenvoNo
{
	/// <summary>
	/// Compares the SubItems text at Index of two ListViewItems. The comparison is numeric when the
	/// column is marked as a number column and both texts parse as float.
	/// </summary>
	public class ExGenericListViewComparer : System.Collections.IComparer
	{
		public int Index
		{
			get;
			set;
		}

		public bool IsDesc
		{
			get;
			set;
		}

		public System.Collections.Generic.Dictionary<int, bool> NumberColumnIndexMap
		{
			get;
			set;
		}

		public ExGenericListViewComparer()
		{
			Index = 0;
			IsDesc = true;
			NumberColumnIndexMap = new Dictionary<int, bool>();
		}

		/// <summary>
		/// Replaces any earlier marking; a repeated index is kept once, since Add would throw on a
		/// duplicate key.
		/// </summary>
		public void SetNumberColumnIndexes(int[] indexes)
		{
			NumberColumnIndexMap.Clear();
			foreach(int index in indexes)
			{
				if(!NumberColumnIndexMap.ContainsKey(index))
				{
					NumberColumnIndexMap.Add(index, true);
				}
			}
		}

		public int Compare(object obj0, object obj1)
		{
			bool isNumberFlag = false;
			ListViewItem lviX = (ListViewItem)obj0;
			ListViewItem lviY = (ListViewItem)obj1;

			// Index must be a valid subitem position for both items, or this indexer throws.
			string strX = lviX.SubItems[Index].Text;
			string strY = lviY.SubItems[Index].Text;
			float valX = 0;
			float valY = 0;
			// If either text fails to parse, both fall back to string order. For "9" and "10" the
			// float path puts 9 first, while string order puts "10" first.
			if(NumberColumnIndexMap.ContainsKey(Index))
			{
				isNumberFlag = true;
				if(!float.TryParse(strX, out valX))
				{
					isNumberFlag = false;
				}
				if(!float.TryParse(strY, out valY))
				{
					isNumberFlag = false;
				}
			}

			int cmpResult = 0;
			if(isNumberFlag)
			{
				cmpResult = valX.CompareTo(valY);
			}
			else
			{
				cmpResult = strX.CompareTo(strY);
			}

			// With IsDesc true the comparison is returned unchanged; false negates it, reversing
			// the order.
			if(!IsDesc)
			{
				cmpResult = -cmpResult;
			}

			return cmpResult;
		}
	}

	/// <summary>
	/// A Panel painted by hand as a flat button; isOver and isPushed come from the mouse handlers
	/// and choose the background and a one-pixel press shift.
	/// </summary>
	public class ExImageButton : System.Windows.Forms.Panel
	{
		private bool isOver;
		private bool isPushed;

		public string ButtonText
		{
			get;
			set;
		}

		public Bitmap ButtonImage
		{
			get;
			set;
		}

		public Bitmap ButtonDisabledImage
		{
			get;
			set;
		}

		public Color ButtonTransparentColor
		{
			get;
			set;
		}

		public bool IsUpdateBackColorOnOver
		{
			get;
			set;
		}

		public bool IsUpdateBackColorOnPush
		{
			get;
			set;
		}

		public ExImageButton()
		{
			this.ButtonText = "";
			this.ButtonImage = null;
			this.ButtonDisabledImage = null;
			this.ButtonTransparentColor = Color.Transparent;
			this.IsUpdateBackColorOnOver = true;
			this.IsUpdateBackColorOnPush = true;

			this.MouseEnter += new EventHandler(ExImageButton_MouseEnter);
			this.MouseLeave += new EventHandler(ExImageButton_MouseLeave);
			this.MouseDown += new MouseEventHandler(ExImageButton_MouseDown);
			this.MouseUp += new MouseEventHandler(ExImageButton_MouseUp);
			this.Paint += new PaintEventHandler(ExImageButton_Paint);
		}

		private void ExImageButton_Paint(object sender, PaintEventArgs e)
		{
			Rectangle textRectangle = new Rectangle(0, 0, 0, 0);
			Rectangle imageRectangle = new Rectangle(0, 0, 0, 0);
			// When disabled with no ButtonDisabledImage set, img is null and only the text is
			// drawn.
			Bitmap img = (this.Enabled) ? this.ButtonImage : this.ButtonDisabledImage;
			bool hasText = !"".Equals(this.ButtonText);
			bool hasImage = (null != img);
			Size textRect;
			StringFormat sf = new StringFormat();
			// With Show, an ampersand underlines the next character; the same format is used to
			// measure and to draw, so both agree on the text size.
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			if("".Equals(this.ButtonText) == false || img != null)
			{
				if(!"".Equals(this.ButtonText) && img == null)
				{
					// テキストだけ
					textRect = e.Graphics.MeasureString(this.ButtonText, this.Font, this.ClientRectangle.Width, sf).ToSize();
					textRectangle.X = (this.ClientRectangle.Width - textRect.Width) / 2;
					textRectangle.Y = (this.ClientRectangle.Height - textRect.Height) / 2;
					textRectangle.Width = textRect.Width;
					textRectangle.Height = textRect.Height;
				}
				else if("".Equals(this.ButtonText) && img != null)
				{
					// 画像だけ
					imageRectangle.X = (this.ClientRectangle.Width - img.Width) / 2;
					imageRectangle.Y = (this.ClientRectangle.Height - img.Height) / 2;
					imageRectangle.Width = img.Width;
					imageRectangle.Height = img.Height;
				}
				else
				{
					// 両方
					textRect = e.Graphics.MeasureString(this.ButtonText, this.Font, this.ClientRectangle.Width, sf).ToSize();

					int xOffset = 0;
					// Centres the image, a 4px gap and the text as one block. With a 100px button, a
					// 16px image and 40px of text, xOffset is 20, the image starts at 22 and the
					// text at 40.
					xOffset = (4 + img.Width + textRect.Width - this.ClientRectangle.Width) / -2;
					imageRectangle.X = xOffset + 2;
					imageRectangle.Y = (this.ClientRectangle.Height - img.Height) / 2;
					imageRectangle.Width = img.Width;
					imageRectangle.Height = img.Height;

					textRectangle.X = xOffset + imageRectangle.Width + 4;
					textRectangle.Y = (this.ClientRectangle.Height - textRect.Height) / 2;
					textRectangle.Width = textRect.Width;
					textRectangle.Height = textRect.Height;
				}
			}

			// Pushed outranks hover; with the matching IsUpdateBackColor flag off, that state
			// keeps the normal control colour.
			Brush backBrush = null;
			if(isPushed)
			{
				if(this.IsUpdateBackColorOnPush)
				{
					backBrush = SystemBrushes.ActiveCaption;
				}
				else
				{
					backBrush = SystemBrushes.Control;
				}
			}
			else if(isOver)
			{
				if(this.IsUpdateBackColorOnOver)
				{
					backBrush = SystemBrushes.GradientInactiveCaption;
				}
				else
				{
					backBrush = SystemBrushes.Control;
				}
			}
			else
			{
				backBrush = SystemBrushes.Control;
			}

			// Moves text and image one pixel right and down while pressed, giving a sunken look; a
			// disabled button never moves.
			int offset = 0;
			if(this.Enabled && isPushed)
			{
				offset = 1;
			}

			// Nudges the text one pixel below its centred position; the image is not shifted.
			textRectangle.Y = textRectangle.Y + 1;
			e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
			if(hasText)
			{
				e.Graphics.DrawString(this.ButtonText, this.Font, Brushes.Black, textRectangle.X + offset, textRectangle.Y + offset, sf);
			}

			if(hasImage)
			{
				// Changes the bitmap itself on every paint, so that colour is also transparent
				// wherever else this Bitmap is drawn.
				img.MakeTransparent(this.ButtonTransparentColor);
				e.Graphics.DrawImage(img, imageRectangle.X + offset, imageRectangle.Y + offset);
			}

			sf.Dispose();
		}

		/// <summary>
		/// Each mouse handler calls Refresh, so the new state is painted at once.
		/// </summary>
		private void ExImageButton_MouseUp(object sender, MouseEventArgs e)
		{
			isPushed = false;
			this.Refresh();
		}

		private void ExImageButton_MouseDown(object sender, MouseEventArgs e)
		{
			isPushed = true;
			this.Refresh();
		}

		private void ExImageButton_MouseLeave(object sender, EventArgs e)
		{
			this.isOver = false;
			this.isPushed = false;
			this.Refresh();
		}

		private void ExImageButton_MouseEnter(object sender, EventArgs e)
		{
			this.isOver = true;
			this.isPushed = false;
			this.Refresh();
		}

		/// <summary>
		/// Raises Click directly, running its handlers without any mouse input or state change.
		/// </summary>
		public void ForceClick()
		{
			this.OnClick(new EventArgs());
		}
	}

	/// <summary>
	/// A Button drawn with ButtonRenderer from its own state field, showing ExMenu just below
	/// itself on mouse-up.
	/// </summary>
	public class ExDropDownButton : System.Windows.Forms.Button
	{
		private const int STATE_NORMAL = 0;
		private const int STATE_HOVER = 1;
		private const int STATE_PRESS = 2;
		private const int STATE_DISABLED = 3;

		private ContextMenuStrip exMenu;
		private int state;

		public ContextMenuStrip ExMenu
		{
			get
			{
				return exMenu;
			}
			// Detaches the Closed handler from the old menu before attaching it to the new one, so
			// a replaced menu no longer resets this button's state.
			set
			{
				UnsetExMenu();
				exMenu = value;
				SetExMenu();
			}
		}

		public ExDropDownButton()
		{
			this.MouseDown += new MouseEventHandler(ExDropDownButton_MouseDown);
			this.MouseUp += new MouseEventHandler(ExDropDownButton_MouseUp);
			this.MouseEnter += new EventHandler(ExDropDownButton_MouseEnter);
			this.MouseLeave += new EventHandler(ExDropDownButton_MouseLeave);
		}

		private void UnsetExMenu()
		{
			if(exMenu != null)
			{
				exMenu.Closed -= new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
			}
		}

		private void SetExMenu()
		{
			if(exMenu != null)
			{
				exMenu.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
			}
		}

		/// <summary>
		/// Returns the button to its normal look once the menu is dismissed; otherwise the press
		/// state set on mouse-down would stay until the mouse leaves.
		/// </summary>
		private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			state = STATE_NORMAL;

			// 画面更新を要求
			this.Refresh();
		}

		/// <summary>
		/// These handlers only set state and do not call Refresh.
		/// </summary>
		private void ExDropDownButton_MouseLeave(object sender, EventArgs e)
		{
			state = STATE_NORMAL;
		}

		private void ExDropDownButton_MouseEnter(object sender, EventArgs e)
		{
			state = STATE_HOVER;
		}

		private void ExDropDownButton_MouseDown(object sender, MouseEventArgs e)
		{
			state = STATE_PRESS;
		}

		private void ExDropDownButton_MouseUp(object sender, MouseEventArgs e)
		{
			ShowMenu();
		}

		private void ShowMenu()
		{
			if(this.exMenu == null)
			{
				return;
			}

			// Left and Bottom are in the parent's client coordinates, so the parent converts them
			// to screen coordinates; the -1 makes the menu overlap the button's bottom edge by one
			// pixel.
			Point viewPos = new Point(this.Left, this.Bottom - 1);
			viewPos = this.Parent.PointToScreen(viewPos);
			this.exMenu.Show(viewPos);
		}

		/// <summary>
		/// Does not call base.OnPaint, so Text is not drawn. The face follows state, and shows the
		/// disabled look whenever Enabled is false. Image is drawn centred.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			System.Windows.Forms.VisualStyles.PushButtonState Evisual = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
			if(STATE_DISABLED == state || !this.Enabled)
			{
				Evisual = System.Windows.Forms.VisualStyles.PushButtonState.Disabled;
			}
			else if(STATE_PRESS==state)
			{
				Evisual = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
			}
			else if(STATE_HOVER==state)
			{
				Evisual = System.Windows.Forms.VisualStyles.PushButtonState.Hot;
			}
			else
			{
				Evisual = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
			}

			Rectangle betuenRect = new Rectangle(0, 0, this.Width, this.Height);
			// Painting the parent background first makes any area the themed face leaves undrawn
			// show the parent.
			ButtonRenderer.DrawParentBackground(pevent.Graphics, betuenRect, this);
			ButtonRenderer.DrawButton(pevent.Graphics, betuenRect, Evisual);
			if(this.Image != null)
			{
				int offsetX = (this.Width - this.Image.Width) / 2;
				int offsetY = (this.Height - this.Image.Height) / 2;
				pevent.Graphics.DrawImage(this.Image, offsetX, offsetY);
			}
		}
	}
}
