/*
 * Opens one surf lesson's meeting point with a position set by a gps command and checks the map
 * page's text, route figures and buttons. It then checks the refusals, missing network and missing
 * position that keep the map closed.
 */
using Plugin.Geolocator.Abstractions;
using Xunit;

namespace CaldeNo.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Stops at the permission prompt and returns the run undisposed; the caller answers the
        /// prompt and disposes the run.
        /// </summary>
        static Run OpenMeetingPoint(Server server, string gps = "gps 41.70 -8.80")
        {
            var run = new Run(server).Do(gps);
            run.OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Surf lesson at Cabedelo").Do("t2").Tap("Meeting Point");
            Assert.Contains("Allow the app to access this device's location?", run.Screen);
            return run;
        }

        [Fact]
        public void The_meeting_point_shows_the_place_a_route_from_me_and_its_tools()
        {
            using var server = new Server();
            using var run = OpenMeetingPoint(server).Tap("Allow");

            Assert.Contains("\nMeeting Point\nt1 (toolbar_menu.png)\nSurf lesson at Cabedelo\n(map_white.png) Praia do Cabedelo\n(marker_white.png) 41.6803\" N-8.835\" W\n" +
                "map: Street at 41.6803,-8.8350 radius 150 m; pins: Surf lesson at Cabedelo; routes: 1; me: 41.7000,-8.8000\n", run.Screen);
            // The great-circle distance from 41.70,-8.80 to 41.6803,-8.835 is about 3,640 m; at
            // the driving speed of about 13.9 m/s that takes about 262 s, shown as 4 min.
            Assert.Contains("(distance.png) Distance:\n    3.6km (duration.png) Duration:\n    4 min", run.Screen);

            // Plus halves the radius and minus doubles it: 150 m gives 75 m, then two doublings
            // give 300 m.
            Assert.Contains("radius 75 m", run.Tap("(plus.png)").Screen);
            Assert.Contains("radius 300 m", run.Tap("(minus.png)").Tap("(minus.png)").Screen);
            Assert.Contains("map: Street at 41.7000,-8.8000 radius 150 m", run.Tap("(location.png)").Screen);
            Assert.Contains("map: Satellite", run.Tap("(layers.png)").Tap("Satellite").Screen);

            run.Do("t1").Tap("Go to map").Do("t1").Tap("Share with...");
            Assert.Equal(new[]
            {
                "navigation: Surf lesson at Cabedelo at 41.6803,-8.835 (walking)",
                "share: maps.google.com/maps?q=Surf%20lesson%20at%20Cabedelo@41.6803,-8.835"
            }, run.Phone.DeviceLog);
        }

        [Fact]
        public void The_map_zooms_within_its_bounds_follows_me_and_tells_a_long_trip_in_hours()
        {
            using var server = new Server();
            using var run = OpenMeetingPoint(server, "gps 38.72 -9.14").Tap("Allow");
            // About 330 km at about 13.9 m/s takes about 6.6 hours, shown as 7 hr.
            Assert.Contains("Duration:\n    7 hr", run.Screen);

            // Zoom is bounded: six halvings stop at 9.375 m, which is 150/16, and twenty doublings
            // stop at 4,915,200 m, which is 150 × 2^15.
            for (var i = 0; i < 6; i++) run.Tap("(plus.png)");
            Assert.Contains("radius 9.4 m", run.Screen);
            for (var i = 0; i < 20; i++) run.Tap("(minus.png)");
            Assert.Contains("radius 4915200 m", run.Screen);

            run.Do("gps 41.69 -8.83").Tap("(location.png)");
            Assert.Contains("me: 41.6900,-8.8300", run.Screen);
            Assert.Contains("map: Street at 41.6900,-8.8300", run.Screen);
        }

        [Fact]
        public void A_refused_permission_no_network_or_no_position_keeps_the_map_closed()
        {
            using var server = new Server();
            using (var run = OpenMeetingPoint(server).Tap("Deny"))
            {
                Assert.Contains("It's recommended to allow the app to access the device's location.", run.Screen);
                // After Don't ask again no prompt comes back: each try shows the declined message,
                // and Settings hands the app's settings screen to the device.
                run.Tap("Ok").Do("t2").Tap("Meeting Point").Tap("Don't ask again");
                Assert.Contains("Authorization declined for an application.", run.Screen);
                run.Tap("Settings");
                Assert.Contains("settings: CaldeNo.Phone", run.Phone.DeviceLog);
                Assert.Contains("\nDescription\n", run.Screen);
                run.Do("t2").Tap("Meeting Point");
                Assert.Contains("Authorization declined for an application.", run.Screen);
                run.Tap("Ok");
            }

            // A new run asks for the permission again; once it is allowed, no network or no
            // position keeps the map closed, and Retry fails while the position stays off.
            using var again = OpenMeetingPoint(server).Tap("Allow").Do("back").Do("net none").Do("t2").Tap("Meeting Point");
            Assert.Contains("No internet connection. Check your connection.", again.Screen);

            again.Tap("Ok").Do("net wifi").Do("gps off").Do("t2").Tap("Meeting Point");
            Assert.Contains("Unable to get location.", again.Screen);
            again.Tap("Retry");
            Assert.Contains("Unable to get location.", again.Screen);
            again.Tap("Cancel");
            Assert.Contains("\nDescription\n", again.Screen);
        }
    }
}
