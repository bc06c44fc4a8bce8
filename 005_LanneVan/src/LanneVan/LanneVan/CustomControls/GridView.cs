/*
 * Lays out items from a bound collection as fixed-height tiles in a grid with a set number of
 * equal-width columns. A change to any of the four bindable properties rebuilds the whole grid
 * from scratch, so the order in which they are set does not matter.
 */
using System.Collections;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class GridView : Grid
    {
        /// <summary>
        /// The rebuild fires only when the property gets a different value; adding to or removing
        /// from the same collection does not rebuild.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null, propertyChanged: (b, o, n) => ((GridView)b).Build());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridView), null, propertyChanged: (b, o, n) => ((GridView)b).Build());
        public static readonly BindableProperty MaxColumnsProperty = BindableProperty.Create(nameof(MaxColumns), typeof(int), typeof(GridView), 1, propertyChanged: (b, o, n) => ((GridView)b).Build());
        public static readonly BindableProperty TileHeightProperty = BindableProperty.Create(nameof(TileHeight), typeof(double), typeof(GridView), 40.0, propertyChanged: (b, o, n) => ((GridView)b).Build());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int MaxColumns { get => (int)GetValue(MaxColumnsProperty); set => SetValue(MaxColumnsProperty, value); }
        public double TileHeight { get => (double)GetValue(TileHeightProperty); set => SetValue(TileHeightProperty, value); }

        void Build()
        {
            // Everything is cleared first, so a rebuild never keeps views from the old source; a
            // null source or template leaves the grid empty.
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            // A MaxColumns of zero or less is treated as one column.
            int columns = MaxColumns < 1 ? 1 : MaxColumns;
            for (int c = 0; c < columns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            int i = 0;
            foreach (var item in ItemsSource)
            {
                // A new row starts every time the index reaches a multiple of the column count.
                // Example: 5 items in 2 columns add rows at items 0, 2 and 4, and item 4 lands in
                // column 0, row 2.
                if (i % columns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = TileHeight });
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view, i % columns, i / columns);
                i++;
            }
        }
    }
}
