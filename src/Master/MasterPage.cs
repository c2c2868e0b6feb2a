/*
 * The root navigation page: a menu pane listing the MasterMenu entries, and a detail navigation
 * page that starts at HomePage or at a given page type. Picking a menu row or tapping the header
 * logo goes through MasterDetail, which swaps in a fresh navigation page for the target and closes
 * the menu. Opening the menu from other pages relies on the OpenMaster message that the base class
 * handles.
 */
using CaldeNo.Class.ClassMessaging;
using CaldeNo.CPage;
using CaldeNo.CPage.Definitions;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using CaldeNo.Master.CustomRenderer;
using System;
using System.Linq;
using Xamarin.Forms;
using static CaldeNo.Master.MasterMenu;

namespace CaldeNo.Master
{
    public class MasterPage : CustomMasterDetailPage
    {
        /// <summary>
        /// Kept as a field so the selection handler can clear the row after each pick.
        /// </summary>
        CustomListView listview;

        public MasterPage()
        {
            Master = MasterView();
            Detail = new CustomNavigationPage(new HomePage());
        }

        /// <summary>
        /// type must derive from Page and have a public parameterless constructor; otherwise
        /// CreateInstance throws or the cast fails with InvalidCastException.
        /// </summary>
        public MasterPage(Type type)
        {
            Master = MasterView();
            Detail = new CustomNavigationPage((Page)Activator.CreateInstance(type));
        }

        CustomContentPage MasterView()
        {
            var contentPage = new CustomContentPage
            {
                Title = "Master",
                Icon = "toolbar_master.png",
                BackgroundColor = Color.FromHex(AppConstants.ColorPrimary)
            };

            var stackLayout = new CustomStackLayout
            {

            };

            listview = new CustomListView
            {
                Header = CreateHeader(),

                ItemTemplate = new DataTemplate(() => new ViewCell { View = CreateCell() }),

                ItemsSource = MasterItems(),
            };

            listview.ItemSelected += (sender, args) =>
            {
                // Clearing the selection lets the same row be picked again later; it raises
                // ItemSelected once more with a null item, which the check below ignores.
                listview.SelectedItem = null;

                var item = ((MasterModel)args.SelectedItem);
                // A null item, or a row with no target page, does nothing and leaves the menu
                // open.
                if (item?.TargetType == null)
                    return;

                MasterDetail(item.TargetType);
            };
            stackLayout.Children.Add(listview);
            contentPage.Content = stackLayout;

            return contentPage;
        }

        void MasterDetail(Type type, bool repeat = false)
        {
            // Only the top page of the current detail stack is compared. With SearchPage on top,
            // picking Search just closes the menu. If SearchPage has pushed another page, the
            // stack is rebuilt from a new SearchPage. repeat forces a rebuild even when the types
            // match.
            if (Detail.Navigation.NavigationStack.Last().GetType() != type | repeat)
                Detail = new CustomNavigationPage((Page)Activator.CreateInstance(type));

            // Runs in both cases, so the menu closes even when the detail is kept.
            IsPresented = false;
        }

        CustomStackLayout CreateHeader()
        {
            var stackLayout = new CustomStackLayout()
            {
                GestureRecognizers =
                                   {
                                       new TapGestureRecognizer
                                                   {
                                                       Command = new Xamarin.Forms.Command(() =>
                                                       {
                                                           // repeat is true, so tapping the logo always gives a
                                                           // fresh HomePage stack, even when HomePage is
                                                           // already on top.
                                                           MasterDetail(typeof(HomePage),true);
                                                       })
                                                   },
                                   }
            };

            CustomImage image = new CustomImage
            {
                Margin = new Thickness(0, 38, 0, 18),
                Source = "icon_white.png",
                HeightRequest = 150,
                WidthRequest = 150,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            stackLayout.Children.Add(image);

            return stackLayout;
        }

        CustomStackLayout CreateCell()
        {
            var stackLayout = new CustomStackLayout { HeightRequest = 50, Orientation = StackOrientation.Horizontal };
            var image = new CustomImage
            {
                Margin = new Thickness(15, 0, 15, 0),
                HeightRequest = 29,
                WidthRequest = 29,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Bindings resolve against each MasterModel row by property name, so IconSource and
            // Title must keep these names.
            image.SetBinding(CustomImage.SourceProperty, "IconSource");
            var label = new CustomLabel
            {
                TextColor = Color.White,
                FontSize = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(CustomLabel.TextProperty, "Title");
            stackLayout.Children.Add(image);
            stackLayout.Children.Add(label);
            return stackLayout;
        }
    }
}
