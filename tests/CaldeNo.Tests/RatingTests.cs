/*
 * Checks the rating popup opened from the product page's star strip. Choosing a star shows SEND,
 * and sending stores the vote on the server keyed by product and device and refreshes the strip's
 * average; CANCEL leaves the stored vote as it was. A refused vote keeps the popup open, while no
 * network or a stopped server ends in an alert with no popup. The last test builds
 * RatingStarsBehavior objects directly to show how five of them with a shared GroupName, or with
 * none, act as one control.
 */
using System.Linq;
using CaldeNo.CView.RatingStars;
using Plugin.DeviceInfo;
using Xunit;

namespace CaldeNo.Tests
{
    public class RatingTests
    {
        /// <summary>
        /// Tapping this prefix followed by the shown average opens the rating popup.
        /// </summary>
        const string Strip = "(star_selected.png) ";

        static Run OpenSurfLesson(Server server)
        {
            var run = new Run(server);
            run.OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Surf lesson at Cabedelo");
            return run;
        }

        [Fact]
        public void A_star_then_send_stores_my_vote_and_the_strip_shows_the_new_average()
        {
            using var server = new Server();
            using var run = OpenSurfLesson(server);

            run.Tap(Strip + "3.0");
            // Splitting on the image name gives one more piece than there are images, so five
            // blank stars show before any choice.
            Assert.Equal(5, run.Plain.Split("(star_blank.png)").Length - 1);
            Assert.DoesNotContain("SEND", run.Screen);
            run.Do("4");
            Assert.Contains("Liked it\n", run.Screen);
            run.Tap("SEND");

            // Votes are keyed by product ID and device ID.
            Assert.Equal(4, server.Content.Votes[(3, CrossDeviceInfo.Current.Id)]);
            Assert.DoesNotContain("popup", run.Screen);
            // The old average of 3.0 from one vote plus this 4 gives (3 + 4) / 2 = 3.5 from two
            // votes.
            Assert.Contains(Strip + "3.5 (user.png) 2", run.Screen);

            run.Tap(Strip + "3.5");
            Assert.Contains("(star_blank.png) (star_selected.png) (star_blank.png) (star_selected.png) (star_blank.png) (star_selected.png) (star_blank.png) (star_selected.png) (star_blank.png)\nLiked it\n", run.Plain);
            Assert.DoesNotContain("SEND", run.Screen);
            // Choosing 2 and then cancelling must leave the stored vote of 4 and the strip
            // unchanged.
            run.Do("2").Tap("CANCEL");
            Assert.Equal(4, server.Content.Votes[(3, CrossDeviceInfo.Current.Id)]);
            Assert.Contains(Strip + "3.5 (user.png) 2", run.Screen);

            // With the network off, tapping the strip shows an alert instead of opening the popup.
            run.Do("net none").Tap(Strip + "3.5");
            Assert.Contains("No internet connection. Check your connection.", run.Screen);
            Assert.DoesNotContain("popup", run.Screen);
        }

        [Fact]
        public void A_refused_vote_keeps_the_popup_open_and_an_unreachable_server_closes_it_with_an_alert()
        {
            using var server = new Server();
            using var run = OpenSurfLesson(server);

            // Removing product 3 from the server's data makes the server refuse a vote for it.
            server.Change(data =>
            {
                var products = data["information"]["Products"].AsArray();
                products.Remove(products.First(p => (int)p["ProductID"] == 3));
            });
            run.Tap(Strip + "3.0").Do("5").Tap("SEND");
            Assert.Contains("Loved it\n", run.Screen);
            Assert.Contains("SEND", run.Screen);
            Assert.False(server.Content.Votes.ContainsKey((3, CrossDeviceInfo.Current.Id)));

            // With the server stopped, the send cannot reach it, so the popup closes behind an
            // alert.
            server.Dispose();
            run.Tap("SEND");
            Assert.Contains("No internet connection. Check your connection.", run.Screen);
            run.Tap("Ok");
            Assert.DoesNotContain("popup", run.Screen);
        }

        [Fact]
        public void Each_five_stars_are_one_control_and_each_of_its_stars_holds_the_rating()
        {
            // Each call makes five behaviours, all with the same group name or all without one.
            static RatingStarsBehavior[] Control(string group) =>
                Enumerable.Range(0, 5).Select(_ => group == null ? new RatingStarsBehavior() : new RatingStarsBehavior { GroupName = group }).ToArray();
            static int[] Ratings(RatingStarsBehavior[] stars) => stars.Select(s => s.Rating).ToArray();
            static bool[] Lit(RatingStarsBehavior[] stars) => stars.Select(s => s.IsStarred).ToArray();
            var first = Control("First");
            var second = Control("Second");
            var plain = Control(null);
            var otherPlain = Control(null);

            // Setting Stars on any member updates all five; the last value, 3, gives every member
            // Rating 3 and lights the first three.
            first[4].Stars = 4;
            first[4].Stars = 3;
            Assert.Equal(new[] { 3, 3, 3, 3, 3 }, Ratings(first));
            Assert.Equal(new[] { true, true, true, false, false }, Lit(first));

            second[4].Stars = 2;
            // Starring the third star sets the rating to its position, 3, over the earlier Stars
            // value of 2.
            second[2].IsStarred = true;
            Assert.Equal(new[] { 3, 3, 3, 3, 3 }, Ratings(second));
            Assert.Equal(new[] { true, true, true, false, false }, Lit(second));

            // The two controls without a group name do not affect each other: the second star
            // gives 2 and the fourth gives 4.
            plain[1].IsStarred = true;
            otherPlain[3].IsStarred = true;
            Assert.Equal(new[] { true, true, false, false, false }, Lit(plain));
            Assert.Equal(new[] { 2, 2, 2, 2, 2 }, Ratings(plain));
            Assert.Equal(new[] { 4, 4, 4, 4, 4 }, Ratings(otherPlain));
        }
    }
}
