/*
 * Checks the quiz itself: a question stating a result that the player marks true or false, the
 * five-second timer, scoring, level-ups, game over and the saved points and best score. Each test
 * plays through Player's Tap, Answer and Lose, then reads the game's UI objects, PlayerPrefs and
 * Engine.Seen.
 */
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void FirstLaunchStartsAtZeroAndKeepsScoresAcrossLaunches()
    {
        var prefs = Player.NewPrefs();
        var scene = Player.Start(prefs);
        var gameManager = GameManager.gameManager;
        Assert.Equal((0, 0, 1, 1f), (gameManager.GameData.Points, gameManager.GameData.HighScore, PlayerPrefs.GetInt("OpenTime"), gameManager.Progress));
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        scene.Lose("play", 3);

        // Relaunching with the same prefs file keeps points and best score at 3 and counts a
        // second opening.
        gameManager = Player.Launch(prefs);
        Assert.Equal((3, 3, 2), (gameManager.GameData.Points, gameManager.GameData.HighScore, PlayerPrefs.GetInt("OpenTime")));
    }

    [Fact]
    public void PlayAsksAnAdditionAtFullTime()
    {
        var scene = Player.Start();
        scene.Tap("play");
        // Operands are single digits and the stated result may miss by 1 or 2, so 0 + 1 can be
        // stated as -1; this is why the minus sign is optional.
        Assert.Matches(new Regex(@"^\d \+ \d\n= -?\d+$"), scene.Game.MathText.text);
        Assert.Equal(("0", "5"), (scene.Game.ScoreText.text, scene.Game.TimerText.text));
        Assert.True(scene.Game.StartTimer.activeSelf);
        Assert.Equal(new[] { "sound tap" }, Engine.Seen);
    }

    [Fact]
    public void RightAnswersScoreRefillTheTimerAndLevelUp()
    {
        var scene = Player.Start();
        scene.Tap("play");
        scene.Answer(true);
        // A right answer refills the timer to 5, and after 2 seconds it reads 3; the next answer
        // brings it back to 5.
        Engine.Run(2f);
        Assert.Equal(("1", "3"), (scene.Game.ScoreText.text, scene.Game.TimerText.text));
        scene.Answer(true);
        Assert.Equal(("2", "5"), (scene.Game.ScoreText.text, scene.Game.TimerText.text));
        Assert.Equal(new[] { "sound tap", "sound correct", "sound correct" }, Engine.Seen);

        // operators[s] holds the operator asked at score s; indices 0 and 1 stay null, which the
        // DoesNotContain checks allow.
        var operators = new string[61];
        for (int score = 2; score < 60; score++)
        {
            operators[score] = scene.Game.MathText.text.Split(' ')[1];
            scene.Answer(true);
        }
        Assert.All(operators[2..5], o => Assert.Equal("+", o));
        Assert.DoesNotContain("\u00D7", operators[..15]);
        Assert.DoesNotContain("\u00F7", operators[..25]);
        Assert.Equal(12, Engine.Seen.Count(s => s == "animation LevelUp"));
        Assert.Equal(2f, GameManager.gameManager.PlayTime);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WrongAnswerOrTimeoutEndsTheGame(bool timeout)
    {
        var scene = Player.Start();
        scene.Tap("play");
        scene.Answer(true);
        scene.Answer(true);
        var question = scene.Game.MathText.text;
        if (timeout)
            Engine.Run(5.2f);
        else
            scene.Answer(false);
        Assert.Contains("sound wrong", Engine.Seen);
        Assert.False(scene.Game.GameOverScreen.activeSelf);

        Engine.Run(0.5f);
        Assert.True(scene.Game.GameOverScreen.activeSelf);
        Assert.Equal((question, "2", "Best Score: 2"), (scene.Game.GameOverScoreMath.text, scene.Game.GameOverScoreText.text, scene.Game.GameOverHighScoreText.text));
        // The answer sprite is named "true" or "false" after the missed question's truth.
        Assert.Equal(Player.Truth(question).ToString().ToLower(), scene.Game.GameOverAnswer.sprite.name);
    }

    [Fact]
    public void ReplayAndTheHomeButtons()
    {
        var scene = Player.Start();
        scene.Lose("play", 1);
        // At game over, "home" leaves the home screen hidden; "home2" below is the button that
        // returns there.
        scene.Tap("home");
        Assert.False(scene.Game.HomeScreen.activeSelf);

        scene.Tap("replay");
        Assert.Equal((false, "0"), (scene.Game.GameOverScreen.activeSelf, scene.Game.ScoreText.text));
        scene.Answer(true);
        scene.Tap("home");
        Assert.Equal((true, false), (scene.Game.HomeScreen.activeSelf, scene.GamePage.activeSelf));

        scene.Lose("play");
        scene.Tap("home2");
        Assert.Equal((true, false, false), (scene.Game.HomeScreen.activeSelf, scene.GamePage.activeSelf, scene.Game.GameOverScreen.activeSelf));
    }

    [Fact]
    public void GetMathKeepsItsRules()
    {
        var scene = Player.Start();
        scene.Tap("play");
        // Twenty-five right answers reach the score from which division may appear, so all four
        // operators can be drawn.
        for (int i = 0; i < 25; i++)
            scene.Answer(true);

        var run = 0;
        var last = false;
        var operators = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 2000; i++)
        {
            var (a, op, b, stated, result) = Player.Parse(scene.Game.GetMath());
            if (op == "\u00F7")
                Assert.Equal(0, a % b);
            Assert.Contains(System.Math.Abs(stated - result), stated == result ? new[] { 0 } : new[] { 1, 2 });
            // This parses as (stated == result) == last, so run grows while the truth value
            // repeats. For example, true, true, true gives 3, and a fourth true would make 4 and
            // fail.
            run = stated == result == last ? run + 1 : 1;
            last = stated == result;
            Assert.InRange(run, 1, 3);
            operators.Add(op);
        }
        Assert.Equal(4, operators.Count);
    }
}
