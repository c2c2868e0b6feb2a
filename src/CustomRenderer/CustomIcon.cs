/*
 * Image fixed at 29 by 29 units and centered both ways.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomIcon : Image
    {
        public CustomIcon()
        {
            HeightRequest = 29;
            WidthRequest = 29;
            VerticalOptions = LayoutOptions.Center;
            HorizontalOptions = LayoutOptions.Center;
        }
    }
}
