/*
 * Navigation page with a primary-color bar and white bar text that pushes the given page in its
 * constructor without awaiting the returned task.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page page)
        {
            BarBackgroundColor = Color.FromHex(AppConstants.ColorPrimary);
            BarTextColor = Color.White;
            PushAsync(page);
        }
    }
}
