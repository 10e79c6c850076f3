/*
 * Checks when and how the game shows banners, interstitials and rewarded videos by reading what
 * the engine recorded in Engine.Seen. Each test starts a new engine with Player.Launch or
 * Player.Start. MobileAds.FailNext, MobileAds.TapNext and Advertisement.Ready are set before the
 * step they should affect, to force AdMob load failures, a tap on the next ad, or Unity Ads not
 * being ready.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Keeps only entries that start with "ad ", so banner, sound and animation entries don't
    /// affect the comparisons.
    /// </summary>
    static string[] Ads() => Engine.Seen.Where(s => s.StartsWith("ad ")).ToArray();

    [Theory]
    [InlineData(1, "banner shown Banner")]
    [InlineData(2, "banner shown SmartBanner")]
    [InlineData(0, "banner shown SmartBanner")]
    public void BannerIsMadeByBannerFormat(int format, string shown)
    {
        // The format is set before LoadGame; the expected results map 1 to Banner and both 0 and 2
        // to SmartBanner.
        Player.Launch().adData.BannerFormat = format;
        Scene.LoadGame().Tap("close");
        Assert.Equal(new[] { shown }, Engine.Seen);
    }

    [Fact]
    public void FailedLoadsAreAskedAgainThreeTimesAndTheCountStartsAgainOnClose()
    {
        Player.Launch();
        MobileAds.FailNext = 100;
        Scene.LoadGame();
        Assert.Equal(6, MobileAds.Failed);

        Player.Launch();
        MobileAds.FailNext = 2;
        var scene = Scene.LoadGame();
        // Two failures were spent while loading, so the interstitial is ready; from here every
        // request fails. The expected 5 reads as those 2 plus 3 more after the interstitial
        // closes, as the test's name describes.
        MobileAds.FailNext = 100;
        scene.Lose("play");
        for (int i = 0; i < 4; i++)
            scene.Lose();
        Assert.Equal(new[] { "ad interstitial (AdMob)" }, Ads());
        Assert.Equal(5, MobileAds.Failed);
    }

    [Theory]
    [InlineData(false, new[] { "5 ad interstitial (AdMob)", "10 ad video (Unity Ads)", "15 ad interstitial (AdMob)" })]
    [InlineData(true, new[] { "5 ad interstitial (AdMob)" })]
    public void GameOverAdsComeEveryFifthPlayByTurnsAndATappedInterstitialIsNotLoadedAgain(bool tap, string[] ads)
    {
        var scene = Player.Start();
        MobileAds.TapNext = tap;
        Advertisement.Ready = !tap;
        var shown = new System.Collections.Generic.List<string>();
        // Each play's ads are tagged with its number and Seen is cleared, so each ad counts once.
        // With tap true, the play-5 interstitial is tapped and no later ad is expected, and Ready
        // false also keeps the play-10 Unity video away.
        for (int play = 1; play <= 15; play++)
        {
            scene.Lose(play == 1 ? "play" : "replay");
            shown.AddRange(Ads().Select(ad => play + " " + ad));
            Engine.Seen.Clear();
        }
        Assert.Equal(ads, shown);
    }

    [Theory]
    [InlineData(true, false, "ad rewardedVideo (Unity Ads)")]
    [InlineData(false, true, "ad rewarded video (AdMob)")]
    [InlineData(false, false, "animation NoAdAnimation")]
    public void ContinueWithAVideo(bool unityReady, bool admobFill, string seen)
    {
        Player.Launch();
        MobileAds.FailNext = admobFill ? 0 : 100;
        Advertisement.Ready = unityReady;
        var scene = Scene.LoadGame();
        scene.Tap("play");
        scene.Answer(true);
        scene.Answer(true);
        // Two right answers give score 2, and six seconds outlast the five-second timer, so the
        // game ends.
        Engine.Run(6f);
        Engine.Seen.Clear();
        scene.Tap("video");
        Assert.Equal(new[] { seen }, Engine.Seen);
        var continued = unityReady || admobFill;
        Assert.Equal((!continued, continued ? "5" : "0", "2"), (scene.Game.GameOverScreen.activeSelf, scene.Game.TimerText.text, scene.Game.ScoreText.text));
        if (continued)
        {
            scene.Answer(true);
            Assert.Equal("3", scene.Game.ScoreText.text);
            scene.Answer(false);
            // The result is 3, not 5, so the score of 2 from before the video was not added when
            // the game continued.
            Assert.Equal(3, GameManager.gameManager.GameData.Points);
        }
    }

    [Theory]
    [InlineData(250, 50)]
    [InlineData(199, 0)]
    public void ContinueWithGems(int points, int saved)
    {
        var prefs = Player.NewPrefs();
        var scene = Player.Start(prefs);
        scene.Lose("play");
        GameManager.gameManager.GameData.Points = points;
        // Going by the numbers, at 250 the continue leaves 50 saved, so it costs 200. At 199 the
        // store opens instead, and the relaunch finds the 0 of the lost game.
        scene.Tap("gems");
        Assert.Equal((points < 200, points < 200), (scene.Game.GameOverScreen.activeSelf, scene.Game.StoreCanvas.activeSelf));
        Assert.Equal(saved, Player.Launch(prefs).GameData.Points);
    }

    [Fact]
    public void BannerClosesAndShowsAgainUntilTapped()
    {
        var scene = Player.Start();
        scene.Tap("close");
        scene.Tap("play");
        scene.Tap("home");
        scene.Tap("close");
        scene.Lose("play", 5);
        scene.Tap("video");
        scene.Tap("tapbanner");
        scene.Tap("close");
        Assert.Equal(new[] { "shown", "gone", "shown", "gone", "shown", "gone" }, Engine.Seen.Where(s => s.StartsWith("banner")).Select(s => s.Split(' ')[1]));
    }
}
