using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using CaldeNo.Server;
using System.Net;
using System.Net.Http;
using CaldeNo.Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaldeNo.Tests
{
    /// <summary>The server stand-in on a free port of this machine, on its own copy of content.json.</summary>
    public sealed class Server : IDisposable
    {
        public Server(Action<JsonNode> change = null)
        {
            DataFile = Path.Combine(Directory.CreateTempSubdirectory("caldeno-server").FullName, "content.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "content.json"), DataFile);
            if (change != null) Change(change);
            Content = new ContentServer(DataFile, "--urls", "http://127.0.0.1:0");
            Content.App.StartAsync().GetAwaiter().GetResult();
            Url = Content.App.Urls.First();
        }

        public string DataFile { get; }
        public ContentServer Content { get; }
        public string Url { get; }

        /// <summary>Edits the data file, as its owner would while the server runs.</summary>
        public void Change(Action<JsonNode> change)
        {
            var data = JsonNode.Parse(File.ReadAllText(DataFile));
            change(data);
            File.WriteAllText(DataFile, data.ToJsonString());
        }

        public void Dispose() => Content.App.StopAsync().GetAwaiter().GetResult();
    }

    /// <summary>The app started on the phone stand-in, in an app folder of its own.</summary>
    public sealed class Run : IDisposable
    {
        public Phone.Phone Phone { get; private set; }
        public string Folder { get; }

        public Run(Server server = null, string folder = null, string platform = "Android", string network = "wifi")
        {
            Folder = folder ?? Directory.CreateTempSubdirectory("caldeno").FullName;
            // No server: the proxy is a closed port of this machine.
            HttpClient.DefaultProxy = new WebProxy(server?.Url ?? "http://127.0.0.1:9");
            Phone = new Phone.Phone(Folder, platform);
            Phone.Command("net " + network);
            Phone.Command("gps off");
            Phone.Drawn += text => { lock (Seen) Seen.Add(text); };
            Phone.Start();
            Phone.WaitIdle();
        }

        public string Screen => Phone.Text;

        /// <summary>The screen without the tap numbers.</summary>
        public string Plain => System.Text.RegularExpressions.Regex.Replace(Screen, @"\[\d+\] ", "");

        /// <summary>Every screen drawn so far, also those that passed while the app worked.</summary>
        public List<string> Seen { get; } = new List<string>();

        public bool HasSeen(string text)
        {
            lock (Seen) return Seen.Any(s => s.Contains(text));
        }

        public Run Tap(string text)
        {
            Phone.Tap(text);
            Phone.WaitIdle();
            return this;
        }

        public Run Do(string command)
        {
            Phone.Command(command);
            Phone.WaitIdle();
            return this;
        }

        /// <summary>The rows of the list on screen that show a photo, in order.</summary>
        public string[] Rows => System.Text.RegularExpressions.Regex.Matches(Screen, @"^\[\d+\] \(photo\) (.+?)(?: \[\d+\] \(delete\.png\))?$", System.Text.RegularExpressions.RegexOptions.Multiline)
            .Select(m => m.Groups[1].Value).ToArray();

        /// <summary>From Home or any page: Search, the pair, the operator, then the product's page.</summary>
        public Run OpenProduct(string locality, string activity, string theOperator, string product) =>
            Do("menu").Tap("Search").Tap("Localities").Tap(locality).Tap("Activities").Tap(activity)
                .Tap("Search").Tap(theOperator).Tap(product);

        /// <summary>Waits for what the app does in the background, such as sending views.</summary>
        public static void Until(Func<bool> done)
        {
            for (var i = 0; i < 200 && !done(); i++) System.Threading.Thread.Sleep(50);
            Assert.True(done());
        }

        public void Dispose() => Phone.Stop();
    }
}
