/*
 * Image that starts with IsEnabled set to false.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomImage : Image
    {
        public CustomImage()
        {
            IsEnabled = false;
        }
    }
}
