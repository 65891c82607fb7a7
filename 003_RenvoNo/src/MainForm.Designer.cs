namespace RenvoNo
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnMonitor = new System.Windows.Forms.Button();
            this.lbMonitorStatus = new System.Windows.Forms.Label();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.lbList = new System.Windows.Forms.CheckedListBox();
            this.tabPageConfigure = new System.Windows.Forms.TabPage();
            this.gbConfigure = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkSaveLog = new System.Windows.Forms.CheckBox();
            this.btnBrowseBouyomiPath = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBouyomiPath = new System.Windows.Forms.TextBox();
            this.chkRunBouyomi = new System.Windows.Forms.CheckBox();
            this.chkMonitorOnStart = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkInTaskTray = new System.Windows.Forms.CheckBox();
            this.chkStartUp = new System.Windows.Forms.CheckBox();
            this.linkToBouyomiChan = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.btnTestBouyomi = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.nudBouyomiPort = new System.Windows.Forms.NumericUpDown();
            this.taskTrayNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmTaskTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewMainTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleMonitorTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.exitTSMI = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLogViewer = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mainTabControl.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageConfigure.SuspendLayout();
            this.gbConfigure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBouyomiPort)).BeginInit();
            this.cmTaskTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnMonitor
            // 
            this.btnMonitor.Location = new System.Drawing.Point(227, 14);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.Size = new System.Drawing.Size(75, 23);
            this.btnMonitor.TabIndex = 2;
            this.btnMonitor.Text = "監視開始";
            this.btnMonitor.UseVisualStyleBackColor = true;
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_Click);
            // 
            // lbMonitorStatus
            // 
            this.lbMonitorStatus.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lbMonitorStatus.ForeColor = System.Drawing.Color.Red;
            this.lbMonitorStatus.Location = new System.Drawing.Point(66, 19);
            this.lbMonitorStatus.Name = "lbMonitorStatus";
            this.lbMonitorStatus.Size = new System.Drawing.Size(142, 16);
            this.lbMonitorStatus.TabIndex = 1;
            this.lbMonitorStatus.Text = "FF14未起動";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.tabPageStatus);
            this.mainTabControl.Controls.Add(this.tabPageConfigure);
            this.mainTabControl.Location = new System.Drawing.Point(3, 3);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(320, 370);
            this.mainTabControl.TabIndex = 0;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.label1);
            this.tabPageStatus.Controls.Add(this.btnLogViewer);
            this.tabPageStatus.Controls.Add(this.lbMonitorStatus);
            this.tabPageStatus.Controls.Add(this.btnMonitor);
            this.tabPageStatus.Controls.Add(this.groupBox1);
            this.tabPageStatus.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStatus.Size = new System.Drawing.Size(312, 344);
            this.tabPageStatus.TabIndex = 0;
            this.tabPageStatus.Text = "ステータス";
            this.tabPageStatus.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnDown);
            this.groupBox1.Controls.Add(this.btnUp);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.btnEdit);
            this.groupBox1.Controls.Add(this.btnNew);
            this.groupBox1.Controls.Add(this.lbList);
            this.groupBox1.Location = new System.Drawing.Point(6, 69);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(296, 270);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "読み上げ・アラーム設定";
            // 
            // btnDown
            // 
            this.btnDown.Enabled = false;
            this.btnDown.Location = new System.Drawing.Point(261, 160);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(21, 72);
            this.btnDown.TabIndex = 2;
            this.btnDown.Text = "↓";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            this.btnUp.Enabled = false;
            this.btnUp.Location = new System.Drawing.Point(261, 18);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(21, 72);
            this.btnUp.TabIndex = 1;
            this.btnUp.Text = "↑";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(152, 238);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(67, 23);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "削除";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(79, 238);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(67, 23);
            this.btnEdit.TabIndex = 4;
            this.btnEdit.Text = "編集";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(6, 238);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(67, 23);
            this.btnNew.TabIndex = 3;
            this.btnNew.Text = "新規";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // lbList
            // 
            this.lbList.FormattingEnabled = true;
            this.lbList.Location = new System.Drawing.Point(6, 18);
            this.lbList.Name = "lbList";
            this.lbList.Size = new System.Drawing.Size(249, 214);
            this.lbList.TabIndex = 0;
            this.lbList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbList_ItemCheck);
            this.lbList.SelectedIndexChanged += new System.EventHandler(this.lbList_SelectedIndexChanged);
            // 
            // tabPageConfigure
            // 
            this.tabPageConfigure.Controls.Add(this.gbConfigure);
            this.tabPageConfigure.Location = new System.Drawing.Point(4, 22);
            this.tabPageConfigure.Name = "tabPageConfigure";
            this.tabPageConfigure.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageConfigure.Size = new System.Drawing.Size(312, 344);
            this.tabPageConfigure.TabIndex = 1;
            this.tabPageConfigure.Text = "設定";
            this.tabPageConfigure.UseVisualStyleBackColor = true;
            // 
            // gbConfigure
            // 
            this.gbConfigure.Controls.Add(this.label6);
            this.gbConfigure.Controls.Add(this.chkSaveLog);
            this.gbConfigure.Controls.Add(this.btnBrowseBouyomiPath);
            this.gbConfigure.Controls.Add(this.label4);
            this.gbConfigure.Controls.Add(this.tbBouyomiPath);
            this.gbConfigure.Controls.Add(this.chkRunBouyomi);
            this.gbConfigure.Controls.Add(this.chkMonitorOnStart);
            this.gbConfigure.Controls.Add(this.label2);
            this.gbConfigure.Controls.Add(this.chkInTaskTray);
            this.gbConfigure.Controls.Add(this.chkStartUp);
            this.gbConfigure.Controls.Add(this.linkToBouyomiChan);
            this.gbConfigure.Controls.Add(this.label5);
            this.gbConfigure.Controls.Add(this.btnTestBouyomi);
            this.gbConfigure.Controls.Add(this.label3);
            this.gbConfigure.Controls.Add(this.nudBouyomiPort);
            this.gbConfigure.Location = new System.Drawing.Point(6, 6);
            this.gbConfigure.Name = "gbConfigure";
            this.gbConfigure.Size = new System.Drawing.Size(300, 332);
            this.gbConfigure.TabIndex = 0;
            this.gbConfigure.TabStop = false;
            this.gbConfigure.Text = "設定";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(19, 295);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(275, 27);
            this.label6.TabIndex = 14;
            this.label6.Text = "※保存する場合は、ログ漏れ防止のため、スタートアップに登録して常に本アプリを起動しておくことをお勧めします。";
            // 
            // chkSaveLog
            // 
            this.chkSaveLog.AutoSize = true;
            this.chkSaveLog.Location = new System.Drawing.Point(6, 276);
            this.chkSaveLog.Name = "chkSaveLog";
            this.chkSaveLog.Size = new System.Drawing.Size(94, 16);
            this.chkSaveLog.TabIndex = 13;
            this.chkSaveLog.Text = "ログを保存する";
            this.chkSaveLog.UseVisualStyleBackColor = true;
            this.chkSaveLog.CheckedChanged += new System.EventHandler(this.chkSaveLog_CheckedChanged);
            // 
            // btnBrowseBouyomiPath
            // 
            this.btnBrowseBouyomiPath.Location = new System.Drawing.Point(261, 249);
            this.btnBrowseBouyomiPath.Name = "btnBrowseBouyomiPath";
            this.btnBrowseBouyomiPath.Size = new System.Drawing.Size(26, 23);
            this.btnBrowseBouyomiPath.TabIndex = 12;
            this.btnBrowseBouyomiPath.Text = "...";
            this.btnBrowseBouyomiPath.UseVisualStyleBackColor = true;
            this.btnBrowseBouyomiPath.Click += new System.EventHandler(this.btnBrowseBouyomiPath_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(25, 236);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "棒読みちゃんの場所";
            // 
            // tbBouyomiPath
            // 
            this.tbBouyomiPath.BackColor = System.Drawing.Color.White;
            this.tbBouyomiPath.Location = new System.Drawing.Point(31, 251);
            this.tbBouyomiPath.Name = "tbBouyomiPath";
            this.tbBouyomiPath.ReadOnly = true;
            this.tbBouyomiPath.Size = new System.Drawing.Size(225, 19);
            this.tbBouyomiPath.TabIndex = 10;
            // 
            // chkRunBouyomi
            // 
            this.chkRunBouyomi.AutoSize = true;
            this.chkRunBouyomi.Location = new System.Drawing.Point(6, 217);
            this.chkRunBouyomi.Name = "chkRunBouyomi";
            this.chkRunBouyomi.Size = new System.Drawing.Size(183, 16);
            this.chkRunBouyomi.TabIndex = 9;
            this.chkRunBouyomi.Text = "起動時に棒読みちゃんも起動する";
            this.chkRunBouyomi.UseVisualStyleBackColor = true;
            this.chkRunBouyomi.CheckedChanged += new System.EventHandler(this.chkRunBouyomi_CheckedChanged);
            // 
            // chkMonitorOnStart
            // 
            this.chkMonitorOnStart.AutoSize = true;
            this.chkMonitorOnStart.Location = new System.Drawing.Point(6, 195);
            this.chkMonitorOnStart.Name = "chkMonitorOnStart";
            this.chkMonitorOnStart.Size = new System.Drawing.Size(175, 16);
            this.chkMonitorOnStart.TabIndex = 8;
            this.chkMonitorOnStart.Text = "起動直後にログ監視を開始する";
            this.chkMonitorOnStart.UseVisualStyleBackColor = true;
            this.chkMonitorOnStart.CheckedChanged += new System.EventHandler(this.chkMonitorOnStart_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(25, 165);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(269, 27);
            this.label2.TabIndex = 7;
            this.label2.Text = "※スタートアップから起動した場合は、設定に関わらずタスクトレイに格納されます。";
            // 
            // chkInTaskTray
            // 
            this.chkInTaskTray.AutoSize = true;
            this.chkInTaskTray.Location = new System.Drawing.Point(8, 146);
            this.chkInTaskTray.Name = "chkInTaskTray";
            this.chkInTaskTray.Size = new System.Drawing.Size(184, 16);
            this.chkInTaskTray.TabIndex = 6;
            this.chkInTaskTray.Text = "最小化時にタスクトレイに格納する";
            this.chkInTaskTray.UseVisualStyleBackColor = true;
            this.chkInTaskTray.CheckedChanged += new System.EventHandler(this.chkInTaskTray_CheckedChanged);
            // 
            // chkStartUp
            // 
            this.chkStartUp.AutoSize = true;
            this.chkStartUp.Location = new System.Drawing.Point(8, 124);
            this.chkStartUp.Name = "chkStartUp";
            this.chkStartUp.Size = new System.Drawing.Size(136, 16);
            this.chkStartUp.TabIndex = 5;
            this.chkStartUp.Text = "スタートアップに登録する";
            this.chkStartUp.UseVisualStyleBackColor = true;
            this.chkStartUp.CheckedChanged += new System.EventHandler(this.chkRunOnStart_CheckedChanged);
            // 
            // linkToBouyomiChan
            // 
            this.linkToBouyomiChan.AutoSize = true;
            this.linkToBouyomiChan.Location = new System.Drawing.Point(19, 100);
            this.linkToBouyomiChan.Margin = new System.Windows.Forms.Padding(3);
            this.linkToBouyomiChan.Name = "linkToBouyomiChan";
            this.linkToBouyomiChan.Padding = new System.Windows.Forms.Padding(3);
            this.linkToBouyomiChan.Size = new System.Drawing.Size(146, 18);
            this.linkToBouyomiChan.TabIndex = 4;
            this.linkToBouyomiChan.TabStop = true;
            this.linkToBouyomiChan.Tag = "http://tts-tool.example/Program/Application/BouyomiChan/";
            this.linkToBouyomiChan.Text = ">>棒読みちゃんWEBサイトへ";
            this.linkToBouyomiChan.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkToBouyomiChan_LinkClicked);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(19, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(281, 48);
            this.label5.TabIndex = 3;
            this.label5.Text = "※「棒読みちゃん」とはテキスト読み上げソフトウェアです。\r\n棒読みちゃんを起動しておくと、次のWS等を読み上げます。\r\nボリューム等は棒読みちゃん本体にて設定してください。\r\nやや早口の方にすると良いです。";
            // 
            // btnTestBouyomi
            // 
            this.btnTestBouyomi.Location = new System.Drawing.Point(218, 23);
            this.btnTestBouyomi.Name = "btnTestBouyomi";
            this.btnTestBouyomi.Size = new System.Drawing.Size(75, 23);
            this.btnTestBouyomi.TabIndex = 2;
            this.btnTestBouyomi.Text = "テスト";
            this.btnTestBouyomi.UseVisualStyleBackColor = true;
            this.btnTestBouyomi.Click += new System.EventHandler(this.btnTestBouyomi_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "棒読みポート番号";
            // 
            // nudBouyomiPort
            // 
            this.nudBouyomiPort.Location = new System.Drawing.Point(104, 26);
            this.nudBouyomiPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudBouyomiPort.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
            this.nudBouyomiPort.Name = "nudBouyomiPort";
            this.nudBouyomiPort.Size = new System.Drawing.Size(64, 19);
            this.nudBouyomiPort.TabIndex = 1;
            this.nudBouyomiPort.Value = new decimal(new int[] {
            50001,
            0,
            0,
            0});
            this.nudBouyomiPort.ValueChanged += new System.EventHandler(this.nudBouyomiPort_ValueChanged);
            // 
            // taskTrayNotifyIcon
            // 
            this.taskTrayNotifyIcon.ContextMenuStrip = this.cmTaskTray;
            this.taskTrayNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("taskTrayNotifyIcon.Icon")));
            this.taskTrayNotifyIcon.Text = "FF14棒読みちゃん";
            this.taskTrayNotifyIcon.Visible = true;
            this.taskTrayNotifyIcon.DoubleClick += new System.EventHandler(this.taskTrayNotifyIcon_DoubleClick);
            // 
            // cmTaskTray
            // 
            this.cmTaskTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewMainTSMI,
            this.toggleMonitorTSMI,
            this.exitTSMI});
            this.cmTaskTray.Name = "cmTaskTray";
            this.cmTaskTray.Size = new System.Drawing.Size(192, 70);
            this.cmTaskTray.Opening += new System.ComponentModel.CancelEventHandler(this.cmTaskTray_Opening);
            // 
            // viewMainTSMI
            // 
            this.viewMainTSMI.Name = "viewMainTSMI";
            this.viewMainTSMI.Size = new System.Drawing.Size(191, 22);
            this.viewMainTSMI.Text = "メイン画面を開く(&O)";
            this.viewMainTSMI.Click += new System.EventHandler(this.viewMainTSMI_Click);
            // 
            // toggleMonitorTSMI
            // 
            this.toggleMonitorTSMI.Name = "toggleMonitorTSMI";
            this.toggleMonitorTSMI.Size = new System.Drawing.Size(191, 22);
            this.toggleMonitorTSMI.Text = "監視停止(&M)";
            this.toggleMonitorTSMI.Click += new System.EventHandler(this.toggleMonitorTSMI_Click);
            // 
            // exitTSMI
            // 
            this.exitTSMI.Name = "exitTSMI";
            this.exitTSMI.Size = new System.Drawing.Size(191, 22);
            this.exitTSMI.Text = "終了(&X)";
            this.exitTSMI.Click += new System.EventHandler(this.exitTSMI_Click);
            // 
            // btnLogViewer
            // 
            this.btnLogViewer.Enabled = false;
            this.btnLogViewer.Location = new System.Drawing.Point(136, 40);
            this.btnLogViewer.Name = "btnLogViewer";
            this.btnLogViewer.Size = new System.Drawing.Size(166, 23);
            this.btnLogViewer.TabIndex = 3;
            this.btnLogViewer.Text = "ログビューア（まだ出来てないっ）";
            this.btnLogViewer.UseVisualStyleBackColor = true;
            this.btnLogViewer.Click += new System.EventHandler(this.btnLogViewer_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "ステータス";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 376);
            this.Controls.Add(this.mainTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "FF14棒読みちゃん";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.mainTabControl.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPageStatus.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabPageConfigure.ResumeLayout(false);
            this.gbConfigure.ResumeLayout(false);
            this.gbConfigure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBouyomiPort)).EndInit();
            this.cmTaskTray.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnMonitor;
        private System.Windows.Forms.Label lbMonitorStatus;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage tabPageStatus;
        private System.Windows.Forms.TabPage tabPageConfigure;
        private System.Windows.Forms.GroupBox gbConfigure;
        private System.Windows.Forms.NumericUpDown nudBouyomiPort;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel linkToBouyomiChan;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnTestBouyomi;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.CheckedListBox lbList;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.CheckBox chkStartUp;
        private System.Windows.Forms.CheckBox chkInTaskTray;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkMonitorOnStart;
        private System.Windows.Forms.NotifyIcon taskTrayNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip cmTaskTray;
        private System.Windows.Forms.ToolStripMenuItem viewMainTSMI;
        private System.Windows.Forms.ToolStripMenuItem toggleMonitorTSMI;
        private System.Windows.Forms.ToolStripMenuItem exitTSMI;
        private System.Windows.Forms.Button btnBrowseBouyomiPath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBouyomiPath;
        private System.Windows.Forms.CheckBox chkRunBouyomi;
        private System.Windows.Forms.CheckBox chkSaveLog;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnLogViewer;
    }
}
