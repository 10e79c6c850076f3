/*
 * Plays against the in-memory score server, which each test starts on its own free loopback port
 * and Dispose stops. The game's HTTPS requests are accepted by trusting the server's self-signed
 * certificate. PlayGamesLocalUser.SignInId and Refuse choose the account or a refusal, and
 * Player.Settle runs frames until the HTTP requests end.
 */
using System;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

public class OnlineTests : IDisposable
{
    readonly string address = Player.FreeAddress();
    readonly WebApplication server;

    public OnlineTests()
    {
        server = ScoreServer.Build("--urls", "https://" + address);
        server.Start();
        WWW.Trusted = ScoreServer.Certificate;
    }

    public void Dispose() => server.StopAsync().Wait();

    Scene SignIn(string prefs, string player = "player-1")
    {
        var scene = Player.Start(prefs, address);
        PlayGamesLocalUser.SignInId = player;
        scene.Tap("signin");
        Player.Settle();
        return scene;
    }

    /// <summary>
    /// Writes player-1's record on the server directly through update.php. SpinUntil waits for the
    /// request without running frames.
    /// </summary>
    static void ServerHas(int points, int highScore)
    {
        var form = new WWWForm();
        form.AddField("id", "player-1");
        form.AddField("points", points);
        form.AddField("high_score", highScore);
        var www = new WWW("https://studio.example/game/update.php", form);
        SpinWait.SpinUntil(() => www.isDone);
    }

    [Fact]
    public void SignInMergesScoresWithTheServer()
    {
        var prefs = Player.NewPrefs();
        var scene = SignIn(prefs);
        Assert.Equal(("player-1", 1f), (PlayerPrefs.GetString("LastLoggedUserId"), GameManager.gameManager.Progress));
        scene.Tap("signout");
        scene.Lose("play", 3);
        Player.Settle();

        // A sign-in with new prefs then loads 3 and 3, which shows that the earlier sign-in sent
        // the offline scores to the server.
        SignIn(prefs);
        SignIn(Player.NewPrefs());
        Assert.Equal((3, 3), (GameManager.gameManager.GameData.Points, GameManager.gameManager.GameData.HighScore));

        ServerHas(9, 7);
        SignIn(prefs);
        Assert.Equal((9, 7), (GameManager.gameManager.GameData.Points, GameManager.gameManager.GameData.HighScore));
        // In these steps each value ends as the larger of local and server: points go to 9 and
        // then 20, while the best score stays 7 against the server's 1.
        ServerHas(20, 1);
        SignIn(prefs);
        Assert.Equal((20, 7), (GameManager.gameManager.GameData.Points, GameManager.gameManager.GameData.HighScore));

        // Another player's sign-in starts from that player's 0 and 0, and the local prefs keep 0
        // as the best score.
        SignIn(prefs, "player-2");
        Assert.Equal((0, 0), (GameManager.gameManager.GameData.Points, GameManager.gameManager.GameData.HighScore));
        Assert.Equal(0, Player.Launch(prefs).GameData.HighScore);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RefusedOrWithoutServerPlaysOfflineWithTheLocalScores(bool refused)
    {
        var prefs = Player.NewPrefs();
        Player.Start(prefs).Lose("play", 2);
        // A fresh FreeAddress has no listener, so the sign-in finds no server.
        var scene = Player.Start(prefs, refused ? address : Player.FreeAddress());
        PlayGamesLocalUser.Refuse = refused;
        scene.Tap("signin");
        Player.Settle();
        var gameManager = GameManager.gameManager;
        Assert.Equal((true, 2, 2, ""), (gameManager.OfflineMode, gameManager.GameData.Points, gameManager.GameData.HighScore, PlayerPrefs.GetString("LastLoggedUserId")));
    }

    [Fact]
    public void ScoresReachTheServerAndPlayGames()
    {
        var scene = SignIn(Player.NewPrefs());
        scene.Lose("play", 200);
        scene.Tap("leaderboard");
        Player.Settle();
        // A score of 200 unlocks every threshold up to 200.
        var achievements = string.Join(", ", new[] { 5, 20, 30, 50, 75, 100, 120, 130, 150, 200 }.Select(n => "ACHIEVEMENT_ID_SCORE_" + n));
        Assert.Contains("leaderboard: LEADERBOARD_ID_HIGH_SCORE 200; achievements: " + achievements, Engine.Seen);

        scene = SignIn(Player.NewPrefs());
        Assert.Equal(200, GameManager.gameManager.GameData.HighScore);
        scene.Tap("signout");
        scene.Tap("leaderboard");
        Assert.Equal("leaderboard: sign in first", Engine.Seen.Last());
    }
}
