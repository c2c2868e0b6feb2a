/*
 * Shows the settings screen. It builds a sorted list of language names and lets the user pick one
 * from an action sheet. It then stores that language's two-letter code, reloads the translations
 * and rebuilds the main page.
 */
using System;
using System.Linq;

using Acr.UserDialogs;

using CaldeNo.CustomRenderer;
using CaldeNo.CView;
using CaldeNo.Helpers;
using CaldeNo.Lang;
using CaldeNo.Master;

using Xamarin.Forms;

namespace CaldeNo.CPage.Definitions {
    public partial class SettingsPage : ContentPage {
        //VARIABLES
        private readonly string[] listlanguage;

        private readonly MultiLanguage wl = new MultiLanguage();

        public SettingsPage() {
            InitializeComponent();

            //REMOVE TEXT ON BACK BUTTON
            NavigationPage.SetBackButtonTitle(this, "");

            //TITLE PAGE
            Title = MultiLanguage.Definitions;

            wl.LoadDataLanguages();
            // The names are sorted alphabetically and become the action sheet buttons, so the
            // tapped text comes back as the name to match against DataLanguages.
            listlanguage = wl.DataLanguages.OrderBy(o => o.Language).Select(s => s.Language).ToArray();
        }

        //	BUTTON LANGUAGE
        private async void LanguageOnTapped(object sender, EventArgs e) {
            var action = await UserDialogs.Instance.ActionSheetAsync(
                MultiLanguage.LanguageText, MultiLanguage.Cancel, null, null, listlanguage);

            // Picking the current language, or cancelling, leaves the settings and the UI
            // unchanged.
            if (action == MultiLanguage.LanguageName || action == MultiLanguage.Cancel)
                return;

            // If several rows share the chosen name, the last one's code is kept. If none match,
            // the code is unchanged but the reload below still runs.
            foreach (var row in wl.DataLanguages.Where(x => x.Language == action)) {
                Settings.DisplayLanguage = row.TwoLetter;
            }

            //	LOAD DICTIONARY FOR SELECT LANGUAGE
            MultiLanguage.Initialize();

            // Replacing the root page builds the UI again, so texts created earlier appear in the
            // new language.
            Application.Current.MainPage = new MasterPage(typeof(SettingsPage));
        }

        //	BUTTON TERMS AND CONDITIONS
        private void TermsClicked(object sender, EventArgs e) {
            Navigation.PushAsync(new TermsPage());
        }
    }
}
