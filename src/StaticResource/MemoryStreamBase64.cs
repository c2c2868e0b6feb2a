/*
 * Binding converter that turns a raw byte array, such as the models' Base64 columns, into an
 * ImageSource. A null array gives noimage.png, and ConvertBack always throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace CaldeNo.StaticResource
{
    public class MemoryStreamBase64 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws InvalidCastException for any non-null value that is not a byte[]; a
            // null passes the cast and reaches the fallback image.
            byte[] image = (byte[])value;

            if(image != null)
            {
                // The factory creates a new MemoryStream over the same array each time the image
                // source requests a stream.
                return ImageSource.FromStream(() => new MemoryStream(image));
            }

            return ImageSource.FromFile("noimage.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
