/*
 * Edits one key combination. The caller sets ModKey and Key before showing the dialog and, after
 * an OK result, reads them back, or reads IsUnset when the user cleared the combination. ModKey is
 * a bit mask (2 Ctrl, 4 Shift, 1 Alt), and Key holds the numeric Keys value. btnSet_Click
 * validates the input and keeps the dialog open on error.
 */
using System;
using System.Windows.Forms;

namespace RenvoNo
{
    public partial class HotKeyDialog : Form
    {
        /// <summary>
        /// Bits: 2 Ctrl, 4 Shift, 1 Alt; Ctrl and Alt together give 3.
        /// </summary>
        public int ModKey = 0;
        public int Key = 0;
        /// <summary>
        /// Set by btnUnset_Click and cleared by btnSet_Click; unsetting leaves ModKey and Key as
        /// they were.
        /// </summary>
        public bool IsUnset = false;
        
        public HotKeyDialog()
        {
            InitializeComponent();
        }

        private void HotKeyDialog_Load(object sender, EventArgs e)
        {
            this.cbKeys.Items.Clear();
            foreach (var key in Enum.GetValues(typeof(Keys)))
            {
                var val = (int)key;
                // Keeps only Keys values from Space through F24 by number, which drops lower codes
                // such as the mouse buttons and the bare Shift, Control and Menu keys.
                if ((int)Keys.Space <= val && val <= (int)Keys.F24)
                {
                    this.cbKeys.Items.Add(key.ToString());
                }
            }

            this.chkCtrl.Checked = (this.ModKey & 2) == 2;
            this.chkShift.Checked = (this.ModKey & 4) == 4;
            this.chkAlt.Checked = (this.ModKey & 1) == 1;
            // 0 means no key yet; numbers that aren't defined in Keys leave the list unselected.
            if (this.Key != 0 && Enum.IsDefined(typeof(Keys), this.Key))
            {
                this.cbKeys.SelectedItem = 
                    Enum.GetName(typeof(Keys), this.Key);
            }
                

            // カーソル中央に配置する
            Left = Cursor.Position.X - Width / 2;
            // Centers the dialog on the mouse pointer.
            Top = Cursor.Position.Y - Height / 2;

        }

        private void btnUnset_Click(object sender, EventArgs e)
        {
            this.IsUnset = true;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The button's DialogResult is Cancel; on error it is set to None so the click doesn't
        /// close the dialog.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            string errorMsg = "";
            Keys scKey = Keys.None;

            if (!this.chkCtrl.Checked && !this.chkShift.Checked && !this.chkAlt.Checked)
            {
                errorMsg = "装飾キーは少なくとも１つ以上指定してください。";
            }
            else
            {
                string targetKey = "";
                if (this.cbKeys.SelectedItem != null)
                {
                    targetKey = (string)this.cbKeys.SelectedItem;
                }
                else
                {
                    // Typed text counts only if it matches a list item exactly; empty or unknown
                    // text is an error.
                    string tmpText = this.cbKeys.Text;
                    if (tmpText == null || "".Equals(tmpText))
                    {
                        errorMsg = "選択肢にないキーが指定されています。";
                    }
                    else if (-1 == this.cbKeys.Items.IndexOf(tmpText))
                    {
                        errorMsg = "選択肢にないキーが指定されています。";
                    } 
                    else
                    {
                        targetKey = tmpText;
                    }
                }

                if ("".Equals(errorMsg) && !System.Enum.TryParse<Keys>(targetKey, out scKey))
                {
                    errorMsg = "不正なキーが指定されています。";
                }
            }

            if (!"".Equals(errorMsg))
            {
                this.DialogResult = DialogResult.None;
                System.Windows.Forms.MessageBox.Show(errorMsg, "確認", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                return;
            }

            // Example: Ctrl and Shift checked give 2 + 4 = 6.
            this.ModKey = (this.chkCtrl.Checked ? 2 : 0) +
                    (this.chkShift.Checked ? 4 : 0) +
                    (this.chkAlt.Checked ? 1 : 0);
            this.Key = (int)scKey;

            this.IsUnset = false;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();

        }
    }
}
