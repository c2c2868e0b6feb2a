/*
 * Popup page that shows a titled view between two divider lines, with only a Cancel button, which
 * closes the popup. It builds the dialog the same way as InfoPopup, copying its settings into a
 * second ClassPopup that CreateDialog reads. The lifecycle, back-button and background overrides
 * just call the base class.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace CaldeNo.Popup.CView
{
    public class ListViewPopup : PopupPage
    {
        public ListViewPopup(string title, View view)
        {
            var login = new ClassPopup
            {
                Title = title,
                ContentBorder = true,
                Content = view,
                CallButtonCancel = (sender, args) =>
                {
                    Navigation.PopPopupAsync();
                },
            };

            // ContentBorder true adds dividers above and below the view and sets the button row's
            // top margin to 0. No TextCancel is set, so the button shows MultiLanguage.Cancel in
            // upper case, in column 0.
            Content = login.CreateDialog(
                    new ClassPopup
                    {
                        Title = login.Title,
                        ContentBorder = login.ContentBorder,
                        Content = login.Content,
                        CallButtonCancel = login.CallButtonCancel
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
