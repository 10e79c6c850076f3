// The start: does the engine's part for the game's scripts. Loads the GameManager, then the game scene, and
// reads one word a line (play, true, false, replay, home, home2, video, gems, leaderboard, signin, signout,
// download, close, tapbanner, wait N, quit). Frames run for the real time that passes; after each line it
// prints what the player sees.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

var clock = Stopwatch.StartNew();
void Catch()
{
    for (var time = clock.Elapsed.TotalSeconds; time > 0; time -= 0.02)
        Engine.Frame((float)Math.Min(time, 0.02));
    clock.Restart();
}
void Pass(double seconds)
{
    var end = DateTime.Now.AddSeconds(seconds);
    while (DateTime.Now < end || (Engine.Busy && DateTime.Now < end.AddSeconds(10)))
    {
        Thread.Sleep(20);
        Catch();
    }
}

Scene.LoadGameManager();
Console.WriteLine("launch " + PlayerPrefs.GetInt("OpenTime"));
var scene = Scene.LoadGame();
Console.WriteLine(scene.Show());
string line;
while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
{
    Catch();
    var wait = line.StartsWith("wait ") && double.TryParse(line[5..], out var seconds) ? seconds : 0;
    if (wait == 0 && !scene.Press(line))
    {
        Console.WriteLine("no button: " + line);
        continue;
    }
    Pass(wait);
    Console.WriteLine("> " + line + "\n" + scene.Show());
}
