/*
 * Shows a product's detail screen: a header image with its name, the average rating stars, a
 * scrolling intro text and a menu built by CreateMenu, plus toolbar items for favorites and for a
 * menu of further pages. The constructor stores the product, builds the layout and toolbar, and
 * then queues a record that the product was viewed. The IsFavorite flag and the favorites icon
 * start from the Favorite table and are flipped together on each tap, so they must stay in step.
 * The gallery, contacts and location pages are reached through an action sheet, and the choice is
 * matched by its localized text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using CaldeNo.Class;
using CaldeNo.Class.ClassMessaging;
using CaldeNo.CPage.Information.Create;
using CaldeNo.CView.RatingStars;
using CaldeNo.Models;
using CaldeNo.CustomRenderer;
using CaldeNo.Data;
using CaldeNo.Lang;
using CaldeNo.StaticResource;
using FFImageLoading.Forms;
using Plugin.Share;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CaldeNo.CPage.Information
{
    public class InformationPage : CustomContentPage
    {
        private ToolbarItem toolbarFavorite;
        private readonly ProductsModel item;
        /// <summary>
        /// When true, each favorite toggle also broadcasts an IsRefresh message.
        /// </summary>
        private readonly bool isturn;
        private bool IsFavorite;
        /// <summary>
        /// Hex colour of the intro text, read through Color.FromHex.
        /// </summary>
        private string textColor = "FFFFFF";

        public InformationPage(ProductsModel item, bool isturn = false)
        {
            Title = MultiLanguage.Description;
            BackgroundImage = "background.png";

            // Set before MainView, which reads the product for every part of the layout.
            this.item = item;
			this.isturn = isturn;

            MainView();

            // BeginInvokeOnMainThread queues the call instead of running it inline, so the view is
            // recorded after the constructor has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                RegisterData.SaveRegisterViews(item);
            });
        }

        private void MainView()
        {
            CustomStackLayout main = new CustomStackLayout
            {
                BackgroundColor = Color.FromRgba(53, 56, 29, 140),
                Children =
                {
                    new CustomGrid
                    {
                        // The single 180-high row holds both the image and the caption strip in
                        // the same cell. Because the strip is aligned to End and is 44 high, it
                        // lies over the bottom edge of the image.
                        VerticalOptions = LayoutOptions.Start,
                        RowDefinitions =
                        {
                            new RowDefinition{ Height = 180 },
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = GridLength.Star },
                        },
                        Children =
                        {
                            new CustomImage
                            {
                                // A new MemoryStream over the product's Base64 bytes is created
                                // each time the image source is read.
                                Source = ImageSource.FromStream(() => new System.IO.MemoryStream(item.Base64)),
                                HeightRequest = 180,
                                Aspect = Aspect.AspectFill,
                            },
                            new CustomStackLayout
                            {
                                BackgroundColor = Color.FromRgba(0, 0, 0, 0.5),
                                VerticalOptions = LayoutOptions.End,
                                HeightRequest = 44,
                                Children =
                                {
                                    new CustomLabel
                                    {
                                        Margin = new Thickness(10, 0, 10, 0),
                                        Text = item.NameLANG,
                                        TextColor = Color.White,
                                        FontSize = 18,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        VerticalOptions = LayoutOptions.CenterAndExpand,
                                    },
                                },
                            },
                        },
                    },
                    new CvAverageRatingStars(item),
                    new CustomScrollView
                    {
                        Content = new CustomStackLayout
                        {
                            Padding = new Thickness(12),
                            BackgroundColor = Color.Transparent,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                            Children =
                            {
                                new CustomLabel
                                {
                                    Margin = new Thickness(0,0,0,15),
                                    Text = item.IntroLANG,
                                    TextColor = Color.FromHex(textColor),
                                    VerticalOptions = LayoutOptions.Start,
                                },
                            },
                        },
                    },
                    new CreateMenu().CreateMain(item, this),
                },
            };

            // CreateToolbar also reads the favorites table to choose the starting icon and flag.
            CreateToolbar();
            Content = main;
        }

        private void CreateToolbar()
        {
            toolbarFavorite = new ToolbarItem
            {
                Text = MultiLanguage.Favorites,
            };

			// Reads the whole Favorite table to see whether this product is already saved.
			var Favorites = Data.SQLite.SQLiteMethods.GetTable<FavoriteModel>("Favorite");

			// A null table is treated like a table without this product: the empty icon is shown
			// and IsFavorite is false.
			if (Favorites != null)
			{
				if (Favorites.Any(x => x.ProductID == item.ProductID))
				{
					toolbarFavorite.Icon = (FileImageSource)"toolbar_favorites.png";
					IsFavorite = true;
				}
				else 
				{
					toolbarFavorite.Icon = (FileImageSource)"toolbar_nofavorites.png";
					IsFavorite = false;
				}
			}
			else 
			{
				toolbarFavorite.Icon = (FileImageSource)"toolbar_nofavorites.png";
				IsFavorite = false;
			}

            ToolbarItem toolbarMenu = new ToolbarItem
            {
                Text = MultiLanguage.Description,
                Icon = (FileImageSource)"toolbar_menu.png",
            };

            // Each tap calls the favorites toggle or the menu method through these lambdas.
            toolbarFavorite.Clicked += (sender, e) => FavoritesClicked();
            toolbarMenu.Clicked += (sender, e) => MenuClicked();

            ToolbarItems.Add(toolbarFavorite);
            ToolbarItems.Add(toolbarMenu);
        }

        private void FavoritesClicked()
        {
            // Toggles on the current flag. If the product is not a favorite, its ProductID is
            // saved; if it already is one, the ProductID is deleted. In both cases the icon, a
            // toast and the flag are updated to match.
            if (!IsFavorite)
            {
                FavoritesData.SaveFavorite(item.ProductID);
                toolbarFavorite.Icon = (FileImageSource)"toolbar_favorites.png";
                UserDialogs.Instance.Toast(MultiLanguage.InsertSaveFavorite);
                IsFavorite = true;
            }
            else
            {
                FavoritesData.DeleteItemFavorite(item.ProductID);
                toolbarFavorite.Icon = (FileImageSource)"toolbar_nofavorites.png";
                UserDialogs.Instance.Toast(MultiLanguage.RemoveSaveFavorite);
                IsFavorite = false;
            }

			// The IsRefresh.Key message is sent only from pages opened with isturn set to true.
			if (isturn)
			{
				MessagingCenter.Send(new IsRefresh(), IsRefresh.Key);
			}
        }

        /// <summary>
        /// Shares the product's localized name as the title and its description as the text through
        /// the platform share sheet.
        /// </summary>
        private async void ShareClicked()
        {
            await CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Title = item.NameLANG,
                Text = item.DescriptionLANG,
            });
        }

        private async void MenuClicked()
        {
            List<string> Retorno = new List<string>();

			// Gallery is offered only when ExistsGallery is set, while Contacts and Location are
			// always offered.
			if (item.ExistsGallery)
			{
				Retorno.Add(MultiLanguage.Gallery);
			}
            Retorno.Add(MultiLanguage.Contacts);
            Retorno.Add(MultiLanguage.Location);

            // The text of the chosen button is returned and compared with the same localized
            // strings used to build the list, so the labels must differ from each other. A result
            // that matches none of them, such as cancelling, does nothing.
            string action = await UserDialogs.Instance.ActionSheetAsync(null, MultiLanguage.Cancel, null, null, Retorno.ToArray());

            if (action == MultiLanguage.Gallery)
            {
                await Navigation.PushAsync(new Gallery.GalleryPage(item));
            }
            else if (action == MultiLanguage.Contacts)
            {
                await Navigation.PushAsync(new ContactsPage(item));
            }
            else if (action == MultiLanguage.Location)
            {
                // Location opens only when the permission check and then the connectivity check
                // both pass. If either fails, the method returns without navigating.
                if (await ClassPermissions.CheckPerm(EnumPerm.Location) == false) return;
                if (ClassConnectivity.CheckConnectivity(true, MultiLanguage.UnableNetMap) == false) return;

                await Navigation.PushAsync(new LocationPage(item));
            }
        }
    }
}
