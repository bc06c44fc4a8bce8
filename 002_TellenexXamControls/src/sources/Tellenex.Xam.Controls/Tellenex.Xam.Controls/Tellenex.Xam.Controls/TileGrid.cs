/*
 * Lays out the items of ItemsSource as tiles in a Grid, creating one view per item from
 * ItemTemplate and filling each row left to right. Any change to the source, template, MaxColumns
 * or TileHeight calls Refresh, as does any change notification from an observable source. Refresh
 * discards all children and row and column definitions and rebuilds the grid from scratch, so tile
 * views are never reused between refreshes.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class TileGrid : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(TileGrid), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(TileGrid), null, propertyChanged: OnLayoutPropertyChanged);
        public static readonly BindableProperty MaxColumnsProperty = BindableProperty.Create(nameof(MaxColumns), typeof(int), typeof(TileGrid), 1, propertyChanged: OnLayoutPropertyChanged);
        /// <summary>
        /// The default of -1 makes rows size to their content.
        /// </summary>
        public static readonly BindableProperty TileHeightProperty = BindableProperty.Create(nameof(TileHeight), typeof(double), typeof(TileGrid), -1d, propertyChanged: OnLayoutPropertyChanged);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int MaxColumns
        {
            get { return (int)GetValue(MaxColumnsProperty); }
            set { SetValue(MaxColumnsProperty, value); }
        }

        public double TileHeight
        {
            get { return (double)GetValue(TileHeightProperty); }
            set { SetValue(TileHeightProperty, value); }
        }

        /// <summary>
        /// Moves the collection-change subscription from the old source to the new one, so a
        /// replaced collection no longer refreshes this grid. Sources that do not raise change
        /// notifications are laid out once per property change.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (TileGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= grid.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += grid.OnCollectionChanged;
            grid.Refresh();
        }

        static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((TileGrid)bindable).Refresh();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        void Refresh()
        {
            // Clearing first means a null source or template leaves an empty grid rather than
            // stale tiles.
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            // Zero or negative MaxColumns falls back to one column, which also keeps the division
            // and modulo below away from zero.
            var columns = MaxColumns > 0 ? MaxColumns : 1;
            for (var column = 0; column < columns; column++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var index = 0;
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template per item. Any other template is used for
                // every item.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // A template whose root is a ViewCell contributes its inner View. Any other
                // content is cast to View.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                // A row is added only at the first item of each row. Example: five items with
                // MaxColumns 2 get rows 0,0,1,1,2 and columns 0,1,0,1,0, so three rows are
                // created. Each row is TileHeight tall when that is positive, otherwise Auto.
                if (index % columns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = TileHeight > 0 ? new GridLength(TileHeight) : GridLength.Auto });
                SetRow(view, index / columns);
                SetColumn(view, index % columns);
                Children.Add(view);
                index++;
            }
        }
    }
}
