/*
 * Tests run XTcpClient.SendMessage against a loopback listener. They require the client to end its
 * sending side, return the whole reply, and report a failed connection as text starting with
 * "ERROR: " instead of throwing.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GaldeLin.CoreBT;
using Xunit;

namespace GaldeLin.Tests
{
    public class XTcpClientTests
    {
        [Fact]
        public async Task SendMessageReturnsTheWholeReply()
        {
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task<string> server = Task.Run(async () =>
            {
                using TcpClient c = await listener.AcceptTcpClientAsync();
                NetworkStream ns = c.GetStream();
                // Reading to the end only returns once the client has ended its sending side.
                string msg = await new StreamReader(ns, Encoding.UTF8).ReadToEndAsync();
                // The 100000-character padding spans many socket reads, so a client that stopped
                // after its first read would typically fail the final assertion.
                byte[] reply = Encoding.UTF8.GetBytes("got " + msg + " " + new string('x', 100000));
                await ns.WriteAsync(reply);
                return msg;
            });
            // The non-ASCII character checks that both sides use UTF-8.
            string answer = await new XTcpClient().SendMessage("localhost", port, "Run|净.json");
            listener.Stop();
            Assert.Equal("Run|净.json", await server);
            Assert.Equal("got Run|净.json " + new string('x', 100000), answer);
        }

        [Fact]
        public async Task ClosedPortGivesErrorText()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping frees the port, so the connect is expected to be refused.
            listener.Stop();
            string answer = await new XTcpClient().SendMessage("localhost", port, "Load|a.json");
            Assert.StartsWith("ERROR: ", answer);
        }
    }
}
