// Server stand-in: the app's content server (version, content, ratings, votes, views) and the iOS
// store's version lookup. Every reply is built from the data file, read on each request, and from
// the votes and views held in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace CaldeNo.Server
{
    public class ContentServer
    {
        public record View(string DeviceID, int ProductID, string RecordDate);

        readonly string dataFile;
        readonly object gate = new object();

        /// <summary>Each device's vote for each product: (product, device) → stars.</summary>
        public Dictionary<(int Product, string Device), int> Votes { get; } = new Dictionary<(int, string), int>();

        public List<View> Views { get; } = new List<View>();

        public WebApplication App { get; }

        public ContentServer(string dataFile, params string[] args)
        {
            this.dataFile = dataFile;
            foreach (var vote in Data()["votes"]?.AsArray() ?? new JsonArray())
                Votes[((int)vote["ProductID"], (string)vote["DeviceID"])] = (int)vote["Rating"];

            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            App = builder.Build();
            App.MapGet("/api/mobile/version", (string version) => Reply(new JsonObject { ["version"] = VersionBlock(Data(), version) }));
            App.MapGet("/api/mobile/sqlite", (string version, string deviceid, string favorites) => ContentReply(version, deviceid, favorites));
            App.MapGet("/api/mobile/ratings", (string deviceid) => Reply(new JsonObject { ["Ratings"] = Ratings(deviceid) }));
            App.MapPost("/api/mobile/registervotes", (HttpRequest request) => RegisterVote(request.Form));
            App.MapPost("/api/mobile/registerviews", (HttpRequest request) => RegisterViews(request.Form));
            App.MapGet("/lookup", (string bundleId) => StoreLookup(bundleId));
        }

        JsonNode Data() => JsonNode.Parse(File.ReadAllText(dataFile));

        static IResult Reply(JsonObject data) => Results.Text(new JsonObject { ["data"] = data }.ToJsonString(), "application/json");

        static JsonObject VersionBlock(JsonNode content, string received)
        {
            var latest = (string)content["version"];
            return new JsonObject
            {
                ["latest"] = new JsonObject { ["Version"] = latest, ["Date"] = (string)content["date"], ["IsLatest"] = true },
                ["received"] = new JsonObject
                {
                    ["Version"] = received ?? "",
                    ["Date"] = received == latest ? (string)content["date"] : null,
                    ["IsLatest"] = received == latest
                }
            };
        }

        IResult ContentReply(string version, string deviceid, string favorites)
        {
            var content = Data();
            var information = content["information"].AsObject();
            var products = information["Products"].AsArray();
            var ids = products.Select(p => (int)p["ProductID"]).ToHashSet();
            foreach (var product in products)
            {
                var (stars, votes, mine) = Rating((int)product["ProductID"], deviceid);
                product["rating"] = new JsonObject { ["Stars"] = stars, ["Votes"] = votes, ["MyRating"] = mine };
            }
            information["ValidFavorites"] = new JsonArray((favorites ?? "").Split(',')
                .Select(f => int.TryParse(f, out var id) ? id : 0).Where(ids.Contains).Distinct()
                .Select(id => (JsonNode)id).ToArray());
            var block = VersionBlock(content, version);
            block["information"] = information.DeepClone();
            return Reply(new JsonObject { ["version"] = block });
        }

        (double Stars, int Votes, int Mine) Rating(int product, string device)
        {
            lock (gate)
            {
                var votes = Votes.Where(v => v.Key.Product == product).ToList();
                return (votes.Count == 0 ? 0 : Math.Round(votes.Average(v => v.Value), 2), votes.Count,
                    Votes.TryGetValue((product, device ?? ""), out var mine) ? mine : 0);
            }
        }

        JsonArray Ratings(string device)
        {
            List<int> products;
            lock (gate) products = Votes.Keys.Select(k => k.Product).Distinct().OrderBy(p => p).ToList();
            return new JsonArray(products.Select(p =>
            {
                var (stars, votes, mine) = Rating(p, device);
                return (JsonNode)new JsonObject { ["ProductID"] = p, ["Votes"] = votes, ["Rating"] = stars, ["MyRating"] = mine };
            }).ToArray());
        }

        IResult RegisterVote(IFormCollection form)
        {
            var known = Data()["information"]["Products"].AsArray().Select(p => (int)p["ProductID"]).ToHashSet();
            int.TryParse(form["productid"], out var product);
            int.TryParse(form["myrating"], out var rating);
            var ok = known.Contains(product) && rating >= 1 && rating <= 5;
            if (ok)
                lock (gate) Votes[(product, (string)form["deviceid"] ?? "")] = rating;
            return Reply(new JsonObject { ["Success"] = ok });
        }

        IResult RegisterViews(IFormCollection form)
        {
            List<View> views;
            try
            {
                views = JsonNode.Parse((string)form["views"] ?? "").AsArray()
                    .Select(v => new View(form["deviceid"], (int)v["ProductID"], (string)v["RecordDate"])).ToList();
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is NullReferenceException)
            {
                return Reply(new JsonObject { ["Success"] = false });
            }
            lock (gate) Views.AddRange(views);
            return Reply(new JsonObject { ["Success"] = true });
        }

        IResult StoreLookup(string bundleId)
        {
            var store = Data()["store"];
            var found = bundleId == (string)store["bundleId"];
            // Each result carries only a version, whereas the store's lookup service returns many
            // more fields for an app.
            var reply = new JsonObject
            {
                ["resultCount"] = found ? 1 : 0,
                ["results"] = found ? new JsonArray(new JsonObject { ["version"] = (string)store["version"] }) : new JsonArray()
            };
            return Results.Text(reply.ToJsonString(), "application/json");
        }
    }
}
