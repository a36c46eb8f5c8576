// Helpers that drive the example's host as a player does, and read what the game shows and logs.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

static class Play
{
    /// <summary>Starts writing the game's log to a fresh buffer.</summary>
    public static StringWriter Log()
    {
        StringWriter log = new StringWriter();
        Console.SetError(log);
        return log;
    }

    public static int Count(this StringWriter log, string text)
    {
        string all = log.ToString();
        int count = 0;
        for (int at = all.IndexOf(text); at >= 0; at = all.IndexOf(text, at + 1)) count++;
        return count;
    }

    public static string Do(this Host host, params string[] commands)
    {
        return string.Concat(commands.Select(host.Execute));
    }

    /// <summary>The text at a path under the canvas, or null when it is not on screen.</summary>
    public static string Text(this Host host, string path)
    {
        Transform t = host.Scene.Canvas.Find(path);
        return t != null && t.gameObject.activeInHierarchy ? t.GetComponent<Text>().text : null;
    }

    public static bool Shown(this Host host, string path)
    {
        Transform t = host.Scene.Canvas.Find(path);
        return t != null && t.gameObject.activeInHierarchy;
    }

    public static void ClaimDailyBonus(this Host host)
    {
        host.Do("click Receive", "click ShowGift/Close", "click Ok");
    }

    /// <summary>Lands on the first platform of that type of the building below the ball.</summary>
    public static string Land(this Host host, TerraceType type)
    {
        int index = Host.Platforms(host.BuildingBelow()).FindIndex(p => p.terraceType == type);
        return host.Execute("land " + index);
    }

    /// <summary>Stage run to a score of 6, passing 2, bouncing, passing 2 and dying.</summary>
    public static void ScoreSixAndDie(this Host host)
    {
        host.Do("click StageMode", "wait 1", "pass", "pass");
        host.Land(TerraceType.Security);
        host.Do("pass", "pass");
        host.Land(TerraceType.Obstacle);
    }
}

/// <summary>
/// A loopback stand-in for the ad-configuration server with the answers a test needs, reached, as
/// in the README's start command, through the HTTP proxy setting.
/// </summary>
sealed class ConfigServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    public readonly List<string> Requests = new List<string>();

    public ConfigServer(string country, string advlist)
    {
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Task.Run(async () =>
        {
            while (true)
            {
                using (TcpClient client = await listener.AcceptTcpClientAsync())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string target = reader.ReadLine().Split(' ')[1];
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    lock (Requests) Requests.Add(target);
                    string body = target.Contains("/advertise/getcountry") ? country : advlist;
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nConnection: close\r\nContent-Length: "
                        + System.Text.Encoding.UTF8.GetByteCount(body) + "\r\n\r\n" + body);
                    await stream.WriteAsync(answer);
                }
            }
        });
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
