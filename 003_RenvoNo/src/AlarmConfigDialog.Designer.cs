namespace RenvoNo
{
    partial class AlarmConfigDialog
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.clbMessageType = new System.Windows.Forms.CheckedListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCondition = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbRunType = new System.Windows.Forms.ComboBox();
            this.chkReadName = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbFixedMessage = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbSoundFile = new System.Windows.Forms.TextBox();
            this.btnBrowseSound = new System.Windows.Forms.Button();
            this.btnPlaySound = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.cbVoiceType = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(12, 12);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.TabIndex = 0;
            this.chkEnabled.Text = "有効";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 40);
            this.label1.Name = "label1";
            this.label1.Text = "名前";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(110, 37);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(238, 19);
            this.tbName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 66);
            this.label2.Name = "label2";
            this.label2.Text = "チャットの種類";
            // 
            // clbMessageType
            // 
            this.clbMessageType.CheckOnClick = true;
            this.clbMessageType.ColumnWidth = 58;
            this.clbMessageType.Location = new System.Drawing.Point(110, 63);
            this.clbMessageType.MultiColumn = true;
            this.clbMessageType.Name = "clbMessageType";
            this.clbMessageType.Size = new System.Drawing.Size(238, 100);
            this.clbMessageType.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 176);
            this.label3.Name = "label3";
            this.label3.Text = "条件（正規表現）";
            // 
            // tbCondition
            // 
            this.tbCondition.Location = new System.Drawing.Point(110, 173);
            this.tbCondition.Name = "tbCondition";
            this.tbCondition.Size = new System.Drawing.Size(238, 19);
            this.tbCondition.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 204);
            this.label4.Name = "label4";
            this.label4.Text = "動作";
            // 
            // cbRunType
            // 
            this.cbRunType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRunType.Location = new System.Drawing.Point(110, 201);
            this.cbRunType.Name = "cbRunType";
            this.cbRunType.Size = new System.Drawing.Size(238, 20);
            this.cbRunType.TabIndex = 4;
            // 
            // chkReadName
            // 
            this.chkReadName.AutoSize = true;
            this.chkReadName.Location = new System.Drawing.Point(110, 228);
            this.chkReadName.Name = "chkReadName";
            this.chkReadName.TabIndex = 5;
            this.chkReadName.Text = "発言者の名前も読み上げる";
            this.chkReadName.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 256);
            this.label5.Name = "label5";
            this.label5.Text = "固定メッセージ";
            // 
            // tbFixedMessage
            // 
            this.tbFixedMessage.Location = new System.Drawing.Point(110, 253);
            this.tbFixedMessage.Name = "tbFixedMessage";
            this.tbFixedMessage.Size = new System.Drawing.Size(238, 19);
            this.tbFixedMessage.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 284);
            this.label6.Name = "label6";
            this.label6.Text = "効果音ファイル";
            // 
            // tbSoundFile
            // 
            this.tbSoundFile.Location = new System.Drawing.Point(110, 281);
            this.tbSoundFile.Name = "tbSoundFile";
            this.tbSoundFile.Size = new System.Drawing.Size(160, 19);
            this.tbSoundFile.TabIndex = 7;
            // 
            // btnBrowseSound
            // 
            this.btnBrowseSound.Location = new System.Drawing.Point(274, 279);
            this.btnBrowseSound.Name = "btnBrowseSound";
            this.btnBrowseSound.Size = new System.Drawing.Size(26, 23);
            this.btnBrowseSound.TabIndex = 8;
            this.btnBrowseSound.Text = "...";
            this.btnBrowseSound.UseVisualStyleBackColor = true;
            this.btnBrowseSound.Click += new System.EventHandler(this.btnBrowseSound_Click);
            // 
            // btnPlaySound
            // 
            this.btnPlaySound.Location = new System.Drawing.Point(304, 279);
            this.btnPlaySound.Name = "btnPlaySound";
            this.btnPlaySound.Size = new System.Drawing.Size(44, 23);
            this.btnPlaySound.TabIndex = 9;
            this.btnPlaySound.Text = "試聴";
            this.btnPlaySound.UseVisualStyleBackColor = true;
            this.btnPlaySound.Click += new System.EventHandler(this.btnPlaySound_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 312);
            this.label7.Name = "label7";
            this.label7.Text = "声質";
            // 
            // cbVoiceType
            // 
            this.cbVoiceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVoiceType.Location = new System.Drawing.Point(110, 309);
            this.cbVoiceType.Name = "cbVoiceType";
            this.cbVoiceType.Size = new System.Drawing.Size(238, 20);
            this.cbVoiceType.TabIndex = 10;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(192, 345);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 345);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // AlarmConfigDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 380);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.clbMessageType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbCondition);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbRunType);
            this.Controls.Add(this.chkReadName);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbFixedMessage);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbSoundFile);
            this.Controls.Add(this.btnBrowseSound);
            this.Controls.Add(this.btnPlaySound);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbVoiceType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlarmConfigDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "読み上げ・アラーム設定";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox clbMessageType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbCondition;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbRunType;
        private System.Windows.Forms.CheckBox chkReadName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbFixedMessage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbSoundFile;
        private System.Windows.Forms.Button btnBrowseSound;
        private System.Windows.Forms.Button btnPlaySound;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbVoiceType;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
