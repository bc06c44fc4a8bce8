/*
 * Builds the cells for the filter builder's lists. ListItemTemplate creates a frame holding a
 * grid, with an image on top and a name underneath. Each sealed subclass only sets two things. The
 * first is which item property supplies the icon, for categories, part types, brands, models, sub
 * models, qualities or statuses. The second is whether the selected or the normal background
 * resource is used. So every kind has one template for a plain item and one for a selected item.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder
    {
        /// <summary>
        /// The constructor is protected, so only the sealed subclasses below can be created.
        /// </summary>
        private class ListItemTemplate
        {
            public object[] parentValues;
            public StreamAndProductFilterBuilder root;
            private readonly string icon;
            private readonly string background;

            /// <summary>
            /// When selected is true the key is "FrameSelectedInListBackgroundColor", otherwise
            /// "FrameInListBackgroundColor". The key is stored here and only applied in
            /// LoadDataTemplate.
            /// </summary>
            protected ListItemTemplate(string icon, bool selected)
            {
                this.icon = icon;
                background = selected ? "FrameSelectedInListBackgroundColor" : "FrameInListBackgroundColor";
            }

            /// <summary>
            /// Creates new controls on every call, so it can be used as a template factory; a
            /// Xamarin.Forms view can have only one parent.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var image = new Tellenex.Xam.Controls.Image { HeightRequest = 75, WidthRequest = 75 };
                // The icon string is used as the binding path. For example, "CategoryIcon" reads
                // that property from the item and passes its value through the "FromResource"
                // converter. That converter must already be registered in the application
                // resources when the first cell is built.
                image.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding(icon, converter: (IValueConverter)Application.Current.Resources["FromResource"]));
                var name = new Tellenex.Xam.Controls.Label { FontFamily = "Medium", FontSize = 15, HorizontalTextAlignment = TextAlignment.Center, LineBreakMode = LineBreakMode.TailTruncation };
                name.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                // The name goes in row 1, the 40-unit row. The image is not given a row, so it
                // stays in row 0, the 80-unit row above it.
                Grid.SetRow(name, 1);
                var grid = new Grid { RowDefinitions = { new RowDefinition { Height = 80 }, new RowDefinition { Height = 40 } } };
                grid.Children.Add(image);
                grid.Children.Add(name);
                var frame = new Frame { Padding = 5, CornerRadius = 5, HasShadow = false, Content = grid };
                // Applied as a dynamic resource, so the selected or normal color follows theme
                // changes.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, background);
                return frame;
            }
        }

        /// <summary>
        /// For example, this class produces cells that bind their icon to "CategoryIcon" and use
        /// the normal background; the class below it uses the selected background.
        /// </summary>
        private sealed class CategoryItemTemplate : ListItemTemplate { public CategoryItemTemplate() : base("CategoryIcon", false) { } }
        private sealed class CategorySelectedItemTemplate : ListItemTemplate { public CategorySelectedItemTemplate() : base("CategoryIcon", true) { } }
        private sealed class PartTypeItemTemplate : ListItemTemplate { public PartTypeItemTemplate() : base("PartTypeIcon", false) { } }
        private sealed class PartTypeSelectedItemTemplate : ListItemTemplate { public PartTypeSelectedItemTemplate() : base("PartTypeIcon", true) { } }
        private sealed class BrandItemTemplate : ListItemTemplate { public BrandItemTemplate() : base("BrandIcon", false) { } }
        private sealed class BrandSelectedItemTemplate : ListItemTemplate { public BrandSelectedItemTemplate() : base("BrandIcon", true) { } }
        private sealed class ModelItemTemplate : ListItemTemplate { public ModelItemTemplate() : base("ModelIcon", false) { } }
        private sealed class ModelSelectedItemTemplate : ListItemTemplate { public ModelSelectedItemTemplate() : base("ModelIcon", true) { } }
        private sealed class SubModelItemTemplate : ListItemTemplate { public SubModelItemTemplate() : base("SubModelIcon", false) { } }
        private sealed class SubModelSelectedItemTemplate : ListItemTemplate { public SubModelSelectedItemTemplate() : base("SubModelIcon", true) { } }
        private sealed class QualityItemTemplate : ListItemTemplate { public QualityItemTemplate() : base("QualityIcon", false) { } }
        private sealed class QualitySelectedItemTemplate : ListItemTemplate { public QualitySelectedItemTemplate() : base("QualityIcon", true) { } }
        private sealed class StatusItemTemplate : ListItemTemplate { public StatusItemTemplate() : base("StatusIcon", false) { } }
        private sealed class StatusSelectedItemTemplate : ListItemTemplate { public StatusSelectedItemTemplate() : base("StatusIcon", true) { } }
    }
}
