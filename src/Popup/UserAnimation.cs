/*
 * Popup animation that fades content in and out. Preparing hides the content at opacity 0,
 * Appearing fades it to 1 over 250 ms, Disappearing fades it back to 0 over 250 ms, and Disposing
 * does nothing.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Interfaces.Animations;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CaldeNo.Popup
{
    public class UserAnimation : IPopupAnimation
    {
        public void Preparing(View content, PopupPage page)
        {
            content.Opacity = 0;
        }

        public void Disposing(View content, PopupPage page)
        {
        }

        public async Task Appearing(View content, PopupPage page)
        {
            await content.FadeTo(1, 250);
        }

        public async Task Disappearing(View content, PopupPage page)
        {
            await content.FadeTo(0, 250);
        }
    }
}
