/*
 * Drives the app through Run and Server to check the product flow: a locality and activity search
 * lists operators, then an operator's products, then a product page whose tiles open popups. Other
 * tests build the tile grid directly on the phone's UI thread. They also check that a recorded
 * view waits in the local ProductsViews table until a server accepts it. Favourites are exercised
 * both through the toolbar star and the favourites page and through FavoritesData calls. Each test
 * makes its own Server and Run, so content and the app folder start fresh, and later assertions
 * rely on the taps made before them.
 */
using System.Linq;
using CaldeNo.CPage.Information.Create;
using CaldeNo.Data;
using CaldeNo.Data.SQLite;
using CaldeNo.Models;
using Xamarin.Forms;
using Xunit;

namespace CaldeNo.Tests
{
    public class ProductTests
    {
        [Fact]
        public void The_pair_lists_its_operators_then_their_products_then_opens_a_products_page()
        {
            // The run is declared after the server, so it is disposed first and the phone stops
            // before the server it talks to.
            using var server = new Server();
            using var run = new Run(server);

            // The first "Search" tap opens the search page; the last one submits the chosen
            // locality and activity pair.
            run.Do("menu").Tap("Search").Tap("Localities").Tap("Viana do Castelo").Tap("Activities").Tap("Surfing").Tap("Search");
            // Rows only returns lines that show a photo, so the heading is checked on the raw
            // screen text.
            Assert.Contains("\nOperators\n", run.Screen);
            Assert.Equal(new[] { "Escola de Surf Atlântico" }, run.Rows);

            run.Tap("Escola de Surf Atlântico");
            Assert.Equal(new[] { "Sunset surf session", "Surf lesson at Cabedelo" }, run.Rows);

            run.Tap("Surf lesson at Cabedelo");
            // The wait message can be gone by the time the tap returns, so HasSeen looks through
            // every screen drawn, not only the current one.
            Assert.True(run.HasSeen("… Please wait..."));
            Assert.Contains("\nDescription\n", run.Screen);
        }

        [Fact]
        public void The_product_page_shows_the_product_its_tiles_open_popups_and_the_view_reaches_the_server()
        {
            using var server = new Server();
            using var run = new Run(server);

            run.OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Surf lesson at Cabedelo");
            Assert.Contains("(photo) Surf lesson at Cabedelo\n", run.Screen);
            // The strip shows the stored average and vote count, here 3.0 from one vote.
            Assert.Contains("(star_selected.png) 3.0 (user.png) 1\n", run.Screen);
            Assert.Contains("First waves with certified instructors.", run.Screen);
            // Plain drops the tap numbers so the tiles read as one line; this product has a
            // Schedule tile but no Reduced Mobility tile, matching Titles(3) below.
            Assert.Contains("(info_white.png) Information (schedule_white.png) Schedule (quantity_white.png) Quantity (price_white.png) Price (difficulty_white.png) Difficulty", run.Plain);
            Assert.DoesNotContain("Reduced Mobility", run.Screen);

            run.Tap("Price");
            Assert.Contains("┌─ popup\nPrice\n35€ / person\nOK\n└─", run.Plain);
            run.Tap("OK");
            Assert.DoesNotContain("popup", run.Screen);

            // Until polls every 50 ms up to 200 times, about 10 s, because the view is sent in the
            // background; once the server holds it, the local table is gone.
            Run.Until(() => server.Content.Views.Any(v => v.ProductID == 3));
            Run.Until(() => !SQLiteMethods.TableExists("ProductsViews"));
        }

        [Fact]
        public void The_tiles_follow_the_products_flags_and_four_fit_the_phones_width()
        {
            using var server = new Server();
            using var run = new Run(server);

            // The grid is built on the phone's thread, where the UI objects live, with a bare
            // ContentPage as its page.
            Grid Tiles(int id) => run.Phone.Invoke(() =>
                (Grid)new CreateMenu().CreateMain(SQLiteQueries.GetSingleProduct(id).Single(), new ContentPage()).Content);
            string[] Titles(int id)
            {
                var grid = Tiles(id);
                // Each tile must sit in its own column, numbered 0 to n-1 in child order.
                Assert.Equal(Enumerable.Range(0, grid.Children.Count), grid.Children.Select(Grid.GetColumn));
                // The title is the second child of each tile's StackLayout.
                return grid.Children.Select(t => ((Label)((StackLayout)t).Children[1]).Text).ToArray();
            }

            // Information, Quantity, Price and Difficulty always appear; product 4 adds nothing, 3
            // adds Schedule, 5 adds Reduced Mobility and 2 adds both.
            Assert.Equal(new[] { "Information", "Quantity", "Price", "Difficulty" }, Titles(4));
            Assert.Equal(new[] { "Information", "Schedule", "Quantity", "Price", "Difficulty" }, Titles(3));
            Assert.Equal(new[] { "Information", "Quantity", "Price", "Difficulty", "Reduced Mobility" }, Titles(5));
            Assert.Equal(new[] { "Information", "Schedule", "Quantity", "Price", "Difficulty", "Reduced Mobility" }, Titles(2));
            // The requested widths of four tiles must add up to between 1 and 360.
            Assert.InRange(Tiles(4).Children.Sum(t => t.WidthRequest), 1, 360);
        }

        [Fact]
        public void Recorded_views_stay_until_the_server_accepts_them()
        {
            using var server = new Server();
            string folder;
            // The first run downloads the content into a folder that the next two runs reuse.
            using (var run = new Run(server)) folder = run.Folder;

            // With no server the proxy points at a closed port, so sending the view fails.
            using (var offline = new Run(null, folder))
            {
                // Invoke needs a result, so the action returns 0.
                offline.Phone.Invoke(() => { RegisterData.SaveRegisterViews(SQLiteQueries.GetSingleProduct(5).Single()); return 0; });
                offline.Phone.WaitIdle();
                // WaitIdle plus a short sleep gives the background send time to fail before the
                // stored row is checked.
                System.Threading.Thread.Sleep(500);
                Assert.Equal(5, SQLiteMethods.GetTable<ProductsViewsModel>("ProductsViews").Single().ProductID);
            }

            // Starting online on the same folder sends the view left behind and then drops the
            // table.
            using var online = new Run(server, folder);
            Run.Until(() => server.Content.Views.Any(v => v.ProductID == 5));
            Run.Until(() => !SQLiteMethods.TableExists("ProductsViews"));
        }

        [Fact]
        public void The_star_saves_and_removes_a_favourite_and_the_favourites_page_deletes_one_or_all()
        {
            using var server = new Server();
            using var run = new Run(server);

            run.OpenProduct("Viana do Castelo", "Surfing", "Escola de Surf Atlântico", "Surf lesson at Cabedelo");
            Assert.Contains("t1 Favorites (toolbar_nofavorites.png)", run.Screen);
            // The t1 toolbar item toggles the favourite, and its icon follows the saved state.
            Assert.Contains("» Favorite successfully saved", run.Do("t1").Screen);
            Assert.Contains("t1 Favorites (toolbar_favorites.png)", run.Screen);
            Assert.Contains("» Favorite removed", run.Do("t1").Screen);
            // With nothing saved, GetFavorites is an empty string.
            Assert.Equal("", FavoritesData.GetFavorites);
            // Saved again so the favourites page has one row to delete.
            run.Do("t1");

            run.Do("menu").Tap("Favorites");
            Assert.Equal(new[] { "Surf lesson at Cabedelo" }, run.Rows);
            run.Tap("(delete.png)");
            Assert.Contains("Are you sure you want to delete this favorite?", run.Screen);
            run.Tap("Yes");
            Assert.Contains("No favorites found", run.Screen);

            FavoritesData.SaveFavorite(1);
            FavoritesData.SaveFavorite(3);
            // Going home and reopening Favorites reloads the list with the two favourites saved in
            // code, in the order they were saved.
            run.Do("menu").Tap("(icon_white.png)").Do("menu").Tap("Favorites");
            Assert.Equal(new[] { "Kayak on the Lima River", "Surf lesson at Cabedelo" }, run.Rows);
            // On the favourites page, t1 opens a menu with the remove-all entry.
            run.Do("t1").Tap("Remove all favorites");
            Assert.Contains("Are you sure you want to delete all the favorites?", run.Screen);
            run.Tap("Yes");
            Assert.Contains("No favorites found", run.Screen);
            Assert.Equal("", FavoritesData.GetFavorites);
        }

        [Fact]
        public void Favourites_list_only_stored_products_and_a_delete_or_an_update_replaces_their_rows()
        {
            using var server = new Server();
            using var run = new Run(server);
            Assert.Equal("", FavoritesData.GetFavorites);

            FavoritesData.SaveFavorite(3);
            // SaveFavorite appends without checking for duplicates or for a stored product, giving
            // "3,99,3".
            FavoritesData.SaveFavorite(99);
            FavoritesData.SaveFavorite(3);
            Assert.Equal("3,99,3", FavoritesData.GetFavorites);
            run.Do("menu").Tap("Favorites");
            // ID 99 has no stored product and gives no row, while the duplicate 3 gives two rows.
            Assert.Equal(new[] { "Surf lesson at Cabedelo", "Surf lesson at Cabedelo" }, run.Rows);

            // Every occurrence of 3 is removed: "3,99,3" becomes "99".
            FavoritesData.DeleteItemFavorite(3);
            Assert.Equal("99", FavoritesData.GetFavorites);
            // UpdateFavorites replaces the whole list and also rewrites the rows of the Favorite
            // table.
            FavoritesData.UpdateFavorites(new[] { 1, 2 });
            Assert.Equal("1,2", FavoritesData.GetFavorites);
            Assert.Equal(new[] { 1, 2 }, SQLiteMethods.GetTable<FavoriteModel>("Favorite").Select(f => f.ID).ToArray());
        }
    }
}
