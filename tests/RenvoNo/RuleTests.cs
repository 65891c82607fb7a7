using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;
using RenvoNo;

namespace RenvoNo.Tests.RenvoNo
{
    /// <summary>
    /// The rules the jobs rest on: line parsing and phrase tags, chat type names, rule order, log de-duplication,
    /// the settings' first load.
    /// </summary>
    public class RuleTests : IDisposable
    {
        private readonly Harness h = new Harness();
        private readonly object monitor = Activator.CreateInstance(
            typeof(LogCaptureThread).GetNestedType("LogCaptureChildMonitorThread", BindingFlags.NonPublic),
            Harness.Any, null, new object[] { null }, null);

        public void Dispose()
        {
            h.Dispose();
        }

        private LogData Parse(byte[] data)
        {
            return (LogData)monitor.GetType().GetMethod("ParseByteData", Harness.Any).Invoke(monitor, new object[] { data });
        }

        private string TranslateTag(string message)
        {
            return (string)monitor.GetType().GetMethod("TranslateTag", Harness.Any).Invoke(monitor, new object[] { message });
        }

        [Fact]
        public void ParseByteData_HeaderNameMessage_AndCodeBlocks()
        {
            LogData log = Parse(Encoding.UTF8.GetBytes("5A1B2C3D0010:Name:a:b"));
            Assert.Equal(new object[] { 0x5A1B2C3DL, (short)0, (short)0x10, "Name", "a:b", "a:b" },
                new object[] { log.Time, log.LogType0, log.LogType1, log.Name, log.RawMessage, log.Message });

            log = Parse(Encoding.UTF8.GetBytes("5A1B:N:m"));
            Assert.Equal(new object[] { 0L, (short)0, "N", "m" }, new object[] { log.Time, log.LogType1, log.Name, log.Message });
            Assert.Null(Parse(Encoding.UTF8.GetBytes("5A1B2C3D0010:no second colon")));

            // 0x02 0x2E <length> ... keeps the block as a hex tag read through the phrase file; other 0x02 codes are dropped.
            log = Parse(Harness.Line(1, 10, "N", "x", 0x02, 0x2E, 0x03, 0xA1, 0xFF, 0x03, 0x79, 0x02, 0x10, 0x02, 0x41, 0x42, 0x7A));
            Assert.Equal("x{03A1FF}yz", log.RawMessage);
            Assert.Equal("x<こんにちは>yz", log.Message);
            Assert.Equal("x{0201}", Parse(Harness.Line(1, 10, "N", "x", 0x02, 0x2E, 0x02, 0x01, 0x03)).RawMessage);
        }

        [Fact]
        public void TranslateTag_KnownUnknownAndRepeated()
        {
            Assert.Equal("<こんにちは> and <こんにちは>", TranslateTag("{03A1FF} and {03A1FF}"));
            Assert.Equal("<不明タグ:0999> {lower}", TranslateTag("{0999} {lower}"));
        }

        [Fact]
        public void GetLogTypeText_NamesEachChatType()
        {
            h.Open();
            MethodInfo m = typeof(MainForm).GetMethod("GetLogTypeText", Harness.Any);
            int[] types = { 10, 11, 13, 14, 16, 17, 18, 19, 20, 21, 22, 23, 24, 28, 29, 30, 12, 0 };
            string[] names = types.Select(t => (string)m.Invoke(h.Form, new object[] { new LogData { LogType1 = (short)t } })).ToArray();
            Assert.Equal(new[] { "say", "shout", "tell", "party", "ls1", "ls2", "ls3", "ls4", "ls5", "ls6", "ls7", "ls8", "fc", "emote", "emote", "yell", "etc", "etc" }, names);
        }

        [Fact]
        public void CapturedLog_FirstEnabledMatchingRuleWins()
        {
            h.Open();
            Func<bool, string, int, AlarmData> rule = (enabled, condition, voice) =>
            {
                AlarmData ad = new AlarmData { Enabled = enabled, MessageCondition = condition, VoiceType = voice, RunType = (int)RunType.ReadMessage };
                ad.MessageTypeList.Add("say");
                return ad;
            };
            h.On(() => h.Form.Config.AlarmList.AddRange(new[] { rule(false, "", 1), rule(true, "^zzz", 2), rule(true, "b+", 3), rule(true, "", 4) }));
            MethodInfo captured = typeof(MainForm).GetMethod("CapturedLog", Harness.Any);

            foreach (string message in new[] { "abc", "xyz" })
            {
                h.On(() => captured.Invoke(h.Form, new object[] { new LogData { LogType1 = 10, Message = message } }));
            }

            Talk first, second;
            Assert.True(h.Talks.TryTake(out first, 10000));
            Assert.True(h.Talks.TryTake(out second, 10000));
            Assert.Equal(new object[] { "abc", (short)3, "xyz", (short)4 }, new object[] { first.Text, first.Voice, second.Text, second.Voice });
        }

        [Fact]
        public void SaveLog_SkipsWhatTheFilesLastTimeGroupHolds()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(h.DayLog));
            File.WriteAllLines(h.DayLog, new[] { "100\t0\t10\tA\tx", "200\t0\t10\tB\ty", "200\t0\t10\tC\tz" });
            h.Open();
            h.On(() => h.Form.Config.IsSaveLog = true);
            Func<long, string, string, LogData> log = (time, name, message) => new LogData { Time = time, LogType1 = 10, Name = name, RawMessage = message };
            MethodInfo complete = typeof(MainForm).GetMethod("logCaptureThread_CaptureLogSetComplete", Harness.Any);

            h.On(() => complete.Invoke(h.Form, new object[] { null, new GenericEventArgs(new[]
            {
                log(100, "A", "x"), log(150, "Q", "older"), log(200, "B", "y"), log(200, "D", "new"), log(201, "C", "z"),
            }.ToList()) }));
            h.Close();

            Assert.Equal(new[] { "200\t0\t10\tD\tnew", "201\t0\t10\tC\tz" }, File.ReadAllLines(h.DayLog).Skip(3));
        }

        [Fact]
        public void Configure_FirstLoadSavesDefaults_LaterLoadsKeepChanges()
        {
            Configure config = Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>(Consts.FILE_CONFIG);
            Assert.True(File.Exists(Path.Combine(h.Dir, "data", "config.xml")));
            Assert.Equal(new object[] { "data/config.xml", 50001, "", false, 0 },
                new object[] { config.FilePath, config.BouyomiPort, config.BouyomiPath, config.IsSaveLog, config.AlarmList.Count });

            config.IsSaveLog = true;
            config.AlarmList.Add(new AlarmData { Name = "r" });
            config.SaveXMLConfigure();
            config = Calvivel.Lib.Configure.AbstractConfigure.LoadXMLConfigure<Configure>(Consts.FILE_CONFIG);
            Assert.Equal(new object[] { "data/config.xml", true, "r" }, new object[] { config.FilePath, config.IsSaveLog, config.AlarmList.Single().Name });
        }
    }
}
