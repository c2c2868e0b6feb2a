/*
 * Popup that lets the user pick a star rating for a product and post it. The send button is bound
 * to the CvRatingStars behavior: IsSended controls its visibility and Rating supplies its command
 * parameter. A click posts the product ID, device ID and rating as form data. A non-empty reply
 * refreshes vote data and closes the popup. A null reply shows an alert and closes it. An empty
 * reply re-enables the button. The cancelEnabled flag blocks Cancel while a send is running, and
 * isTurn decides whether closing the popup broadcasts IsUpdating.
 */
using CaldeNo.CView.RatingStars;
using CaldeNo.CView.RatingStars.Converter;
using CaldeNo.Lang;
using CaldeNo.Models;
using CaldeNo.Popup.CustomRenderer;
using Plugin.DeviceInfo;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Net.Http;
using CaldeNo.Data;
using Xamarin.Forms;
using Acr.UserDialogs;
using CaldeNo.CustomRenderer;
using CaldeNo.Class;
using CaldeNo.Class.ClassMessaging;

namespace CaldeNo.Popup.CView
{
    public class RatingStarsPopup : PopupPage
    {
        /// <summary>
        /// Set to true when a send starts and cleared only when an empty reply re-enables sending;
        /// while it is true, the Cancel handler returns without closing.
        /// </summary>
        private bool cancelEnabled;
        /// <summary>
        /// Only the Cancel handler clears this. While it is true, OnDisappearing sends IsUpdating,
        /// so closing after a send, or by any path other than Cancel, notifies subscribers.
        /// </summary>
        private bool isTurn = true;

        public RatingStarsPopup(ProductsModel item, int rating)
        {
            var ratingStars = new CvRatingStars(item, rating);

            var buttonSend = new CustomButtonPopup
            {
                Text = MultiLanguage.Send.ToUpper(),
                BindingContext = ratingStars.behavior
            };

            // VisibleConverter turns IsSended into the button's IsVisible; the mapping itself is
            // defined in that converter.
            buttonSend.SetBinding(IsVisibleProperty, new Binding("IsSended", converter: new VisibleConverter()));
            // The selected rating travels as CommandParameter and is read back when the form is
            // built.
            buttonSend.SetBinding(Button.CommandParameterProperty, new Binding("Rating"));

            buttonSend.Clicked += async (sender, args) =>
            {
                // Set before any await, so a Cancel tap during the request is ignored.
                cancelEnabled = true;

                buttonSend.IsEnabled = false;
                buttonSend.TextColor = Color.DarkGray;

                var formContent = new FormUrlEncodedContent(new[] 
                {

                    new KeyValuePair<string, string>("productid", item.ProductID.ToString()),
                    new KeyValuePair<string, string>("deviceid", CrossDeviceInfo.Current.Id),
                    new KeyValuePair<string, string>("myrating", buttonSend.CommandParameter.ToString())

                });

                UserDialogs.Instance.ShowLoading(MultiLanguage.PleaseWait);

                // The reply chooses the branch below: null, empty, or any other text.
                var content = await new WebService().PostContentApi(Constants.ApiRegVotes, formContent);

                if (string.IsNullOrEmpty(content))
                {
                    UserDialogs.Instance.HideLoading();

                    // On a null reply the popup closes after the alert. cancelEnabled is not
                    // reset, which has no effect once the popup is gone.
                    if (content == null)
                    {
                        await UserDialogs.Instance.AlertAsync(MultiLanguage.UnableNet);
                        await Navigation.PopPopupAsync();
                    }
                    else
                    {
                        // The connectivity check alerts when offline; the green text colour is
                        // restored either way.
                        ClassConnectivity.CheckConnectivity(true);
                        // An empty reply runs the connectivity check with true, then restores the
                        // button's green text and enabled state and allows Cancel again, so the
                        // user can retry.
                        buttonSend.TextColor = Color.FromHex(AppConstants.ColorTextGreen);

                        buttonSend.IsEnabled = true;
                        cancelEnabled = false;
                    }
                }
                else
                {
                    // Any non-empty reply counts as success. Vote data is refreshed before the
                    // loading indicator is hidden and the popup closes; isTurn is still true, so
                    // OnDisappearing then sends IsUpdating.
                    await BootstrapData.UpdateRegisterVotes();

                    UserDialogs.Instance.HideLoading();
                    await Navigation.PopPopupAsync();
                }
            };

            var popup = new ClassPopup
            {
                Title = "Classificação por estrelas",
                Content = ratingStars,
                ViewExtra = buttonSend,
                CallButtonCancel = async (sender, args) =>
                {
                    if (cancelEnabled)
                    {
                        return;
                    }

                    // Cleared before closing, so a plain cancel does not send IsUpdating.
                    isTurn = false;
                    await Navigation.PopPopupAsync();
                }
            };

            // The same instance serves as both the builder and its config.
            Content = popup.CreateDialog(popup);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // For example, Cancel leads to no message, while a successful send or a null reply
            // leads to one.
            if (isTurn)
            {
                MessagingCenter.Send(new IsUpdating(), IsUpdating.Key);
            }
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
