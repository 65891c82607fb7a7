/*
 * Holds Utility's shared sound state and basic helpers for window geometry, paths, TSV reading and
 * WAV playback. WindowRectToString and RestoreWindowRect round-trip left, top, width and height as
 * comma-separated integers. Two static fields are shared by every caller: soundVolume, set through
 * SetSoundVolume, scales each WAV's samples before it plays, and soundPlayer holds the single
 * playing sound, which PlaySound stops before starting another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Media;
using System.Text;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 共通処理
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// 効果音の再生音量（0～100）
        /// </summary>
        private static int soundVolume = 100;

        /// <summary>
        /// 再生中の効果音
        /// </summary>
        private static SoundPlayer soundPlayer;

        /// <summary>
        /// ウィンドウの位置と大きさを「x,y,幅,高さ」の文字列から復元する（読めない文字列は無視する）
        /// </summary>
        /// <param name="form">対象ウィンドウ</param>
        /// <param name="rect">WindowRectToStringで作った文字列</param>
        public static void RestoreWindowRect(Form form, string rect)
        {
            // Empty, wrong-count or non-numeric text leaves the form untouched; 100,50,640,480
            // places it at (100, 50), 640 by 480.
            if (string.IsNullOrEmpty(rect))
            {
                return;
            }
            string[] parts = rect.Split(',');
            int x, y, w, h;
            if (parts.Length != 4 || !int.TryParse(parts[0], out x) || !int.TryParse(parts[1], out y)
                || !int.TryParse(parts[2], out w) || !int.TryParse(parts[3], out h))
            {
                return;
            }
            // Manual keeps Windows from choosing the position when the form is shown later.
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new System.Drawing.Point(x, y);
            form.Size = new System.Drawing.Size(w, h);
        }

        /// <summary>
        /// ウィンドウの位置と大きさを「x,y,幅,高さ」の文字列にする
        /// </summary>
        /// <param name="form">対象ウィンドウ</param>
        /// <returns>位置と大きさの文字列</returns>
        public static string WindowRectToString(Form form)
        {
            return form.Left + "," + form.Top + "," + form.Width + "," + form.Height;
        }

        /// <summary>
        /// プログラムのフォルダからの相対パスを絶対パスにする（絶対パスはそのまま）
        /// </summary>
        /// <param name="path">パス</param>
        /// <returns>絶対パス</returns>
        public static string ResolvePath(string path)
        {
            // Path.Combine returns a rooted path unchanged, so only relative paths join the base
            // folder; GetFullPath then folds segments such as .. away.
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }

        /// <summary>
        /// UTF-8のタブ区切りファイルを行ごとの配列で読み込む
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <returns>行のリスト（読み込めない場合はnull）</returns>
        public static List<string[]> LoadTSVByArray(string path)
        {
            try
            {
                List<string[]> rows = new List<string[]>();
                // The UTF-8 reader skips a leading byte order mark; every line becomes a row, an
                // empty line as a single empty cell.
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    rows.Add(line.Split('\t'));
                }
                return rows;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 効果音の再生音量を設定する
        /// </summary>
        /// <param name="volume">音量（0～100）</param>
        public static void SetSoundVolume(int volume)
        {
            // 150 becomes 100 and -5 becomes 0; the value applies from the next PlaySound, since
            // scaling happens when a sound is loaded.
            soundVolume = Math.Max(0, Math.Min(100, volume));
        }

        /// <summary>
        /// WAVファイルを設定された音量で再生する（再生できないファイルは無視する）
        /// </summary>
        /// <param name="path">WAVファイルのパス</param>
        public static void PlaySound(string path)
        {
            // Keeps one sound at a time and disposes the old player before the field is replaced.
            StopSound();
            try
            {
                byte[] wav = File.ReadAllBytes(path);
                ScaleWaveVolume(wav, soundVolume);
                soundPlayer = new SoundPlayer(new MemoryStream(wav));
                // Play returns at once and plays in the background; the field keeps the player and
                // its stream alive.
                soundPlayer.Play();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 再生中の効果音を止める
        /// </summary>
        public static void StopSound()
        {
            if (soundPlayer != null)
            {
                soundPlayer.Stop();
                soundPlayer.Dispose();
                soundPlayer = null;
            }
        }

        /// <summary>
        /// WAVデータ（PCM 8/16bit）の波形に音量を掛ける
        /// </summary>
        /// <param name="wav">WAVファイルの中身（書き換えられる）</param>
        /// <param name="volume">音量（0～100）</param>
        private static void ScaleWaveVolume(byte[] wav, int volume)
        {
            int bits = 0;
            // Chunks start after the 12-byte RIFF header; each has a 4-byte ASCII id and a
            // little-endian 32-bit size before its body.
            int pos = 12;
            while (pos + 8 <= wav.Length)
            {
                string id = Encoding.ASCII.GetString(wav, pos, 4);
                int size = BitConverter.ToInt32(wav, pos + 4);
                int body = pos + 8;
                // Only format tag 1, plain PCM, sets bits, read 14 bytes into the fmt body;
                // otherwise bits stays 0 and no samples change.
                if ("fmt " == id && BitConverter.ToInt16(wav, body) == 1)
                {
                    bits = BitConverter.ToInt16(wav, body + 14);
                }
                else if ("data" == id)
                {
                    int end = Math.Min(wav.Length, body + size);
                    for (int i = body; 16 == bits && i + 1 < end; i += 2)
                    {
                        // 16-bit samples are signed little-endian: at volume 50, 1000 becomes 500,
                        // written back low byte first.
                        short sample = (short)(BitConverter.ToInt16(wav, i) * volume / 100);
                        wav[i] = (byte)sample;
                        wav[i + 1] = (byte)(sample >> 8);
                    }
                    for (int i = body; 8 == bits && i < end; i++)
                    {
                        // 8-bit samples are unsigned around 128: at volume 50, 200 becomes 128 +
                        // 36 = 164.
                        wav[i] = (byte)(128 + (wav[i] - 128) * volume / 100);
                    }
                    return;
                }
                // Chunk bodies are padded to even length: a size of 5 moves the position 14 bytes
                // on.
                pos = body + size + (size & 1);
            }
        }

        /// <summary>
        /// ウィンドウの位置を復元する（isRestoreSizeがfalseなら大きさはそのまま）
        /// </summary>
        /// <param name="form">対象ウィンドウ</param>
        /// <param name="rect">WindowRectToStringで作った文字列</param>
        /// <param name="isRestoreSize">大きさも復元するか</param>
        public static void RestoreWindowRect(Form form, string rect, bool isRestoreSize)
        {
            System.Drawing.Size size = form.Size;
            RestoreWindowRect(form, rect);
            if (!isRestoreSize)
            {
                form.Size = size;
            }
        }

        /// <summary>
        /// 前面ウィンドウのプロセスを取得する（Windowsのみ）
        /// </summary>
        /// <returns>前面ウィンドウのプロセス（無い場合や終了済みの場合はnull）</returns>
        public static System.Diagnostics.Process GetActiveProcess()
        {
            IntPtr hWnd = GetForegroundWindow();
            if (hWnd == IntPtr.Zero)
            {
                return null;
            }
            uint processId;
            GetWindowThreadProcessId(hWnd, out processId);
            try
            {
                // A process that exited after the window lookup makes this throw
                // ArgumentException, returned as null.
                return System.Diagnostics.Process.GetProcessById((int)processId);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// GetWindowThreadProcessId returns the thread id and writes the process id into its out
        /// parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    }
}
