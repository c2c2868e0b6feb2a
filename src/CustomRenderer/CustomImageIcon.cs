/*
 * Image fixed at 40 by 40 units, with IsEnabled set to false and a 15-unit right margin.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomImageIcon : Image
    {
        public CustomImageIcon()
        {
            Margin = new Thickness(0, 0, 15, 0);
            HeightRequest = 40;
            WidthRequest = 40;
            IsEnabled = false;
        }
    }
}
