using System;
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
            Plugins.PhoneSeam.Network = network;
            Plugins.PhoneSeam.Gps = null;
            Phone = new Phone.Phone(Folder, platform);
            Phone.Start();
            Phone.WaitIdle();
        }

        public string Screen => Phone.Text;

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

        public void Dispose() => Phone.Stop();
    }
}
