/*
 * Button with the primary background color, white text, a height of 48 units and square corners.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomButton : Button
    {
        public CustomButton()
        {
            BackgroundColor = Color.FromHex(AppConstants.ColorPrimary);
            TextColor = Color.White;
            HeightRequest = 48;
            CornerRadius = 0;
        }
    }
}
