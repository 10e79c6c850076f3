// Test helpers: start the game as the start does, with its own PlayerPrefs file and server address, and play it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Player
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <summary>The first scene, on a new engine; requests go to the server's address, where one is given.</summary>
    public static GameManager Launch(string prefs = null, string server = null)
    {
        Engine.Reset();
        WWW.Server = server;
        PlayerPrefs.FilePath = prefs ?? NewPrefs();
        return Scene.LoadGameManager();
    }

    public static Scene Start(string prefs = null, string server = null)
    {
        Launch(prefs, server);
        return Scene.LoadGame();
    }

    public static void Tap(this Scene scene, string word)
    {
        Assert.True(scene.Press(word));
        Engine.Frame(0.02f);
    }

    /// <summary>The question's numbers and operator, the result it states and the true result.</summary>
    public static (int a, string op, int b, int stated, int result) Parse(string question)
    {
        var t = question.Split(' ', '\n');
        int a = int.Parse(t[0]), b = int.Parse(t[2]);
        return (a, t[1], b, int.Parse(t[4]), t[1] switch { "+" => a + b, "-" => a - b, "\u00D7" => a * b, _ => a / b });
    }

    /// <summary>Whether the question's statement is true.</summary>
    public static bool Truth(string question)
    {
        var q = Parse(question);
        return q.stated == q.result;
    }

    public static void Answer(this Scene scene, bool right) =>
        scene.Tap((Truth(scene.Game.MathText.text) == right).ToString().ToLower());

    /// <summary>Starts a game with the word, gets the score with right answers, and loses it.</summary>
    public static void Lose(this Scene scene, string word = "replay", int score = 0)
    {
        scene.Tap(word);
        for (int i = 0; i < score; i++)
            scene.Answer(true);
        scene.Answer(false);
        Engine.Run(0.6f);
    }

    /// <summary>Runs frames until nothing waits, for what takes real time (HTTP).</summary>
    public static void Settle()
    {
        for (int i = 0; Engine.Busy && i < 1000; i++)
        {
            Engine.Frame(0.02f);
            Thread.Sleep(5);
        }
    }

    public static string FreeAddress()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return "127.0.0.1:" + port;
    }
}
