/*
 * Lists the products the user has marked as favorites by joining the stored favorites with the
 * products table, and lets the user open a product's details or clear all favorites. MainTask
 * reloads the list at construction, whenever an IsRefresh message arrives, and after the favorites
 * table is dropped. The back button needs two presses to leave the page: the first shows an exit
 * toast and is consumed.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;
using CaldeNo.CPage.Information;
using CaldeNo.Class.ClassMessaging;
using CaldeNo.Data;
using CaldeNo.Data.SQLite;
using CaldeNo.Models;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;

namespace CaldeNo.CPage
{
    public class FavoritesPage : CustomContentPage
    {
        CustomListView listview;
        CustomActivityIndicator ai;
        CustomNoFound nofound;
        bool turnback = true;

        public FavoritesPage()
        {
            Title = MultiLanguage.Favorites;

            MainView();
            MainTask();

            // Reloads on every IsRefresh message sent through MessagingCenter, so favorites
            // changed elsewhere appear here.
            MessagingCenter.Subscribe<IsRefresh>(this, IsRefresh.Key, (sender) =>
            {
                MainTask();
            });
        }

        void MainTask()
        {
            ai.IsRunning = true;

            var favorites = SQLiteMethods.GetTable<FavoriteModel>("Favorite");
            // A null table and an empty one both hide the list and show the not-found message.
            if(favorites != null && favorites.Any())
            {
                // Inner join on ProductID: only products with a matching favorite appear, and a
                // product with two favorite rows appears twice.
                var Result = (from p in SQLiteMethods.GetTable<ProductsModel>("Products")
                              join f in favorites on p.ProductID equals f.ProductID
                              select p);

                listview.ItemsSource = Result.AsQueryable();
                listview.IsVisible = true;
                nofound.IsVisible = false;
            }
            else
            {
                listview.IsVisible = false;
                nofound.IsVisible = true;
            }

            ai.IsRunning = false;
        }

        void MainView()
        {
            var grid = new CustomGrid();

            listview = new CustomListView(null, true);
            listview.ItemTapped += async (sender, args) =>
            {
                listview.SelectedItem = null;
                
                var item = args.Item as ProductsModel;

                // The overlay is shown before the page is built, so it also covers the one-second
                // delay; ContinueWith hides it once the push task finishes, whether the push
                // succeeded or failed.
                UserDialogs.Instance.ShowLoading(MultiLanguage.PleaseWait);

                var page = new InformationPage(item, true);

                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));

                await Navigation.PushAsync(page).ContinueWith(task => UserDialogs.Instance.HideLoading());
            };

            ai = new CustomActivityIndicator();

            nofound = new CustomNoFound(FontSizeEnum.Large)
            {
                Text = MultiLanguage.NoFoundFavorites,
                IsVisible = false,
            };

            grid.Children.Add(listview);
            grid.Children.Add(ai);
            grid.Children.Add(nofound);

            Content = grid;

            CreateToolbar();
        }

        void CreateToolbar()
        {
            var toolbar = new ToolbarItem
            {
                Icon = "toolbar_menu.png",
            };
            toolbar.Clicked += async (sender, args) =>
            {
                var acao = await UserDialogs.Instance.ActionSheetAsync(cancelButton: MultiLanguage.Cancel, 
                                                                    destructiveButton: null, 
                                                                    otherButtons: MultiLanguage.DeleteFavorites);

                // Only Cancel returns here; any other result, including the single delete option,
                // goes on to the confirmation.
                if (acao == MultiLanguage.Cancel)
                    return;

                var yes = await UserDialogs.Instance.ConfirmAsync(MultiLanguage.ConfirmDeleteFavorites, 
                                                                  null, 
                                                                  MultiLanguage.Yes,
                                                                  MultiLanguage.No);

                if (!yes)
                    return;

                // Drops the whole favorites table rather than deleting its rows, then reloads the
                // list.
                SQLiteMethods.Connection.DropTable<FavoriteModel>();

                MainTask();
            };

            ToolbarItems.Add(toolbar);
        }

        /// <summary>
        /// turnback starts true and is never set back, so after the first press every later press
        /// returns false and leaves back handling to the platform.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (turnback)
            {
                UserDialogs.Instance.Toast(MultiLanguage.Exit);
                turnback = false;
            }
            else
            {
                return false;
            }

            return true;
        }
    }
}
