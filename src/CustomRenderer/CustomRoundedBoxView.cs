/*
 * BoxView with bindable CornerRadius, BorderThickness and BorderColor values. It is set up as a
 * white box with a one-unit black border, a vertical margin of 5, and no input of its own.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomRoundedBoxView : BoxView
    {
        /// <summary>
        /// The default must be the double 0.0, because BindableProperty.Create rejects a default
        /// whose type differs from the declared return type.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = 
            BindableProperty.Create("CornerRadius", typeof(double), typeof(CustomRoundedBoxView), 0.0, BindingMode.OneWay);
        public double CornerRadius
        {
            set => SetValue(CornerRadiusProperty, value);
            get => (double)GetValue(CornerRadiusProperty);
        }

        public static readonly BindableProperty BorderThicknessProperty = 
            BindableProperty.Create("BorderThickness", typeof(int), typeof(CustomRoundedBoxView), 0, BindingMode.OneWay);
        public int BorderThickness
        {
            set => SetValue(BorderThicknessProperty, value);
            get => (int)GetValue(BorderThicknessProperty);
        }

        public static readonly BindableProperty BorderColorProperty = 
            BindableProperty.Create("BorderColor", typeof(Color), typeof(CustomRoundedBoxView), default(Color), BindingMode.OneWay);
        public Color BorderColor
        {
            set => SetValue(BorderColorProperty, value);
            get => (Color)GetValue(BorderColorProperty);
        }

        public CustomRoundedBoxView()
        {
            Margin = new Thickness(0, 5);
            BackgroundColor = Color.White;
            BorderThickness = 1;
            BorderColor = Color.Black;
            IsEnabled = false;
            // InputTransparent lets touches reach the views behind the box.
            InputTransparent = true;
        }
    }
}
