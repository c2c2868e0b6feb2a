/*
 * Content view that fills and expands in both directions.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomContentView : ContentView
    {
        public CustomContentView()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
