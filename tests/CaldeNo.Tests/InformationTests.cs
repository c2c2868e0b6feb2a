/*
 * Checks two pages reached from a product's second toolbar menu, t2. The gallery lays thumbnails
 * out three to a row and opens a photo on tap. Contacts lists only the ways a product has filled
 * in and turns a tap into an e-mail, call or browser line on the phone's device log.
 */
using System.Linq;
using Xunit;

namespace CaldeNo.Tests
{
    public class InformationTests
    {
        [Fact]
        public void The_gallery_shows_three_thumbnails_a_row_and_a_tap_opens_the_photo()
        {
            using var server = new Server();
            using var run = new Run(server);
            run.OpenProduct("Ponte de Lima", "Canoeing", "Rio Lima Aventura", "Kayak on the Lima River").Do("t2");
            Assert.Contains("[1] Gallery   [2] Contacts   [3] Meeting Point   [4] Cancel", run.Screen);

            run.Tap("Gallery");
            // Four thumbnails: a full row of three, then one alone on the next row.
            Assert.Contains("\nGallery\n(photo) (photo) (photo)\n(photo)", run.Plain);
            // A typed number picks the numbered item on screen; here it opens the third thumbnail.
            run.Do("3");
            Assert.Contains("\nPhoto\n(photo)", run.Screen);

            run.Do("back").Do("back").Do("menu").Tap("(icon_white.png)")
                .OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Sunset surf session").Do("t2");
            Assert.Contains("[1] Contacts   [2] Meeting Point   [3] Cancel", run.Screen);
        }

        [Fact]
        public void Contacts_list_the_filled_ways_and_a_tap_writes_dials_or_browses()
        {
            // The data is edited before the server starts: product 2 gets a website without a
            // scheme and product 4 loses its website.
            using var server = new Server(data =>
            {
                var products = data["information"]["Products"].AsArray();
                products.First(p => (int)p["ProductID"] == 2)["Website"] = "riolima-aventura.example/canoe";
                products.First(p => (int)p["ProductID"] == 4)["Website"] = null;
            });
            using var run = new Run(server);
            run.OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Surf lesson at Cabedelo").Do("t2").Tap("Contacts");

            Assert.Contains("\nContacts\n[1] (email_white.png) surf@atlantico.example\n[2] (cellphone_white.png) +351 913 000 202\n[3] (website_white.png) http://surf-atlantico.example", run.Screen);
            run.Do("1").Do("2").Do("3");
            // The browser line carries a trailing slash that the screen does not show.
            Assert.Equal(new[] { "e-mail: surf@atlantico.example", "call: +351 913 000 202", "browser: http://surf-atlantico.example/" }, run.Phone.DeviceLog);

            // This session's contacts show no website row.
            run.Do("back").Do("back").Tap("Sunset surf session").Do("t2").Tap("Contacts");
            Assert.Contains("\nContacts\n[1] (email_white.png) surf@atlantico.example", run.Screen);
            Assert.DoesNotContain("website_white.png", run.Screen);

            run.Do("back").Do("menu").Tap("(icon_white.png)")
                .OpenProduct("Caminha", "Canoeing", "Rio Lima Aventura", "Canoe on the Minho estuary").Do("t2").Tap("Contacts");
            Assert.Contains("\nContacts\n[1] (email_white.png) ola@riolima-aventura.example\n[2] (phone_white.png) +351 258 000 101\n[3] (website_white.png) riolima-aventura.example/canoe", run.Screen);
            run.Do("3");
            Assert.Equal("browser: http://riolima-aventura.example/canoe", run.Phone.DeviceLog.Last());
        }
    }
}
