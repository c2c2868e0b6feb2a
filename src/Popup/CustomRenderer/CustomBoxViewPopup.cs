/*
 * Light-grey horizontal line one unit high, which ClassPopup places above and below bordered
 * content.
 */
using Xamarin.Forms;

namespace CaldeNo.Popup.CustomRenderer
{
    public class CustomBoxViewPopup : BoxView
    {
        public CustomBoxViewPopup()
        {
            BackgroundColor = Color.FromHex("E0E0E0");
            HeightRequest = 1;
            VerticalOptions = LayoutOptions.End;
        }
    }
}
