/*
 * Lists products filtered by locality, activity and operator, and opens an InformationPage for the
 * tapped product behind a loading overlay.
 */
using System;
using Acr.UserDialogs;
using CaldeNo.CPage.Information;
using CaldeNo.Data.SQLite;
using CaldeNo.Lang;
using CaldeNo.Models;
using CaldeNo.CustomRenderer;
using Xamarin.Forms;

namespace CaldeNo.CPage
{
    public class ProductPage : CustomContentPage
    {
        readonly int idlocality;
        readonly int idactivity;
        readonly int idoperator;

        public ProductPage(int idlocality,
                           int idactivity,
                           int idoperator)
        {
            Title = MultiLanguage.Product;

            this.idlocality = idlocality;
            this.idactivity = idactivity;
            this.idoperator = idoperator;

            ProductView();
        }

        public void ProductView()
        {
            var listview = new CustomListView(null, false)
            {
                ItemsSource = SQLiteQueries.GetProducts(idlocality, idactivity, idoperator),
            };

            listview.ItemTapped += async (sender, args) =>
            {
                listview.SelectedItem = null;

                var item = args.Item as ProductsModel;

                // The overlay stays up through page construction, a fixed one-second delay and the
                // push; ContinueWith hides it once the push task ends, successful or not. The
                // false flag here differs from FavoritesPage, which passes true.
                UserDialogs.Instance.ShowLoading(MultiLanguage.PleaseWait);

                var page = new InformationPage(item, false);

                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));

                await Navigation.PushAsync(page).ContinueWith(task => UserDialogs.Instance.HideLoading());
            };

            Content = listview;
        }
    }
}
