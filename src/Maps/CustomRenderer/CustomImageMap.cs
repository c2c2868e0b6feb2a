/*
 * Centred 28×28 icon that is disabled and input-transparent, so taps pass through to the control
 * beneath it, such as a map button.
 */
using Xamarin.Forms;

namespace CaldeNo.Maps.CustomRenderer
{
    public class CustomImageMap : Image
    {
        public CustomImageMap()
        {
            HeightRequest = 28;
            WidthRequest = 28;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;
            InputTransparent = true;
            IsEnabled = false;
        }
    }
}
