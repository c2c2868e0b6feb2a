/*
 * Builds a bordered box with a placeholder text inside and an optional title above it, and
 * switches its colors between a disabled and an enabled look. The constructor nests a 48-unit-high
 * grid in a vertical stack; the grid holds two rounded boxes in the same cell, with a horizontal
 * layout holding the placeholder label on top of them. Every text and text-color setter, and
 * IsButtonTurn, calls TextColorUpdated, which restyles both labels and shows exactly one of the
 * two boxes. No restyling happens until PlaceholderDefaultLabel has been given a non-empty value.
 */
using CaldeNo.CustomRenderer;
using Xamarin.Forms;

namespace CaldeNo.CView
{
    public class ActionView : ContentView
    {
        public CustomStackLayout main;

        public CustomStackLayout layout;

        /// <summary>
        /// Readonly and assigned once in the constructor, so the grid can never be swapped; only
        /// its children change.
        /// </summary>
        public readonly CustomGrid grid;

        public CustomLabel titleLabel;

        public CustomLabel placeholderLabel;

        /// <summary>
        /// Both boxes sit in the same grid cell, and TextColorUpdated keeps exactly one visible;
        /// this one shows in the disabled state.
        /// </summary>
        public CustomRoundedBoxView disabledBox;

        /// <summary>
        /// Starts hidden because _isButtonTurn starts false, so the view first appears in the
        /// disabled state.
        /// </summary>
        public CustomRoundedBoxView enabledBox;

        string _titleLabel;
        Color _titleColorDisabled;
        Color _titleColorEnabled;

        string _placeholderDefaultLabel;
        string _placeholderLabel;
        Color _placeholderColorDisabled;
        Color _placeholderColorEnabled;

        /// <summary>
        /// Backing flag for IsButtonTurn: true selects the enabled colors and box, false the
        /// disabled ones.
        /// </summary>
        bool _isButtonTurn;

        public string TitleLabel
        {
            get => _titleLabel;
            set
            {
                // Null or empty values are ignored, so once a title has been shown it can be
                // changed but never cleared through this property.
                if (string.IsNullOrEmpty(value))
                    return;

                _titleLabel = value;

                // The title label is created lazily on the first non-empty value, so a view
                // without a title has no label above the box at all.
                if (titleLabel == null)
                    CreateTitle();

                titleLabel.Text = _titleLabel = value;

                TextColorUpdated();
            }
        }

        public Color TitleColorDisabled
        {
            get => _titleColorDisabled;
            set { _titleColorDisabled = value; TextColorUpdated(); }
        }

        public Color TitleColorEnabled
        {
            get => _titleColorEnabled;
            set { _titleColorEnabled = value; TextColorUpdated(); }
        }

        public string PlaceholderDefaultLabel
        {
            get => _placeholderDefaultLabel;
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                // Setting this property turns styling on, because TextColorUpdated returns without
                // doing anything while it is null.
                _placeholderDefaultLabel = value;

                // Assigning a default also replaces whatever text is currently shown, but leaves
                // _placeholderLabel untouched.
                placeholderLabel.Text = value;

                TextColorUpdated();
            }
        }

        /// <summary>
        /// The string to appear as the placeholder (grayed out text)
        /// </summary>
        public string PlaceholderLabel
        {
            get => _placeholderLabel;
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                // An empty value is ignored here, so ActionReset is the way to return to the
                // default text.
                _placeholderLabel = value;

                placeholderLabel.Text = _placeholderLabel = value;

                TextColorUpdated();
            }
        }

        /// <summary>
        /// Picks colors from the state. In the enabled state, with default "Choose" and
        /// PlaceholderLabel "Lisbon", the placeholder turns black. If PlaceholderLabel is empty or
        /// equals the default, the enabled placeholder color is used instead. In the disabled
        /// state, both labels take their disabled colors. A color left at its zero-initialized
        /// value counts as unset and falls back to a built-in color.
        /// </summary>
        void TextColorUpdated()
        {
            if(PlaceholderDefaultLabel != null)
            {
                if (IsButtonTurn)
                {
                    if (titleLabel != null)
                        titleLabel.TextColor = _titleColorEnabled == new Color() ? Color.Black : _titleColorEnabled;

                    if (PlaceholderDefaultLabel == PlaceholderLabel || string.IsNullOrEmpty(PlaceholderLabel))
                    {
                        // An unset enabled placeholder color falls back to the app's primary color
                        // from AppConstants.
                        placeholderLabel.TextColor = _placeholderColorEnabled == new Color() ? Color.FromHex(AppConstants.ColorPrimary) : _placeholderColorEnabled;

                        disabledBox.IsVisible = false;
                        enabledBox.IsVisible = true;
                    }
                    else
                    {
                        placeholderLabel.TextColor = Color.Black;

                        disabledBox.IsVisible = false;
                        enabledBox.IsVisible = true;
                    }
                }
                else
                {
                    if (titleLabel != null)
                        titleLabel.TextColor = _titleColorDisabled == new Color() ? Color.FromHex("DFDBD9").MultiplyAlpha(0.3) : _titleColorDisabled;
                    
                    placeholderLabel.TextColor = _placeholderColorDisabled == new Color() ? Color.FromHex("DFDBD9").MultiplyAlpha(0.3) : _placeholderColorDisabled;

                    disabledBox.IsVisible = true;
                    enabledBox.IsVisible = false;
                }
            }   
        }

        public Color PlaceholderColorDisabled 
        {
            get => _placeholderColorDisabled;
            set { _placeholderColorDisabled = value; TextColorUpdated(); }
        }
            

        public Color PlaceholderColorEnabled 
        {
            set { _placeholderColorEnabled = value; TextColorUpdated(); }
            get => _placeholderColorEnabled;
        }
            
        /// <summary>
        /// The background and border properties write straight through to the boxes and do not call
        /// TextColorUpdated; that method changes only which box is visible.
        /// </summary>
        public Color BackgroundColorDisabled 
        {
            set => disabledBox.BackgroundColor = value;
            get => disabledBox.BackgroundColor;
        }
            

        public Color BackgroundColorEnabled
        {
            set => enabledBox.BackgroundColor = value;
            get => enabledBox.BackgroundColor;
        }

        public Color BorderColorDisabled
        {
            set => disabledBox.BorderColor = value;
            get => disabledBox.BorderColor;
        }   

        public Color BorderColorEnabled
        {
            set => enabledBox.BorderColor = value;
            get => enabledBox.BorderColor;
        }

        public bool IsButtonTurn
        {
            set
            {
                // Restyling runs only when the value actually changes, so setting the same state
                // twice does nothing.
                if (_isButtonTurn != value)
                {
                    _isButtonTurn = value;
                    TextColorUpdated();
                }
            }
            get => _isButtonTurn;
        }

        /// <summary>
        /// Shows the default text again and empties _placeholderLabel. TextColorUpdated treats an
        /// empty value as no selection, so in the enabled state the placeholder takes the default
        /// enabled color rather than black.
        /// </summary>
        public void ActionReset()
        {
            placeholderLabel.Text = _placeholderDefaultLabel;
            _placeholderLabel = string.Empty;
            TextColorUpdated();
        }
        public ActionView()
        {
            // Layout
            main = new CustomStackLayout() { VerticalOptions = LayoutOptions.Start };

            // The single absolute row of 48 holds every child at cell 0,0. They stack in the order
            // they are added, so the placeholder layout draws above both boxes.
            grid = new CustomGrid
            {
                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(48, GridUnitType.Absolute) },
                },
                VerticalOptions = LayoutOptions.Start
            };

            disabledBox = new CustomRoundedBoxView()
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.FromHex("DFDBD9").MultiplyAlpha(0.3),

            };

            enabledBox = new CustomRoundedBoxView()
            {
                BackgroundColor = Color.Transparent,
                BorderColor = Color.FromHex("737373"),
                IsVisible = false
            };

            layout = new CustomStackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };

            // The placeholder starts in the same faint color as the disabled fallback, matching
            // the initial disabled state before any setter runs.
            placeholderLabel = new CustomLabel()
            {
                Margin = new Thickness(9, 8, 9, 8),
                TextColor = Color.FromHex("DFDBD9").MultiplyAlpha(0.3)
            };

            main.Children.Add(grid);
            grid.Children.Add(disabledBox);
            grid.Children.Add(enabledBox);
            grid.Children.Add(layout);

            layout.Children.Add(placeholderLabel);

            Content = main;
        }

        /// <summary>
        /// Inserting at index 0 of main puts the title above the grid. The bottom margin of 5
        /// separates the title from the box.
        /// </summary>
        void CreateTitle()
        {
            titleLabel = new CustomLabel(FontSizeEnum.Medium)
            {
                Margin = new Thickness(0, 0, 0, 5)
            };

            main.Children.Insert(0, titleLabel);
        }
    }


}
