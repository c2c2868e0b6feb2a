// Stand-in seam: what the plugin stand-ins need from the phone. stubs/phone fills it.
using System;
using Plugin.Geolocator.Abstractions;

namespace Plugins
{
    public static class PhoneSeam
    {
        /// <summary>The app's storage folder: settings and the device id live here.</summary>
        public static string Folder = ".";

        /// <summary>Shows an action handed to the device (call, e-mail, browser, share, navigation).</summary>
        public static Action<string> DeviceLine = line => { };

        /// <summary>The phone program's version as major.minor.</summary>
        public static string AppVersion = "1.0";

        /// <summary>wifi, cellular or none.</summary>
        public static string Network = "wifi";

        static Position gps;

        /// <summary>The device's position; null when it has none.</summary>
        public static Position Gps
        {
            get => gps;
            set { gps = value; GpsChanged?.Invoke(null, EventArgs.Empty); }
        }

        public static event EventHandler GpsChanged;
    }
}
