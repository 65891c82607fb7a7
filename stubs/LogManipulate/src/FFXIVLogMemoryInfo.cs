// Stands in for LogManipulate.FFXIVLogMemoryInfo, the game's chat log in memory. The game isn't here: the chat
// entries are read from the file named by the environment variable RENVONO_CHATLOG_FILE, one entry a line, each
// line the raw bytes of one entry as the game holds it ("TTTTTTTTAABB:name:message", 0x02 code blocks included).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace LogManipulate
{
    /// <summary>
    /// The chat log of the running game (here: of the chat file).
    /// </summary>
    public class FFXIVLogMemoryInfo
    {
        /// <summary>
        /// Environment variable naming the chat file.
        /// </summary>
        public const string ENV_CHATLOG_FILE = "RENVONO_CHATLOG_FILE";

        private readonly string path;
        private long position;
        private volatile bool isCancel;
        private volatile bool isSearching;

        /// <summary>
        /// Search progress, 0 to 100.
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// True from CancelSearching until the running search has stopped.
        /// </summary>
        public bool IsCancelPending
        {
            get { return isCancel && isSearching; }
        }

        private FFXIVLogMemoryInfo(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The game's chat log, or null while the game (the chat file) isn't there.
        /// </summary>
        public static FFXIVLogMemoryInfo Create()
        {
            string path = Environment.GetEnvironmentVariable(ENV_CHATLOG_FILE);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return new FFXIVLogMemoryInfo(path);
        }

        /// <summary>
        /// Looks for the log: Progress moves to 100 and true is given, or false once CancelSearching is called.
        /// </summary>
        public bool SearchLogMemoryInfo()
        {
            isCancel = false;
            isSearching = true;
            try
            {
                for (int p = 0; p <= 100; p += 10)
                {
                    if (isCancel)
                    {
                        return false;
                    }
                    Progress = p;
                    Thread.Sleep(150);
                }
                return File.Exists(path);
            }
            finally
            {
                isSearching = false;
            }
        }

        /// <summary>
        /// Asks a running search to stop.
        /// </summary>
        public void CancelSearching()
        {
            isCancel = true;
        }

        /// <summary>
        /// The raw bytes of each entry not given before; the first call gives the entries already in the log.
        /// Only complete lines count; empty lines hold no entry. After CancelSearching the log is let go and this throws.
        /// </summary>
        public IEnumerable<byte[]> GetNewLogsData()
        {
            if (isCancel)
            {
                throw new OperationCanceledException();
            }
            List<byte[]> entries = new List<byte[]>();
            byte[] data;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (fs.Length <= position)
                {
                    return entries;
                }
                fs.Seek(position, SeekOrigin.Begin);
                data = new byte[fs.Length - position];
                int read = 0;
                while (read < data.Length)
                {
                    int n = fs.Read(data, read, data.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }
            }

            int start = 0;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 0x0A)
                {
                    continue;
                }
                int end = (i > start && data[i - 1] == 0x0D) ? i - 1 : i;
                if (end > start)
                {
                    byte[] entry = new byte[end - start];
                    Array.Copy(data, start, entry, 0, entry.Length);
                    entries.Add(entry);
                }
                start = i + 1;
            }
            position += start;
            return entries;
        }
    }
}
