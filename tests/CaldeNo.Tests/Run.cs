using System;
using System.IO;
using System.Net;
using System.Net.Http;
using CaldeNo.Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CaldeNo.Tests
{
    /// <summary>The app started on the phone stand-in, in an app folder of its own.</summary>
    public sealed class Run : IDisposable
    {
        public Phone.Phone Phone { get; private set; }
        public string Folder { get; }

        public Run(string folder = null, string platform = "Android", string network = "wifi", string serverUrl = null)
        {
            Folder = folder ?? Directory.CreateTempSubdirectory("caldeno").FullName;
            // No server: the proxy is a closed port of this machine.
            HttpClient.DefaultProxy = new WebProxy(serverUrl ?? "http://127.0.0.1:9");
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
