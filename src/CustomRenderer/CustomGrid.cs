/*
 * Grid with zero row and column spacing that fills and expands both ways.
 */
using Xamarin.Forms;

namespace CaldeNo.CustomRenderer
{
    public class CustomGrid : Grid
    {
        public CustomGrid()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }
    }
}
