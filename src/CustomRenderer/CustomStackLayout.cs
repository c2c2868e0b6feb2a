/*
 * Stack layout with no spacing between children that fills and expands both ways.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomStackLayout : StackLayout
    {
        public CustomStackLayout()
        {
            Spacing = 0;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
