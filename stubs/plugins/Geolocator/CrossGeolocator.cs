// Stand-in for Plugin.Geolocator: the phone's position, or none.
using System;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static Geolocator Current { get; } = new Geolocator();
    }

    public class Geolocator
    {
        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(Plugins.PhoneSeam.Gps);

        /// <summary>
        /// The timeout is ignored, unlike in the plugin; the seam's position, possibly null, comes
        /// back at once.
        /// </summary>
        public Task<Position> GetPositionAsync(TimeSpan timeout) => Task.FromResult(Plugins.PhoneSeam.Gps);
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
