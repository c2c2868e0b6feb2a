/*
 * Shows a product's average rating and vote count in a tappable gray bar. Tapping opens a rating
 * popup seeded with the user's own rating, provided the connectivity check passes. The constructor
 * builds the labels before reading local SQLite vote data into them, and it reads the data again
 * on every IsUpdating message. The myrating field carries the value from the data read to the tap
 * command.
 */
using CaldeNo.Class;
using CaldeNo.Class.ClassMessaging;
using CaldeNo.CustomRenderer;
using CaldeNo.Data.SQLite;
using CaldeNo.Helpers;
using CaldeNo.Models;
using CaldeNo.Popup.CView;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using Xamarin.Forms;

namespace CaldeNo.CView.RatingStars
{
	public class CvAverageRatingStars : ContentView
	{
		private readonly ProductsModel item;

        private int myrating;

        private CustomLabel labelRating;

        private CustomLabel labelVotes;

		public CvAverageRatingStars(ProductsModel item)
		{
			this.item = item;

			// The view must be built first, because RatingStarsTask writes into labelRating and
			// labelVotes, which the view creates.
			RatingStarsView();
			RatingStarsTask();

			// Refreshes the labels and myrating in place whenever an IsUpdating message is sent.
			MessagingCenter.Subscribe<IsUpdating>(this, IsUpdating.Key, (sender) =>
			{
				RatingStarsTask();
			});
		}
			
		private void RatingStarsTask()
		{
			try
			{
                // Rows are filtered again by ProductID and each one overwrites the fields, so the
                // last matching row wins. With no rows, the labels keep their previous text, which
                // is empty at first.
                foreach (var x in SQLiteQueries.GetRegisterVotes(item.ProductID).Where(w => w.ProductID.Equals(item.ProductID)))
                {
                    myrating = x.MyRating;

                    // A rating of 4 is shown as "4.0".
                    labelRating.Text = x.Rating.ToString("0.0");
                    labelVotes.Text = x.Votes.ToString();
                }
			}
			catch (Exception e)
			{
				// Any failure, including a null item, is only logged, so the bar stays on screen
				// with whatever text it already had.
				DebugMethods.WtLine("EXCEPTION (AVERAGE TASK) {0}", e.Message);
			}
		}

		private void RatingStarsView()
		{
			var main = new CustomStackLayout
			{
				Padding = new Thickness(12, 0, 12, 0),
				BackgroundColor = Color.FromHex("F2F2F2"),
				HeightRequest = 44,
				GestureRecognizers =
				{
					new TapGestureRecognizer
					{
						Command = new Command(async () =>
						{
							// The popup receives the myrating value from the most recent data
							// read.
							if (ClassConnectivity.CheckConnectivity(true))
								await Navigation.PushPopupAsync(new RatingStarsPopup(item, myrating), true);
						})
					}
				},
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Children =
				{
					new CustomGrid
					{
						// Two equal star-width columns: the average rating goes in column 0 and
						// the vote count in column 1.
						ColumnDefinitions = 
						{
							new ColumnDefinition{Width = GridLength.Star},
							new ColumnDefinition{Width = GridLength.Star}
						},
						Children =
						{
							{
								new CustomStackLayout
								{
									Orientation = StackOrientation.Horizontal,
									Children =
									{
										new CustomIcon
										{
											Source = "star_selected.png"
										},
										(labelRating = new CustomLabel
										{
											Margin = new Thickness(12, 0, 0, 0),
											FontSize = 22
										})
									}
								},
								0, 0
							},
							{
								new CustomStackLayout
								{
									Orientation = StackOrientation.Horizontal,
									Children =
									{
										new CustomIcon
										{
											Source = "user.png"
										},
										(labelVotes = new CustomLabel
										{
											Margin = new Thickness(12, 0, 0, 0),
											FontSize = 22
										})
									}
								},
								1, 0
							}
						}
					}
				}
			};

			Content = main;
		}
	}
}
