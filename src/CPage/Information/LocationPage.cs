/*
 * Shows where a product is located: its name, an optional address row, a coordinate row and a map
 * built from a MapModel that targets the product's latitude and longitude. Everything is built
 * once in the constructor from the stored product.
 */
using CaldeNo.Models;
using CaldeNo.Maps;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CPage.Information
{
    public class LocationPage : CustomContentPage
    {
        private readonly ProductsModel item;

        public LocationPage(ProductsModel item)
        {
            Title = MultiLanguage.Location;
            BackgroundImage = "background.png";

            // Set before MainView, which reads the name, address and coordinates.
            this.item = item;

            MainView();
        }

        private void MainView()
        {
            CustomStackLayout header = new CustomStackLayout
            {
                Padding = new Thickness(12, 16, 12, 12),
                VerticalOptions = LayoutOptions.Start,
                Children =
                {
                    new CustomLabel(FontSizeEnum.Large)
                    {
                        Margin = new Thickness(15,0,15,5),
                        Text = item.NameLANG,
                        TextColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                    },
                },
            };

            CustomStackLayout main = new CustomStackLayout
            {
                BackgroundColor = Color.FromRgba(53, 56, 29, 140),
                Children =
                {
                    header,
                },
            };

            // The address row is added only when Address is neither null nor empty, but the
            // coordinate row that follows is always added.
            if (!string.IsNullOrEmpty(item.Address)) header.Children.Add(CreateCell(item.Address, "map_white.png"));
            // Latitude and longitude are joined directly into the text, so 41.1 and 8.6 give 41.1"
            // N8.6" W, with the numbers formatted by the current culture.
            header.Children.Add(CreateCell(item.Latitude + "\" N" + item.Longitude + "\" W", "marker_white.png"));

            // The map target uses the same latitude and longitude as the coordinate row above.
            MapModel Model = new MapModel
            {
                Name = item.NameLANG,
                ToPosition = new TK.CustomMap.Position(item.Latitude, item.Longitude),
                IsCalculation = true,
            };

            main.Children.Add(new MapView(this, Model));

            Content = main;
        }

        /// <summary>
        /// Builds one horizontal row with an icon, taken from the given file name, beside white
        /// text, placed 10 below the previous row.
        /// </summary>
        private CustomStackLayout CreateCell(string text, string source)
        {
			return new CustomStackLayout
            {
				Margin = new Thickness(0, 10, 0, 0),
				Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomImageIcon
                    {
                        Source = source,
                    },
                    new CustomLabel
                    {
                        Text = text,
                        TextColor = Color.White,
                    },
                },
            };
        }
    }
}
