/*
 * Builds a horizontal strip of coloured tiles for one product: information, an optional schedule,
 * quantity, price, difficulty and optional wheelchair access. CreateMain must run first because it
 * stores the product and page and sets the column count that MenuAdd uses to size every tile. Each
 * tile's popup content is built up front by CreateContentPopup, which turns a key into text
 * through Formatted. Tapping a tile pushes that content in a popup titled like the tile.
 */
using System;

using CaldeNo.CustomRenderer;
using CaldeNo.CView;
using CaldeNo.Lang;
using CaldeNo.Models;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;

namespace CaldeNo.CPage.Information.Create {
    public class CreateMenu {
        //VARIABLES
        private ProductsModel item;

        /// <summary>
        /// This is the page whose Navigation shows the popups; it is set by CreateMain.
        /// </summary>
        private Page page;

        /// <summary>
        /// Holds the number of tiles: four fixed ones plus one for each optional tile. MenuAdd
        /// divides the screen width by it.
        /// </summary>
        private int ColumnCount;

        public CustomScrollView CreateMain(ProductsModel item, Page page) {
            // The product is stored before any tile is built, because Formatted reads its fields
            // while CreateContentPopup runs for each tile.
            this.item = item;
            this.page = page;

            var main = new CustomScrollView {
                VerticalOptions = LayoutOptions.End,
                Orientation = ScrollOrientation.Horizontal
            };

            // Starts with four star columns and adds one more for each optional tile, so with both
            // optional tiles there are six columns for six tiles.
            CustomGrid mGrid = new CustomGrid {
                RowDefinitions = new RowDefinitionCollection {
                    new RowDefinition {
                        Height = 123
                    }
                },
                ColumnDefinitions = new ColumnDefinitionCollection {
                    new ColumnDefinition {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition {
                        Width = GridLength.Star
                    }
                }
            };

            // This must equal the number of tiles added below, and it is already set when MenuAdd
            // reads it for the first tile.
            ColumnCount = 4;
            if (item.ExistsSchedules)
                ColumnCount++;

            // Because of Equals(true), only a true SpecialNeeds adds the wheelchair tile and its
            // column.
            if (item.SpecialNeeds.Equals(true))
                ColumnCount++;

            //CREATE ITEM CONTENT
            int mCount = 0;

            //	INFORMATION
            mGrid.Children.Add(MenuAdd(MultiLanguage.Information, "info_white.png", "43A047", CreateContentPopup("information")), 0, 0);
            // mCount is the next free column index, so an optional tile pushes every later tile
            // one column to the right.
            mCount++;

            //	SCHEDULE
            if (item.ExistsSchedules) {
                mGrid.ColumnDefinitions.Add(new ColumnDefinition {
                    Width = GridLength.Star
                });
                // With a schedule, quantity lands in column 2 instead of 1, and difficulty in
                // column 4.
                mGrid.Children.Add(MenuAdd(MultiLanguage.Schedule, "schedule_white.png", "81C784", CreateContentPopup("schedule")), mCount, 0);
                mCount++;
            }

            //	QUANTITY
            mGrid.Children.Add(MenuAdd(MultiLanguage.Quantity, "quantity_white.png", "00ACC1", CreateContentPopup("quantity")), mCount, 0);
            mCount++;

            //	PRICE
            mGrid.Children.Add(MenuAdd(MultiLanguage.Price, "price_white.png", "4DD0E1", CreateContentPopup("price")), mCount, 0);
            mCount++;

            //	LEVEL
            mGrid.Children.Add(MenuAdd(MultiLanguage.Difficulty, "difficulty_white.png", "43A047", CreateContentPopup("difficulty")), mCount, 0);
            mCount++;

            //	WHEELCHAIR
            if (item.SpecialNeeds.Equals(true)) {
                mGrid.ColumnDefinitions.Add(new ColumnDefinition {
                    Width = GridLength.Star
                });
                // mCount is not advanced here because this is the last tile.
                mGrid.Children.Add(MenuAdd(MultiLanguage.Wheelchair, "wheelchair_white.png", "81C784", CreateContentPopup("wheelchair")), mCount, 0);
            }

            //	RESULTS
            main.Content = mGrid;
            return main;
        }

        /// <summary>
        /// Builds one tile: a 48-unit icon above a centred white title, on the given hex colour
        /// with its alpha multiplied by 0.24. Tapping it opens the supplied view in an InfoPopup.
        /// </summary>
        private CustomStackLayout MenuAdd(string title, string source, string color, View view) {

            var padding = new Thickness(10, 14, 10, 14);

            //	CALCULATE SIZE
            int size = (Device.RuntimePlatform.Equals("Android") ? 65 : 62) + (int) Math.Ceiling(padding.Left + padding.Right);

            // Each tile gets an even share of the screen width minus 20 units of horizontal
            // padding. For example, a 360-wide page with 6 tiles gives 360 / 6 - 20 = 40, which is
            // raised to the Android minimum of 65 + 20 = 85. If the page has no width yet, the
            // minimum is also used.
            int width = (int) Math.Ceiling(Application.Current.MainPage.Width) / ColumnCount - (int) Math.Ceiling(padding.Left + padding.Right);
            if (width < size)
                width = size;

            //	CREATE CONTENT
            var mView = new CustomStackLayout {
                Padding = padding,
                WidthRequest = width,
                BackgroundColor = Color.FromHex(color).MultiplyAlpha(0.24),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                GestureRecognizers = {
                    new TapGestureRecognizer {
                        // Every tap passes the same view instance, which was built once when
                        // CreateMain ran.
                        Command = new Command(async () =>
                            await page.Navigation.PushPopupAsync(
                                new Popup.CView.InfoPopup(title, view)))
                    }
                }
            };

            var mSource = new CustomImageIcon {
                Margin = new Thickness(0, 0, 0, 10),
                Source = source,
                HeightRequest = 48,
                WidthRequest = 48,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };
            var mLabel = new CustomLabel {
                TextColor = Color.White,
                Text = title,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            //	ADD TO STACK
            mView.Children.Add(mSource);
            mView.Children.Add(mLabel);

            return mView;
        }

        /// <summary>
        /// Wraps the text for one key in a label inside a scroll view, so long text can scroll
        /// within the popup.
        /// </summary>
        private CustomScrollView CreateContentPopup(string text) {
            //  CONTENT SCROLL
            var mScroll = new CustomScrollView();

            //  CREATE STACKLAYOUT FOR HERE CONTENT
            var mStack = new CustomStackLayout();

            //  INFORMATION
            var mInfo = new CustomLabel {
                FormattedText = Formatted(text)
            };

            //  ADD TO SCROLLVIEW
            mStack.Children.Add(mInfo);

            //  RESULTS
            mScroll.Content = mStack;
            return mScroll;
        }

        /// <summary>
        /// Maps a tile key to its text. Every key that CreateMain passes has a case, so the null
        /// default is not reached from there.
        /// </summary>
        private FormattedString Formatted(string text) {
            switch (text) {
                case "information":
                    return new FormattedString {
                        Spans = {
                            new Span {
                                Text = item.DescriptionLANG
                            }
                        }
                    };
                case "schedule":
                    var mSc = new SchedulesModel();
                    // Each string from ScheduleString becomes its own span, and no separator is
                    // added here.
                    var mS = mSc.ScheduleString(item);
                    var mParagraphS = new FormattedString();
                    foreach (string i in mS) {
                        mParagraphS.Spans.Add(new Span {
                            Text = i
                        });
                    }
                    return mParagraphS;
                case "quantity":
                    var mParagraph = new FormattedString();
                    // The two newlines leave a blank line between the minimum and maximum lines.
                    mParagraph.Spans.Add(new Span {
                        Text = $"{MultiLanguage.Minimum}: {item.Minimal} {MultiLanguage.People}{Environment.NewLine}{Environment.NewLine}"
                    });
                    mParagraph.Spans.Add(new Span {
                        Text = $"{MultiLanguage.Maximum}: {item.Maximum} {MultiLanguage.People}"
                    });
                    return mParagraph;
                case "price":
                    // Keeps at most three decimals, rounded, then turns any dot into a comma
                    // before the euro sign. For example, 12.5 gives "12.5" under a dot-decimal
                    // culture and then "12,5€".
                    var mPrice = item.Price.ToString("##.###").Replace(".", ",") + "€";
                    return new FormattedString {
                        Spans = {
                            new Span {
                                Text = $"{mPrice} / {item.CapacityActivityLANG}"
                            }
                        }
                    };
                case "difficulty":
                    return new FormattedString {
                        Spans = {
                            new Span {
                                Text = item.DifficultyLANG
                            }
                        }
                    };
                case "wheelchair":
                    return new FormattedString {
                        Spans = {
                            new Span {
                                // This is a fixed translated message and reads nothing from the
                                // product.
                                Text = MultiLanguage.InfoWheelchair
                            }
                        }
                    };
                default: return null;
            }
        }
    }
}
