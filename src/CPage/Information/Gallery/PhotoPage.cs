/*
 * Displays one image, given as raw bytes, centred on a black full-page background.
 */
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CPage.Information.Gallery
{
    public class PhotoPage : ContentPage
    {
        private readonly byte[] item;

        public PhotoPage(byte[] item)
        {
            NavigationPage.SetBackButtonTitle(this, "");
            Title = MultiLanguage.Photo;
            BackgroundColor = Color.Black;

            this.item = item;

            PhotoView();
        }

        private void PhotoView()
        {
			Content = new CustomStackLayout 
			{
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new CustomCachedImage
                    {
                        // The factory wraps the same array in a new MemoryStream each time the
                        // source is read, so the image can be loaded again after an earlier stream
                        // has been used up.
                        Source = ImageSource.FromStream(() => new System.IO.MemoryStream(item)),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    },
                },
			};
        }
    }
}
