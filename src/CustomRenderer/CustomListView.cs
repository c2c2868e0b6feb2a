/*
 * List view with a transparent background, no separators and rows of varying height. The
 * parameterless constructor leaves the item template to the caller. The other constructor builds
 * rows that show a circular image from the item's Base64 value, its NameLANG text and a one-unit
 * divider, plus a delete icon when option is true. A tap on the delete icon asks for confirmation,
 * removes the favorite with the item's ProductID through FavoritesData, then sends an IsRefresh
 * message so listeners can reload.
 */
using System.Collections.Generic;
using CaldeNo.Class.ClassMessaging;
using CaldeNo.Data;
using CaldeNo.StaticResource;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomListView : ListView
    {
        public CustomListView()
        {
            HasUnevenRows = true;
            BackgroundColor = Color.Transparent;
            SeparatorVisibility = SeparatorVisibility.None;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public CustomListView(string color, bool option = false)
        {
            HasUnevenRows = true;
            BackgroundColor = Color.Transparent;
            SeparatorVisibility = SeparatorVisibility.None;
            // The template factory runs once per cell, so each row gets its own views, bindings
            // and delete tap recognizer.
            ItemTemplate = new DataTemplate(() =>
            {
                var stackMain = new CustomStackLayout();
                var stackContent = new CustomStackLayout
                {
                    Margin = new Thickness(14, 8),
                    Orientation = StackOrientation.Horizontal,
                };
                var imageCircle = new CustomCachedImage
                {
                    Aspect = Aspect.Fill,
                    HeightRequest = 65,
                    WidthRequest = 65,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Transformations = new List<ITransformation>{ new CircleTransformation{ BorderSize = 10, BorderHexColor = "E0E0E0" } }
                };
                // The bound Base64 value goes through the MemoryStreamBase64 converter before it
                // reaches Source.
                imageCircle.SetBinding(CachedImage.SourceProperty, new Binding("Base64", converter: new MemoryStreamBase64()));

                // This FontSize replaces the Small size that the CustomLabel constructor set.
                var labelContent = new CustomLabel
                {
                    Margin = new Thickness(20,0,0,0),
                    FontSize = AppConstants.ConfigFontSize(FontSizeEnum.Medium),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                // A null color keeps the black text set by CustomLabel; any other string must
                // parse with Color.FromHex.
                if (color != null)
                {
                    labelContent.TextColor = Color.FromHex(color);
                }

                labelContent.SetBinding(Label.TextProperty, new Binding("NameLANG"));
                // Each row stacks the content row above a CustomBoxView divider.
                stackMain.Children.Add(stackContent);
                stackMain.Children.Add(new CustomBoxView());
                stackContent.Children.Add(imageCircle);
                stackContent.Children.Add(labelContent);
                if (option)
                {
                    stackContent.Children.Add(CreateDelete());
                }
                return new ViewCell { View = stackMain };
            });
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Builds the delete area at the right end of a row; the tap recognizer sits on the
        /// surrounding stack, while the icon itself has IsEnabled set to false.
        /// </summary>
        private CustomStackLayout CreateDelete()
        {
            var stack = new CustomStackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.End
            };

            var btnDelete = new CustomIcon
            {
                Source = "delete.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                IsEnabled = false
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (sender, args) =>
            {
                // A No answer leaves the favorite in place and sends no message; the dialog is
                // shown without a title.
                if (!await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(Lang.MultiLanguage.ConfirmDeleteItemFavorite, null, Lang.MultiLanguage.Yes, Lang.MultiLanguage.No)) return;
                // CommandParameter holds the row's ProductID through the binding below; the cast
                // throws if that value is null or not an int.
                FavoritesData.DeleteItemFavorite((int)tap.CommandParameter);
                // Sent only after the delete, so listeners reload data that no longer has the
                // item.
                MessagingCenter.Send(new IsRefresh(), IsRefresh.Key);
            };
            // Resolves against the row's binding context, which the recognizer gets from the stack
            // it is added to.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ProductID"));
            stack.GestureRecognizers.Add(tap);
            stack.Children.Add(btnDelete);
            return stack;
        }
    }
}
