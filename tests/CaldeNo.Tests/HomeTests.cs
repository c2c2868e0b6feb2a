/*
 * Walks the app's navigation from the menu. The menu lists Search, Favorites, More apps... and
 * Settings, and each entry opens a page titled with its name. The header icon returns to the home
 * page, where a first back only shows an exit hint and a second back quits.
 */
using Xunit;

namespace CaldeNo.Tests
{
    public class HomeTests
    {
        [Fact]
        public void The_menu_opens_each_page_the_header_returns_home_and_back_twice_leaves()
        {
            using var server = new Server();
            using var run = new Run(server);

            run.Tap("Menu");
            Assert.Contains("[2] (search.png) Search\n[3] (favorites.png) Favorites\n[4] (apps.png) More apps...\n[5] (settings.png) Settings", run.Screen);
            foreach (var page in new[] { "Search", "Favorites", "More apps...", "Settings" })
                Assert.Contains("\n≡ " + page + "\n", run.Do("menu").Tap(page).Screen);

            run.Do("menu").Tap("(icon_white.png)");
            Assert.Contains("(intro.jpg)", run.Screen);
            run.Do("back");
            Assert.Contains("» Press again to exit...", run.Screen);
            Assert.False(run.Phone.HasQuit);
            run.Do("back");
            Assert.True(run.Phone.HasQuit);
        }
    }
}
