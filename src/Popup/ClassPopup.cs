/*
 * Builds a white card dialog from a settings object: a bold title, a content area, and a
 * right-aligned row of buttons. CreateDialog reads every setting from its config argument, not
 * from the instance it is called on. Content comes first and then each ListContent view,
 * optionally between two divider lines. The button columns are filled left to right with extra,
 * then cancel, then OK, depending on which handlers or views are set.
 */
using CaldeNo.CustomRenderer;
using CaldeNo.Lang;
using CaldeNo.Popup.CustomRenderer;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace CaldeNo.Popup
{
    public class ClassPopup
    {
        public string Title { get; set; }
        public Thickness ContentMargin { get; set; }
        public bool ContentBorder { get; set; }
        public View Content { get; set; }
        public List<View> ListContent { get; set; }
        public string TextOk { get; set; }
        public EventHandler CallButtonOk { get; set; }
        public string TextCancel { get; set; }
        public EventHandler CallButtonCancel { get; set; }
        public string TextExtra { get; set; }
        public EventHandler CallButtonExtra { get; set; }
        public View ViewExtra { get; set; }

        public View CreateDialog(ClassPopup config)
        {
            var customStackLayout = new CustomStackLayout()
            {
                Margin = 16,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };

            // ** TITLE

            var fullTitle = new CustomStackLayout()
            {
                Margin = new Thickness(24, 24, 24, 20)
            };

            // The object initializer runs after the constructor, so FontSize 20 replaces any size
            // the FontSizeEnum.Large constructor applies.
            var title = new CustomLabel(FontSizeEnum.Large)
            {
                Text = config.Title,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold
            };

            fullTitle.Children.Add(title);

            // ** CONTENT

            var fullContent = new CustomStackLayout()
            {
                Margin = config.ContentMargin,
                VerticalOptions = LayoutOptions.Start
            };

            // ContentBorder adds a 1-unit divider before the content and another after it; it also
            // sets the button row's 24-unit top margin to 0.
            if (config.ContentBorder)
            {
                fullContent.Children.Add(new CustomBoxViewPopup());
            }

            if (config.Content != null)
            {
                fullContent.Children.Add(config.Content);
            }

            if (config.ListContent != null)
            {
                foreach (var item in config.ListContent)
                {
                    fullContent.Children.Add(item);
                }
            }

            if (config.ContentBorder)
            {
                fullContent.Children.Add(new CustomBoxViewPopup());
            }

            // ** BUTTON

            var grid = new CustomGrid()
            {
                Margin = !config.ContentBorder ? new Thickness(0, 24, 0, 0) : 0,
                RowDefinitions = new RowDefinitionCollection
                                {
                                    new RowDefinition { Height = 52 }
                                },
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End
            };

            // Starts with one Auto column. Extra and cancel each add one more and OK adds none, so
            // the column count equals the number of buttons, or stays at one when there are no
            // buttons.
            var columnDefinitionCollection = new ColumnDefinitionCollection
                                            {
                                                new ColumnDefinition { Width = GridLength.Auto }
                                            };

            grid.ColumnDefinitions = columnDefinitionCollection;

            // && binds tighter than ||, so this reads as: both TextExtra and CallButtonExtra are
            // set, or ViewExtra is set.
            var tagExtra = config.TextExtra != null && config.CallButtonExtra != null || config.ViewExtra != null;
            var tagCancel = config.CallButtonCancel != null;
            var tagOk = config.CallButtonOk != null;

            if (tagExtra)
            {
                columnDefinitionCollection.Add(new ColumnDefinition { Width = GridLength.Auto });

                // ViewExtra takes priority over TextExtra, and a text button is built only when no
                // ViewExtra is given; RatingStarsPopup, for example, passes ViewExtra, so its send
                // button fills column 0.
                if(config.ViewExtra == null && config.TextExtra != null)
                {
                    var buttonExtra = new CustomButtonPopup()
                    {
                        Text = config.TextExtra.ToUpper()
                    };

                    buttonExtra.Clicked += config.CallButtonExtra;

                    grid.Children.Add(buttonExtra, 0, 0);
                }
                else
                {
                    grid.Children.Add(config.ViewExtra, 0, 0);
                }       
            }

            if (tagCancel)
            {
                columnDefinitionCollection.Add(new ColumnDefinition { Width = GridLength.Auto });

                // A null TextCancel falls back to the localized MultiLanguage.Cancel, and either
                // text is shown in upper case.
                var btnCancel = new CustomButtonPopup()
                {
                    Text = config.TextCancel != null ? config.TextCancel.ToUpper() : MultiLanguage.Cancel.ToUpper()
                };

                btnCancel.Clicked += config.CallButtonCancel;

                grid.Children.Add(btnCancel, tagExtra ? 1 : 0, 0);
            }

            if (tagOk)
            {
                var btnOk = new CustomButtonPopup()
                {
                    Text = config.TextOk != null ? config.TextOk.ToUpper() : "OK",
                    WidthRequest = 64
                };

                btnOk.Clicked += config.CallButtonOk;

                // Worked cases: OK alone goes to column 0; OK with either cancel or extra goes to
                // column 1; OK with both goes to column 2.
                grid.Children.Add(btnOk, tagCancel && tagExtra ? 2 : tagCancel || tagExtra ? 1 : 0, 0);
            }

            // ** COMPOSITE

            customStackLayout.Children.Add(fullTitle);
            // The sections stack top to bottom as title, content, then buttons.
            customStackLayout.Children.Add(fullContent);
            customStackLayout.Children.Add(grid);

            return customStackLayout;
        }
    }
}
