/*
 * Checks that searching with nothing chosen asks for an option. A locality's activities list only
 * what is offered there, sorted by the names shown, and changing the search order lists every
 * activity. A second run on the same folder in Portuguese sorts by the Portuguese names.
 */
using CaldeNo.Helpers;
using Xunit;

namespace CaldeNo.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Search_lists_a_localitys_activities_sorted_by_the_names_shown()
        {
            using var server = new Server();
            string folder;
            using (var run = new Run(server))
            {
                run.Do("menu").Tap("Search").Tap("Search");
                Assert.Contains("Please choose an option...", run.Screen);

                run.Tap("Ok").Tap("Localities").Tap("Viana do Castelo").Tap("Activities");
                Assert.Equal(new[] { "Hiking", "Sailing", "Surfing" }, run.Rows);

                run.Tap("CANCEL").Tap("Change the search order").Tap("Activities");
                Assert.Equal(new[] { "Canoeing", "Hiking", "Horse riding", "Sailing", "Surfing" }, run.Rows);
                folder = run.Folder;
            }

            // Set before the next Run starts, so the app comes up in Portuguese.
            Settings.DisplayLanguage = "pt";
            using (var run = new Run(server, folder))
            {
                run.Do("menu").Tap("Pesquisa").Tap("Concelhos").Tap("Viana do Castelo").Tap("Atividades");
                // The order follows the Portuguese names, not the English ones.
                Assert.Equal(new[] { "Caminhada", "Surf", "Vela" }, run.Rows);
            }
        }
    }
}
