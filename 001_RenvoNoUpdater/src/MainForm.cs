/*
 * Applies an update to files under the current working directory, driven by a version file named
 * on the command line. After the arguments are checked, a worker thread runs the steps in order:
 * make a scratch folder under "tmp", read the archive URL and file list, download and extract the
 * zip, check each listed file's MD5, and copy the chosen files into place. Each step shows its own
 * message box and returns false on failure, and Run stops at the first false. The steps share
 * state through instance fields, so each relies on fields filled by the steps before it. The
 * scratch folder is deleted at the end, and the main program is started only when every step
 * succeeded.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;

namespace RenvoNoUpdater
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Steps in the order Run reports them. Load sets the progress bar maximum to the member
        /// count minus one (6 - 1 = 5), which equals the value UpdateStatus gives Complete, so a
        /// new member needs a matching case there.
        /// </summary>
        public enum Status
        {
            Ready,
            FileDownload,
            FileExtract,
            ListupUpdateFiles,
            UpdateFiles,
            Complete
        }

        /// <summary>
        /// Worker started in MainForm_Shown and kept so the cancel button can reach it.
        /// </summary>
        private Thread updateThread = null;
        /// <summary>
        /// Relative path "tmp\&lt;ticks&gt;" created by DoReady under the current directory. It is
        /// empty until then and is deleted in Run's finally block.
        /// </summary>
        private string dirTmpUpdate = "";
        private string fileArchive = "";

        private string processName = "";
        /// <summary>
        /// Second command-line argument. It is reset to empty when CheckArgs fails, and
        /// MainForm_Load treats empty as the signal to exit.
        /// </summary>
        private string versionFilePath = "";
        private string newVersion = "";
        private string newArchiveURL = "";
        /// <summary>
        /// The single top-level folder found inside the extracted archive; listed relative paths
        /// are resolved against it.
        /// </summary>
        private string extractDir = "";

        /// <summary>
        /// One "file=" line of the version file: a path relative to both the install folder and
        /// extractDir, a Type of "add" or "update", and the expected lowercase hex MD5 of the
        /// archived copy.
        /// </summary>
        private class UpdateFileInfo
        {
            public string FilePath { get; set; }
            public string Type { get; set; }
            public string Hash { get; set; }
        }

        /// <summary>
        /// Every entry parsed from the version file; applyFileInfoList holds the subset that
        /// DoListup decides to copy.
        /// </summary>
        private List<UpdateFileInfo> newFileInfoList = new List<UpdateFileInfo>();
        private List<UpdateFileInfo> applyFileInfoList = new List<UpdateFileInfo>();

        /// <summary>
        /// Arguments are checked before the form is shown, so a warning box can appear without the
        /// window.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();

            var isSuccess = this.CheckArgs();

            if (!isSuccess)
            {
                this.versionFilePath = "";
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            if ("".Equals(this.versionFilePath))
            {
                Application.Exit();

                return;
            }

            // With six Status members the bar runs from 0 to 5, one tick per step.
            this.pbStatus.Maximum = Enum.GetNames(typeof(Status)).Length - 1;
            this.pbStatus.Minimum = 0;
            this.pbStatus.Value = 0;
        }

        /// <summary>
        /// The work runs off the UI thread; UpdateStatus marshals its progress back to the form.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            this.updateThread = new Thread(this.Run);
            this.updateThread.Start();
        }

        /// <summary>
        /// A step runs only when all earlier ones returned true. A failing step has already shown
        /// its message, and an exception escaping any step also leaves isRunAP false. The
        /// two-second sleep keeps the completed state on screen before exit.
        /// </summary>
        public void Run()
        {
            bool isSuccess = false;
            bool isRunAP = false;

            try
            {
                this.UpdateStatus(Status.Ready);
                isSuccess = this.DoReady();

                if (isSuccess)
                {
                    this.UpdateStatus(Status.FileDownload);
                    isSuccess = this.DoDownload();
                }

                if (isSuccess)
                {
                    this.UpdateStatus(Status.FileExtract);
                    isSuccess = this.DoExtract();
                }

                if (isSuccess)
                {
                    this.UpdateStatus(Status.ListupUpdateFiles);
                    isSuccess = this.DoListup();
                }

                if (isSuccess)
                {
                    this.UpdateStatus(Status.UpdateFiles);
                    isSuccess = this.DoUpdate();
                }

                if (isSuccess)
                {
                    this.UpdateStatus(Status.Complete);
                    Thread.Sleep(2 * 1000);

                    isRunAP = true;
                }
            }
            catch (Exception)
            {
                isRunAP = false;
            }
            finally
            {
                // 作業ディレクトリを削除
                try
                {
                    // If DoReady failed early, dirTmpUpdate is empty, Delete throws, and the empty
                    // catch swallows the error so cleanup never changes the outcome.
                    Directory.Delete(this.dirTmpUpdate, true);
                }
                catch (Exception)
                {
                }
            }

            // Sits outside the try, so it runs after success, failure and exceptions alike.
            this.DoExit(isRunAP);
        }

        /// <summary>
        /// Copies each selected file from the extracted tree over the same relative path in the
        /// current directory, overwriting existing files. A failure partway leaves the files
        /// already copied in place.
        /// </summary>
        private bool DoUpdate()
        {
            try
            {
                foreach (var info in this.applyFileInfoList)
                {
                    var srcFilePath = Path.Combine(this.extractDir, info.FilePath);
                    var dstFilePath = info.FilePath;

                    var dstDir = Path.GetDirectoryName(dstFilePath);
                    // A top-level entry such as "a.dll" has an empty directory name, so no folder
                    // is created for it.
                    if (!string.IsNullOrEmpty(dstDir) && !Directory.Exists(dstDir))
                    {
                        Directory.CreateDirectory(dstDir);
                    }

                    File.Copy(srcFilePath, dstFilePath, true);
                }
            }
            catch (Exception)
            {
                this.ShowMessage("ファイルの適用に失敗しました。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// An entry typed "add" is chosen only when the file is absent locally. "update" is chosen
        /// when the file is absent or its local MD5 differs from the archived one. Other Type
        /// values pass the hash check but are never copied. Example: an "update" entry whose local
        /// hash equals the archive hash is skipped.
        /// </summary>
        private bool DoListup()
        {
            try
            {
                foreach (var info in this.newFileInfoList)
                {
                    // A path such as "..\x.dll" resolves outside both bases and throws, so the
                    // whole listing fails with the message below.
                    if (!IsUnderDirectory(Directory.GetCurrentDirectory(), info.FilePath)
                        || !IsUnderDirectory(this.extractDir, info.FilePath))
                    {
                        throw new Exception("適用対象ファイルのパスが不正です。");
                    }

                    var srcFilePath = Path.Combine(this.extractDir, info.FilePath);
                    var dstFilePath = info.FilePath;
                    var srcFileHash = this.GetMD5FromFile(srcFilePath);

                    // The listed hash must use GetMD5FromFile's format, lowercase hex without
                    // dashes; an uppercase hash never matches.
                    if (!info.Hash.Equals(srcFileHash))
                    {
                        this.ShowMessage("ダウンロードしたファイルが破損している可能性があります。");
                        return false;
                    }

                    if ("add".Equals(info.Type))
                    {
                        if (!File.Exists(dstFilePath))
                        {
                            this.applyFileInfoList.Add(info);
                        }
                    }
                    else if ("update".Equals(info.Type))
                    {
                        if (!File.Exists(dstFilePath))
                        {
                            this.applyFileInfoList.Add(info);
                            continue;
                        }

                        var dstFileHash = this.GetMD5FromFile(dstFilePath);

                        if (!dstFileHash.Equals(srcFileHash))
                        {
                            this.applyFileInfoList.Add(info);
                        }
                    }
                }
            }
            catch (Exception)
            {
                this.ShowMessage("適用対象ファイルのリストアップに失敗しました。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both paths are made absolute, and the base gets exactly one trailing separator. The
        /// separator stops a sibling such as "C:\app2" from matching base "C:\app". A rooted
        /// relativePath makes Path.Combine return it unchanged, so it must lie under the base too.
        /// Case is ignored.
        /// </summary>
        private static bool IsUnderDirectory(string baseDir, string relativePath)
        {
            var basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(Path.Combine(baseDir, relativePath));

            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private string GetMD5FromFile(string filePath)
        {
            var md5crypto = new MD5CryptoServiceProvider();

            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // Example: bytes AB 01 become "AB-01", then "ab-01", then "ab01"; a full MD5 gives
                // 32 characters.
                return BitConverter.ToString(md5crypto.ComputeHash(fs)).ToLower().Replace("-", "");
            }
        }

        /// <summary>
        /// Extracts download.zip with an empty file filter into the scratch folder, beside the zip
        /// itself. The archive must contain exactly one top folder, which becomes extractDir.
        /// </summary>
        private bool DoExtract()
        {
            try
            {
                var extZip = new FastZip();
                extZip.CreateEmptyDirectories = true;
                extZip.RestoreDateTimeOnExtract = true;

                extZip.ExtractZip(this.fileArchive, this.dirTmpUpdate, "");

                var dirInfo = new DirectoryInfo(this.dirTmpUpdate);
                var tmpDirs = dirInfo.GetDirectories();

                // The zip is a file, not a folder, so it is not counted. Loose root files alone,
                // or two top folders, fail here.
                if (1 != tmpDirs.Length)
                {
                    throw new Exception("解凍ディレクトリが複数存在します。");
                }

                this.extractDir = tmpDirs[0].FullName;
            }
            catch (Exception)
            {
                this.ShowMessage("ダウンロードしたファイルの解凍に失敗しました。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Streams the response in 1 KB chunks into download.zip inside the scratch folder, using
        /// the system proxy. FileMode.Create truncates any existing file.
        /// </summary>
        private bool DoDownload()
        {
            try
            {
                this.fileArchive = Path.Combine(this.dirTmpUpdate, "download.zip");

                using (var fs = new FileStream(this.fileArchive, FileMode.Create, FileAccess.Write))
                {
                    var req = (HttpWebRequest)WebRequest.Create(this.newArchiveURL);
                    req.Proxy = WebRequest.GetSystemWebProxy();

                    using var res = req.GetResponse();

                    using var s = res.GetResponseStream();

                    var bytes = new byte[1024];
                    var readCont = 0;

                    while (true)
                    {
                        readCont = s.Read(bytes, 0, bytes.Length);

                        // A Read returning 0 marks the end of the response stream.
                        if (readCont <= 0)
                        {
                            break;
                        }

                        fs.Write(bytes, 0, readCont);
                    }

                    s.Close();
                    fs.Flush();
                }
            }
            catch (Exception)
            {
                this.ShowMessage("ファイルダウンロードに失敗しました。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Has two phases with separate failure messages. The folder name comes from
        /// DateTime.Now.Ticks, with up to 100 attempts while the name already exists. Version-file
        /// lines starting "version=", "archive=" or "file=" are parsed; a later version or archive
        /// line overwrites an earlier one, and other lines are ignored.
        /// </summary>
        private bool DoReady()
        {
            // 作業ディレクトリを生成
            try
            {
                this.dirTmpUpdate = "";

                for (var i = 0; i < 100; i++)
                {
                    this.dirTmpUpdate = Path.Combine("tmp", DateTime.Now.Ticks.ToString());

                    if (Directory.Exists(this.dirTmpUpdate))
                    {
                        this.dirTmpUpdate = "";
                    }
                    else
                    {
                        Directory.CreateDirectory(this.dirTmpUpdate);
                        break;
                    }
                }

                if ("".Equals(this.dirTmpUpdate) || !Directory.Exists(this.dirTmpUpdate))
                {
                    throw new Exception("作業用ディレクトリの作成に失敗しました。");
                }
            }
            catch (Exception)
            {
                this.ShowMessage("作業用ディレクトリの作成に失敗しました。");
                return false;
            }

            // 更新情報取得
            try
            {
                var lines = File.ReadAllLines(this.versionFilePath);

                foreach (var line in lines)
                {
                    var match = System.Text.RegularExpressions.Regex.Match(line, @"^version=(.*?)$");
                    // Groups[0] is non-empty whenever the prefix matches, so a bare "version="
                    // still sets an empty value.
                    if (0 != match.Groups[0].Length)
                    {
                        this.newVersion = match.Groups[1].Value;
                        continue;
                    }

                    match = System.Text.RegularExpressions.Regex.Match(line, @"^archive=(.*?)$");
                    if (0 != match.Groups[0].Length)
                    {
                        this.newArchiveURL = match.Groups[1].Value;
                        continue;
                    }

                    match = System.Text.RegularExpressions.Regex.Match(line, @"^file=(.*?)$");
                    if (0 != match.Groups[0].Length)
                    {
                        // With a limit of 3, any further commas stay in the third part. A line
                        // with fewer than three non-empty parts is dropped silently. Example:
                        // "bin/a.dll,update,abc" gives path "bin\a.dll" on Windows.
                        var values = match.Groups[1].Value.Split(new String[] { "," }, 3, StringSplitOptions.RemoveEmptyEntries);

                        if (3 == values.Length)
                        {
                            this.newFileInfoList.Add(new UpdateFileInfo()
                            {
                                FilePath = values[0].Replace('/', Path.DirectorySeparatorChar),
                                Type = values[1],
                                Hash = values[2]
                            });
                        }

                        continue;
                    }
                }
            }
            catch (Exception)
            {
                this.ShowMessage("更新情報の読み込みに失敗しました。");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the fixed program name only after a fully successful run, then closes the updater
        /// either way.
        /// </summary>
        private void DoExit(bool isRunAp)
        {
            if (isRunAp)
            {
                Process.Start("RenvoNo.exe");
            }

            Application.Exit();
        }

        /// <summary>
        /// Called from the worker thread, so the box is shown without an owner window.
        /// </summary>
        private void ShowMessage(string msg)
        {
            MessageBox.Show(msg, "確認", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Only OK continues; any other answer leaves the update running.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            var r = MessageBox.Show("更新処理を中断します。よろしいですか？", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (DialogResult.OK != r)
            {
                return;
            }

            if (null != this.updateThread)
            {
                this.updateThread.Abort();
            }

            Application.Exit();
        }

        /// <summary>
        /// When called off the UI thread, it re-invokes itself through the synchronous Invoke, so
        /// the worker waits until the label and bar change. A disposed form, or an Invoke that
        /// throws, makes the call do nothing.
        /// </summary>
        public void UpdateStatus(Status st)
        {
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate { this.UpdateStatus(st); });
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            var msg = "";
            var pValue = 0;

            switch (st)
            {
                case Status.Complete:
                    msg = "完了しました。";
                    pValue = 5;
                    break;
                case Status.UpdateFiles:
                    msg = "ファイルを適用しています...";
                    pValue = 4;
                    break;
                case Status.ListupUpdateFiles:
                    msg = "適用対象ファイルを確認中です...";
                    pValue = 3;
                    break;
                case Status.FileExtract:
                    msg = "新しいファイルを解凍しています...";
                    pValue = 2;
                    break;
                case Status.FileDownload:
                    msg = "新しいファイルのダウンロード中です...";
                    pValue = 1;
                    break;
                default:
                    msg = "準備中です...";
                    pValue = 0;
                    break;
            }

            this.lbStatus.Text = msg;
            this.pbStatus.Value = pValue;

            // Repaints at once so the new text and bar value show during long steps.
            this.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// GetCommandLineArgs puts the executable path at index 0, so exactly two user arguments
        /// give a length of 3. Only the first failed check is reported in a warning box, and the
        /// method then returns false.
        /// </summary>
        private bool CheckArgs()
        {
            var args = Environment.GetCommandLineArgs();
            var msg = "";

            if (3 != args.Length)
            {
                msg = "更新情報が入力されていません。";
            }
            else
            {
                this.processName = args[1];
                this.versionFilePath = args[2];

                if ("".Equals(this.processName))
                {
                    msg = "プロセス名が入力されていません。";
                }
                else if ("".Equals(this.versionFilePath))
                {
                    msg = "バージョンファイルパスが入力されていません。";
                }
                else if (!File.Exists(this.versionFilePath))
                {
                    msg = "バージョンファイルが存在しません。";
                }
            }

            if (!"".Equals(msg))
            {
                MessageBox.Show(msg, "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }
    }
}
