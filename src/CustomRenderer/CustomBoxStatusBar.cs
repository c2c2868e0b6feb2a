/*
 * A strip 20 units high in the primary color, pinned to the top and stretched across the width; it
 * is visible only when the runtime platform is iOS.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomBoxStatusBar : BoxView
    {
        public CustomBoxStatusBar()
        {
            BackgroundColor = Color.FromHex(AppConstants.ColorPrimary);
            HeightRequest = 20;
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            IsVisible = Device.RuntimePlatform.Equals("iOS");
        }
    }
}
