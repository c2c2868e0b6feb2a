/*
 * FlowListView set up with the library's internal absolute layout, a transparent background, no
 * separators and rows of varying height, filling both directions.
 */
using DLToolkit.Forms.Controls;
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomFlowListView : FlowListView
    {
        public CustomFlowListView()
        {
            FlowUseAbsoluteLayoutInternally = true;
            BackgroundColor = Color.Transparent;
            SeparatorVisibility = SeparatorVisibility.None;
            HasUnevenRows = true;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
