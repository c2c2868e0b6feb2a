/*
 * Builds a scrollable terms page whose single label shows the terms text read through
 * SQLiteQueries, with a title in the current language.
 */
using System.Linq;

using Acr.UserDialogs;

using CaldeNo.CustomRenderer;
using CaldeNo.CView;
using CaldeNo.Data.SQLite;
using CaldeNo.Lang;
using CaldeNo.Master;
using CaldeNo.Models;

using Xamarin.Forms;

namespace CaldeNo.CPage.Definitions {
    public class TermsPage : ContentPage {
        public TermsPage() {
            //REMOVE TEXT ON BACK BUTTON
            NavigationPage.SetBackButtonTitle(this, "");

            //TITLE PAGE
            Title = MultiLanguage.Terms;

            // The content is built in the constructor, so the terms are read once for each page
            // instance.
            TermsView();
        }

        private void TermsView() {
            // Only the first row's TermsLANG is shown, and an empty result makes First throw
            // during construction.
            var indexTerms = SQLiteQueries.GetTerms();

            //	CONTENT SCROLL
            var mScroll = new CustomScrollView();

            //  CREATE STACKLAYOUT FOR HERE CONTENT
            var mStackLayout = new CustomStackLayout {
                Margin = new Thickness(16, 12, 16, 12)
            };

            //  TEXT
            var mLabel = new CustomLabel {
                Text = indexTerms.Select(s => s.TermsLANG).First()
            };

            //  ADD TO SCROLLVIEW
            mStackLayout.Children.Add(mLabel);

            //  RESULTS
            mScroll.Content = mStackLayout;
            Content = mScroll;
        }
    }
}
