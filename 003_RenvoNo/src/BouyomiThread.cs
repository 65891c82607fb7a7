/*
 * Sends queued speech items to a local speech server over TCP, one at a time, from a background
 * thread. Callers add items with EnqueueReadTextMessage, which pulses the queue so Run wakes up.
 * Run takes the next item while holding the lock, then calls SendTalk after releasing it, so a
 * slow connection does not hold up callers adding more items. The queue object is the one lock
 * every method shares. StopThread ends the loop by setting isEndThread and pulsing the queue, and
 * StopThread does not clear the queue, so items left in it are sent after the next StartThread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 棒読みちゃん読み上げスレッド（キューに入った読み上げデータを順に棒読みちゃんへ送る）
    /// </summary>
    public class BouyomiThread
    {
        /// <summary>
        /// メイン画面（設定の参照とメッセージ表示に使う）
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// 読み上げ待ちのキュー
        /// </summary>
        private Queue<BouyomiData> queue = new Queue<BouyomiData>();

        /// <summary>
        /// 送信スレッド
        /// </summary>
        private Thread thread;

        /// <summary>
        /// スレッド終了指定
        /// </summary>
        private volatile bool isEndThread;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mainForm">メイン画面</param>
        public BouyomiThread(MainForm mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// スレッド開始
        /// </summary>
        public void StartThread()
        {
            // A call while a thread reference is held returns early.
            if (thread != null)
            {
                return;
            }
            // Clears the flag first so that a thread restarted after StopThread does not exit at
            // once.
            isEndThread = false;
            thread = new Thread(Run);
            // A background thread does not keep the process alive when the application exits.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// スレッド終了
        /// </summary>
        public void StopThread()
        {
            if (thread == null)
            {
                return;
            }
            isEndThread = true;
            // Pulsing under the lock wakes a Run that is waiting in Monitor.Wait, so it rechecks
            // isEndThread at once instead of after up to 500 ms.
            lock (queue)
            {
                Monitor.PulseAll(queue);
            }
            // Waits at most one second for the loop to end, then drops the reference so
            // StartThread can create a new thread.
            thread.Join(1000);
            thread = null;
        }

        /// <summary>
        /// 読み上げ待ちを全て破棄する
        /// </summary>
        public void Reset()
        {
            // Only pending items are dropped; an item Run has already taken is still sent.
            lock (queue)
            {
                queue.Clear();
            }
        }

        /// <summary>
        /// 読み上げデータをキューに追加する
        /// </summary>
        /// <param name="data">読み上げデータ</param>
        public void EnqueueReadTextMessage(BouyomiData data)
        {
            lock (queue)
            {
                queue.Enqueue(data);
                // Wakes Run from its timed wait at once instead of after the 500 ms timeout.
                Monitor.PulseAll(queue);
            }
        }

        /// <summary>
        /// スレッド本体
        /// </summary>
        private void Run()
        {
            while (!isEndThread)
            {
                BouyomiData data = null;
                lock (queue)
                {
                    if (0 == queue.Count)
                    {
                        // The 500 ms timeout caps how long the loop can sleep before it rechecks
                        // isEndThread; continue goes back to that check rather than taking an
                        // item.
                        Monitor.Wait(queue, 500);
                        continue;
                    }
                    data = queue.Dequeue();
                }

                // A failed send is logged and swallowed, so the loop goes on to the next item.
                try
                {
                    SendTalk(data);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("** bouyomi send exception: " + ex.Message);
                    // テストの場合は、聞こえない理由が分かるように知らせる
                    if (data.IsTest)
                    {
                        ShowTestError(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 棒読みちゃんのリモート読み上げ（コマンド0x0001）を送る。速度・音程・音量は棒読みちゃん側の設定（-1）
        /// </summary>
        /// <param name="data">読み上げデータ</param>
        private void SendTalk(BouyomiData data)
        {
            byte[] message = Encoding.UTF8.GetBytes(data.Text);
            using (TcpClient client = new TcpClient("127.0.0.1", mainForm.Config.BouyomiPort))
            using (BinaryWriter bw = new BinaryWriter(client.GetStream()))
            {
                bw.Write((short)0x0001);            // コマンド
                bw.Write((short)-1);                // 速度
                bw.Write((short)-1);                // 音程
                bw.Write((short)-1);                // 音量
                bw.Write((short)data.VoiceType);    // 声質
                bw.Write((byte)0);                  // 文字コード（UTF-8）
                bw.Write(message.Length);
                bw.Write(message);
                // Flushes the frame before the writer and client are disposed.
                bw.Flush();
            }
        }

        /// <summary>
        /// テスト読み上げの失敗を表示する
        /// </summary>
        /// <param name="reason">失敗の理由</param>
        private void ShowTestError(string reason)
        {
            try
            {
                // Run calls this on the worker thread, so the message box is posted to the UI
                // thread; BeginInvoke returns without waiting for it to close.
                mainForm.BeginInvoke(new MethodInvoker(delegate
                {
                    MessageBox.Show(
                        "棒読みちゃんに接続できませんでした。棒読みちゃんの起動とポート番号を確認してください。\r\n" + reason,
                        "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
            }
            catch (Exception ex)
            {
                // If the form cannot take the call, for example because its handle is gone, the
                // error is only logged.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
