/*
 * Square 40×40 button with no corner rounding or border, used for the map's overlay controls.
 */
using Xamarin.Forms;

namespace CaldeNo.Maps.CustomRenderer
{
    public class CustomButtonMap : Button
    {
        public CustomButtonMap()
        {
            CornerRadius = 0;
            BorderWidth = 0;
            HeightRequest = 40;
            WidthRequest = 40;
        }
    }
}
