/*
 * Black, vertically centered label with IsEnabled set to false, whose font size comes from
 * AppConstants.ConfigFontSize.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomLabel : Label
    {
        public CustomLabel()
        {
            FontSize = AppConstants.ConfigFontSize(FontSizeEnum.Small);
            TextColor = Color.Black;
            VerticalOptions = LayoutOptions.Center;
            IsEnabled = false;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, so this one runs only
        /// when a size is passed; the two give identical settings for Small.
        /// </summary>
        public CustomLabel(FontSizeEnum font = FontSizeEnum.Small)
        {
            FontSize = AppConstants.ConfigFontSize(font);
            TextColor = Color.Black;
            VerticalOptions = LayoutOptions.Center;
            IsEnabled = false;
        }
    }
}
