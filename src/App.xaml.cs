/*
 * Sets up the application: loads the XAML resources, initialises the MultiLanguage strings, passes
 * an API key to GmsDirection, and only then creates MasterPage as the root page. The OnStart,
 * OnSleep and OnResume hooks are left empty.
 */
using CaldeNo.Lang;
using CaldeNo.Master;
using TK.CustomMap.Api.Google;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CaldeNo
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MultiLanguage.Initialize();
            GmsDirection.Init("YOUR_GOOGLE_API_KEY");

            MainPage = new MasterPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
