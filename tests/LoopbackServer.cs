/*
 * Serves HTTPS on a loopback port chosen by the OS, using the game server host's certificate. Each
 * accepted connection is answered on its own task: it reads the request head up to the blank line
 * and takes the path without its query. It then reads and discards any body, replies with that
 * path's JSON or an empty 404, and closes. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>The game server's part: HTTPS on 127.0.0.1 answering each path with a fixed JSON reply.</summary>
    public sealed class LoopbackServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port; BaseUrl reads the real one after Start.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Keys are paths without the query, e.g. "/login/sp/" for "/login/sp/?sp_id=…".
        /// </summary>
        readonly Dictionary<string, string> replies;
        readonly X509Certificate2 certificate;

        public LoopbackServer(Dictionary<string, string> replies)
        {
            this.replies = replies;
            certificate = GameServer.GameServerHost.Certificate;
            listener.Start();
            // The accept loop is left running unawaited for the server's lifetime.
            _ = Accept();
        }

        public string BaseUrl => "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;

        async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(client));
            }
        }

        async Task Answer(TcpClient client)
        {
            using (client)
            using (var ssl = new SslStream(client.GetStream()))
            {
                await ssl.AuthenticateAsServerAsync(certificate);
                var head = new StringBuilder();
                var one = new byte[1];
                while (!head.ToString().EndsWith("\r\n\r\n") && await ssl.ReadAsync(one) == 1) head.Append((char)one[0]);
                string[] lines = head.ToString().Split("\r\n");
                // "GET /sp/guest?x=1 HTTP/1.1" yields "/sp/guest".
                string path = lines[0].Split(' ')[1].Split('?')[0];
                foreach (string line in lines)
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        await ssl.ReadExactlyAsync(new byte[int.Parse(line.Substring(15).Trim())]);
                bool known = replies.TryGetValue(path, out string body);
                // An unknown path has a null body, which gives a 404 with Content-Length 0.
                byte[] content = Encoding.UTF8.GetBytes(body ?? "");
                string status = known ? "200 OK" : "404 Not Found";
                // Connection: close matches answering a single request per connection.
                await ssl.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                    + content.Length + "\r\nConnection: close\r\n\r\n"));
                await ssl.WriteAsync(content);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
