/*
 * ViewCell subclass with an empty constructor that adds nothing to ViewCell.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomViewCell : ViewCell
    {
        public CustomViewCell()
        {
        }
    }
}
