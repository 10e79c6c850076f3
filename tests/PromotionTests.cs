/*
 * Checks the promotion of another game. A local web app serves an ad image, adData points the game
 * to it, and the test follows the image download, the download dialog and its store link.
 */
using System;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using UnityEngine;
using Xunit;

public class PromotionTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NewGameImageDialogAndStoreLink(bool installed)
    {
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR4nGP4z8AAQQxwFgBB0gX7h/C5SAAAAABJRU5ErkJggg==");
        var url = "http://" + Player.FreeAddress();
        using var images = WebApplication.Create(new[] { "--urls", url });
        images.MapGet("/ad.png", () => Results.Bytes(png, "image/png"));
        images.Start();

        // When NewGamePackage is the game's own identifier, no image download is expected.
        var adData = Player.Launch().adData;
        (adData.IsNewGameAvailable, adData.NewGamePackage, adData.AdImageLink) = (true, installed ? Application.identifier : "com.example.next", url + "/ad.png");
        var scene = Scene.LoadGame();
        Player.Settle();
        Assert.Equal(!installed, scene.Download.AdImageDownloadState);
        if (installed)
            return;
        Assert.Equal((3, 2), (scene.Download.AdImage.sprite.texture.width, scene.Download.AdImage.sprite.texture.height));

        scene.Tap("close");
        scene.Lose("play");
        scene.Tap("replay");
        Assert.True(scene.Download.DownloadDialog.activeSelf);
        scene.Tap("download");
        // Tapping download marks the game as rated and opens the market link for the promoted
        // package.
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        scene.Tap("close");
        Assert.False(scene.Download.DownloadDialog.activeSelf);
        scene.Lose();
        Assert.False(scene.Download.DownloadDialog.activeSelf);
        // After being closed, the dialog skips the next replay and shows again on the one after.
        scene.Lose();
        Assert.True(scene.Download.DownloadDialog.activeSelf);
        Assert.Equal(new[] { "banner shown SmartBanner", "banner gone", "url market://details?id=com.example.next", "banner shown SmartBanner", "banner shown SmartBanner", "banner gone" },
            Engine.Seen.FindAll(s => s.StartsWith("banner") || s.StartsWith("url")));
    }
}
