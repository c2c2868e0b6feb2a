/*
 * Covers the More apps list, the language switch and terms, the schedule text that SchedulesModel
 * builds, and the button layout of ClassPopup dialogs. The links listed depend on the platform
 * passed to Run, and a tapped link appears in the phone's DeviceLog as a browser entry. An empty
 * ExternalLinks array gives a no-highlights message instead of rows.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using CaldeNo.Helpers;
using CaldeNo.Models;
using CaldeNo.Popup;
using Xamarin.Forms;
using Xunit;

namespace CaldeNo.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void More_apps_lists_this_platforms_links_and_a_tap_opens_one()
        {
            using var server = new Server();
            using var run = new Run(server);

            run.Do("menu").Tap("More apps...");
            Assert.Equal(new[] { "Minho Tides", "Alto Minho Routes" }, run.Rows);
            run.Tap("Alto Minho Routes");
            Assert.Equal(new[] { "browser: https://play.example/store/apps/details?id=pt.rotas.altominho" }, run.Phone.DeviceLog);
        }

        [Fact]
        public void Ios_gets_its_own_links_and_no_links_shows_that_none_were_found()
        {
            using (var server = new Server())
            using (var ios = new Run(server, platform: "iOS"))
            {
                // The iOS list holds different apps than the Android one.
                ios.Do("menu").Tap("More apps...").Tap("Beach Guide");
                Assert.Equal(new[] { "Alto Minho Routes", "Beach Guide" }, ios.Rows);
                Assert.Equal(new[] { "browser: http://apps.example/app/guia-praias/id100300" }, ios.Phone.DeviceLog);
            }

            // With ExternalLinks emptied there are no rows to list.
            using var bare = new Server(data => data["information"]["ExternalLinks"] = new JsonArray());
            using var run = new Run(bare);
            Assert.Contains("\nNo highlights found", run.Do("menu").Tap("More apps...").Screen);
        }

        [Fact]
        public void Portuguese_rebuilds_the_app_on_settings_and_the_terms_follow_the_language()
        {
            using var server = new Server();
            using var run = new Run(server);

            run.Do("menu").Tap("Settings").Tap("Terms and conditions");
            Assert.Contains("Activities are run by the operators shown.", run.Screen);
            run.Do("back").Tap("Language");
            Assert.Contains("[1] English   [2] Português   [3] Cancel", run.Screen);
            run.Tap("Português");

            // Choosing Português stores "pt" and rebuilds the app on the Settings page, already
            // translated.
            Assert.Equal("pt", Settings.DisplayLanguage);
            Assert.Contains("\n≡ Configurações\nGeral\n[1] Idioma — Português\n[2] Termos e condições", run.Screen);
            run.Tap("Termos e condições");
            Assert.Contains("As atividades são prestadas pelos operadores indicados.", run.Screen);
            Assert.Contains("(search.png) Pesquisa", run.Do("back").Do("menu").Screen);
        }

        [Fact]
        public void A_schedule_gives_each_day_its_periods_with_a_blank_line_between_days()
        {
            using var server = new Server();
            using var run = new Run(server);
            var nl = Environment.NewLine;

            // One string per day; each day after the first begins with a newline, which makes the
            // blank line between days.
            Assert.Equal(new[] { "Saturday" + nl + "Morning: 08h30 - 13h00" + nl, nl + "Sunday" + nl + "Morning: 08h30 - 13h00" + nl + "Afternoon: 14h30 - 18h00" },
                new SchedulesModel().ScheduleString(new ProductsModel { ProductID = 6 }));
            Assert.Equal(new[] { "Friday" + nl + "Afternoon: 15h00 - 18h00" + nl },
                new SchedulesModel().ScheduleString(new ProductsModel { ProductID = 2 }));
            // A product with no schedule gives an empty array.
            Assert.Empty(new SchedulesModel().ScheduleString(new ProductsModel { ProductID = 4 }));
        }

        [Fact]
        public void A_popup_puts_its_buttons_in_order_each_in_its_own_column()
        {
            using var server = new Server();
            using var run = new Run(server);
            EventHandler click = (s, e) => { };

            // CreateDialog returns a StackLayout whose third child is the button grid, built on
            // the phone's thread.
            Grid Buttons(ClassPopup config) => run.Phone.Invoke(() => (Grid)((StackLayout)config.CreateDialog(config)).Children[2]);
            // Ordering by column reads the buttons from left to right.
            string[] Texts(Grid grid) => grid.Children.OrderBy(Grid.GetColumn).Select(b => ((Button)b).Text).ToArray();

            // With all three callbacks the order is extra, cancel, ok, with their texts in upper
            // case and one column each.
            var all = Buttons(new ClassPopup { Title = "t", TextExtra = "Send", CallButtonExtra = click, CallButtonCancel = click, CallButtonOk = click });
            Assert.Equal(new[] { "SEND", "CANCEL", "OK" }, Texts(all));
            Assert.Equal(3, all.ColumnDefinitions.Count);
            Assert.Equal(new[] { "CANCEL", "YES" }, Texts(Buttons(new ClassPopup { Title = "t", CallButtonCancel = click, TextOk = "Yes", CallButtonOk = click })));
            // Only OK has a callback, so only it appears, although extra and cancel texts are set.
            Assert.Equal(new[] { "OK" }, Texts(Buttons(new ClassPopup { Title = "t", TextExtra = "Send", TextCancel = "No", CallButtonOk = click })));
        }
    }
}
