/*
 * Shows a product's gallery photos as a grid of thumbnails, three per row, loaded from the local
 * SQLite store, and opens the full image on a new page when a thumbnail is tapped. The constructor
 * stores the product before building the view because GalleryView reads its ProductID, and the
 * gallery query runs once, at construction.
 */
using System.Collections.Generic;
using CaldeNo.Models;
using CaldeNo.CustomRenderer;
using CaldeNo.StaticResource;
using CaldeNo.Data.SQLite;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CPage.Information.Gallery
{
	public class GalleryPage : ContentPage
	{
		private readonly ProductsModel item;

        public GalleryPage(ProductsModel item)
        {
            NavigationPage.SetBackButtonTitle(this, "");
            Title = MultiLanguage.Gallery;
            // Must be set before GalleryView runs, because the gallery query uses this product's
            // ProductID.
            this.item = item;
            GalleryView();
        }

		private void GalleryView()
		{
            List<ProductsGalleryModel> Retorno = SQLiteQueries.GetProductsGallery(item.ProductID);

            CustomFlowListView flow = new CustomFlowListView
            {
                Margin = new Thickness(5, 5, 0, 0),
                FlowColumnCount = 3,
                FlowColumnTemplate = new DataTemplate(() =>
                {
                    CustomCachedImage image = new CustomCachedImage
                    {
                        BackgroundColor = Color.FromHex("808080"),
                        HeightRequest = 105,
                        Aspect = Aspect.AspectFit,
                    };
                    // Each cell binds its image source to the item's ThumbBase64 property through
                    // the MemoryStreamBase64 converter, so the template itself holds no image
                    // data.
                    image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ThumbBase64", converter: new MemoryStreamBase64());

                    CustomGrid panelProduct = new CustomGrid
                    {
                        Padding = new Thickness(0, 0, 5, 5),
                        RowDefinitions =
                        {
                            new RowDefinition{ Height = GridLength.Star },
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = GridLength.Star },
                        },
                        Children =
                        {
                            image,
                        },
                    };

                    return panelProduct;
                }),
            };

            flow.FlowItemTapped += (sender, args) =>
            {
                // Clearing the selection removes the highlight from the tapped cell.
                flow.SelectedItem = null;

                // A tap whose item is not a ProductsGalleryModel, including null, opens nothing.
                if (!(args.Item is ProductsGalleryModel model))
                    return;

                // The full-size bytes from ImageBase64 are passed on, not the thumbnail.
                Navigation.PushAsync(new PhotoPage(model.ImageBase64));
            };

            Content = flow;
            flow.FlowItemsSource = Retorno;
        }
	}
}
