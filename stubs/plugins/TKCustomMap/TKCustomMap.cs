// Stand-in for TK.CustomMap: the map view and the types MapView uses. It also stands in for the map
// renderer (MapReady once shown, the user's position as it moves) and for the directions service
// (a route's distance and time from the great-circle distance and a speed for its travel mode).
using System;
using System.Collections.Generic;
using System.Linq;
using TK.CustomMap.Overlays;
using Xamarin.Forms;

namespace TK.CustomMap
{
    public class TKCustomMap : View
    {
        bool rendered;
        IEnumerable<TKRoute> routes = new TKRoute[0];

        /// <summary>
        /// These are plain properties in this stub, not bindable properties as in TK.CustomMap, so
        /// they cannot serve as binding targets.
        /// </summary>
        public bool IsShowingUser { get; set; }
        public MapType MapType { get; set; }
        public MapSpan MapRegion { get; set; }
        public IEnumerable<TKCustomMapPin> Pins { get; set; } = new TKCustomMapPin[0];

        /// <summary>The user's position as the map last saw it.</summary>
        public Position? UserPosition { get; private set; }

        public IEnumerable<TKRoute> Routes
        {
            get => routes;
            set
            {
                routes = value;
                // Each route is calculated in a later main-thread call, so its finished or failed
                // event comes after the setter has returned.
                foreach (var route in value.ToList())
                    Device.BeginInvokeOnMainThread(() => Calculate(route));
            }
        }

        public event EventHandler MapReady;
        public event EventHandler<TKGenericEventArgs<Position>> UserLocationChanged;
        public event EventHandler<TKGenericEventArgs<TKRoute>> RouteCalculationFinished;
        public event EventHandler<TKGenericEventArgs<TKRoute>> RouteCalculationFailed;

        /// <summary>
        /// The animated argument is ignored; the region is replaced at once.
        /// </summary>
        public void MoveToMapRegion(MapSpan region, bool animated = false) => MapRegion = region;

        /// <summary>Called by the phone when it first draws the map.</summary>
        public void OnRendered()
        {
            if (rendered) return;
            rendered = true;
            MapReady?.Invoke(this, EventArgs.Empty);
            if (!IsShowingUser) return;
            Plugins.PhoneSeam.GpsChanged += (s, e) => Device.BeginInvokeOnMainThread(UserMoved);
            UserMoved();
        }

        void UserMoved()
        {
            var gps = Plugins.PhoneSeam.Gps;
            if (gps == null) return;
            UserPosition = new Position(gps.Latitude, gps.Longitude);
            UserLocationChanged?.Invoke(this, new TKGenericEventArgs<Position>(UserPosition.Value));
        }

        void Calculate(TKRoute route)
        {
            if (route.Source == null || route.Destination == null)
            {
                RouteCalculationFailed?.Invoke(this, new TKGenericEventArgs<TKRoute>(route));
                return;
            }
            route.Distance = route.Source.Value.DistanceTo(route.Destination.Value);
            // Metres per second: 50 km/h driving, 5 km/h walking.
            route.TravelTime = route.Distance / (route.TravelMode == TKRouteTravelMode.Walking ? 5 / 3.6 : 50 / 3.6);
            RouteCalculationFinished?.Invoke(this, new TKGenericEventArgs<TKRoute>(route));
        }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>Great-circle distance in metres.</summary>
        public double DistanceTo(Position other)
        {
            const double rad = Math.PI / 180;
            var a = Math.Pow(Math.Sin((other.Latitude - Latitude) * rad / 2), 2) +
                    Math.Cos(Latitude * rad) * Math.Cos(other.Latitude * rad) * Math.Pow(Math.Sin((other.Longitude - Longitude) * rad / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
        }
    }

    public struct Distance
    {
        Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public static Distance FromMeters(double meters) => new Distance(meters);
    }

    public class MapSpan
    {
        public Position Center { get; private set; }
        public Distance Radius { get; private set; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) =>
            new MapSpan { Center = center, Radius = radius };
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
    }

    public class TKCustomMapPin
    {
        public Position Position { get; set; }
        public string Title { get; set; }
        public Point Anchor { get; set; }
        public bool ShowCallout { get; set; }
    }

    public class TKGenericEventArgs<T> : EventArgs
    {
        public TKGenericEventArgs(T value) => Value = value;

        public T Value { get; }
    }
}

namespace TK.CustomMap.Overlays
{
    public enum TKRouteTravelMode
    {
        Driving,
        Walking
    }

    public class TKRoute
    {
        public Position? Source { get; set; }
        public Position? Destination { get; set; }
        public TKRouteTravelMode TravelMode { get; set; }
        public Color Color { get; set; }
        public int LineWidth { get; set; }

        /// <summary>Metres, once calculated.</summary>
        public double Distance { get; set; }

        /// <summary>Seconds, once calculated.</summary>
        public double TravelTime { get; set; }
    }
}

namespace TK.CustomMap.Api.Google
{
    public static class GmsDirection
    {
        /// <summary>The directions stand-in needs no key.</summary>
        public static void Init(string apiKey)
        {
        }
    }
}
