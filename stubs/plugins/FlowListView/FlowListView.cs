// Stand-in for DLToolkit FlowListView: a ListView whose rows hold FlowColumnCount items of FlowItemsSource.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        IList flowItemsSource;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.BindingContextChanged += (sender, args) =>
                {
                    row.Children.Clear();
                    foreach (var item in (row.BindingContext as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                    {
                        var view = (View)FlowColumnTemplate.CreateContent();
                        view.BindingContext = item;
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += (s, e) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
                        view.GestureRecognizers.Add(tap);
                        row.Children.Add(view);
                    }
                };
                return new ViewCell { View = row };
            });
        }

        /// <summary>
        /// This stub ignores the flag and always lays a row out as a horizontal StackLayout, while
        /// the library uses it to choose an absolute layout inside each row.
        /// </summary>
        public bool FlowUseAbsoluteLayoutInternally { get; set; }

        public int FlowColumnCount { get; set; } = 1;

        public DataTemplate FlowColumnTemplate { get; set; }

        public IList FlowItemsSource
        {
            get => flowItemsSource;
            set
            {
                flowItemsSource = value;
                var items = value.Cast<object>().ToList();
                ItemsSource = Enumerable.Range(0, (items.Count + FlowColumnCount - 1) / FlowColumnCount)
                    .Select(r => items.Skip(r * FlowColumnCount).Take(FlowColumnCount).ToList()).ToList();
            }
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;
    }
}
