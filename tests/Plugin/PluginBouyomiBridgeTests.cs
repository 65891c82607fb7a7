/*
 * Tests the bridge plug-in hosted in the BouyomiChan main form, whose message loop runs on a
 * background thread. The constructor starts that thread and waits for the form's Load event. It
 * then registers the form in Pub.FormMain and reads the plug-in's private cache folder and
 * settings file paths by reflection, so every test starts and ends with both removed. Each test
 * writes a settings file with a free port and a cache limit, calls Begin on the UI thread, and
 * then checks the paths that the plug-in's HTTP server answers over localhost, along with the
 * cache folder's contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FNF.BouyomiChanApp;
using Plugin_BouyomiBridge;
using Xunit;
using BridgePlugin = Plugin_BouyomiBridge.Plugin_BouyomiBridge;

namespace RenvoNo.Tests.Plugin
{
    /// <summary>
    /// The plug-in inside the host's main form, whose message loop runs on its own thread as in BouyomiChan.
    /// </summary>
    public class PluginBouyomiBridgeTests : IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread; the constructor reads it only after the Load event has
        /// signalled ready.
        /// </summary>
        private FormMain form;
        private readonly Thread uiThread;
        private BridgePlugin plugin;
        private readonly string cacheDir;
        private readonly string settingFile;

        public PluginBouyomiBridgeTests()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            uiThread = new Thread(() =>
            {
                form = new FormMain();
                form.Load += (s, e) => ready.Set();
                Application.Run(form);
            });
            uiThread.IsBackground = true;
            uiThread.Start();
            // If the form's Load event has not fired within 10 seconds, the test fails here
            // instead of using a null form.
            Assert.True(ready.WaitOne(10000));
            Pub.FormMain = form;

            plugin = new BridgePlugin();
            // GetField returns null if the plug-in has no private instance field of this name, and
            // GetValue then throws, so these names must match the plug-in's fields.
            cacheDir = (string)typeof(BridgePlugin).GetField("dirCache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
            settingFile = (string)typeof(BridgePlugin).GetField("settingFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
            // Removes any cache or settings file left by an earlier test, so counts of cache files
            // start from nothing.
            CleanUp();
        }

        public void Dispose()
        {
            // Close must run on the form's own thread, so it goes through Invoke; Join then gives
            // Application.Run up to 5 seconds to return.
            form.Invoke(new MethodInvoker(form.Close));
            uiThread.Join(5000);
            CleanUp();
        }

        private void CleanUp()
        {
            if (Directory.Exists(cacheDir))
            {
                Directory.Delete(cacheDir, true);
            }
            // File.Delete does not throw when the file is already gone, so no existence check is
            // needed here.
            File.Delete(settingFile);
        }

        /// <summary>
        /// Writes the settings file before Begin so the plug-in starts with this port and cache
        /// limit, and returns the port for the HTTP calls.
        /// </summary>
        private int BeginWith(int maxCacheFileCount)
        {
            int port = FreePort();
            Settings_BB setting = new Settings_BB();
            setting.MaxCacheFileCount = maxCacheFileCount;
            setting.HTTPPort = port;
            setting.Save(settingFile);
            OnUi(plugin.Begin);
            return port;
        }

        private void OnUi(Action action)
        {
            form.Invoke(new MethodInvoker(() => action()));
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused port; the listener is stopped at once so
        /// the plug-in can bind that port afterwards.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Get(int port, string pathAndQuery)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://localhost:" + port + "/" + pathAndQuery);
            request.Timeout = 10000;
            request.ReadWriteTimeout = 10000;
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The body is expected to be the plain-text path of the WAV file, or an empty
                // string when there is nothing to speak.
                Assert.StartsWith("text/plain", response.ContentType);
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void Request_AnswersWavInCache_AndTheSameFileAgain()
        {
            int port = BeginWith(1000);

            string path = Get(port, "?text=" + Uri.EscapeDataString("こんにちは、世界"));

            Assert.Equal(cacheDir, Path.GetDirectoryName(path));
            // The name is 16 lowercase hex digits plus ".wav", and the file must start with the
            // RIFF header of a WAV file.
            Assert.Matches("^[0-9a-f]{16}\\.wav$", Path.GetFileName(path));
            Assert.Equal("RIFF", Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
            // Asking for the same text again must return the same cached path without creating a
            // second file.
            Assert.Equal(path, Get(port, "?text=" + Uri.EscapeDataString("こんにちは、世界")));
            Assert.Single(Directory.GetFiles(cacheDir));
        }

        [Fact]
        public void Request_TextIsAllAfterFirstEquals_EmptyOrNoneAnswersEmpty()
        {
            int port = BeginWith(1000);

            // An empty text value and a request with no query both answer an empty string and
            // leave the cache empty.
            Assert.Equal("", Get(port, "?text="));
            Assert.Equal("", Get(port, "speak"));
            Assert.Empty(Directory.GetFiles(cacheDir));
            // Everything after the first '=' is taken as the text and percent-decoded, so
            // "?a=b=c&d=%E3%81%82" speaks "b=c&d=あ" and gives the same path as calling
            // CreateWavFile directly.
            Assert.Equal(plugin.CreateWavFile("b=c&d=あ"), Get(port, "?a=b=c&d=%E3%81%82"));
        }

        [Fact]
        public void Begin_TrimsCacheToMaxCount_OldestFirst()
        {
            Directory.CreateDirectory(cacheDir);
            string[] names = { "a.wav", "b.wav", "c.wav", "d.wav", "e.wav" };
            // With a limit of 3, Begin keeps the three newest files, e (5 min), a (10) and c (30),
            // and deletes b (50) and d (40).
            int[] minutesAgo = { 10, 50, 30, 40, 5 };
            for (int i = 0; i < names.Length; i++)
            {
                string path = Path.Combine(cacheDir, names[i]);
                File.WriteAllText(path, "x");
                File.SetLastWriteTime(path, DateTime.Now.AddMinutes(-minutesAgo[i]));
            }

            BeginWith(3);

            Assert.Equal(new[] { "a.wav", "c.wav", "e.wav" }, Directory.GetFiles(cacheDir).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void End_SavesPortChangedInSettingGrid_NextBeginListensThere()
        {
            BeginWith(1000);
            // The port is changed only in the setting grid's object; End has to save it to the
            // file for the new plug-in's Begin to pick it up.
            int newPort = FreePort();
            ((SettingFormData_BB)plugin.SettingFormData).PBase.HTTPPort = newPort;
            OnUi(plugin.End);

            plugin = new BridgePlugin();
            OnUi(plugin.Begin);

            Assert.Equal(newPort, plugin.Setting.HTTPPort);
            Assert.Equal(cacheDir, Path.GetDirectoryName(Get(newPort, "?text=abc")));
        }

        [Fact]
        public void Key_ChangesWithVoiceAndEachSlider()
        {
            BeginWith(1000);
            string first = plugin.CreateWavFile("テスト");
            // Each change runs on the UI thread, one after another and cumulatively, before the
            // same text is rendered again.
            Action[] changes =
            {
                () => form.trackBarVolume.Value = 50,
                () => form.trackBarSpeed.Value = 150,
                () => form.trackBarTone.Value = 150,
                () => form.comboBoxVoiceType.SelectedIndex = 1,
            };

            string[] paths = changes.Select(change =>
            {
                OnUi(change);
                return plugin.CreateWavFile("テスト");
            }).ToArray();

            // The first path plus the four after each change must make five distinct keys, and
            // each file must exist.
            Assert.Equal(5, paths.Concat(new[] { first }).Distinct().Count());
            Assert.All(paths, p => Assert.True(File.Exists(p)));
        }
    }
}
