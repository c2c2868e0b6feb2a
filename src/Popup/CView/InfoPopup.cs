/*
 * Popup page that shows a titled view with a single OK button, which closes the popup. The
 * constructor fills one ClassPopup, then asks it to build the dialog from a second ClassPopup
 * copied from the first; CreateDialog reads only its argument. The lifecycle, back-button and
 * background overrides just call the base class.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace CaldeNo.Popup.CView
{
    public class InfoPopup : PopupPage
    {
        public InfoPopup(string title, View view)
        {
            var login = new ClassPopup
            {
                Title = title,
                ContentMargin = new Thickness(24, 0, 24, 0),
                Content = view,
                CallButtonOk = (sender, args) =>
                {
                    Navigation.PopPopupAsync();
                },
            };

            // Only the properties set here reach the layout. With no cancel or extra handler, the
            // button row holds only OK, in column 0, and the content sits with 24-unit side
            // margins and no divider lines.
            Content = login.CreateDialog(
                    new ClassPopup
                    {
                        Title = login.Title,
                        ContentMargin = new Thickness(24, 0, 24, 0),
                        Content = login.Content,
                        CallButtonOk = login.CallButtonOk
                    });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }
    }
}
