// The stand-in game server: listens on 127.0.0.1, speaks the client's socket protocol and answers
// each command from CommandTable. Usage: GameServer [port] [player.json]
//   port defaults to the slbPort of assets/Resources/PlatformMetaData.json (2234 without it);
//   the player's state is read from player.json and then kept in memory only.
// Protocol (see src/SocketManager.cs): frames of a 4-byte big-endian length and UTF-8 JSON;
// request {"code":N,"seq":M,"fields":{...}}, answer {"code":N,"seq":M,"sc":S,"tc":T, ...}.
// Stops on SIGTERM, SIGINT or, when its standard input is a pipe or file (the tests, CI), when that
// input ends. A terminal or /dev/null is no input: started in the background (README), it runs on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class Program
{
    private const int FALLBACK_PORT = 2234;

    private static readonly ManualResetEventSlim stop_ = new ManualResetEventSlim();
    private static readonly List<TcpClient> clients_ = new List<TcpClient>();

    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort();
        string playerPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "player.json");
        JObject state = JObject.Parse(File.ReadAllText(playerPath));
        // Each area's part of the player's state: data/*.json beside player.json.
        string dataDir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(playerPath)), "data");
        if (Directory.Exists(dataDir))
        {
            foreach (string path in Directory.GetFiles(dataDir, "*.json").OrderBy(p => p))
            {
                // Arrays merge item by item, so an area can add fields to the first role's profile.
                state.Merge(JObject.Parse(File.ReadAllText(path)), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Merge });
            }
        }
        CommandTable table = new CommandTable(state);

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("[GameServer] listening on 127.0.0.1:" + port + ", player from " + playerPath);

        using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnSignal))
        using (PosixSignalRegistration.Create(PosixSignal.SIGINT, OnSignal))
        {
            if (HasInput())
            {
                StartThread(() => { while (Console.In.ReadLine() != null) { } stop_.Set(); });
            }
            StartThread(() => AcceptLoop(listener, table));
            stop_.Wait();
        }

        listener.Stop();
        lock (clients_)
        {
            foreach (TcpClient client in clients_)
            {
                client.Close();
            }
        }
        Console.WriteLine("[GameServer] stopped");
        return 0;
    }

    private static bool HasInput()
    {
        return Console.IsInputRedirected && new FileInfo("/proc/self/fd/0").LinkTarget != "/dev/null";
    }

    private static void OnSignal(PosixSignalContext context)
    {
        context.Cancel = true;
        stop_.Set();
    }

    private static void StartThread(ThreadStart body)
    {
        Thread thread = new Thread(body);
        thread.IsBackground = true;
        thread.Start();
    }

    private static void AcceptLoop(TcpListener listener, CommandTable table)
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                lock (clients_)
                {
                    clients_.Add(client);
                }
                StartThread(() => Serve(client, table));
            }
        }
        catch (SocketException)
        {
            // The listener was stopped.
        }
    }

    private static void Serve(TcpClient client, CommandTable table)
    {
        NetworkStream stream = client.GetStream();
        byte[] head = new byte[4];
        try
        {
            while (ReadFully(stream, head))
            {
                int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                byte[] body = new byte[length];
                if (!ReadFully(stream, body))
                {
                    break;
                }
                JObject request = JObject.Parse(Encoding.UTF8.GetString(body));
                int code = (int)request["code"];
                JObject fields = request["fields"] as JObject ?? new JObject();

                JObject answer = table.Answer(code, fields);
                answer["code"] = code;
                answer["seq"] = request["seq"];
                Console.WriteLine("[GameServer] " + code + " -> sc " + answer["sc"]);

                byte[] data = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                byte[] frame = new byte[4 + data.Length];
                frame[0] = (byte)(data.Length >> 24);
                frame[1] = (byte)(data.Length >> 16);
                frame[2] = (byte)(data.Length >> 8);
                frame[3] = (byte)data.Length;
                Buffer.BlockCopy(data, 0, frame, 4, data.Length);
                stream.Write(frame, 0, frame.Length);
            }
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is ObjectDisposedException))
            {
                Console.WriteLine("[GameServer] bad request, closing the connection: " + e.Message);
            }
        }
        client.Close();
        lock (clients_)
        {
            clients_.Remove(client);
        }
    }

    private static bool ReadFully(NetworkStream stream, byte[] buffer)
    {
        int offset = 0;
        while (offset < buffer.Length)
        {
            int n = stream.Read(buffer, offset, buffer.Length - offset);
            if (n <= 0)
            {
                return false;
            }
            offset += n;
        }
        return true;
    }

    // The slbPort of the client's settings.
    private static int DefaultPort()
    {
        string path = FindResource("PlatformMetaData.json");
        JToken port = path == null ? null : JObject.Parse(File.ReadAllText(path))["slbPort"];
        return port != null ? (int)port : FALLBACK_PORT;
    }

    // A file of the client's assets/Resources, found from here or the program's folder upwards, or
    // null.
    internal static string FindResource(string name)
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "assets", "Resources", name);
                if (File.Exists(path))
                {
                    return path;
                }
            }
        }
        return null;
    }
}
