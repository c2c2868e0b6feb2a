/*
 * Builds a five-star rating picker with a text label below the stars and sets it to an initial
 * rating. Each star is a grid with a blank icon under a selected icon, and the selected icon's
 * visibility is bound to its own RatingStarsBehavior's IsStarred. The behavior property is
 * overwritten on every loop pass, so afterwards it refers to the fifth star's behavior. The label
 * and the initial Number and Stars assignment both go through that fifth behavior.
 */
using CaldeNo.CView.RatingStars.Converter;
using CaldeNo.CustomRenderer;
using CaldeNo.Data;
using CaldeNo.Helpers;
using CaldeNo.Models;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;

namespace CaldeNo.CView.RatingStars
{
    public class CvRatingStars : ContentView
    {
        public RatingStarsBehavior behavior { get; set; }

        private readonly ProductsModel item;

        private readonly int rating;

		public CvRatingStars(ProductsModel item, int rating)
		{
			this.item = item;
            this.rating = rating;

			// Order matters here: behavior is null until RatingStarsView has run. Calling
			// RatingStarsTask first would throw, and the exception would only be logged.
			RatingStarsView();
			RatingStarsTask();
        }

		private void RatingStarsTask()
		{
			try
			{
                // Number and Stars both receive the rating passed to the constructor, through the
                // last star's behavior.
                behavior.Number = rating;
                behavior.Stars = rating;
			}
			catch (Exception e)
			{
				DebugMethods.WtLine("EXCEPTION (RATING STARS TASK) {0}", e.Message);
			}
		}

		private void RatingStarsView()
		{
            var main = new CustomStackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };

            var stars = new CustomStackLayout
            {
                HeightRequest = 42,
                Orientation = StackOrientation.Horizontal
            };

            // Each star's behavior gets the name at its index as its BindingContext, so the first
            // star gets "StarOne" and the fifth "StarFive".
            var ratingList = new List<string>() { "StarOne", "StarTwo", "StarThree", "StarFour", "StarFive" };

            for (int index = 0; index < 5; index++)
            {
                var starGrid = new CustomGrid
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                // All five behaviors share the same GroupName, and each pass replaces the behavior
                // property with the new instance.
                behavior = new RatingStarsBehavior
                {
                    GroupName = "MyRatingStars",
                    BindingContext = ratingList[index]
                };

                starGrid.Behaviors.Add(behavior);

                var blankStar = new CustomIcon
                {
                    Source = "star_blank.png"
                };

                // Added after the blank icon, so it draws over it; when IsStarred is false it
                // hides and the blank star shows through.
                var selectedStar = new CustomIcon
                {
                    Source = "star_selected.png",
                    BindingContext = behavior
                };
                selectedStar.SetBinding(IsVisibleProperty, new Binding("IsStarred"));

                starGrid.Children.Add(blankStar);
                starGrid.Children.Add(selectedStar);

                stars.Children.Add(starGrid);
            }

            main.Children.Add(stars);
            main.Children.Add(CreateLabel());

			Content = main;
        }

        private CustomLabel CreateLabel()
        {
            var label = new CustomLabel(FontSizeEnum.Medium)
            {
                Margin = new Thickness(0, 15, 0, 0),
                BindingContext = behavior,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
            };
            // The text follows the Rating of the fifth behavior, formatted by RatingConverter.
            label.SetBinding(Label.TextProperty, new Binding("Rating", converter: new RatingConverter()));

            return label;
        }

        /// <summary>
        /// Builds a send button bound to the fifth behavior. On click it posts productid, the
        /// device id and the button's CommandParameter, which is bound to Rating, as form data to
        /// Constants.ApiRegVotes. It then writes that value back to Number and Stars.
        /// </summary>
        private CustomButton CreateButton()
        {
            var button = new CustomButton
            {
                BackgroundColor = Color.FromHex("FAFAFA"),
                Text = "Enviar",
                BindingContext = behavior
            };
            // Visibility follows the behavior's IsSended through VisibleConverter.
            button.SetBinding(IsVisibleProperty, new Binding("IsSended", converter: new VisibleConverter()));
            button.SetBinding(Button.CommandParameterProperty, new Binding("Rating"));
            button.Clicked += async (sender, args) =>
            {
                var data = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("productid", item.ProductID.ToString()),
                    new KeyValuePair<string, string>("deviceid", CrossDeviceInfo.Current.Id),
                    new KeyValuePair<string, string>("myrating", button.CommandParameter.ToString())
                });

                await new WebService().PostContentApi(Constants.ApiRegVotes, data, 6);

                behavior.Number = (int)button.CommandParameter;
                behavior.Stars = (int)button.CommandParameter;
            };

            return button;
        }
    }
}
