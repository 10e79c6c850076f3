// Stand-in of the Google Play Games plug-in; no sign-in service is reached. Activate makes it the active Social
// platform; Authenticate signs in the one local player that PlayGamesLocalUser's settings name (a test can set
// who, or make it refuse); boards keep each best score and achievements are recorded, only while signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        readonly PlayGamesLocalUser user;
        readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        readonly List<string> achievements = new List<string>();

        static PlayGamesPlatform() => Reset();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            user = new PlayGamesLocalUser(configuration);
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform(configuration);

        public static PlayGamesPlatform Activate()
        {
            Instance ??= new PlayGamesPlatform(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        internal static void Reset()
        {
            Instance = null;
            PlayGamesLocalUser.Refuse = false;
            (PlayGamesLocalUser.SignInId, PlayGamesLocalUser.SignInName, PlayGamesLocalUser.SignInEmail) = ("player-1", "Player One", "player.one@example.com");
        }

        public ILocalUser localUser => user;

        public void SignOut() => user.SignOut();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated && (!boards.TryGetValue(board, out var best) || best < score))
                boards[board] = score;
            callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated && progress >= 100.0 && !achievements.Contains(achievementID))
                achievements.Add(achievementID);
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI() => Engine.Seen.Add(!user.authenticated ? "leaderboard: sign in first"
            : "leaderboard: " + string.Join(", ", boards.Select(b => b.Key + " " + b.Value)) + "; achievements: " + string.Join(", ", achievements));
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        /// <summary>Settings: who signs in, or that sign-in is refused.</summary>
        public static string SignInId, SignInName, SignInEmail;
        public static bool Refuse;
        readonly PlayGamesClientConfiguration configuration;
        internal bool authenticated;

        internal PlayGamesLocalUser(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public string id { get; private set; } = "";
        public string userName { get; private set; } = "";
        public string Email { get; private set; } = "";

        /// <summary>
        /// The callback runs at once, inside Authenticate, where the real plug-in answers later,
        /// after its sign-in flow.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = !Refuse;
            if (authenticated)
                (id, userName, Email) = (SignInId, SignInName, configuration.email ? SignInEmail : "");
            Engine.Seen.Add(authenticated ? "signed in: " + userName : "sign-in refused");
            callback(authenticated);
        }

        internal void SignOut()
        {
            authenticated = false;
            (id, userName, Email) = ("", "", "");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        internal bool email;

        public class Builder
        {
            readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

            public Builder RequestEmail()
            {
                configuration.email = true;
                return this;
            }

            /// <summary>
            /// Both requests are ignored: this user never holds a server auth code or an ID token.
            /// </summary>
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => configuration;
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public class PlayGamesHelperObject
    {
        public static void RunOnGameThread(Action action) => Engine.RunOnGameThread(action);
    }
}
