/*
 * Passes a boolean binding value straight through in one direction; ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CaldeNo.CView.RatingStars.Converter
{
    public class VisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or for any value that is not a bool.
            return (bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
