// Stands in for BouyomiChan: the FNF.BouyomiChanApp types that plug-ins compile against.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using FNF.XmlSerializerSetting;

namespace FNF.BouyomiChanApp
{
    /// <summary>
    /// A plug-in as the host loads it from a Plugin_*.dll beside BouyomiChan.exe.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; }
        string Version { get; }
        string Caption { get; }
        ISettingFormData SettingFormData { get; }
        void Begin();
        void End();
    }

    /// <summary>
    /// The voices of the host; the number is the voice of a remote talk frame.
    /// </summary>
    public enum VoiceType
    {
        Default = 0,
        Female1 = 1,
        Female2 = 2,
        Male1 = 3,
        Male2 = 4,
        Imd1 = 5,
        Robot1 = 6,
        Machine1 = 7,
        Machine2 = 8,
    }

    /// <summary>
    /// Where the assembly that asks lies.
    /// </summary>
    public static class Base
    {
        /// <summary>
        /// Folder of the calling assembly, with a trailing separator.
        /// </summary>
        public static string CallAsmPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// File name of the calling assembly without its extension.
        /// </summary>
        public static string CallAsmName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Path.GetFileNameWithoutExtension(Assembly.GetCallingAssembly().Location); }
        }
    }

    /// <summary>
    /// The host's shared objects.
    /// </summary>
    public static class Pub
    {
        public static FormMain FormMain;

        /// <summary>
        /// Queues a talk that is written to wavPath instead of spoken. No speech engine here: the WAV holds
        /// silence, 16 kHz 16-bit mono, 0.1 s a character at speed 100 (a faster speed makes it shorter).
        /// </summary>
        public static void AddTalkTask(string text, int speed, int tone, int volume, VoiceType type, string wavPath)
        {
            ThreadPool.QueueUserWorkItem(delegate (object state)
            {
                int samples = 1600 * text.Length * 100 / Math.Max(speed, 1);
                string tmpPath = wavPath + ".tmp";
                using (BinaryWriter bw = new BinaryWriter(File.Create(tmpPath)))
                {
                    bw.Write(new char[] { 'R', 'I', 'F', 'F' });
                    bw.Write(36 + samples * 2);
                    bw.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                    bw.Write(16);
                    bw.Write((short)1);
                    bw.Write((short)1);
                    bw.Write(16000);
                    bw.Write(16000 * 2);
                    bw.Write((short)2);
                    bw.Write((short)16);
                    bw.Write(new char[] { 'd', 'a', 't', 'a' });
                    bw.Write(samples * 2);
                    bw.Write(new byte[samples * 2]);
                }
                File.Move(tmpPath, wavPath);
            });
        }
    }
}
