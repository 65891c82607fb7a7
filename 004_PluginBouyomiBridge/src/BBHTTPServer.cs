/*
 * Serves a localhost HTTP endpoint that turns text taken from the request URL into the path of a
 * cached speech wav file. RunHTTPServer binds to the configured port and starts a single
 * asynchronous accept. OnRequest handles that request, replies with the path as plain text, and
 * then starts the next accept, so requests are handled one after another. StopListen aborts and
 * stops the listener and clears the field, and the finalizer calls it as well.
 */
using FNF.BouyomiChanApp;
using System;
using System.Net;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Web;

namespace Plugin_BouyomiBridge
{
    public class BBHTTPServer
    {
        private Plugin_BouyomiBridge plugin;
        private HttpListener listener;

        public BBHTTPServer(Plugin_BouyomiBridge plugin)
        {
            this.plugin = plugin;
        }

        ~BBHTTPServer()
        {
            StopListen();
        }

        public void RunHTTPServer()
        {
            listener = new HttpListener();
            // The port is read only here, so a changed HTTPPort setting takes effect on the next
            // call, which Begin makes at startup.
            listener.Prefixes.Add("http://localhost:" + plugin.Setting.HTTPPort + "/");
            try
            {
                listener.Start();
                // Only one accept is pending at a time; OnRequest re-arms it after each request.
                listener.BeginGetContext(OnRequest, listener);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // On failure the listener field is cleared, and the plugin keeps running without a
                // server.
                StopListen();
                MessageBox.Show("【FF14棒読みちゃん - Discord読み上げブリッジ】\nブリッジ機能の起動に失敗しました。ポート番号を変更する等を試してみてください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListener listener = (HttpListener)result.AsyncState;
            // The callback can still run once after StopListen; returning here ends the accept
            // chain without re-arming.
            if (!listener.IsListening)
            {
                return;
            }

            HttpListenerRequest request = null;
            HttpListenerResponse response = null;
            StreamReader sr = null;
            StreamWriter sw = null;
            try
            {
                var context = listener.EndGetContext(result);
                request = context.Request;
                response = context.Response;
                sr = new StreamReader(request.InputStream);
                sw = new StreamWriter(response.OutputStream);
                sr.ReadToEnd(); //post dataは捨てる

                string retValue = "";
                // Everything after the first '=' is taken, whatever the key or any later '&'
                // parameters. For example, "/?t=a%20b" becomes "a b". A URL with no '=' gets an
                // empty body.
                if(request.RawUrl.Contains("="))
                {
                    var url = request.RawUrl;
                    string text = HttpUtility.UrlDecode(url.Substring(url.IndexOf("=") + 1));
                    retValue = plugin.CreateWavFile(text);
                }

                response.AddHeader("Content-Type", "text/plain; charset=utf-8");
                sw.Write(retValue);
                sw.Flush();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                try
                {
                    // The writer is closed before the response, so buffered text is sent before
                    // the connection is completed.
                    if (sw != null) sw.Close();
                    if (sr != null) sr.Close();
                    if (response != null) response.Close();
                }
                catch (Exception ge)
                {
                    Console.WriteLine(ge.ToString());
                }
            }

            try
            {
                // Re-arming sits outside the request try, so a failed request still leaves the
                // server accepting. If the listener was stopped meanwhile, the exception is
                // swallowed and the chain ends.
                listener.BeginGetContext(OnRequest, listener);
            }
            catch(Exception e)
            {

            }
        }

        internal void StopListen()
        {
            if(listener != null)
            {
                try
                {
                    listener.Abort();
                }
                catch(Exception e) { }

                try
                {
                    listener.Stop();
                }
                catch (Exception e) { }

                // Clearing the field makes later calls, from End or the finalizer, do nothing.
                listener = null;
            }
        }
    }
}
