/*
 * Host plugin that synthesizes speech into hashed wav files in a cache folder and hands out their
 * paths through BBHTTPServer. Begin loads Setting, prunes the cache folder with CheckCache, and
 * starts the server only if that folder is usable. CreateWavFile moves onto the form's thread and
 * builds a key from the voice, volume, speed, tone and text. It then returns the cached file for
 * that key, or queues synthesis to that path and polls for the file. End saves the settings and
 * stops the server. SettingFormData_BB and SBase expose Setting's two fields in the host's
 * property grid.
 */
using FNF.XmlSerializerSetting;
using FNF.BouyomiChanApp;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

namespace Plugin_BouyomiBridge
{
    public class Plugin_BouyomiBridge : IPlugin
    {
        private string settingFile = Base.CallAsmPath + Base.CallAsmName + ".setting";
        /// <summary>
        /// Set to null by CheckCache when the folder cannot be created; Begin then starts no
        /// server.
        /// </summary>
        private string dirCache = Base.CallAsmPath + @"bbCache";

        /// <summary>
        /// Public so BBHTTPServer can read HTTPPort.
        /// </summary>
        public Settings_BB Setting;
        private SettingFormData_BB settingFormData;
        private BBHTTPServer server;

        public string Name
        {
            get { return "FF14棒読みちゃん-Discord読み上げブリッジプラグイン"; }
        }

        public string Version
        {
            get { return "2022/05/01版"; }
        }

        public string Caption
        {
            get { return "FF14棒読みちゃんにおいて、Discord読み上げに利用するためのプラグインです。"; }
        }

        public ISettingFormData SettingFormData
        {
            get { return settingFormData; }
        }

        public void Begin()
        {
            // Setting must be loaded before CheckCache, which reads MaxCacheFileCount.
            Setting = new Settings_BB(this);
            Setting.Load(settingFile);
            settingFormData = new SettingFormData_BB(Setting);
            CheckCache();
            // CheckCache leaves dirCache null when the cache folder cannot be made; the plugin
            // then stays disabled and starts no server.
            if (dirCache == null)
            {
                return;
            }

            server = new BBHTTPServer(this);
            server.RunHTTPServer();
        }

        public string CreateWavFile(string text)
        {
            // Requests arrive on a listener callback thread, but the form's controls must be read
            // on the form's thread. The method therefore re-runs itself through Invoke and blocks
            // until it finishes, so the wait loop below also runs on that thread.
            if (Pub.FormMain.InvokeRequired)
            {
                string retValue = "";
                Pub.FormMain.Invoke(new MethodInvoker(delegate ()
                {
                    retValue = CreateWavFile(text);
                }));
                return retValue;
            }

            if(string.IsNullOrEmpty(text))
            {
                return "";
            }

            // Synthesis always uses the default type; the selected combo item only feeds the cache
            // key.
            VoiceType type = VoiceType.Default;
            int volume = Pub.FormMain.trackBarVolume.Value;
            int speed = Pub.FormMain.trackBarSpeed.Value;
            int tone = Pub.FormMain.trackBarTone.Value;
            string strVoiceType = Pub.FormMain.comboBoxVoiceType.SelectedItem.ToString();
            // For item "X" with volume 50, speed 100 and tone 100, the key is "X_V50_S100_T100".
            // Changing any of these leads to a different file.
            string strConfigure = strVoiceType + "_V" + volume + "_S" + speed + "_T" + tone;

            // The file name is the first 16 hex characters of the MD5 of key + "_" + text.
            string fileName = GetTextHash(strConfigure +"_"+ text) + ".wav";
            string filePath = Path.Combine(dirCache, fileName);

            // A cache hit does not touch the file, so its LastWriteTime still reflects when it was
            // made, and pruning by age treats it as old.
            if (File.Exists(filePath))
            {
                return filePath;
            }

            // The target path goes to the host's talk queue; the loop then waits for a file to
            // appear there.
            Pub.AddTalkTask(text, speed, tone, volume, type, filePath);
            // It makes up to 301 checks 10 ms apart, about 3 seconds. The path is returned whether
            // or not the file exists yet.
            for (int i = 0; i <= 300; i++)
            {
                if (File.Exists(filePath))
                {
                    break;
                }
                try
                {
                    Thread.Sleep(10);
                }
                catch (Exception _) { }
            }

            return filePath;
        }

        private string GetTextHash(string text)
        {
            var md5 = new MD5CryptoServiceProvider();
            byte[] inputBytes = Encoding.UTF8.GetBytes(text);
            byte[] hash = md5.ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();

            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            // MD5 gives 32 hex characters, and only the first 16 are kept.
            return sb.ToString().Substring(0, 16);
        }

        /// <summary>
        /// Runs only from Begin, so the folder is trimmed at startup, not while the plugin is
        /// running.
        /// </summary>
        private void CheckCache()
        {
            if (!Directory.Exists(dirCache))
            {
                try
                {
                    Directory.CreateDirectory(dirCache);
                }
                catch(Exception e)
                {
                }

                if (!Directory.Exists(dirCache))
                {
                    MessageBox.Show("キャッシュフォルダの生成に失敗しました。\nFF14棒読みちゃん-Discord読み上げブリッジプラグインは無効化されます。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dirCache = null;
                    return;
                }
            }

            DirectoryInfo di = new DirectoryInfo(dirCache);
            FileInfo[] files = di.GetFiles();

            // At or under the limit, nothing is deleted.
            if (files.Length <= Setting.MaxCacheFileCount)
            {
                return;
            }

            // Sorts ascending by LastWriteTime, oldest first.
            Array.Sort(files, delegate(FileInfo a, FileInfo b)
            {
                int retValue = 0;
                if (a.LastWriteTime.Ticks < b.LastWriteTime.Ticks)
                {
                    retValue = -1;
                }
                else if (a.LastWriteTime.Ticks > b.LastWriteTime.Ticks)
                {
                    retValue = 1;
                }
                return retValue;
            });

            // For example, 1005 files with a limit of 1000 deletes files[0] to files[4], the five
            // oldest. Failed deletes are skipped, so the count can stay above the limit.
            for(int i = 0; i < (files.Length - Setting.MaxCacheFileCount); i++)
            {
                try
                {
                    files[i].Delete();
                }
                catch(Exception e)
                {
                }
            }
        }

        public void End()
        {
            Setting.Save(settingFile);
            // server stays null when the cache folder was unusable.
            if (server != null)
            {
                server.StopListen();
            }
        }
    }

    public class Settings_BB : SettingsBase
    {
        /// <summary>
        /// Set only by the one-argument constructor; Title depends on it.
        /// </summary>
        internal Plugin_BouyomiBridge Plugin;

        public Settings_BB()
        {
        }

        public Settings_BB(Plugin_BouyomiBridge pMain)
        {
            Plugin = pMain;
        }

        /// <summary>
        /// Read by CheckCache at Begin and by RunHTTPServer when the server starts.
        /// </summary>
        public int MaxCacheFileCount = 1000;
        public int HTTPPort = 38723;

        public override void ReadSettings()
        {
        }

        public override void WriteSettings()
        {
        }
    }

    public class SettingFormData_BB : ISettingFormData
    {
        private Settings_BB setting;

        public string Title
        {
            // The title is the plugin's Name, reached through Settings_BB.Plugin.
            get { return setting.Plugin.Name; }
        }

        public bool ExpandAll
        {
            get { return false; }
        }

        public SettingsBase Setting
        {
            get { return setting; }
        }

        public SettingFormData_BB(Settings_BB setting)
        {
            this.setting = setting;
            // SBase wraps the same Settings_BB instance, so edits in the grid write straight into
            // the plugin's Setting.
            this.PBase = new SBase(this.setting);
        }

        public class SBase : ISettingPropertyGrid
        {
            private Settings_BB setting;

            public SBase(Settings_BB setting)
            {
                this.setting = setting;
            }

            public string GetName()
            {
                return "FF14棒読みちゃん-Discord読み上げブリッジ設定";
            }

            /// <summary>
            /// These attributes set the grid's category, label, help text and default marker; the
            /// default matches the field's initial 1000.
            /// </summary>
            [Category("基本設定")]
            [DisplayName("01)キャッシュファイル最大数")]
            [Description("キャッシュファイルの最大数を定義します。")]
            [DefaultValue(1000)]
            public int MaxCacheFileCount
            {
                get { return setting.MaxCacheFileCount; }
                set { setting.MaxCacheFileCount = value; }
            }

            [Category("基本設定")]
            [DisplayName("02)通信ポート番号")]
            [Description("1025-65535の間で指定してください。\nこの値はFF14棒読みちゃんが持つ「ブリッジ通信ポート番号」の値と合わせてください。\n変更後は棒読みちゃんの再起動が必要です。")]
            [DefaultValue(38723)]
            public int HTTPPort
            {
                get { return setting.HTTPPort; }
                set { setting.HTTPPort = value; }
            }
        }

        public SBase PBase;
    }
}
