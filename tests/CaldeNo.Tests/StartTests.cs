/*
 * Covers how the app starts. Without a server the welcome screen offers Retry and nothing is
 * marked as downloaded, while with a server the content is stored in SQLite. On a later start, a
 * higher content version makes the app ask before downloading, with different wording on mobile
 * data. Declining or starting offline keeps the stored content. A failed first download asks
 * again, and a higher store version offers an app update. After an update, favourites whose
 * products were removed are dropped.
 */
using System.Linq;
using System.Text.Json.Nodes;
using CaldeNo.Data;
using CaldeNo.Data.SQLite;
using CaldeNo.Helpers;
using Xunit;

namespace CaldeNo.Tests
{
    public class StartTests
    {
        [Fact]
        public void A_first_start_without_a_server_asks_to_retry_until_it_works()
        {
            using var run = new Run();

            Assert.Contains("Welcome!", run.Screen);
            Assert.Contains("[1] Retry", run.Screen);
            run.Tap("Retry");
            Assert.Contains("Welcome!", run.Screen);
            // The flag stays false while no content has been stored.
            Assert.False(CaldeNo.Helpers.Settings.IsUpdatedBootstrap);
        }

        [Fact]
        public void A_first_start_stores_the_content_and_search_lists_the_localities()
        {
            using var server = new Server();
            using var run = new Run(server);

            // The server's content.json holds eight products.
            Assert.Equal(8, SQLiteMethods.GetTable<CaldeNo.Models.ProductsModel>("Products").Count());
            run.Do("menu").Tap("Search").Tap("Localities");
            Assert.Contains("[1] (photo) Caminha", run.Screen);
            Assert.Contains("[2] (photo) Ponte de Lima", run.Screen);
            Assert.Contains("[3] (photo) Viana do Castelo", run.Screen);
        }

        /// <summary>
        /// Raising the version makes the next start see the content as newer.
        /// </summary>
        static void RenameFirstProductAndRaiseTheVersion(JsonNode data)
        {
            data["version"] = "2";
            data["information"]["Products"][0]["Name"]["EN"] = "Kayak on the Lima";
        }

        [Fact]
        public void A_later_start_asks_before_downloading_newer_content_and_keeps_the_favourites_still_offered()
        {
            using var server = new Server();
            string folder;
            using (var run = new Run(server))
            {
                FavoritesData.SaveFavorite(1);
                FavoritesData.SaveFavorite(7);
                folder = run.Folder;
            }
            server.Change(data =>
            {
                RenameFirstProductAndRaiseTheVersion(data);
                var products = data["information"]["Products"].AsArray();
                // Product 7 is one of the saved favourites, so it is dropped after the update.
                products.Remove(products.First(p => (int)p["ProductID"] == 7));
            });

            using var later = new Run(server, folder);
            Assert.Contains("New updates are available.\n│ Do you want to upgrade?\n", later.Screen);
            later.Tap("Yes");

            Assert.Equal("2", Settings.VersionBootstrap);
            Assert.Equal("Kayak on the Lima", SQLiteQueries.GetSingleProduct(1).Single().NameEN);
            // Only favourite 1 remains after product 7 was removed.
            Assert.Equal("1", FavoritesData.GetFavorites);
            Assert.Equal(2, SQLiteQueries.GetRegisterVotes(1).Single().Votes);
        }

        [Fact]
        public void A_declined_update_and_an_offline_later_start_keep_the_stored_content()
        {
            using var server = new Server();
            string folder;
            using (var run = new Run(server)) folder = run.Folder;
            server.Change(RenameFirstProductAndRaiseTheVersion);

            // On a cellular network the update question mentions mobile data.
            using (var declined = new Run(server, folder, network: "cellular"))
            {
                Assert.Contains("Do you want to upgrade via mobile data?", declined.Screen);
                declined.Tap("No");
                // Declining keeps version 1 and the old product name.
                Assert.Equal("1", Settings.VersionBootstrap);
                Assert.Equal("Kayak on the Lima River", SQLiteQueries.GetSingleProduct(1).Single().NameEN);
            }

            using var offline = new Run(null, folder);
            // The box corner marks a popup, so an offline start shows no dialog.
            Assert.DoesNotContain("┌─", offline.Screen);
            offline.Do("menu").Tap("Search").Tap("Localities");
            Assert.Equal(new[] { "Caminha", "Ponte de Lima", "Viana do Castelo" }, offline.Rows);
        }

        [Fact]
        public void A_first_start_whose_download_fails_asks_to_retry_and_then_stores_it()
        {
            // A null schedules field makes the first download fail; an empty array below lets the
            // retry succeed.
            using var server = new Server(data => data["information"]["Products"][0]["schedules"] = null);
            using var run = new Run(server);
            Assert.Contains("Welcome!", run.Screen);
            Assert.False(Settings.IsUpdatedBootstrap);

            server.Change(data => data["information"]["Products"][0]["schedules"] = new JsonArray());
            run.Tap("Retry");

            Assert.DoesNotContain("Welcome!", run.Screen);
            Assert.True(Settings.IsUpdatedBootstrap);
            Assert.Equal(8, SQLiteMethods.GetTable<CaldeNo.Models.ProductsModel>("Products").Count());
        }

        [Fact]
        public void A_newer_app_in_the_store_asks_to_update_and_update_opens_the_store()
        {
            // Raising the store version in the content makes the app offer an update.
            using var server = new Server(data => data["store"]["version"] = "1.1");
            using var run = new Run(server, platform: "iOS");

            Assert.Contains("A new version of the application is available.", run.Screen);
            run.Tap("Update");
            Assert.Contains("store: CaldeNo.Phone", run.Phone.DeviceLog);
        }
    }
}
