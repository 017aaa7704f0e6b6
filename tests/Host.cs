using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// Runs the example host as a user does: console commands in, what it prints out. Each host
/// keeps its own prefs file, so a second run reads back what the first saved.
/// </summary>
sealed class Host
{
    public string Prefs = Path.Combine(Path.GetTempPath(), "wordgame-prefs-" + Guid.NewGuid() + ".txt");
    public int Seed = 1;
    public string Server;
    public string ExtraPath;

    /// <summary>Prefs as an earlier run would have saved them.</summary>
    public Host Saved(params string[] keyValues)
    {
        File.WriteAllLines(Prefs, Enumerable.Range(0, keyValues.Length / 2).Select(i => keyValues[2 * i] + "\t" + Uri.EscapeDataString(keyValues[2 * i + 1])));
        return this;
    }

    public string Run(params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["WORDGAME_PREFS"] = Prefs;
        info.Environment["WORDGAME_SEED"] = Seed.ToString();
        info.Environment.Remove("WORDGAME_SERVER");
        if (Server != null)
            info.Environment["WORDGAME_SERVER"] = Server;
        if (ExtraPath != null)
            info.Environment["PATH"] = ExtraPath + ":" + info.Environment["PATH"];
        using (Process host = Process.Start(info))
        {
            host.StandardInput.Write(string.Join("\n", commands) + "\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    /// <summary>The screen listing of the last "look".</summary>
    public static string Screen(string output) => output.Substring(System.Math.Max(0, output.LastIndexOf("scene: ")));

    /// <summary>The rack lines of the last "look", letter and cell.</summary>
    public static string[] Rack(string output) =>
        Screen(output).Split("rack:\n").Last().Split('\n').TakeWhile(l => l.StartsWith("  ")).ToArray();
}

/// <summary>The word-server stand-in on a free loopback port, with its own data folder.</summary>
sealed class WordServer : IDisposable
{
    public readonly string Data = Directory.CreateTempSubdirectory("wordgame-server").FullName;
    public readonly string Url;
    private readonly Process server;

    public WordServer(int publishedVersion = 1)
    {
        File.WriteAllText(Path.Combine(Data, "version.txt"), publishedVersion + "\n");
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "WordServer.dll") + " " + port + " " + Data)
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["WORDGAME_KEY"] = "YOUR_SECRET_KEY";
        server = Process.Start(info);
        server.StandardOutput.ReadLine();
        Url = "http://127.0.0.1:" + port;
    }

    public string List(string language, string file) =>
        File.Exists(Path.Combine(Data, "dictionary", language, file)) ? File.ReadAllText(Path.Combine(Data, "dictionary", language, file)) : "";

    public void Dispose()
    {
        server.Kill();
        server.WaitForExit();
    }
}
