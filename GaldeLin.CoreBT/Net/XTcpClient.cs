using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GaldeLin.CoreBT
{
    /// <summary>
    /// Sends one message per connection to a helper program (the expert helper, ChineseMD) and
    /// returns its whole reply.
    /// </summary>
    public class XTcpClient
    {
        //-------------------------
        /// <summary>
        /// Sends msg as UTF-8, ends the sending side so the helper sees the message's end, then
        /// reads the reply until the helper closes. A refused or broken connection gives an
        /// "ERROR: " text instead of an exception, since the callers await it with no catch.
        /// </summary>
        public async Task<string> SendMessage(string host, int port, string msg)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    await client.ConnectAsync(host, port);
                    NetworkStream ns = client.GetStream();
                    byte[] data = Encoding.UTF8.GetBytes(msg);
                    await ns.WriteAsync(data, 0, data.Length);
                    client.Client.Shutdown(SocketShutdown.Send);
                    using (StreamReader sr = new StreamReader(ns, Encoding.UTF8))
                    {
                        return await sr.ReadToEndAsync();
                    }
                }
            }
            catch (Exception ep)
            {
                return "ERROR: " + host + ":" + port + ": " + ep.Message;
            }
        }
    }
}
