/*
 * Activity indicator fixed at 50 by 50 units and centered both ways.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomActivityIndicator : ActivityIndicator
    {
        public CustomActivityIndicator(string color = null)
        {
            // A null color, the default, falls back to AppConstants.ColorPrimary; any other string
            // must parse with Color.FromHex.
            Color = Color.FromHex(color ?? AppConstants.ColorPrimary);
            HeightRequest = 50;
            WidthRequest = 50;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;
        }
    }
}
