/*
 * Centered black label that stays hidden until a caller shows it; its size comes from
 * ConfigFontSize, with Large by default, which is 16 on phones and 18 on tablets.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomNoFound : Label
    {
        public CustomNoFound(FontSizeEnum font = FontSizeEnum.Large)
        {
            FontSize = AppConstants.ConfigFontSize(font);
            TextColor = Color.Black;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;
            IsVisible = false;
        }
    }
}
