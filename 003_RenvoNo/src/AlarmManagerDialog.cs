/*
 * Hosts an embedded browser on an alarm catalog site and turns clicks on install links into local
 * alarm installs. The Navigating handler cancels any navigation under the install prefix and
 * passes its URL to DownloadAlarmFile. That method picks a file name, downloads the file to a temp
 * file and has the main form validate it. If an alarm with the same ID or file name exists, it
 * asks before overwriting, stops the affected alarms, then copies the file into the alarms folder
 * and registers it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web;
using System.Windows.Forms;

namespace RenvoNo
{
    public class AlarmManagerDialog : Form
    {
        /// <summary>
        /// Install links start with this prefix followed by the alarm ID; matching is a plain
        /// prefix comparison.
        /// </summary>
        private const string URL_ALARM_INSTALL = "http://alarms.example/alarmset/install?alarmId=";

        /// <summary>
        /// Owns the alarm list; every validation, lookup, stop and registration goes through it.
        /// </summary>
        private MainForm mainForm;

        private IContainer components;
        private WebBrowser browser;

        public AlarmManagerDialog(MainForm mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
        }

        private void AlarmManagerDialog_Load(object sender, EventArgs e)
        {
        }

        private void browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Any other URL loads normally in the browser.
            if (e.Url.ToString().StartsWith(URL_ALARM_INSTALL))
            {
                e.Cancel = true;
                DownloadAlarmFile(e.Url.ToString());
            }
        }

        private void DownloadAlarmFile(string url)
        {
            string downloadFileName = "";
            string saveFilePath = "";

            // The marker is 10 characters long, so the name is everything after it, URL-decoded.
            // Path.GetFileName strips directories, e.g. "..%2Fx.xml" decodes to "../x.xml" and
            // yields "x.xml".
            int fileNameStart = url.IndexOf("&fileName=");
            if (-1 != fileNameStart)
            {
                downloadFileName = Path.GetFileName(HttpUtility.UrlDecode(url.Substring(fileNameStart + 10)) ?? "");
                if (".".Equals(downloadFileName) || "..".Equals(downloadFileName))
                {
                    downloadFileName = "";
                }
            }
            if ("".Equals(downloadFileName))
            {
                // Without a usable name, the first 16 hex digits of a new GUID plus ".xml" are
                // used.
                downloadFileName = Guid.NewGuid().ToString("N").Substring(0, 16) + ".xml";
            }
            saveFilePath = "data/alarms/" + downloadFileName;
            saveFilePath = Utility.ResolvePath(saveFilePath, true);

            string tmpFilePath = Utility.CreateTmpFileName("xml");

            try
            {
                Microsoft.VisualBasic.Devices.Network network = new Microsoft.VisualBasic.Devices.Network();
                // Uses no credentials, shows a progress UI, times out after 6000 ms and overwrites
                // the temp file; cancelling in the UI throws.
                network.DownloadFile(url
                    , tmpFilePath
                    , ""
                    , ""
                    , true
                    , 6000
                    , true
                    , Microsoft.VisualBasic.FileIO.UICancelOption.ThrowException
                );
            }
            catch (Exception ex)
            {
                // ネットワークエラー
                Console.WriteLine(ex.Message);
                // A user cancel is silent; other failures are reported.
                if (!(ex is OperationCanceledException))
                {
                    MessageBox.Show("ダウンロードに失敗しました。：" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }

            // ダウンロードしたファイルの中身確認
            string newAlarmId = "";
            try
            {
                // Any exception from validation aborts before anything under data/alarms is
                // touched.
                newAlarmId = mainForm.ProxyValidateAlarm(tmpFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show("ダウンロードしたファイルが不正です。：" + ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            string fileNameExistAlarmPath = "";
            if (File.Exists(saveFilePath))
            {
                fileNameExistAlarmPath = saveFilePath;
            }
            AlarmData idExistAlarm = mainForm.CheckAlarmIdExist(newAlarmId);
            // When the same-ID alarm is the very file being replaced, this is one conflict, so the
            // file-name warning is dropped.
            if (idExistAlarm != null && !"".Equals(fileNameExistAlarmPath) && idExistAlarm.GetFilePath().Equals(fileNameExistAlarmPath))
            {
                fileNameExistAlarmPath = "";
            }

            if (idExistAlarm != null || !"".Equals(fileNameExistAlarmPath))
            {
                string msgText = "";
                if (idExistAlarm != null)
                {
                    msgText += "同一IDを持つアラームが存在します。\n";
                }
                if (!"".Equals(fileNameExistAlarmPath))
                {
                    msgText += "同一ファイル名を持つアラームが存在します。\n";
                }
                msgText += "ダウンロードしたファイルで上書きしますが、よろしいですか？";
                DialogResult result = MessageBox.Show(msgText, "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (DialogResult.Cancel == result)
                {
                    return;
                }
            }
            // Gets an empty path and/or null when there is no conflict of that kind.
            mainForm.StopAlarms(fileNameExistAlarmPath, idExistAlarm);

            File.Copy(tmpFilePath, saveFilePath);
            mainForm.AddAlarmByFile(saveFilePath);
            MessageBox.Show("アラームをインストールしました。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Points the browser at the catalog root, wires the Navigating handler, and disables
        /// drops, the context menu and shortcuts.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmManagerDialog));
            this.browser = new WebBrowser();
            this.SuspendLayout();
            // 
            // browser
            // 
            this.browser.AllowWebBrowserDrop = false;
            this.browser.Dock = DockStyle.Fill;
            this.browser.IsWebBrowserContextMenuEnabled = false;
            this.browser.Location = new Point(0, 0);
            this.browser.MinimumSize = new Size(20, 20);
            this.browser.Name = "browser";
            this.browser.Size = new Size(784, 361);
            this.browser.TabIndex = 0;
            this.browser.Url = new Uri("http://alarms.example/alarmset/", UriKind.Absolute);
            this.browser.WebBrowserShortcutsEnabled = false;
            this.browser.Navigating += new WebBrowserNavigatingEventHandler(this.browser_Navigating);
            // 
            // AlarmManagerDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 361);
            this.Controls.Add(this.browser);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "AlarmManagerDialog";
            this.Text = "アラームマネージャ";
            this.Load += new EventHandler(this.AlarmManagerDialog_Load);
            this.ResumeLayout(false);
        }
    }
}
