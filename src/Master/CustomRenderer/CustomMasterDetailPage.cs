/*
 * A master-detail page that opens its menu pane whenever an OpenMaster message is sent, and
 * listens only while the page is shown.
 */
using CaldeNo.Class.ClassMessaging;
using CaldeNo.CPage;
using Xamarin.Forms;

namespace CaldeNo.Master.CustomRenderer
{
    public class CustomMasterDetailPage : MasterDetailPage
    {
        public CustomMasterDetailPage()
        {
            
        }

        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<OpenMaster>(this, OpenMaster.Key, (sender) =>
            {
                IsPresented = true;
            });
        }

        protected override void OnDisappearing()
        {
            // Stops the handler from opening the menu while this page is off screen.
            MessagingCenter.Unsubscribe<OpenMaster>(this, OpenMaster.Key);
        }
    }
}
