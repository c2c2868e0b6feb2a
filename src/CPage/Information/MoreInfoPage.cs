/*
 * Shows a product's full localized description as white text on a tinted panel over the background
 * image.
 */
using CaldeNo.Models;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CPage.Information
{
    public class MoreInfoPage : ContentPage
    {
        private readonly ProductsModel item;

        public MoreInfoPage(ProductsModel item)
        {
            NavigationPage.SetBackButtonTitle(this, "");
            Title = MultiLanguage.Information;
            BackgroundImage = "background.png";
            // Stored before MoreInfoView runs, because the view reads DescriptionLANG from it. The
            // label text is set once and not bound, so later changes to the product do not update
            // it.
            this.item = item;
            MoreInfoView();
        }

        public void MoreInfoView()
        {
			Content = new CustomStackLayout 
			{
                Padding = new Thickness(12),
                BackgroundColor = Color.FromRgba(53, 56, 29, 140),
                Children = 
				{
					new CustomLabel 
					{
                        Text = item.DescriptionLANG,
                        TextColor = Color.White,
					},
				},
			};
        }
    }
}
