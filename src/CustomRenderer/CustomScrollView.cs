/*
 * Scroll view that fills and expands in both directions.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomScrollView : ScrollView
    {
        public CustomScrollView()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
