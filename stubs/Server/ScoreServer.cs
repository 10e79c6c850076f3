// Stand-in of the studio's score server, kept in memory: create_get.php makes a player with 0 points and 0 best
// score the first time and answers the player's Data as JSON; update.php stores points and best score.
// Started by the README's command on 127.0.0.1; the game reaches it through the standard http_proxy setting.
using System.Collections.Concurrent;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class ScoreServer
{
    public class Data
    {
        public int Points { get; set; }
        public int HighScore { get; set; }
    }

    public static WebApplication Build(params string[] args)
    {
        var app = WebApplication.Create(args);
        var players = new ConcurrentDictionary<string, Data>();
        app.MapPost("/{folder}/create_get.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            return Results.Content(JsonSerializer.Serialize(players.GetOrAdd(form["id"], _ => new Data())), "application/json");
        });
        app.MapPost("/{folder}/update.php", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            players[form["id"]] = new Data { Points = int.Parse(form["points"]), HighScore = int.Parse(form["high_score"]) };
        });
        return app;
    }

    public static void Main(string[] args) => Build(args).Run();
}
