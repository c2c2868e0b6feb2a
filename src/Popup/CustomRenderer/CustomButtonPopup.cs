/*
 * Flat white popup button with green text, size 14 and height 36, aligned to the end. Its right
 * margin is 8 when the runtime platform is "Android" and 16 on any other platform, such as iOS.
 */
using CaldeNo.CustomRenderer;
using Xamarin.Forms;

namespace CaldeNo.Popup.CustomRenderer
{
    public class CustomButtonPopup : Button
    {
        public CustomButtonPopup()
        {
            Margin = Device.RuntimePlatform.Equals("Android") ? new Thickness(0, 0, 8, 0) : new Thickness(0, 0, 16, 0);
            TextColor = Color.FromHex(AppConstants.ColorTextGreen);
            BackgroundColor = Color.White;
            FontSize = 14;
            HeightRequest = 36;
            BorderWidth = 0;
            CornerRadius = 0;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            HorizontalOptions = LayoutOptions.End;
        }
    }
}
