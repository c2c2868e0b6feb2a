/*
 * Picker with a fixed height of 48 units and a left margin that depends on the platform it runs
 * on.
 */
using Xamarin.Forms;

namespace CaldeNo.CView.ClassPickerView.CustomRenderer
{
    public class CustomPicker : Picker
    {
        public CustomPicker()
        {
            // Android gets a 5-unit left margin and every other platform gets 10; the other sides
            // stay 0.
            Margin = Device.RuntimePlatform.Equals("Android")
                ? new Thickness(5, 0, 0, 0)
                : new Thickness(10, 0, 0, 0);

            HeightRequest = 48;
        }
    }
}
