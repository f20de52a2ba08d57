// Stand-in for the two outside programs GaldeLin talks to over TCP (one message per connection,
// the reply ends when the connection closes):
// - the expert helper (TcpOExpertPort, default 8080): answers "Command|rule-net path" with the
//   command, the rule net's file name and how many conclusions and input facts the file holds,
//   then any further lines of the message (Run's goal and picked facts);
// - ChineseMD (TcpChineseMDPort, default 8888): answers each message with a line echoing it.
// Start: dotnet run --project stubs/HelperStandIn [expertPort] [chineseMDPort]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

int expertPort = args.Length > 0 ? int.Parse(args[0]) : 8080;
int chineseMDPort = args.Length > 1 ? int.Parse(args[1]) : 8888;
string[] commands = { "Load", "Run", "RunTests", "ShowLastResult", "ShowTestsResult" };

string Expert(string msg)
{
    string[] lines = msg.Split('\n', 2);
    string[] parts = lines[0].Split('|', 2);
    string cmd = parts[0].Trim();
    string path = parts.Length > 1 ? parts[1].Trim() : "";
    string given = lines.Length > 1 ? lines[1].Trim() : "";
    if (Array.IndexOf(commands, cmd) < 0) return "ERROR: unknown command '" + cmd + "'";
    string name = Path.GetFileName(path);
    if (!File.Exists(path)) return cmd + ": " + (path == "" ? "no rule net given" : name + ": file not found");
    try
    {
        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
        int nConclusion = doc.RootElement.GetProperty("aConclusionList").GetArrayLength();
        int nFact = doc.RootElement.GetProperty("aInputFactList").GetArrayLength();
        return cmd + ": " + name + ": " + nConclusion + " conclusions, " + nFact + " input facts" + (given == "" ? "" : "\r\n" + given);
    }
    catch (Exception ep)
    {
        return cmd + ": " + name + ": unreadable rule net: " + ep.Message;
    }
}

async Task Serve(string title, int port, Func<string, string> answer)
{
    TcpListener listener = new TcpListener(IPAddress.Loopback, port);
    listener.Start();
    Console.WriteLine(title + " listening on " + listener.LocalEndpoint);
    while (true)
    {
        using TcpClient client = await listener.AcceptTcpClientAsync();
        NetworkStream ns = client.GetStream();
        string msg = await new StreamReader(ns, Encoding.UTF8).ReadToEndAsync();
        string reply = answer(msg);
        Console.WriteLine(title + " <- " + msg + "\n" + title + " -> " + reply);
        byte[] data = Encoding.UTF8.GetBytes(reply + "\r\n");
        await ns.WriteAsync(data);
    }
}

await Task.WhenAll(
    Serve("Expert", expertPort, Expert),
    Serve("ChineseMD", chineseMDPort, msg => "ChineseMD received: " + msg));
