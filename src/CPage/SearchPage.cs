/*
 * Lets the user pick a locality and an activity from two popup lists, in either order, and then
 * opens an OperatorPage for the chosen pair. The isChange flag decides what the upper picker
 * holds: true means localities come first, false means activities come first. ChangePickerAsync
 * flips the flag, reloads the upper list and resets both pickers. A choice in the upper picker
 * loads the lower list from SQLite, filtered by the chosen ID, and enables the lower picker. The
 * search button checks that both pickers show a choice and not their placeholder text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CaldeNo.CustomRenderer;
using CaldeNo.Data.SQLite;
using CaldeNo.Lang;
using CaldeNo.Models;
using CaldeNo.Popup.CView;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace CaldeNo.CPage
{
    public class SearchPage : CustomContentPage
    {
        /// <summary>
        /// When true, the upper picker (gridA) holds localities and the lower picker (gridB) holds
        /// activities; when false they are swapped. The flag starts false, and the constructor's
        /// call to ChangePickerAsync turns it true, so the page opens in locality-first mode.
        /// </summary>
        private bool isChange;
        /// <summary>
        /// Blocks taps on the lower picker until a popup choice has been made. ChangePickerAsync
        /// sets it back to true on every swap.
        /// </summary>
        private bool isDisabled = true;
        /// <summary>
        /// IDs of the last picked locality and activity, passed to OperatorPage. A swap does not
        /// clear them, so the search button checks the subtitle texts instead.
        /// </summary>
        private int IDLocality;
        private int IDActivity;

        private CustomLabel titleTop;
        private CustomLabel titleA;
        private CustomLabel subtitleA;
        private CustomLabel titleB;
        private CustomLabel subtitleB;

        private CustomGrid gridA;
        private CustomGrid gridB;
        private CustomRoundedBoxView boxB;

        /// <summary>
        /// Popup sources. ChangePickerAsync loads the upper picker's list with argument 0; the
        /// lower picker's list is reloaded after each upper choice, filtered by that choice's ID.
        /// </summary>
        private List<LocalitiesModel> listLocality;
        private List<ActivitiesModel> listActivity;

        /// <summary>
        /// Set while a popup is open, so repeated taps on either picker cannot push a second popup.
        /// </summary>
        bool IsBusyPopup;

        public SearchPage()
        {
            Title = MultiLanguage.Search;
            BackgroundColor = Color.White;

            // MainView must run first, because ChangePickerAsync writes to the labels and the box
            // that it creates.
            MainView();
            ChangePickerAsync();
        }

        public void MainView()
        {
            var scroll = new CustomScrollView();

            var stackLayout = new CustomStackLayout()
            {
                Margin = new Thickness(16, 16, 16, 16),
            };

            titleTop = new CustomLabel()
            {
                Text = MultiLanguage.Locality + " > " + MultiLanguage.Activity,
                FontSize = 19,
                HorizontalOptions = LayoutOptions.Center,
            };

            var stackLayoutPicker = new CustomStackLayout()
            {
                Margin = new Thickness(0, 5, 0, 5),
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            titleA = new CustomLabel(FontSizeEnum.Large)
            {
                Text = MultiLanguage.Locality
            };

            gridA = new CustomGrid();
            // In locality-first mode the upper picker lists listLocality, otherwise listActivity,
            // with a matching popup title. It has no isDisabled check, so it can always be opened.
            gridA.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    if (IsBusyPopup == true)
                        return;

                    IsBusyPopup = true;

                    var list = isChange == true ? CreatePopupListView(listLocality, null) : CreatePopupListView(null, listActivity);

                    var popup = isChange == true ? new ListViewPopup(MultiLanguage.Locality, list) :
                                                new ListViewPopup(MultiLanguage.Activity, list);

                    await Navigation.PushPopupAsync(popup);

                    // Clearing the busy flag when the popup disappears lets the next tap open a
                    // popup again.
                    popup.Disappearing += (object o, EventArgs eventArgs) =>
                    {
                        IsBusyPopup = false;
                    };
                })
            });

            var boxA = new CustomRoundedBoxView()
            {
                HeightRequest = 48
            };

            subtitleA = new CustomLabel(FontSizeEnum.Medium)
            {
                Margin = new Thickness(10, 0, 10, 0),
                Text = MultiLanguage.Locality,
                TextColor = Color.Gainsboro
            };

            titleB = new CustomLabel(FontSizeEnum.Large)
            {
                Text = MultiLanguage.Activity,
                TextColor = Color.Gainsboro
            };

            gridB = new CustomGrid();
            // Mirror of gridA that is also refused while isDisabled is true. Example: in
            // locality-first mode, before any locality is picked, listActivity has not been
            // filtered yet, so the tap returns early.
            gridB.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {

                    if (IsBusyPopup == true || isDisabled == true)
                        return;

                    IsBusyPopup = true;

                    var list = isChange == true ? CreatePopupListView(null, listActivity) : CreatePopupListView(listLocality, null);

                    var popup = isChange == true ? new ListViewPopup(MultiLanguage.Activity, list) :
                                                new ListViewPopup(MultiLanguage.Locality, list);

                    await Navigation.PushPopupAsync(popup);

                    popup.Disappearing += (object o, EventArgs eventArgs) =>
                    {
                        IsBusyPopup = false;
                    };
                })
            });

            // Kept as a field so its border can switch between Gainsboro, while the lower picker
            // is disabled, and Black once it is enabled.
            boxB = new CustomRoundedBoxView()
            {
                HeightRequest = 48,
                BorderColor = Color.Gainsboro,
            };

            subtitleB = new CustomLabel(FontSizeEnum.Medium)
            {
                Margin = new Thickness(10, 0, 10, 0),
                Text = MultiLanguage.Activity,
                TextColor = Color.Gainsboro
            };

            var grid = new CustomStackLayout()
            {
                Margin = new Thickness(0, 30, 0, 30),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
            };
            // Tapping the arrows row swaps the order of the two pickers.
            grid.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(ChangePickerAsync)
            });

            var imageReverse = new CustomIcon()
            {
                Margin = new Thickness(0, 0, 12, 0),
                Source = "arrows.png",
                HeightRequest = 45,
                WidthRequest = 45
            };

            var labelReverse = new CustomLabel()
            {
                Text = MultiLanguage.IntroIcon
            };

            grid.Children.Add(imageReverse);
            grid.Children.Add(labelReverse);

            var btnLayout = new CustomStackLayout()
            {
                VerticalOptions = LayoutOptions.End
            };

            var btnSearch = new CustomButton()
            {
                Text = MultiLanguage.Search,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex(AppConstants.ColorPrimary),
                WidthRequest = 150,
                HorizontalOptions = LayoutOptions.End,
            };
            btnSearch.Clicked += async (sender, args) =>
            {
                // Each subtitle starts equal to its title as placeholder text and changes only
                // when an item is picked, so both rows must differ before navigating. Example:
                // after choosing only a locality, subtitleB still equals titleB, so the alert is
                // shown instead.
                if (subtitleA.Text != titleA.Text && subtitleB.Text != titleB.Text)
                {
                    await Navigation.PushAsync(new OperatorPage(IDLocality, IDActivity));
                    return;
                }

                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(new Acr.UserDialogs.AlertConfig()
                {
                    Message = MultiLanguage.RequiredOption
                });
            };

            stackLayout.Children.Add(titleTop);
            stackLayout.Children.Add(stackLayoutPicker);
            stackLayout.Children.Add(btnLayout);

            stackLayoutPicker.Children.Add(titleA);
            stackLayoutPicker.Children.Add(gridA);
            gridA.Children.Add(boxA);
            gridA.Children.Add(subtitleA);
            stackLayoutPicker.Children.Add(grid);
            stackLayoutPicker.Children.Add(titleB);
            stackLayoutPicker.Children.Add(gridB);
            gridB.Children.Add(boxB);
            gridB.Children.Add(subtitleB);

            btnLayout.Children.Add(btnSearch);

            scroll.Content = stackLayout;
            Content = scroll;
        }

        /// <summary>
        /// Swaps the picker order and returns the page to its unpicked state: the lower picker is
        /// disabled and greyed, both subtitles get their placeholder text back, and only the new
        /// upper picker's list is reloaded. On iOS a loading indicator is shown and the swap waits
        /// 500 ms first; the indicator is hidden at the end.
        /// </summary>
        private async void ChangePickerAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("");
                await Task.Delay(TimeSpan.FromMilliseconds(500));
            }

            isDisabled = true;
            subtitleA.TextColor = Color.Gainsboro;
            titleB.TextColor = Color.Gainsboro;
            boxB.BorderColor = Color.Gainsboro;
            subtitleB.TextColor = Color.Gainsboro;

            // Worked through: with isChange false, this branch sets it true, loads localities for
            // the upper picker and titles the page Locality > Activity. The next call takes the
            // else branch and reverses all of it.
            if (isChange == false)
            {
                isChange = true;

                listLocality = SQLiteQueries.GetLocalities(0);

                titleA.Text = MultiLanguage.Locality;
                subtitleA.Text = MultiLanguage.Locality;

                titleB.Text = MultiLanguage.Activity;
                subtitleB.Text = MultiLanguage.Activity;

                titleTop.Text = MultiLanguage.Locality + " > " + MultiLanguage.Activity;
            }
            else
            {
                isChange = false;

                listActivity = SQLiteQueries.GetActivities(0);

                titleA.Text = MultiLanguage.Activity;
                subtitleA.Text = MultiLanguage.Activity;

                titleB.Text = MultiLanguage.Locality;
                subtitleB.Text = MultiLanguage.Locality;

                titleTop.Text = MultiLanguage.Activity + " > " + MultiLanguage.Locality;
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Builds the popup list for one picker. Callers pass exactly one non-null list, and that
        /// list together with isChange tells the tap handler whether the upper or the lower picker
        /// is being set.
        /// </summary>
        private CustomListView CreatePopupListView(List<LocalitiesModel> itemA, List<ActivitiesModel> itemB)
        {
            var listview = new CustomListView(null, false)
            {
                Margin = new Thickness(0, 0, 0, -1)
            };

            if (itemA != null)
            {
                listview.ItemsSource = itemA;
            }
            else
            {
                listview.ItemsSource = itemB;
            }

            listview.ItemTapped += async (sender, args) =>
            {
                listview.SelectedItem = null;

                // The tap is an upper choice when the passed list matches the mode's upper kind:
                // localities when isChange is true, activities when it is false. Otherwise it is a
                // lower choice.
                if (isChange == true)
                {
                    if (itemA != null)
                    {
                        var item = args.Item as LocalitiesModel;

                        if (item == null)
                            return;

                        subtitleA.Text = item.NameLANG;
                        IDLocality = item.LocalityID;

                        // An upper choice reloads the lower list filtered by the picked ID, shows
                        // the lower picker in black and resets its subtitle to the placeholder.
                        // Any earlier lower choice must then be made again.
                        listActivity = SQLiteQueries.GetActivities(IDLocality);

                        subtitleA.TextColor = Color.Black;
                        titleB.TextColor = Color.Black;
                        boxB.BorderColor = Color.Black;
                        subtitleB.Text = MultiLanguage.Activity;
                        subtitleB.TextColor = Color.Gainsboro;
                    }
                    else
                    {
                        var item = args.Item as ActivitiesModel;

                        if (item == null)
                            return;

                        // A lower choice only records the name and ID; nothing is reloaded.
                        subtitleB.Text = item.NameLANG;
                        IDActivity = item.ActivityID;

                        subtitleB.TextColor = Color.Black;
                    }
                }
                else
                {
                    if (itemB != null)
                    {
                        var item = args.Item as ActivitiesModel;

                        if (item == null)
                            return;
                        subtitleA.Text = item.NameLANG;
                        IDActivity = item.ActivityID;

                        listLocality = SQLiteQueries.GetLocalities(IDActivity);

                        subtitleA.TextColor = Color.Black;
                        titleB.TextColor = Color.Black;
                        boxB.BorderColor = Color.Black;
                        subtitleB.Text = MultiLanguage.Locality;
                        subtitleB.TextColor = Color.Gainsboro;
                    }
                    else
                    {
                        var item = args.Item as LocalitiesModel;

                        if (item == null)
                            return;

                        subtitleB.Text = item.NameLANG;
                        IDLocality = item.LocalityID;

                        subtitleB.TextColor = Color.Black;
                    }
                }

                // Reached after any successful pick, which enables the lower picker. A tapped item
                // of the wrong type returns earlier and leaves the popup open.
                isDisabled = false;
                await Navigation.PopPopupAsync();
            };

            return listview;
        }
    }
}
