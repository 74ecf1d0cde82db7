using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The stand-in game server (stubs/GameServer) on a free port of 127.0.0.1: each test gets one fresh
/// from player.json (World.Fresh stops the last), and Connect points the client's settings at it.
/// </summary>
public static class Server
{
    private static Process process_;
    private static int port_;

    static Server()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, args) => Stop();
    }

    public static void Stop()
    {
        if (process_ != null && !process_.HasExited)
        {
            process_.Kill();
            process_.WaitForExit();
        }
        process_ = null;
    }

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
        }
        PlatformMetaData.Instance.slbHost = "127.0.0.1";
        PlatformMetaData.Instance.slbPort = port_;
    }
}
