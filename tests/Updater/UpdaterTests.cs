/*
 * Drives the updater's MainForm against a throwaway folder. The constructor makes root/target the
 * current directory, so every relative path in the tests means the target folder, and Dispose
 * restores the old directory and deletes root. Each test writes package files under root/pkg and
 * seeds the target folder. Update zips pkg, serves it over a loopback HttpListener, writes the
 * version file, points a new form at it and runs either Run or Steps. A WinForms timer records and
 * closes every message box, so tests assert the box texts alongside the resulting files.
 */
using ICSharpCode.SharpZipLib.Zip;
using RenvoNoUpdater;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace RenvoNo.Tests.Updater
{
    using MainForm = RenvoNoUpdater.MainForm;

    /// <summary>
    /// The updater's job under MainForm's own steps: the current folder is a temp target folder, the archive is
    /// root/pkg zipped and served on 127.0.0.1, and every message box the form shows is read and closed by a timer.
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// Reaches MainForm's private fields and step methods, and the message box's private text
        /// field.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory from
        /// before the switch to target.
        /// </summary>
        private readonly string oldDir = Directory.GetCurrentDirectory();
        /// <summary>
        /// Each test instance gets its own root, because xUnit builds a new instance per test.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));

        public UpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(this.root, "target"));
            Directory.SetCurrentDirectory(Path.Combine(this.root, "target"));
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(this.oldDir);
            Directory.Delete(this.root, true);
        }

        [Fact]
        public void Run_AddsMissing_UpdatesChanged_LeavesOthers_ThenStartsRenvoNo()
        {
            var added = this.Write("pkg/RenvoNo/added.txt", "new");
            var changed = this.Write("pkg/RenvoNo/sub/changed.txt", "new");
            var same = this.Write("pkg/RenvoNo/same.txt", "same");
            var kept = this.Write("pkg/RenvoNo/kept.txt", "new");
            this.Write("target/sub/changed.txt", "old");
            this.Write("target/same.txt", "same");
            this.Write("target/kept.txt", "old");
            // The file already matches its hash, so an unchanged write time proves the update step
            // left it alone.
            File.SetLastWriteTimeUtc("same.txt", new DateTime(2020, 1, 1));

            string label = null;
            // kept.txt is listed as add but already exists, so it stays "old", while
            // sub/changed.txt as update is overwritten.
            var shown = this.Update(f =>
            {
                // no RenvoNo.exe beside the updater here: the last step's Process.Start reports it
                Assert.Throws<Win32Exception>(() => f.Run());
                // The label is read after Run throws, so it shows the status reached before the
                // final start.
                label = ((Label)typeof(MainForm).GetField("lbStatus", Any).GetValue(f)).Text;
            },
                "version=2.0", "archive={url}", $"file=added.txt,add,{added}", $"file=sub/changed.txt,update,{changed}",
                $"file=same.txt,update,{same}", $"file=kept.txt,add,{kept}");

            Assert.Empty(shown);
            Assert.Equal("完了しました。", label);
            Assert.Equal("new", File.ReadAllText("added.txt"));
            Assert.Equal("new", File.ReadAllText("sub/changed.txt"));
            Assert.Equal(new DateTime(2020, 1, 1), File.GetLastWriteTimeUtc("same.txt"));
            Assert.Equal("old", File.ReadAllText("kept.txt"));
        }

        [Fact]
        public void HashMismatch_ShowsBrokenDownload_AndAppliesNothing()
        {
            var added = this.Write("pkg/RenvoNo/added.txt", "new");
            this.Write("pkg/RenvoNo/changed.txt", "new");
            this.Write("target/changed.txt", "old");

            // added.txt has a good hash, but the all-zero hash on changed.txt fails the check, and
            // the assertions below show neither file is applied.
            var shown = this.Update(this.Steps, "archive={url}", $"file=added.txt,add,{added}",
                $"file=changed.txt,update,{new string('0', 32)}");

            Assert.Equal(new[] { "ダウンロードしたファイルが破損している可能性があります。" }, shown);
            Assert.False(File.Exists("added.txt"));
            Assert.Equal("old", File.ReadAllText("changed.txt"));
        }

        [Fact]
        public void PathOutsideTheFolder_IsRefused()
        {
            var x = this.Write("pkg/RenvoNo/x.txt", "new");
            this.Write("pkg/x.txt", "new");

            // ../x.txt would resolve to root/x.txt, outside the target folder; pkg/x.txt puts a
            // file at the archive's top level.
            var shown = this.Update(this.Steps, "archive={url}", $"file=../x.txt,add,{x}");

            Assert.Equal(new[] { "適用対象ファイルのリストアップに失敗しました。" }, shown);
            Assert.False(File.Exists(Path.Combine(this.root, "x.txt")));
        }

        [Fact]
        public void ArchiveWithTwoTopFolders_FailsToExtract_AndAppliesNothing()
        {
            var a = this.Write("pkg/A/a.txt", "new");
            this.Write("pkg/B/a.txt", "new");

            // The archive holds top folders A and B instead of one, and extraction reports
            // failure.
            var shown = this.Update(this.Steps, "archive={url}", $"file=a.txt,add,{a}");

            Assert.Equal(new[] { "ダウンロードしたファイルの解凍に失敗しました。" }, shown);
            Assert.False(File.Exists("a.txt"));
        }

        [Fact]
        public void FileLinesThatDontParse_AreSkipped()
        {
            var good = this.Write("pkg/RenvoNo/good.txt", "new");
            var bad = this.Write("pkg/RenvoNo/bad.txt", "new");

            // Four lines are skipped without a message box: one missing its hash, one with a
            // leading space, an empty "file=" line and a line with no "file=" at all.
            var shown = this.Update(this.Steps, "archive={url}", "file=bad.txt,add", $" file=bad.txt,add,{bad}",
                "file=", "garbage", $"file=good.txt,add,{good}");

            Assert.Empty(shown);
            Assert.True(File.Exists("good.txt"));
            Assert.False(File.Exists("bad.txt"));
        }

        [Fact]
        public void NoArchiveLine_FailsTheDownload()
        {
            var good = this.Write("pkg/RenvoNo/good.txt", "new");

            // The colon in place of '=' means no archive line is found, and the download fails
            // before anything is extracted.
            var shown = this.Update(this.Steps, "archive:{url}", $"file=good.txt,add,{good}");

            Assert.Equal(new[] { "ファイルダウンロードに失敗しました。" }, shown);
            Assert.False(File.Exists("good.txt"));
        }

        /// <summary>Runs MainForm's steps in Run's order until one fails (Run itself would end with Application.Exit).</summary>
        private void Steps(MainForm form)
        {
            // The steps run in this order, and the first one returning false ends the run, so the
            // steps after it never run.
            foreach (var step in new[] { "DoReady", "DoDownload", "DoExtract", "DoListup", "DoUpdate" })
            {
                if (!(bool)typeof(MainForm).GetMethod(step, Any).Invoke(form, null))
                {
                    return;
                }
            }
        }

        /// <summary>Writes text under the temp root and returns its MD5 as a version file gives it.</summary>
        private string Write(string path, string text)
        {
            var full = Path.Combine(this.root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);

            using (var md5 = MD5.Create())
            {
                // The hash is written as lowercase hex with no dashes.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Zips root/pkg and serves it on 127.0.0.1, writes the version file ({url} = the archive's URL), makes a MainForm
        /// pointed at it and runs job on it; returns the texts of the message boxes shown meanwhile.
        /// </summary>
        private List<string> Update(Action<MainForm> job, params string[] lines)
        {
            var zip = Path.Combine(this.root, "update.zip");
            // The paths inside the zip start below pkg, so each folder in pkg becomes a top folder
            // in the archive.
            new FastZip().CreateZip(zip, Path.Combine(this.root, "pkg"), true, null);

            // Binding to port 0 gets a free loopback port; it is released at once so HttpListener
            // can register it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            var versionFile = Path.Combine(this.root, "version.txt");
            // {url} becomes the full archive URL.
            File.WriteAllLines(versionFile, lines.Select(l => l.Replace("{url}", url + "update.zip")));

            var shown = new List<string>();
            var http = new HttpListener();
            http.Prefixes.Add(url);
            http.Start();
            // Every request gets the zip bytes, whatever its path. Close makes GetContext throw,
            // and the empty catch ends the loop.
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        var ctx = http.GetContext();
                        var body = File.ReadAllBytes(zip);
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            });

            // A WinForms timer ticks on the UI thread, so it still runs while a modal message box
            // pumps messages.
            using (var closer = new Timer { Interval = 50 })
            {
                closer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because closing a box changes
                    // Application.OpenForms.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        shown.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                        box.Close();
                    }
                };
                closer.Start();
                try
                {
                    // its argument check reads the test runner's command line and shows a box: dropped below
                    using (var form = new MainForm())
                    {
                        // Discards the box raised by the constructor's argument check.
                        shown.Clear();
                        // Points the form at the local version file before the job runs.
                        typeof(MainForm).GetField("versionFilePath", Any).SetValue(form, versionFile);
                        job(form);
                    }
                }
                finally
                {
                    closer.Stop();
                    // Closing the listener ends the server loop.
                    http.Close();
                }
            }

            return shown;
        }
    }
}
