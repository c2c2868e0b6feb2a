/*
 * FFImageLoading CachedImage that starts with IsEnabled set to false.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomCachedImage : CachedImage
    {
        public CustomCachedImage()
        {
            IsEnabled = false;
        }
    }
}
