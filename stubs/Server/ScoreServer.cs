// Stand-in of the studio's score server, kept in memory: create_get.php makes a player with 0 points and 0 best
// score the first time and answers the player's Data as JSON; update.php stores points and best score.
// Started by the README's command on 127.0.0.1, it serves HTTPS with a new self-signed certificate for
// studio.example, which it writes to studio.cer in its folder; the game reaches it through the STUDIO_SERVER and
// STUDIO_CERT settings.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

public static class ScoreServer
{
    public class Data
    {
        public int Points { get; set; }
        public int HighScore { get; set; }
    }

    public static readonly X509Certificate2 Certificate = NewCertificate();

    static X509Certificate2 NewCertificate()
    {
        var request = new CertificateRequest("CN=studio.example", ECDsa.Create(), HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("studio.example");
        request.CertificateExtensions.Add(names.Build());
        return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    }

    public static WebApplication Build(params string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = Certificate));
        var app = builder.Build();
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

    public static void Main(string[] args)
    {
        File.WriteAllBytes("studio.cer", Certificate.Export(X509ContentType.Cert));
        Build(args).Run();
    }
}
