using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace RenvoNo
{
	/// <summary>Provides view function about command widget.</summary>
	public class CommandViewDialog : Form
	{
		/// <summary>Owner window.</summary>
		private MainForm mainForm;
		/// <summary>Last mouse position.</summary>
		private Point mousePoint;
		/// <summary>Timer to detect foreground window.</summary>
		private System.Timers.Timer foregroundWindowCheckTimer;
		/// <summary>The flag if this dialog should be visible or not.</summary>
		private bool isVisibleStatus = false;

		/// <summary>Constructor.</summary>
		/// <param name="mainForm">Base main form of this app</param>
		public CommandViewDialog(MainForm mainForm)
		{
			this.mainForm = mainForm;
			this.InitializeComponent();
		}

		/// <summary>When load form view.</summary>
		/// <param name="sender">Event generator</param>
		/// <param name="e">Event parameters</param>
		private void CommandViewDialog_Load(object sender, EventArgs e)
		{
			// Set top level
			TopMost = true;
			// Update colors
			UpdateColor();
			// Regist timer event to detect foreground window
			foregroundWindowCheckTimer = new System.Timers.Timer();
			// Elapsed is raised on a thread-pool thread every 200 ms, not on the UI thread. So
			// everything CheckVisible touches on the form must go through Invoke.
			foregroundWindowCheckTimer.Interval = 200;
			foregroundWindowCheckTimer.Elapsed += new ElapsedEventHandler(
				this.foregroundWindowCheckTimer_Elapsed);
			foregroundWindowCheckTimer.Enabled = true;
		}
		/// <summary>For check timer event.</summary>
		/// <param name="sender">Event generator</param>
		/// <param name="e">Event parameters</param>
		private void foregroundWindowCheckTimer_Elapsed(object sender,
			ElapsedEventArgs e)
		{
			this.CheckVisible();
		}
		/// <summary>Set this dialog should be visible or not.</summary>
		/// <param name="isVisibleStatus">This dialog should be visible or not</param>
		public void SetVisibleStatus(bool isVisibleStatus)
		{
			this.isVisibleStatus = isVisibleStatus;

			this.CheckVisible();
		}
		/// <summary>Check visible status.</summary>
		private void CheckVisible()
		{
			// The dialog counts as in front only when the active process is this tool or the game
			// process that MemoryMonitor reports. If no active process is found, it stays hidden.
			bool isForeground = false;

			System.Diagnostics.Process activeProcess = Utility.GetActiveProcess();
			System.Diagnostics.Process myProcess = System.Diagnostics.Process.GetCurrentProcess();
			ProcessData pd = MemoryMonitor.Instance.GetProcess();
			System.Diagnostics.Process ffxivProcess = (pd == null) ? null : pd.Process;
			if (activeProcess != null) {
				if ((myProcess != null && activeProcess.Id == myProcess.Id)
					|| (ffxivProcess != null && activeProcess.Id == ffxivProcess.Id)) {
					isForeground = true;
				}
			}

			// Both conditions must hold. SetVisibleStatus(false) hides the dialog even while the
			// game is in front.
			this.SetVisible(isForeground && this.isVisibleStatus);
		}
		/// <summary>Control to set visible status allowing multithread access.</summary>
		/// <param name="isVisible">The flag if this dialog should be visible or not</param>
		private void SetVisible(bool isVisible)
		{
			// The timer can still tick while the form is closing, and Invoke can then throw after
			// the IsDisposed check. Such exceptions are ignored, and the visibility simply stays
			// as it was.
			try {
				if (this.IsDisposed) {
					return;
				}

				if (this.InvokeRequired) {
					// Invoke blocks the timer thread until the UI thread has set Visible.
					this.Invoke((MethodInvoker)delegate {
						this.SetVisible(isVisible);
					});
				} else {
					Visible = isVisible;
				}
			} catch (Exception) {}
		}

		/// <summary>Change color according to color pattern.</summary>
		public void UpdateColor()
		{
			BackColor = ColorPatternManager.Instance.GetColorPattern().DefaultBackground;
			this.lbViewTitle.ForeColor = ColorPatternManager.Instance.GetColorPattern().CommandWidgetTitleColor;
			this.lbViewText.ForeColor = ColorPatternManager.Instance.GetColorPattern().CommandWidgetTextColor;
		}

		/// <summary>Set text which should be viewed.</summary>
		/// <param name="text">Text to view</param>
		public void SetTitle(string text)
		{
			if (this.InvokeRequired) {
				this.Invoke((MethodInvoker)delegate {
					this.SetTitle(text);
				});
				return;
			}

			// The title is always shown in brackets: "Alarm" becomes "[Alarm]".
			this.lbViewTitle.Text = "[" + text + "]";
		}
		/// <summary>Set text which should be viewed.</summary>
		/// <param name="text">Text to view</param>
		public void SetText(string text)
		{
			if (this.InvokeRequired) {
				this.Invoke((MethodInvoker)delegate {
					this.SetText(text);
				});
				return;
			}

			this.lbViewText.Text = text;
		}

		/// <summary>Set opacity of dialog.</summary>
		/// <param name="opacity">Percentage of dialog opacity</param>
		public void SetOpacity(int opacity)
		{
			if (this.InvokeRequired) {
				this.Invoke((MethodInvoker)delegate {
					this.SetOpacity(opacity);
				});
				return;
			}

			// The value is a percentage. For example, 80 gives an Opacity of 0.8.
			Opacity = opacity / 100.0;
		}

		/// <summary>When mouse left button down on dialog.</summary>
		/// <param name="sender">Event generator</param>
		/// <param name="e">Event parameters</param>
		private void CommandViewDialog_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
				// The grab offset is stored negated so that MouseMove can add the new cursor
				// position. For example, a press at (10,5) followed by a move event at (15,5)
				// shifts the window by (5,0).
				this.mousePoint = new Point(-e.X, -e.Y);
			}
		}
		/// <summary>When mouse moving on dialog.</summary>
		/// <param name="sender">Event generator</param>
		/// <param name="e">Event parameters</param>
		private void CommandViewDialog_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
				// The labels share these handlers. e.X and e.Y are relative to whichever control
				// raised the event, and mouse capture keeps both the press and the moves on that
				// same control.
				this.Location = new Point(this.Left + mousePoint.X + e.X, this.Top + mousePoint.Y + e.Y);
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			// Stop the timer to detect foreground window
			if (disposing && foregroundWindowCheckTimer != null) {
				foregroundWindowCheckTimer.Stop();
				foregroundWindowCheckTimer.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label lbViewText;
		private System.Windows.Forms.Label lbViewTitle;
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandViewDialog));
			this.lbViewText = new System.Windows.Forms.Label();
			this.lbViewTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbViewText
			// 
			this.lbViewText.AutoSize = true;
			this.lbViewText.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lbViewText.Location = new System.Drawing.Point(28, 36);
			this.lbViewText.Name = "lbViewText";
			this.lbViewText.Size = new System.Drawing.Size(55, 15);
			this.lbViewText.TabIndex = 3;
			this.lbViewText.Text = "待機中";
			this.lbViewText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseDown);
			this.lbViewText.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseMove);
			// 
			// lbViewTitle
			// 
			this.lbViewTitle.AutoSize = true;
			this.lbViewTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.lbViewTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.lbViewTitle.Location = new System.Drawing.Point(12, 9);
			this.lbViewTitle.Name = "lbViewTitle";
			this.lbViewTitle.Size = new System.Drawing.Size(141, 16);
			this.lbViewTitle.TabIndex = 2;
			this.lbViewTitle.Text = "[コマンドウィジェット]";
			this.lbViewTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseDown);
			this.lbViewTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseMove);
			// 
			// CommandViewDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(300, 70);
			this.Controls.Add(this.lbViewText);
			this.Controls.Add(this.lbViewTitle);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CommandViewDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "コマンドビュー";
			this.Load += new System.EventHandler(this.CommandViewDialog_Load);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CommandViewDialog_MouseMove);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
