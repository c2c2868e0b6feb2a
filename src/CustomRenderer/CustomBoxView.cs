/*
 * Box one unit high, used as a divider line; it is light gray by default, or takes a given hex
 * color passed to Color.FromHex.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomBoxView : BoxView
    {
        public CustomBoxView()
        {
            BackgroundColor = Color.FromHex("E0E0E0");
            HeightRequest = 1;
        }

        public CustomBoxView(string color)
        {
            BackgroundColor = Color.FromHex(color);
            HeightRequest = 1;
        }
    }
}
