/*
 * Shared look settings: hex color strings without a leading '#' for Color.FromHex, a button
 * height, and font sizes chosen by device idiom.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class AppConstants
    {
        /// <summary>
        /// These fields are public, static and writable, so a change affects only controls built
        /// after it.
        /// </summary>
        public static string ColorPrimary = "005721";
        public static string ColorTextGreen = "555A2E";
        public static string ColorText = "FFFFFF";
        public static int ButtonHeight = 46;

        /// <summary>
        /// Phones get 14, 15 and 16 and tablets 16, 17 and 18 for Small, Medium and Large; any
        /// other idiom or enum value falls through to 14.
        /// </summary>
        public static int ConfigFontSize(FontSizeEnum font)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    switch (font)
                    {
                        case FontSizeEnum.Small: return 14;
                        case FontSizeEnum.Medium: return 15;
                        case FontSizeEnum.Large: return 16;
                    }
                    break;
                case TargetIdiom.Tablet:
                    switch (font)
                    {
                        case FontSizeEnum.Small: return 16;
                        case FontSizeEnum.Medium: return 17;
                        case FontSizeEnum.Large: return 18;
                    }
                    break;
            }

            return 14;
        }
    }
}
