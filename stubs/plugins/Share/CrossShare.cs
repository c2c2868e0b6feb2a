// Stand-in for Plugin.Share: the browser and the share sheet are the phone's device lines.
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static ShareImplementation Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation
    {
        /// <summary>
        /// Always reports success without opening anything; the plugin opens the device browser.
        /// </summary>
        public Task<bool> OpenBrowser(string url)
        {
            Plugins.PhoneSeam.DeviceLine("browser: " + url);
            return Task.FromResult(true);
        }

        public Task<bool> Share(ShareMessage message)
        {
            Plugins.PhoneSeam.DeviceLine("share: " + (message.Title != null ? message.Title + " — " : "") + message.Text);
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
