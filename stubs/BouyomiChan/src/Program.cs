// Stands in for BouyomiChan: start-up, plug-in loading and the remote talk listener on TCP port 50001.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace FNF.BouyomiChanApp
{
    internal static class Program
    {
        /// <summary>
        /// Loads each Plugin_*.dll beside the exe, starts the remote talk listener and shows the main form.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            FormMain form = new FormMain();
            Pub.FormMain = form;
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Plugin_*.dll"))
            {
                foreach (Type type in Assembly.LoadFrom(dll).GetTypes())
                {
                    if (typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        form.Plugins.Add((IPlugin)Activator.CreateInstance(type));
                    }
                }
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, 50001);
            listener.Start();
            Thread thread = new Thread(() => RemoteTalk(listener));
            thread.IsBackground = true;
            thread.Start();

            Application.Run(form);
        }

        /// <summary>
        /// Reads one talk frame from each connection (little-endian: Int16 command 0x0001, Int16 speed, tone,
        /// volume, voice, byte encoding 0=UTF-8/1=UTF-16/2=Shift_JIS, Int32 length, message bytes) and speaks it
        /// by printing one line to stdout: "talk voice=V speed=S tone=T volume=V text=TEXT".
        /// </summary>
        private static void RemoteTalk(TcpListener listener)
        {
            StreamWriter stdout = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false));
            stdout.AutoFlush = true;
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (BinaryReader br = new BinaryReader(client.GetStream()))
                {
                    try
                    {
                        if (br.ReadInt16() != 0x0001)
                        {
                            continue;
                        }
                        short speed = br.ReadInt16();
                        short tone = br.ReadInt16();
                        short volume = br.ReadInt16();
                        short voice = br.ReadInt16();
                        byte code = br.ReadByte();
                        int length = br.ReadInt32();
                        Encoding encoding = code == 1 ? Encoding.Unicode : code == 2 ? Encoding.GetEncoding("shift_jis") : Encoding.UTF8;
                        string text = encoding.GetString(br.ReadBytes(length));
                        stdout.WriteLine("talk voice=" + voice + " speed=" + speed + " tone=" + tone + " volume=" + volume + " text=" + text);
                    }
                    catch (EndOfStreamException)
                    {
                    }
                }
            }
        }
    }
}
