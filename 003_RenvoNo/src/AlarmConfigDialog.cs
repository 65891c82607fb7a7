/*
 * Edits one AlarmData in a modal form. Assigning TargetAlarmData copies its fields into the
 * controls. OK checks the regular expression, writes the controls back into the target and closes
 * with DialogResult.OK. When no target was assigned, OK creates a new AlarmData, which the caller
 * reads afterwards through TargetAlarmData. The run type and voice type combo boxes store their
 * selected index as the number, so the order of their items is the stored value. The test button
 * plays the chosen sound through the open MainForm.
 */
using System;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 読み上げ・アラーム設定の編集画面
    /// </summary>
    public partial class AlarmConfigDialog : Form
    {
        /// <summary>
        /// 判定するログの種類（MainForm.GetLogTypeTextが返す名前）
        /// </summary>
        private static readonly string[] MESSAGE_TYPES = new string[]
        {
            "say", "yell", "shout", "tell", "party", "emote", "fc",
            "ls1", "ls2", "ls3", "ls4", "ls5", "ls6", "ls7", "ls8", "etc"
        };

        /// <summary>
        /// 編集対象（新規の場合はOK時に作成する）
        /// </summary>
        private AlarmData targetAlarmData;

        /// <summary>
        /// 編集対象のアラームデータ getter/setter
        /// </summary>
        public AlarmData TargetAlarmData
        {
            get { return targetAlarmData; }
            set
            {
                targetAlarmData = value;
                // The controls refresh at once, so the value must not be null: ShowAlarmData reads
                // its fields directly.
                ShowAlarmData(value);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AlarmConfigDialog()
        {
            InitializeComponent();

            // These strings are matched as text against AlarmData.MessageTypeList, so renaming an
            // entry stops it matching saved alarms.
            clbMessageType.Items.AddRange(MESSAGE_TYPES);
            // 並びはConsts.RUNTYPE_*、Consts.VOICETYPE_*の番号順
            cbRunType.Items.AddRange(new string[] { "メッセージを読み上げる", "固定メッセージを読み上げる", "効果音を再生する" });
            // An item's position here is the stored VoiceType number; for example, "女性1" at index
            // 1 is saved as 1.
            cbVoiceType.Items.AddRange(new string[] { "デフォルト", "女性1", "女性2", "男性1", "男性2", "中性", "ロボット", "機械1", "機械2" });

            // Fills the controls with AlarmData defaults while targetAlarmData stays null, so
            // pressing OK without a target creates a new object.
            ShowAlarmData(new AlarmData());
        }

        /// <summary>
        /// アラームデータを画面に表示する
        /// </summary>
        /// <param name="ad">アラームデータ</param>
        private void ShowAlarmData(AlarmData ad)
        {
            chkEnabled.Checked = ad.Enabled;
            tbName.Text = ad.Name;
            for (int i = 0; i < clbMessageType.Items.Count; i++)
            {
                // Each item is checked only if its text is in the alarm's list; entries in the
                // list with no matching item are not shown.
                clbMessageType.SetItemChecked(i, ad.MessageTypeList.Contains((string)clbMessageType.Items[i]));
            }
            tbCondition.Text = ad.MessageCondition;
            // Setting SelectedIndex below -1 or past the last item (2 here) throws, so stored
            // RunType and VoiceType values must fall within the lists.
            cbRunType.SelectedIndex = ad.RunType;
            chkReadName.Checked = ad.IsReadName;
            tbFixedMessage.Text = ad.FixedMessage;
            tbSoundFile.Text = ad.SoundFile;
            cbVoiceType.SelectedIndex = ad.VoiceType;
        }

        /// <summary>
        /// OK：正規表現を確認してから編集対象に反映する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty condition skips the check. If the pattern is invalid, the dialog stays open
            // with focus on the condition field and nothing is written.
            if (!"".Equals(tbCondition.Text) && !SharedRegEx.IsValidRegex(tbCondition.Text))
            {
                MessageBox.Show("条件の正規表現が正しくありません。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tbCondition.Focus();
                return;
            }

            if (targetAlarmData == null)
            {
                targetAlarmData = new AlarmData();
            }
            targetAlarmData.Enabled = chkEnabled.Checked;
            targetAlarmData.Name = tbName.Text;
            // Cleared and refilled so that unchecked types are dropped; the new order follows the
            // checked items' display order.
            targetAlarmData.MessageTypeList.Clear();
            foreach (object item in clbMessageType.CheckedItems)
            {
                targetAlarmData.MessageTypeList.Add((string)item);
            }
            targetAlarmData.MessageCondition = tbCondition.Text;
            targetAlarmData.RunType = cbRunType.SelectedIndex;
            targetAlarmData.IsReadName = chkReadName.Checked;
            targetAlarmData.FixedMessage = tbFixedMessage.Text;
            targetAlarmData.SoundFile = tbSoundFile.Text;
            targetAlarmData.VoiceType = cbVoiceType.SelectedIndex;

            // Setting DialogResult closes the modal dialog; the early return above leaves
            // DialogResult unset, so the dialog stays open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 効果音ファイルの選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowseSound_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.CheckFileExists = true;
                ofd.Filter = "WAVファイル(*.wav)|*.wav|全てのファイル(*.*)|*.*";
                ofd.Title = "再生する効果音ファイルを選択してください。";
                if (DialogResult.OK == ofd.ShowDialog())
                {
                    tbSoundFile.Text = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// 効果音ファイルの試聴
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPlaySound_Click(object sender, EventArgs e)
        {
            // Playback goes through the first open MainForm found; if none is open, the button
            // does nothing.
            foreach (Form form in Application.OpenForms)
            {
                if (form is MainForm)
                {
                    ((MainForm)form).InvokePlaySound(tbSoundFile.Text, true);
                    return;
                }
            }
        }
    }
}
