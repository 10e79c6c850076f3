// The engine's part of the start and the tests: builds what the two scenes hold, presses the button that the
// scene wires to each word, and tells what the player sees.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public GameObject GamePage;
    public GameController Game;
    public DownloadManager Download;

    /// <summary>The first scene: the GameManager, whose Start runs before the game scene loads; frames run until its Progress reaches 1.</summary>
    public static GameManager LoadGameManager()
    {
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        while (gameManager.Progress < 1f)
            Engine.Frame(0.02f);
        return gameManager;
    }

    /// <summary>The game scene, then its first frame, in which the Start of every shown object runs; the game page's waits until it is shown.</summary>
    public static Scene LoadGame()
    {
        var scene = new Scene();
        new GameObject("AdManager").AddComponent<AdManager>();
        scene.Download = new GameObject("DownloadManager").AddComponent<DownloadManager>();
        scene.Download.AdImage = Add<Image>("AdImage");
        scene.Download.DownloadDialog = Hidden("DownloadDialog");
        var sound = new GameObject("SoundManger").AddComponent<SoundManger>();
        sound.Source = sound.gameObject.AddComponent<AudioSource>();
        (sound.TapSound, sound.CorrectSound, sound.WrongSound) = (new AudioClip { name = "tap" }, new AudioClip { name = "correct" }, new AudioClip { name = "wrong" });
        new GameObject("FacebookManager").AddComponent<FacebookManager>();

        scene.GamePage = Hidden("GamePage");
        var game = scene.Game = scene.GamePage.AddComponent<GameController>();
        game.StartTimer = Hidden("StartTimer");
        game.ProgressBar = new GameObject("ProgressBar").transform;
        (game.MathText, game.ScoreText, game.TimerText) = (Add<Text>("MathText"), Add<Text>("ScoreText"), Add<Text>("TimerText"));
        game.GameOverScreen = Hidden("GameOverScreen");
        (game.GameOverScoreMath, game.GameOverScoreText, game.GameOverHighScoreText) = (Add<Text>("GameOverScoreMath"), Add<Text>("GameOverScoreText"), Add<Text>("GameOverHighScoreText"));
        game.GameOverAnswer = Add<Image>("GameOverAnswer");
        game.GameOverAnswerSprites = new[] { Blank("false"), Blank("true") };
        game.HomeScreen = new GameObject("HomeScreen");
        game.GamePageAnimator = scene.GamePage.AddComponent<Animator>();
        (game.LevelUp, game.NoAdAnimation) = (Add<Animation>("LevelUp"), Add<Animation>("NoAdAnimation"));
        game.StoreCanvas = Hidden("StoreCanvas");
        Engine.Frame(0.02f);
        return scene;
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.ETC2_RGBA8, false), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
        sprite.name = name;
        return sprite;
    }

    /// <summary>Presses the button that the scene wires to the word; false for a word that names none.</summary>
    public bool Press(string word)
    {
        Action press = word switch
        {
            "play" => () => { Game.HomeScreen.SetActive(false); GamePage.SetActive(true); Game.StartPlay(false); },
            "true" => () => Game.AnswerButtonAction(true),
            "false" => () => Game.AnswerButtonAction(false),
            "replay" => () => Game.StartPlay(true),
            "home" => Game.HomeButtonAction,
            "home2" => Game.HomeButtonAction2,
            "video" => Game.RewardContinueButton,
            "gems" => Game.ContinueWithGems,
            "leaderboard" => Game.Leaderboard,
            "signin" => GameManager.gameManager.SignIn,
            "signout" => GameManager.gameManager.SignOut,
            "download" => Download.DownloadGameButton,
            "close" => () => { Download.DownloadDialog.SetActive(false); Download.ResuesumeBanner(); },
            "tapbanner" => () => BannerView.Shown?.Tap(),
            _ => null,
        };
        press?.Invoke();
        return press != null;
    }

    /// <summary>The screens shown, their texts, and what was seen or heard since the last call.</summary>
    public string Show()
    {
        var screens = new[] { Game.HomeScreen, GamePage, Game.GameOverScreen, Game.StoreCanvas, Download.DownloadDialog };
        var shown = "[" + string.Join(", ", screens.Where(s => s.activeSelf).Select(s => s.name)) + "]";
        if (Game.HomeScreen.activeSelf)
            shown += $" points {GameManager.gameManager.GameData.Points} | best score {GameManager.gameManager.GameData.HighScore}";
        if (GamePage.activeSelf)
            shown += $" {Game.MathText.text.Replace("\n", " ")} | score {Game.ScoreText.text} | timer {Game.TimerText.text}" + (Game.StartTimer.activeSelf ? " | start timer" : "");
        if (Game.GameOverScreen.activeSelf)
            shown += $"\ngame over: {Game.GameOverScoreMath.text.Replace("\n", " ")} | score {Game.GameOverScoreText.text} | statement {Game.GameOverAnswer.sprite.name} | {Game.GameOverHighScoreText.text}";
        foreach (var seen in Engine.Seen)
            shown += "\n" + seen;
        Engine.Seen.Clear();
        return shown;
    }
}
