// Stand-in for Rg.Plugins.Popup: popup pages on a stack that the phone shows on top of the app.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>A tap outside the content closes the popup unless this returns false.</summary>
        protected virtual bool OnBackgroundClicked() => true;
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly List<PopupPage> stack = new List<PopupPage>();

        public static IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToList(); }
        }

        public static Task PushAsync(PopupPage page)
        {
            lock (stack) stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public static Task PopAsync()
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0) return Task.CompletedTask;
                page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }
            page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
        /// <summary>
        /// The animate flag is ignored, and push and pop both complete at once, whereas the plugin
        /// animates the popup when the flag is true.
        /// </summary>
        public static Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) =>
            Services.PopupNavigation.PushAsync(page);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            Services.PopupNavigation.PopAsync();
    }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);
        void Disposing(View content, PopupPage page);
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }
}
