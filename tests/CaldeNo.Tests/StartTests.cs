using System.Linq;
using CaldeNo.Data.SQLite;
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
            Assert.False(CaldeNo.Helpers.Settings.IsUpdatedBootstrap);
        }

        [Fact]
        public void A_first_start_stores_the_content_and_search_lists_the_localities()
        {
            using var server = new Server();
            using var run = new Run(server);

            Assert.Equal(8, SQLiteMethods.GetTable<CaldeNo.Models.ProductsModel>("Products").Count());
            run.Do("menu").Tap("Search").Tap("Localities");
            Assert.Contains("[1] (photo) Caminha", run.Screen);
            Assert.Contains("[2] (photo) Ponte de Lima", run.Screen);
            Assert.Contains("[3] (photo) Viana do Castelo", run.Screen);
        }
    }
}
