using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The stand-in game server (stubs/GameServer), started once for the test run on a free port of
/// 127.0.0.1; Connect points the client's settings at it.
/// </summary>
public static class Server
{
    private static Process process_;
    private static int port_;

    public static void Connect()
    {
        if (process_ == null)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port_ = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string dll = Path.Combine(AppContext.BaseDirectory, "server", "GameServer.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port_);
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            process_ = Process.Start(info);
            process_.StandardOutput.ReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => { if (!process_.HasExited) process_.Kill(); };
        }
        PlatformMetaData.Instance.slbHost = "127.0.0.1";
        PlatformMetaData.Instance.slbPort = port_;
    }
}
