namespace RenvoNo
{
    partial class TPMeterDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TPMeterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(5, 4, 3);
            this.ClientSize = new System.Drawing.Size(101, 385);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TPMeterDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "TPMeterDialog";
            this.TransparencyKey = System.Drawing.Color.FromArgb(5, 4, 3);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TPMeterDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TPMeterDialog_FormClosed);
            this.Load += new System.EventHandler(this.TPMeterDialog_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TPMeterDialog_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TPMeterDialog_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
