/*
 * Shows the contact details of one ProductsModel as a column of tappable rows, each row an icon
 * beside the value's text. ContactsView runs once from the constructor and adds a row for each
 * non-empty field among email, phone, cellphone and website, in that order. CreateCell builds each
 * row and attaches a tap from CreateTap. The option string passed to CreateTap picks the action:
 * the phone dialer, the email composer, or opening the text as a web address.
 */
using System;
using Xamarin.Forms;
using Plugin.Messaging;
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using CaldeNo.Models;

namespace CaldeNo.CPage.Information
{
    public class ContactsPage : ContentPage
    {
        /// <summary>
        /// The constructor reads these contact fields once to build the labels, so later changes to
        /// the model do not show on the page.
        /// </summary>
        private readonly ProductsModel item;

        public ContactsPage(ProductsModel item)
        {
            NavigationPage.SetBackButtonTitle(this, "");
            Title = MultiLanguage.Contacts;
            BackgroundImage = "background.png";

            this.item = item;
            ContactsView();
        }

        public void ContactsView()
        {
            var stackLayout = new CustomStackLayout()
            {
                Padding = new Thickness(12),
                BackgroundColor = Color.FromRgba(53, 56, 29, 140),
            };

            // Email passes "email" and both phone numbers pass "phone". The website passes no
            // option, so a tap on it falls through to the default branch of CreateTap.
            if (item.Email != "")
                stackLayout.Children.Add(CreateCell(item.Email, "email_white.png", "email"));

            if (item.Phone != "")
                stackLayout.Children.Add(CreateCell(item.Phone, "phone_white.png", "phone"));

            if (item.Cellphone != "")
                stackLayout.Children.Add(CreateCell(item.Cellphone, "cellphone_white.png", "phone"));

            if (item.Website != "")
                stackLayout.Children.Add(CreateCell(item.Website, "website_white.png"));

            Content = stackLayout;
        }

        /// <summary>
        /// The option is handed unchanged to CreateTap. With the default empty option, tapping the
        /// row opens its text as a URI. The bottom margin of 15 spaces consecutive rows.
        /// </summary>
        public CustomStackLayout CreateCell(string text, string source, string option = "")
        {
            var stackLayout = new CustomStackLayout
            {
                GestureRecognizers = { CreateTap(text, option) },
                Margin = new Thickness(0, 0, 0, 15),
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
            };

            var image = new CustomImageIcon
            {
                Source = source
            };

            var header = new CustomLabel
            {
                Text = text,
                TextColor = Color.White,
            };

            stackLayout.Children.Add(image);
            stackLayout.Children.Add(header);

            return stackLayout;
        }

        private TapGestureRecognizer CreateTap(string text, string option)
        {
            return new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    // The text captured for the row is used as the number, the address or the URI.
                    switch (option)
                    {
                        case "phone":
                            var phone = CrossMessaging.Current.PhoneDialer;
                            // When the device cannot place calls, the tap does nothing; the email
                            // branch below follows the same rule.
                            if (phone.CanMakePhoneCall)
                                phone.MakePhoneCall(text);
                            break;
                        case "email":
                            var email = CrossMessaging.Current.EmailMessenger;
                            if (email.CanSendEmail)
                                email.SendEmail(text);
                            break;
                        default:
                            // A website stored without a scheme opens as http.
                            Device.OpenUri(new UriBuilder(text).Uri);
                            break;
                    }

                })
            };
        }
    }
}
