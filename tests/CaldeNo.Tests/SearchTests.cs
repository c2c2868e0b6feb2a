using System.Linq;
using System.Text.RegularExpressions;
using CaldeNo.Helpers;
using Xunit;

namespace CaldeNo.Tests
{
    public class SearchTests
    {
        static string[] Rows(string screen) =>
            Regex.Matches(screen, @"^\[\d+\] \(photo\) (.+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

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
                Assert.Equal(new[] { "Hiking", "Sailing", "Surfing" }, Rows(run.Screen));

                run.Tap("CANCEL").Tap("Change the search order").Tap("Activities");
                Assert.Equal(new[] { "Canoeing", "Hiking", "Horse riding", "Sailing", "Surfing" }, Rows(run.Screen));
                folder = run.Folder;
            }

            Settings.DisplayLanguage = "pt";
            using (var run = new Run(server, folder))
            {
                run.Do("menu").Tap("Pesquisa").Tap("Concelhos").Tap("Viana do Castelo").Tap("Atividades");
                Assert.Equal(new[] { "Caminhada", "Surf", "Vela" }, Rows(run.Screen));
            }
        }
    }
}
