// Stand-in for Plugin.ExternalMaps: the maps app's navigation is the phone's device line.
using System.Globalization;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        public static ExternalMaps Current { get; } = new ExternalMaps();
    }

    public class ExternalMaps
    {
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType)
        {
            // Only logs a device line and always reports true, where the plugin opens the maps
            // app.
            Plugins.PhoneSeam.DeviceLine(string.Format(CultureInfo.InvariantCulture,
                "navigation: {0} at {1},{2} ({3})", name, latitude, longitude, navigationType.ToString().ToLowerInvariant()));
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.ExternalMaps.Abstractions
{
    public enum NavigationType
    {
        Default,
        Driving,
        Walking
    }
}
