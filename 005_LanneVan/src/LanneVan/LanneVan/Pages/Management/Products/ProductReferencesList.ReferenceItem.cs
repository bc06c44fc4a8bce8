/*
 * Builds the look of one entry in the product references list entirely in code. A DataTemplate
 * calls the factory to create a rounded frame for each item. Inside the frame are two horizontal
 * rows of labels, each bound by property name to the item, with blank spacer labels between them.
 * Every bound label gets the same light text color and font from one helper.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductReferencesList : ContentPage
    {
        private static readonly Color ReferenceTextColor = Color.FromRgb(250, 250, 250);

        private static DataTemplate CreateReferenceItemTemplate()
        {
            // Passing the method as the factory means each shown item gets its own view tree
            // rather than a shared one.
            return new DataTemplate(CreateReferenceItem);
        }

        private static object CreateReferenceItem()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5,
                HasShadow = false
            };
            // A dynamic resource means the background follows the resource dictionary and changes
            // if that key is replaced at runtime.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

            var content = new StackLayout
            {
                Padding = new Thickness(10, 3, 10, 3),
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };

            var firstRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var partTypeLabel = CreateValueLabel("PartType");
            partTypeLabel.FontAttributes = FontAttributes.Bold;
            firstRow.Children.Add(partTypeLabel);
            firstRow.Children.Add(CreateSpacerLabel());
            firstRow.Children.Add(CreateValueLabel("Quality"));
            content.Children.Add(firstRow);

            var secondRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            secondRow.Children.Add(CreateValueLabel("Brand"));
            secondRow.Children.Add(CreateSpacerLabel());
            secondRow.Children.Add(CreateValueLabel("Model"));
            secondRow.Children.Add(CreateSpacerLabel());
            secondRow.Children.Add(CreateValueLabel("SubModel"));
            secondRow.Children.Add(CreateSpacerLabel());
            secondRow.Children.Add(CreateValueLabel("Color"));
            content.Children.Add(secondRow);

            frame.Content = content;
            return frame;
        }

        private static Label CreateValueLabel(string path)
        {
            var label = new Label
            {
                FontSize = 20,
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = ReferenceTextColor,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is relative, so it resolves against the binding context the list gives each
            // item.
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        private static Label CreateSpacerLabel()
        {
            // A single space at medium named size opens a gap between neighbouring values without
            // using margins.
            return new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                Text = " "
            };
        }
    }
}
