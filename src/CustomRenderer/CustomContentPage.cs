/*
 * Content page that gives itself an empty back-button title.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomContentPage : ContentPage
    {
        public CustomContentPage()
        {
            NavigationPage.SetBackButtonTitle(this, "");
        }
    }
}
