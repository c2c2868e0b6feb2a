/*
 * Shows a list of external app links read from the local SQLite store, and opens the tapped
 * entry's link for the current platform in the browser. The constructor builds the controls before
 * it loads data, so MainTask relies on the fields that MainView assigns. When the query returns
 * nothing, a not-found message is shown over the list.
 */
using Plugin.Share;
using Xamarin.Forms;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using System.Linq;
using CaldeNo.Data.SQLite;

namespace CaldeNo.CPage
{
    public class AppsPage : CustomContentPage
    {
        CustomListView listview;
        CustomActivityIndicator ai;
        CustomNoFound nofound;

        public AppsPage()
        {
            Title = MultiLanguage.Apps;

            MainView();
            MainTask();
        }

        /// <summary>
        /// Runs synchronously on the constructor's thread, so the indicator is switched on and off
        /// within this one call.
        /// </summary>
        void MainTask()
        {
            ai.IsRunning = true;

            var externalLinks = SQLiteQueries.GetApps();
            if(externalLinks.Any())
            {
                listview.ItemsSource = externalLinks;
                nofound.IsVisible = false;
            }
            else
            {
                nofound.IsVisible = true;
            }

            ai.IsRunning = false;
        }

        void MainView()
        {
            var grid = new CustomGrid();

            listview = new CustomListView(null, false);
            listview.ItemTapped += (sender, args) =>
            {
                // Clearing the selection keeps the row from staying highlighted and lets the same
                // row be tapped again.
                listview.SelectedItem = null;

                var item = (Models.ExternalLinksModel)args.Item;
                if (item == null)
                    return;

                try
                    {
                        // Android uses the item's Android link and iOS its iOS link; on any other
                        // platform nothing opens, and any exception from opening is caught and
                        // ignored.
                        switch (Device.RuntimePlatform)
                        {
                            case Device.Android:
                                CrossShare.Current.OpenBrowser(item.Android);
                                break;
                            case Device.iOS:
                                CrossShare.Current.OpenBrowser(item.iOS);
                                break;
                        }
                    }
                catch { }
            };

            ai = new CustomActivityIndicator();

            nofound = new CustomNoFound(FontSizeEnum.Large)
            {
                Text = MultiLanguage.NoFoundHighlight,
            };

            // All three views share the grid's single cell, so later children are drawn over
            // earlier ones.
            grid.Children.Add(listview);
            grid.Children.Add(ai);
            grid.Children.Add(nofound);

            Content = grid;
        }
    }
}
