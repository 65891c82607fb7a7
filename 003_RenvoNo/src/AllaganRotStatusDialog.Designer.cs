namespace RenvoNo
{
    partial class AllaganRotStatusDialog
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbRole0;

        private System.Windows.Forms.Label lbName0;

        private System.Windows.Forms.Label lbStat0;

        private System.Windows.Forms.Label lbStat1;

        private System.Windows.Forms.Label lbName1;

        private System.Windows.Forms.Label lbRole1;

        private System.Windows.Forms.Label lbStat3;

        private System.Windows.Forms.Label lbName3;

        private System.Windows.Forms.Label lbRole3;

        private System.Windows.Forms.Label lbStat2;

        private System.Windows.Forms.Label lbName2;

        private System.Windows.Forms.Label lbRole2;

        private System.Windows.Forms.Label lbStat7;

        private System.Windows.Forms.Label lbName7;

        private System.Windows.Forms.Label lbRole7;

        private System.Windows.Forms.Label lbStat6;

        private System.Windows.Forms.Label lbName6;

        private System.Windows.Forms.Label lbRole6;

        private System.Windows.Forms.Label lbStat5;

        private System.Windows.Forms.Label lbName5;

        private System.Windows.Forms.Label lbRole5;

        private System.Windows.Forms.Label lbStat4;

        private System.Windows.Forms.Label lbName4;

        private System.Windows.Forms.Label lbRole4;

        private System.Windows.Forms.Label lbStatus;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllaganRotStatusDialog));
            this.lbRole0 = new System.Windows.Forms.Label();
            this.lbName0 = new System.Windows.Forms.Label();
            this.lbStat0 = new System.Windows.Forms.Label();
            this.lbStat1 = new System.Windows.Forms.Label();
            this.lbName1 = new System.Windows.Forms.Label();
            this.lbRole1 = new System.Windows.Forms.Label();
            this.lbStat3 = new System.Windows.Forms.Label();
            this.lbName3 = new System.Windows.Forms.Label();
            this.lbRole3 = new System.Windows.Forms.Label();
            this.lbStat2 = new System.Windows.Forms.Label();
            this.lbName2 = new System.Windows.Forms.Label();
            this.lbRole2 = new System.Windows.Forms.Label();
            this.lbStat7 = new System.Windows.Forms.Label();
            this.lbName7 = new System.Windows.Forms.Label();
            this.lbRole7 = new System.Windows.Forms.Label();
            this.lbStat6 = new System.Windows.Forms.Label();
            this.lbName6 = new System.Windows.Forms.Label();
            this.lbRole6 = new System.Windows.Forms.Label();
            this.lbStat5 = new System.Windows.Forms.Label();
            this.lbName5 = new System.Windows.Forms.Label();
            this.lbRole5 = new System.Windows.Forms.Label();
            this.lbStat4 = new System.Windows.Forms.Label();
            this.lbName4 = new System.Windows.Forms.Label();
            this.lbRole4 = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbRole0
            // 
            this.lbRole0.AutoSize = true;
            this.lbRole0.Location = new System.Drawing.Point(12, 28);
            this.lbRole0.Name = "lbRole0";
            this.lbRole0.Size = new System.Drawing.Size(41, 12);
            this.lbRole0.TabIndex = 0;
            this.lbRole0.Text = "対象外";
            // 
            // lbName0
            // 
            this.lbName0.Location = new System.Drawing.Point(59, 28);
            this.lbName0.Name = "lbName0";
            this.lbName0.Size = new System.Drawing.Size(126, 12);
            this.lbName0.TabIndex = 1;
            this.lbName0.Text = "Sample Player";
            // 
            // lbStat0
            // 
            this.lbStat0.AutoSize = true;
            this.lbStat0.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat0.ForeColor = System.Drawing.Color.Red;
            this.lbStat0.Location = new System.Drawing.Point(191, 28);
            this.lbStat0.Name = "lbStat0";
            this.lbStat0.Size = new System.Drawing.Size(63, 12);
            this.lbStat0.TabIndex = 2;
            this.lbStat0.Text = "ロット(15s)";
            // 
            // lbStat1
            // 
            this.lbStat1.AutoSize = true;
            this.lbStat1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat1.ForeColor = System.Drawing.Color.Orchid;
            this.lbStat1.Location = new System.Drawing.Point(191, 44);
            this.lbStat1.Name = "lbStat1";
            this.lbStat1.Size = new System.Drawing.Size(62, 12);
            this.lbStat1.TabIndex = 5;
            this.lbStat1.Text = "抗体(35s)";
            // 
            // lbName1
            // 
            this.lbName1.Location = new System.Drawing.Point(59, 44);
            this.lbName1.Name = "lbName1";
            this.lbName1.Size = new System.Drawing.Size(126, 12);
            this.lbName1.TabIndex = 4;
            this.lbName1.Text = "Sample Player";
            // 
            // lbRole1
            // 
            this.lbRole1.AutoSize = true;
            this.lbRole1.Location = new System.Drawing.Point(12, 44);
            this.lbRole1.Name = "lbRole1";
            this.lbRole1.Size = new System.Drawing.Size(41, 12);
            this.lbRole1.TabIndex = 3;
            this.lbRole1.Text = "対象外";
            // 
            // lbStat3
            // 
            this.lbStat3.AutoSize = true;
            this.lbStat3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat3.ForeColor = System.Drawing.Color.Orchid;
            this.lbStat3.Location = new System.Drawing.Point(191, 76);
            this.lbStat3.Name = "lbStat3";
            this.lbStat3.Size = new System.Drawing.Size(62, 12);
            this.lbStat3.TabIndex = 11;
            this.lbStat3.Text = "抗体(35s)";
            // 
            // lbName3
            // 
            this.lbName3.ForeColor = System.Drawing.Color.White;
            this.lbName3.Location = new System.Drawing.Point(59, 76);
            this.lbName3.Name = "lbName3";
            this.lbName3.Size = new System.Drawing.Size(126, 12);
            this.lbName3.TabIndex = 10;
            this.lbName3.Text = "Sample Player";
            // 
            // lbRole3
            // 
            this.lbRole3.AutoSize = true;
            this.lbRole3.Location = new System.Drawing.Point(12, 76);
            this.lbRole3.Name = "lbRole3";
            this.lbRole3.Size = new System.Drawing.Size(41, 12);
            this.lbRole3.TabIndex = 9;
            this.lbRole3.Text = "対象外";
            // 
            // lbStat2
            // 
            this.lbStat2.AutoSize = true;
            this.lbStat2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat2.ForeColor = System.Drawing.Color.Red;
            this.lbStat2.Location = new System.Drawing.Point(191, 60);
            this.lbStat2.Name = "lbStat2";
            this.lbStat2.Size = new System.Drawing.Size(63, 12);
            this.lbStat2.TabIndex = 8;
            this.lbStat2.Text = "ロット(15s)";
            // 
            // lbName2
            // 
            this.lbName2.Location = new System.Drawing.Point(59, 60);
            this.lbName2.Name = "lbName2";
            this.lbName2.Size = new System.Drawing.Size(126, 12);
            this.lbName2.TabIndex = 7;
            this.lbName2.Text = "Sample Player";
            // 
            // lbRole2
            // 
            this.lbRole2.AutoSize = true;
            this.lbRole2.Location = new System.Drawing.Point(12, 60);
            this.lbRole2.Name = "lbRole2";
            this.lbRole2.Size = new System.Drawing.Size(41, 12);
            this.lbRole2.TabIndex = 6;
            this.lbRole2.Text = "対象外";
            // 
            // lbStat7
            // 
            this.lbStat7.AutoSize = true;
            this.lbStat7.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat7.ForeColor = System.Drawing.Color.Orchid;
            this.lbStat7.Location = new System.Drawing.Point(191, 140);
            this.lbStat7.Name = "lbStat7";
            this.lbStat7.Size = new System.Drawing.Size(62, 12);
            this.lbStat7.TabIndex = 23;
            this.lbStat7.Text = "抗体(35s)";
            // 
            // lbName7
            // 
            this.lbName7.Location = new System.Drawing.Point(59, 140);
            this.lbName7.Name = "lbName7";
            this.lbName7.Size = new System.Drawing.Size(126, 12);
            this.lbName7.TabIndex = 22;
            this.lbName7.Text = "Sample Player";
            // 
            // lbRole7
            // 
            this.lbRole7.AutoSize = true;
            this.lbRole7.Location = new System.Drawing.Point(12, 140);
            this.lbRole7.Name = "lbRole7";
            this.lbRole7.Size = new System.Drawing.Size(41, 12);
            this.lbRole7.TabIndex = 21;
            this.lbRole7.Text = "対象外";
            // 
            // lbStat6
            // 
            this.lbStat6.AutoSize = true;
            this.lbStat6.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat6.ForeColor = System.Drawing.Color.Red;
            this.lbStat6.Location = new System.Drawing.Point(191, 124);
            this.lbStat6.Name = "lbStat6";
            this.lbStat6.Size = new System.Drawing.Size(63, 12);
            this.lbStat6.TabIndex = 20;
            this.lbStat6.Text = "ロット(15s)";
            // 
            // lbName6
            // 
            this.lbName6.Location = new System.Drawing.Point(59, 124);
            this.lbName6.Name = "lbName6";
            this.lbName6.Size = new System.Drawing.Size(126, 12);
            this.lbName6.TabIndex = 19;
            this.lbName6.Text = "Sample Player";
            // 
            // lbRole6
            // 
            this.lbRole6.AutoSize = true;
            this.lbRole6.Location = new System.Drawing.Point(12, 124);
            this.lbRole6.Name = "lbRole6";
            this.lbRole6.Size = new System.Drawing.Size(41, 12);
            this.lbRole6.TabIndex = 18;
            this.lbRole6.Text = "対象外";
            // 
            // lbStat5
            // 
            this.lbStat5.AutoSize = true;
            this.lbStat5.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat5.ForeColor = System.Drawing.Color.Orchid;
            this.lbStat5.Location = new System.Drawing.Point(191, 108);
            this.lbStat5.Name = "lbStat5";
            this.lbStat5.Size = new System.Drawing.Size(62, 12);
            this.lbStat5.TabIndex = 17;
            this.lbStat5.Text = "抗体(35s)";
            // 
            // lbName5
            // 
            this.lbName5.Location = new System.Drawing.Point(59, 108);
            this.lbName5.Name = "lbName5";
            this.lbName5.Size = new System.Drawing.Size(126, 12);
            this.lbName5.TabIndex = 16;
            this.lbName5.Text = "Sample Player";
            // 
            // lbRole5
            // 
            this.lbRole5.AutoSize = true;
            this.lbRole5.Location = new System.Drawing.Point(12, 108);
            this.lbRole5.Name = "lbRole5";
            this.lbRole5.Size = new System.Drawing.Size(41, 12);
            this.lbRole5.TabIndex = 15;
            this.lbRole5.Text = "対象外";
            // 
            // lbStat4
            // 
            this.lbStat4.AutoSize = true;
            this.lbStat4.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStat4.ForeColor = System.Drawing.Color.Red;
            this.lbStat4.Location = new System.Drawing.Point(191, 92);
            this.lbStat4.Name = "lbStat4";
            this.lbStat4.Size = new System.Drawing.Size(63, 12);
            this.lbStat4.TabIndex = 14;
            this.lbStat4.Text = "ロット(15s)";
            // 
            // lbName4
            // 
            this.lbName4.Location = new System.Drawing.Point(59, 92);
            this.lbName4.Name = "lbName4";
            this.lbName4.Size = new System.Drawing.Size(126, 12);
            this.lbName4.TabIndex = 13;
            this.lbName4.Text = "Sample Player";
            // 
            // lbRole4
            // 
            this.lbRole4.AutoSize = true;
            this.lbRole4.Location = new System.Drawing.Point(12, 92);
            this.lbRole4.Name = "lbRole4";
            this.lbRole4.Size = new System.Drawing.Size(41, 12);
            this.lbRole4.TabIndex = 12;
            this.lbRole4.Text = "対象外";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbStatus.ForeColor = System.Drawing.Color.Coral;
            this.lbStatus.Location = new System.Drawing.Point(12, 9);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(54, 12);
            this.lbStatus.TabIndex = 24;
            this.lbStatus.Text = "[待機中]";
            // 
            // AllaganRotStatusDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(273, 162);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbStat7);
            this.Controls.Add(this.lbName7);
            this.Controls.Add(this.lbRole7);
            this.Controls.Add(this.lbStat6);
            this.Controls.Add(this.lbName6);
            this.Controls.Add(this.lbRole6);
            this.Controls.Add(this.lbStat5);
            this.Controls.Add(this.lbName5);
            this.Controls.Add(this.lbRole5);
            this.Controls.Add(this.lbStat4);
            this.Controls.Add(this.lbName4);
            this.Controls.Add(this.lbRole4);
            this.Controls.Add(this.lbStat3);
            this.Controls.Add(this.lbName3);
            this.Controls.Add(this.lbRole3);
            this.Controls.Add(this.lbStat2);
            this.Controls.Add(this.lbName2);
            this.Controls.Add(this.lbRole2);
            this.Controls.Add(this.lbStat1);
            this.Controls.Add(this.lbName1);
            this.Controls.Add(this.lbRole1);
            this.Controls.Add(this.lbStat0);
            this.Controls.Add(this.lbName0);
            this.Controls.Add(this.lbRole0);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AllaganRotStatusDialog";
            this.ShowInTaskbar = false;
            this.Text = "アラガンロット状況";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AllaganRotStatusDialog_FormClosing);
            this.Load += new System.EventHandler(this.AllaganRotStatusDialog_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AllaganRotStatusDialog_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AllaganRotStatusDialog_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
