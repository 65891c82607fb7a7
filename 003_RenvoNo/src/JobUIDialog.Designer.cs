namespace RenvoNo
{
    partial class JobUIDialog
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobUIDialog));
            this.lbJob = new System.Windows.Forms.Label();
            this.btnJobUIReset = new System.Windows.Forms.Button();
            this.chkJobUIMovableMode = new System.Windows.Forms.CheckBox();
            this.chkJobUIShow = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbJob
            // 
            this.lbJob.AutoSize = true;
            this.lbJob.Location = new System.Drawing.Point(12, 9);
            this.lbJob.Name = "lbJob";
            this.lbJob.Size = new System.Drawing.Size(106, 12);
            this.lbJob.TabIndex = 0;
            this.lbJob.Text = "現在のジョブ：（不明）";
            // 
            // btnJobUIReset
            // 
            this.btnJobUIReset.Location = new System.Drawing.Point(14, 80);
            this.btnJobUIReset.Name = "btnJobUIReset";
            this.btnJobUIReset.Size = new System.Drawing.Size(117, 23);
            this.btnJobUIReset.TabIndex = 3;
            this.btnJobUIReset.Text = "ゲージ情報リセット";
            this.btnJobUIReset.UseVisualStyleBackColor = true;
            this.btnJobUIReset.Click += new System.EventHandler(this.btnJobUIReset_Click);
            // 
            // chkJobUIMovableMode
            // 
            this.chkJobUIMovableMode.AutoSize = true;
            this.chkJobUIMovableMode.Checked = true;
            this.chkJobUIMovableMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkJobUIMovableMode.Location = new System.Drawing.Point(14, 58);
            this.chkJobUIMovableMode.Name = "chkJobUIMovableMode";
            this.chkJobUIMovableMode.Size = new System.Drawing.Size(104, 16);
            this.chkJobUIMovableMode.TabIndex = 2;
            this.chkJobUIMovableMode.Text = "移動モードにする";
            this.chkJobUIMovableMode.UseVisualStyleBackColor = true;
            this.chkJobUIMovableMode.CheckedChanged += new System.EventHandler(this.chkJobUIMovableMode_CheckedChanged);
            // 
            // chkJobUIShow
            // 
            this.chkJobUIShow.AutoSize = true;
            this.chkJobUIShow.Checked = true;
            this.chkJobUIShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkJobUIShow.Location = new System.Drawing.Point(14, 36);
            this.chkJobUIShow.Name = "chkJobUIShow";
            this.chkJobUIShow.Size = new System.Drawing.Size(136, 16);
            this.chkJobUIShow.TabIndex = 1;
            this.chkJobUIShow.Text = "独自ジョブUIを表示する";
            this.chkJobUIShow.UseVisualStyleBackColor = true;
            this.chkJobUIShow.CheckedChanged += new System.EventHandler(this.chkJobUIShow_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(150, 114);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(53, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(14, 114);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "test";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // JobUIDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(215, 149);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chkJobUIShow);
            this.Controls.Add(this.chkJobUIMovableMode);
            this.Controls.Add(this.btnJobUIReset);
            this.Controls.Add(this.lbJob);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JobUIDialog";
            this.Text = "ジョブUI設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.JobUIDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.JobUIDialog_FormClosed);
            this.Load += new System.EventHandler(this.JobUIDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbJob;
        private System.Windows.Forms.Button btnJobUIReset;
        private System.Windows.Forms.CheckBox chkJobUIMovableMode;
        private System.Windows.Forms.CheckBox chkJobUIShow;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button button1;
    }
}
