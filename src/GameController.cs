/*
 * Runs a true-or-false arithmetic quiz. GetMath builds a statement such as "3 + 4\n= 8" and
 * records in Answer whether it is true, and AnswerButtonAction checks the player's true/false
 * press against it. Each correct answer raises Score and refills the per-question countdown that
 * Update drains; at set scores it also unlocks operators, shortens GameManager.PlayTime or widens
 * operands. A wrong press or an expired timer runs the same end-of-run steps: credit points,
 * report achievements and the best score, save with a 420 shift, push to the server, then call
 * GameOver half a second later. RewardPlayer and ContinueWithGems resume a run with Score kept,
 * while StartPlay starts a new one.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static reference assigned in Start so other scripts can reach this instance; it is null
    /// until Start has run.
    /// </summary>
    public static GameController gameController;
    public GameObject StartTimer;
    public Transform ProgressBar;
    public Text MathText;
    public Text ScoreText;
    public Text TimerText;
    public GameObject GameOverScreen;
    public Text GameOverScoreMath;
    public Image GameOverAnswer;
    public Sprite[] GameOverAnswerSprites;
    public Text GameOverScoreText;
    public Text GameOverHighScoreText;
    public GameObject HomeScreen;
    public Animator GamePageAnimator;
    public Animation LevelUp;
    public Animation NoAdAnimation;
    public GameObject StoreCanvas; // refer :DashBoard: Store


    /// <summary>
    /// Whether the statement on screen is true; GetMath sets it, and AnswerButtonAction and
    /// GameOver read it.
    /// </summary>
    private bool Answer;
    /// <summary>
    /// Drives the countdown in Update. Only a correct answer sets it true, so the clock does not
    /// run on the first question of a run, or after a continue, until the player answers one right.
    /// </summary>
    public bool isPlaying;
    private int Score;
    /// <summary>
    /// Starts 420 above Score and rises with it on every correct answer; the end-of-run steps zero
    /// Score only when this gap is no longer 420.
    /// </summary>
    private int ScoreOffset;
    private int CreditedScore; // Score already added to the points before a continue
    /// <summary>
    /// Seconds left for the current question; each correct answer refills it from
    /// GameManager.PlayTime.
    /// </summary>
    private float timer;
    /// <summary>
    /// Starts at 1 in Start and is raised by StartPlay; GameOver tests it against AdFrequency.
    /// </summary>
    private int PlayCount; // Increment after every Play once
    /// <summary>
    /// Exclusive upper bound for the operator pick in GetMath: 1 allows only addition, 2 adds
    /// subtraction, 3 adds multiplication and 4 adds division.
    /// </summary>
    private int OperationChooserLimit;
    /// <summary>
    /// Exclusive upper bound for addition and subtraction operands, so 5 gives operands from 0 to
    /// 4.
    /// </summary>
    private int OperandLimit;

    /// <summary>
    /// Flips on each GameOver that passes the ad check, which alternates the flag passed to ShowAd.
    /// </summary>
    private bool InShown;
    /// <summary>
    /// Blocks answers and HomeButtonAction from the end of a run until RewardPlayer or StartPlay
    /// clears it.
    /// </summary>
    private bool WrongAnswered;

    /// <summary>
    /// Set when a banner was closed here, so that RewardPlayer or a later replay can show it again.
    /// </summary>
    private bool BannerClosed;
    /// <summary>
    /// Set when a replay showed the new-game dialog; the next replay clears it, so the dialog
    /// appears on at most every other replay.
    /// </summary>
    private bool NewGameShown;

    /// <summary>
    /// Length of the current run of true statements from GetMath; each counter is zeroed whenever
    /// the other one grows.
    /// </summary>
    private int _rightCount;
    private int _wrongCount; // to create math logic

    /// <summary>
    /// Registers the singleton and seeds run state; PlayCount starts at 1, so the first StartPlay
    /// makes it 2. The PlayerPrefs "PlayTime" key is a counter raised here and in StartPlay,
    /// separate from GameManager.PlayTime.
    /// </summary>
    private void Start()
    {

        gameController = this;
        isPlaying = false;
        Score = 0;
        ScoreOffset = 420;
        PlayCount = 1;
        
        PlayerPrefs.SetInt("PlayTime", PlayerPrefs.GetInt("PlayTime") + 1);
    }

    /// <summary>
    /// Returns to the home screen, but is ignored while WrongAnswered is set. Deactivating this
    /// object also stops Update.
    /// </summary>
    public void HomeButtonAction()
    {
        if (WrongAnswered)
            return; // Disable

        
        SoundManger.soundManger.ButtonTapSound();

        HomeScreen.SetActive(true);
        GameOverScreen.SetActive(false);
        gameObject.SetActive(false);
      
        // Stop Game
        isPlaying = false;

        AdManager.adManager.CloseBanner();
        BannerClosed = false;
    }

    /// <summary>
    /// Same as HomeButtonAction but without the WrongAnswered guard, so it also works from the
    /// game-over screen.
    /// </summary>
    public void HomeButtonAction2()
    {
        
            SoundManger.soundManger.ButtonTapSound();

            HomeScreen.SetActive(true);
            GameOverScreen.SetActive(false);
            gameObject.SetActive(false);

            isPlaying = false;

        AdManager.adManager.CloseBanner();
        BannerClosed = false;
    }

    /// <summary>
    /// Asks AdManager for a rewarded video and plays NoAdAnimation when it reports that none was
    /// shown.
    /// </summary>
    public void RewardContinueButton()
    {
        bool adShown = AdManager.adManager.ShowRewardedVideo();

        if (!adShown)
            NoAdAnimation.Play();
    }

    /// <summary>
    /// Resumes the ended run: it hides the game-over screen, refills the timer to the current
    /// PlayTime and clears WrongAnswered. Score, CreditedScore and the level settings keep their
    /// values, and the missed statement stays on screen. The countdown waits for the next correct
    /// answer, because isPlaying is still false.
    /// </summary>
    public void RewardPlayer()
    {
        
            // Shows again a banner that an achievement report closed.
            if (BannerClosed)
            {
                BannerClosed = false;
                AdManager.adManager.ShowBanner();
            }

            GameOverScreen.SetActive(false);

            TimerText.text = Mathf.Round(GameManager.gameManager.PlayTime).ToString();
            timer = GameManager.gameManager.PlayTime;
            ProgressBar.localScale = new Vector3(1f, 1f, 1f);

            // Set this false Only after a call to Reward user button is made
            WrongAnswered = false;
    }

    /// <summary>
    /// Continues for 200 points and opens the store when the player has fewer. Example: a balance
    /// of 250 drops to 50 and is stored as 470.
    /// </summary>
    public void ContinueWithGems()
    {
        if (GameManager.gameManager.GameData.Points >= 200)
        {
            RewardPlayer();

            GameManager.gameManager.GameData.Points -= 200;

            // PlayerPrefs holds points shifted up by 420; GameManager subtracts 420 when it reads
            // them back.
            PlayerPrefs.SetInt("Points", GameManager.gameManager.GameData.Points + 420);

            GameManager.gameManager.ServerUpdate();

        }
        else
            StoreCanvas.SetActive(true);
    }

    /// <summary>
    /// Plays the tap sound and opens the platform leaderboard UI.
    /// </summary>
    public void Leaderboard()
    {
        
            SoundManger.soundManger.ButtonTapSound();
            Social.ShowLeaderboardUI();
            
    }

    /// <summary>
    /// Builds the next statement, sets Answer and returns the text. Random.Range with int bounds
    /// excludes the upper bound, so the limits here are exclusive.
    /// </summary>
    public string GetMath()
    {
        int a1 = Random.Range(0, OperandLimit);
        int a2 = Random.Range(0, OperandLimit);
        int resultNumber;
        string operatorType;

        int chooserNumber = Random.Range(0, OperationChooserLimit);
        if (chooserNumber == 0)
        {
            operatorType = " + ";
            resultNumber = a1 + a2;
        }
        else if (chooserNumber == 1)
        {
            operatorType = " - ";
            // Subtraction can give a negative result, for example 1 - 4 = -3.
            resultNumber = a1 - a2;
        }
        else if (chooserNumber == 2)  // Multiplication, limited to factors below 6
        {
            // Multiplication ignores OperandLimit, so its factors stay between 0 and 5 at every
            // level.
            a1 = Random.Range(0, 6);
            a2 = Random.Range(0, 6);
            operatorType = " \x00D7 ";
            resultNumber = a1 * a2;
        }
        else // Division
        {
            // Divisor and quotient are each 1 to 5, never 0. a1 becomes their product so the
            // division is exact: 3 and 4 give 12 / 4 = 3.
            a1 = Random.Range(1, 6);
            a2 = Random.Range(1, 6);
            a1 = a1 * a2;   // Multiply to avoid float result
            operatorType = " \x00F7 ";

            resultNumber = a1 / a2;
        }


        // At most three right or three wrong statements in a row
        int answerChooser = Random.Range(0, 2);

        // After three true statements in a row the next one is forced false, and after three false
        // ones it is forced true.
        if (_rightCount >= 3)
            answerChooser = 1;
        else 
            if (_wrongCount >= 3)
                answerChooser = 0;

        if (answerChooser == 0)
        {
            _rightCount++;
            _wrongCount = 0;
            Answer = true;
        }
        else
        {
            _wrongCount++;
            _rightCount = 0;
            Answer = false;

            int opSign = Random.Range(0, 2);
            // Moves the result by 1 or 2 in either direction, so a false statement never shows the
            // true value: 2 + 3 may show 3, 4, 6 or 7.
            int differential = Random.Range(1, 3);
            if (opSign == 0)
                resultNumber -= differential;
            else
                resultNumber += differential;
        }


        // Make Question with Return
        return a1.ToString() + operatorType + a2.ToString() + "\n= " + resultNumber.ToString();


    }

    /// <summary>
    /// Starts a new run at addition only, with operands from 0 to 4 and a 5 second timer, and
    /// zeroes Score and CreditedScore. replay false shows StartTimer; replay true handles the
    /// banner and the new-game dialog instead.
    /// </summary>
    public void StartPlay(bool replay)
    {
        WrongAnswered = false;
        OperandLimit = 5;
        GameManager.gameManager.PlayTime = 5.0f;
        OperationChooserLimit = 1;
        PlayerPrefs.SetInt("PlayTime", PlayerPrefs.GetInt("PlayTime") + 1);
        PlayCount++;

        SoundManger.soundManger.ButtonTapSound();

        if (!replay)
        {
            StartTimer.SetActive(true);
        }
        else
        {
            // Shows a closed banner again only when the previous replay showed the new-game
            // dialog.
            if (BannerClosed && NewGameShown)
            {
                BannerClosed = false;
                AdManager.adManager.ShowBanner();
            }
        }

        

        // New Game advertisement Dialog to be loaded
        if (replay)
        {
            // Shows the dialog when its image has downloaded and it was not shown on the previous
            // replay; otherwise the flag is cleared, so with the image ready the dialog appears on
            // every other replay.
            if (DownloadManager.downloadManager.AdImageDownloadState && !NewGameShown)
            {
                DownloadManager.downloadManager.ShowDownloadDialog();
                NewGameShown = true;

                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }
            else
                NewGameShown = false;
        }

        MathText.text = GetMath();

        Score = 0;
        // Score and ScoreOffset restart 420 apart, which is the gap the end-of-run checks compare
        // against.
        ScoreOffset = 420;
        CreditedScore = 0;
        ScoreText.text = Score.ToString();

        TimerText.text = Mathf.Round(GameManager.gameManager.PlayTime).ToString();
        timer = GameManager.gameManager.PlayTime;
        ProgressBar.localScale = new Vector3(1f, 1f, 1f);

        // Unity's object truth test skips this step when the reference is unassigned or destroyed.
        if (GameOverScreen)
            GameOverScreen.SetActive(false);
    }

    /// <summary>
    /// answer is the player's claim that the statement is true or false, and a match counts as
    /// correct. The call is ignored while WrongAnswered is set.
    /// </summary>
    public void AnswerButtonAction(bool answer)
    {
        // Question Working
        if (WrongAnswered)
            return;

        if (answer == Answer)
        {
            // The first correct answer starts the countdown in Update.
            isPlaying = true;
            MathText.text = GetMath();
            

            Score++;
            ScoreOffset++;
            ScoreText.text = Score.ToString();

            SoundManger.soundManger.PlayCorrectSound();

            // Every 5 points shows a level-up. Subtraction unlocks at 5, multiplication at 15 and
            // division at 25. PlayTime drops by a second at 10, 20 and 30, going from 5 to 4, 3
            // and 2. From 35 to 60, OperandLimit grows to 11, giving operands from 0 to 10.
            if (Score == 5)
            {
                ShowLevelUpMessage();
                OperationChooserLimit = 2;
            }
            else
                if (Score == 10)
            {
                ShowLevelUpMessage();
                
                GameManager.gameManager.PlayTime -= 1.0f;
            }
            else
                if (Score == 15)
            {
                ShowLevelUpMessage();
                OperationChooserLimit = 3;
            }
            else
                if (Score == 20)
            {
                ShowLevelUpMessage();
                
                GameManager.gameManager.PlayTime -= 1.0f;
            }
            else
                if (Score == 25)
            {
                ShowLevelUpMessage();
                OperationChooserLimit = 4;
            }
            else
                if (Score == 30)
            {
                ShowLevelUpMessage();
                
                GameManager.gameManager.PlayTime -= 1.0f;
            }
            else
                 if (Score == 35)
            {
                ShowLevelUpMessage();
                OperandLimit++;
            }
            else
                  if (Score == 40)
            {
                ShowLevelUpMessage();
                OperandLimit++;
            }
            else
                  if (Score == 45)
            {
                ShowLevelUpMessage();
                OperandLimit++;
            }
            else
                  if (Score == 50)
            {
                ShowLevelUpMessage();
                OperandLimit++;
            }
            else
                  if (Score == 55)
            {
                ShowLevelUpMessage();
                OperandLimit++;
            }
            else
                  if (Score == 60)
            {
                OperandLimit++;
                ShowLevelUpMessage();
            }

            // Refills the timer to PlayTime, which the schedule above may just have shortened.
            timer = GameManager.gameManager.PlayTime;
            TimerText.text = Mathf.Round(timer).ToString();
            ProgressBar.localScale = new Vector3(1f, 1f, 1f);
        }
        else // Answer was wrong
        {
            // Ends the run: stops the timer and blocks further answers until a continue or a new
            // run.
            isPlaying = false;
            WrongAnswered = true;
            SoundManger.soundManger.PlayWrongSound();
            // Enables the page animator and rebinds it so that its animation plays from the start.
            GamePageAnimator.enabled=true;
            GamePageAnimator.Rebind();

            if (ScoreOffset - Score != (420)) // If a Life was in play, no set ot its start 
                Score = 0;   // Wrong answered - Score reset

            // Only the score earned since the last credit is added. A run that ends at 7, is
            // continued and then ends at 10 adds 7 and then 3.
            GameManager.gameManager.GameData.Points += Score - CreditedScore;
            CreditedScore = Score;
            // Local points are stored 420 above their value.
            PlayerPrefs.SetInt("Points", GameManager.gameManager.GameData.Points + 420);

            // Each achievement is reported once Score reaches its threshold while the stored
            // HighScore is still below it. HighScore is updated only afterwards, so a run that
            // ends at 25 from a best of 0 reports both 5 and 20. Each report also closes the
            // banner and sets BannerClosed.
            if (Score >= 5 && GameManager.gameManager.GameData.HighScore < 5)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_5", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }
            if (Score >= 20 && GameManager.gameManager.GameData.HighScore < 20)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_20", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }
            if (Score >= 30 && GameManager.gameManager.GameData.HighScore < 30)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_30", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 50 && GameManager.gameManager.GameData.HighScore < 50)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_50", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 75 && GameManager.gameManager.GameData.HighScore < 75)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_75", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 100 && GameManager.gameManager.GameData.HighScore < 100)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_100", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 120 && GameManager.gameManager.GameData.HighScore < 120)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_120", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 130 && GameManager.gameManager.GameData.HighScore < 130)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_130", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 150 && GameManager.gameManager.GameData.HighScore < 150)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_150", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 200 && GameManager.gameManager.GameData.HighScore < 200)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_200", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            // A new best goes into GameData, into PlayerPrefs with the 420 shift, and to the
            // leaderboard.
            if (GameManager.gameManager.GameData.HighScore < Score)
            {
                GameManager.gameManager.GameData.HighScore = Score;
               
                PlayerPrefs.SetInt("HighScore", Score + 420);

                Social.ReportScore(Score, "LEADERBOARD_ID_HIGH_SCORE", (bool success) =>
                {
                    return;
                });
            }
            // Sends the credited points and the best score to the server.
            GameManager.gameManager.ServerUpdate();
            // Shows the game-over screen half a second later, after the wrong-answer sound and
            // animation have started.
            Invoke("GameOver", 0.5f);
        }
    }

    /// <summary>
    /// Plays the level-up animation; AnswerButtonAction calls it at each 5-point step.
    /// </summary>
    public void ShowLevelUpMessage()
    {
        LevelUp.Play();
    }

    /// <summary>
    /// Fills the game-over screen with the missed statement, Score and best score. When PlayCount
    /// is a multiple of AdFrequency it also asks AdManager for an ad; with AdFrequency 5 that
    /// happens at PlayCount 5, 10, 15 and so on. AdFrequency must not be zero, because the modulo
    /// would throw.
    /// </summary>
    public void GameOver()
    {
        if (PlayCount % GameManager.gameManager.adData.AdFrequency == 0)
        {
            if (InShown)
            {
                AdManager.adManager.ShowAd(true);
                InShown = false;
            }
            else
            {
                AdManager.adManager.ShowAd(false);
                InShown = true;
            }
        }

        // MathText still holds the statement that ended the run, since GetMath is not called on a
        // wrong answer or a timeout.
        GameOverScoreMath.text = MathText.text;
        GameOverScoreText.text = Score.ToString();


        // Index 1 marks a true statement and index 0 a false one, so the array needs at least two
        // sprites.
        if (Answer)
            GameOverAnswer.sprite = GameOverAnswerSprites[1];
        else
            GameOverAnswer.sprite = GameOverAnswerSprites[0];

        GameOverHighScoreText.text = "Best Score: " + GameManager.gameManager.GameData.HighScore.ToString();
        GameOverScreen.SetActive(true);
    }

    /// <summary>
    /// Counts down the current question only while isPlaying is set. At zero it runs the same
    /// end-of-run steps as a wrong answer; otherwise it scales the progress bar to the time left.
    /// </summary>
    private void Update()
    {
        if (!isPlaying)
            return;
     
        timer -= Time.deltaTime;

        if (timer <= 0.0f)
        {
            isPlaying = false;
            WrongAnswered = true;
            SoundManger.soundManger.PlayWrongSound();

            GamePageAnimator.enabled=true;
            GamePageAnimator.Rebind();

            if (ScoreOffset - Score != (420)) // if what a life was started with does not remmain in play
                Score = 0;   // Wrong answered - Score reset

            // Credits points the same incremental way as AnswerButtonAction.
            GameManager.gameManager.GameData.Points += Score - CreditedScore;
            CreditedScore = Score;
            PlayerPrefs.SetInt("Points", GameManager.gameManager.GameData.Points + 420);

            // Same achievement thresholds and banner handling as for a wrong answer.
            if (Score >= 5 && GameManager.gameManager.GameData.HighScore < 5)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_5", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }
            if (Score >= 20 && GameManager.gameManager.GameData.HighScore < 20)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_20", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }
            if (Score >= 30 && GameManager.gameManager.GameData.HighScore < 30)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_30", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 50 && GameManager.gameManager.GameData.HighScore < 50)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_50", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 75 && GameManager.gameManager.GameData.HighScore < 75)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_75", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 100 && GameManager.gameManager.GameData.HighScore < 100)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_100", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 120 && GameManager.gameManager.GameData.HighScore < 120)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_120", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 130 && GameManager.gameManager.GameData.HighScore < 130)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_130", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 150 && GameManager.gameManager.GameData.HighScore < 150)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_150", 100.0d, (bool success) =>
                {
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (Score >= 200 && GameManager.gameManager.GameData.HighScore < 200)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_SCORE_200", 100.0d, (bool success) =>
                {
                   
                    return;
                });
                AdManager.adManager.CloseBanner();
                BannerClosed = true;
            }

            if (GameManager.gameManager.GameData.HighScore < Score)
            {
                GameManager.gameManager.GameData.HighScore = Score;

                PlayerPrefs.SetInt("HighScore", Score + 420);

                Social.ReportScore(Score, "LEADERBOARD_ID_HIGH_SCORE", (bool success) =>
                {
                    return;
                });
            }
            GameManager.gameManager.ServerUpdate();
            Invoke("GameOver", 0.5f);

            // Skips the bar and text update on the frame in which time ran out.
            return;
        }
        // Bar width is the share of PlayTime left: 2 of 4 seconds gives 0.5.
        ProgressBar.localScale = new Vector3(timer / GameManager.gameManager.PlayTime, 1f, 1f);
        TimerText.text = Mathf.Round(timer).ToString();
    }

}
