/*
 * Binding converter that turns a star count from 1 to 5 into the matching localized MultiLanguage
 * text; ConvertBack throws, so it only works in one-way bindings.
 */
using System;
using System.Globalization;
using CaldeNo.Lang;
using Xamarin.Forms;

namespace CaldeNo.CView.RatingStars.Converter
{
    public class RatingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws if value is null or is not a boxed int; any other int, such as 0 or
            // 6, gives an empty string.
            switch ((int)value)
            {
                case 1: return MultiLanguage.StarOne;
                case 2: return MultiLanguage.StarTwo;
                case 3: return MultiLanguage.StarThree;
                case 4: return MultiLanguage.StarFour;
                case 5: return MultiLanguage.StarFive;
                default:return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
