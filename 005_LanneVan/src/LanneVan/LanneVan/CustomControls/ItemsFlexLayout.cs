/*
 * Fills a FlexLayout with one view per item of a bound collection, each made from ItemTemplate
 * with the item as its binding context.
 */
using System.Collections;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class ItemsFlexLayout : FlexLayout
    {
        /// <summary>
        /// The fill runs only when ItemsSource changes to a different value; changes inside the
        /// same collection do not refill.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsFlexLayout), null,
            propertyChanged: (b, o, n) => ((ItemsFlexLayout)b).Fill());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Not bindable and sets off no refill, so it must be assigned before ItemsSource or the
        /// layout stays empty until the source is set again.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }

        void Fill()
        {
            // Old children are always removed first, so a null source or a missing template leaves
            // the layout empty.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
