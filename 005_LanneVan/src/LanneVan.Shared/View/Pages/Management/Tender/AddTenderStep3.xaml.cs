/*
 * Builds, in code rather than XAML, a card-like view: a rounded blue Frame wrapping a two-row,
 * two-column Grid. The first row holds a bold label bound to "Name" and an end-aligned label with
 * no binding. The second row spans both columns with a stack that lines up labels bound to
 * "Provience" and "Bazaar". The bindings are set by path only, so they resolve against whatever
 * BindingContext the returned Frame receives.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep3 : ContentPage
    {
        /// <summary>
        /// Creates fresh controls and definitions on every call, so each returned Frame owns its
        /// own tree and can be placed independently.
        /// </summary>
        private View LoadDataTemplate()
        {
            // Row 1
            RowDefinition rowDefinition1 = new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
            RowDefinition rowDefinition2 = new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
            // The two star columns likewise share the width evenly, each taking half of the row.
            ColumnDefinition columnDefinition1 = new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
            ColumnDefinition columnDefinition2 = new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };

            // Title label with tail truncation, so a long bound name is cut with an ellipsis
            // instead of wrapping into row 2.
            Label pillCodeSign = new Label()
            {
                FontAttributes = (FontAttributes)(new FontAttributesConverter()).ConvertFromInvariantString("Bold"),
                FontSize = (double)(new FontSizeConverter()).ConvertFromInvariantString("20"),
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1),
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("Center"),
            };
            // Only the path is given, so the value is read from the BindingContext that the Frame
            // passes down to its children.
            pillCodeSign.SetBinding(Label.TextProperty, "Name");
            Grid.SetRow(pillCodeSign, 0);
            Grid.SetColumn(pillCodeSign, 0);

            // Holds a single space and has no binding, so it reserves a right-aligned slot in
            // column 1 without showing text.
            Label eventCode = new Label()
            {
                FontSize = (double)(new FontSizeConverter()).ConvertFromInvariantString("18"),
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("End"),
                LineBreakMode = LineBreakMode.NoWrap,
                Text = " ",
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("Center"),
            };
            // Row and column are attached properties; the grid reads them when the label is added
            // to its Children below.
            Grid.SetRow(eventCode, 0);
            Grid.SetColumn(eventCode, 1);

            // Row 2
            StackLayout stackLayout1 = new StackLayout
            {
                Padding = new Thickness(0, 3, 10, 3),
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            // Spanning both columns lets the detail line use the full card width instead of half.
            Grid.SetRow(stackLayout1, 1);
            Grid.SetColumnSpan(stackLayout1, 2);

            StackLayout stackLayout2 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // Same size and colour as the bazaar label, so the two read as one line.
            Label pillProvience = new Label()
            {
                FontSize = (double)(new FontSizeConverter()).ConvertFromInvariantString("16"),
                TextColor = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1),
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("Center"),
            };
            pillProvience.SetBinding(Label.TextProperty, "Provience");

            Label pillBazaar = new Label()
            {
                FontSize = (double)(new FontSizeConverter()).ConvertFromInvariantString("16"),
                TextColor = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1),
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("Center"),
            };
            pillBazaar.SetBinding(Label.TextProperty, "Bazaar");

            // A single-space label used only as a gap between the province and bazaar texts.
            Label date1 = new Label()
            {
                FontSize = (double)(new FontSizeConverter()).ConvertFromInvariantString("16"),
                Text = " ",
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter()).ConvertFromInvariantString("Center"),
            };

            // Insertion order sets the left-to-right order: province, gap, bazaar.
            stackLayout2.Children.Add(pillProvience);
            stackLayout2.Children.Add(date1);
            stackLayout2.Children.Add(pillBazaar);
            stackLayout1.Children.Add(stackLayout2);

            // Padding of 5 horizontally and 2 vertically keeps the grid close to the rounded edge.
            // Shadow is off, so only the background colour sets the card apart.
            Frame frame = new Frame()
            {
                Padding = new Thickness(5, 2, 5, 2),
                BackgroundColor = new Color(0.0117647061124444, 0.6627451181411743, 0.95686274766922, 1),
                CornerRadius = 5,
                HasShadow = false,
                Content = new Grid()
                {
                    ColumnDefinitions =
                    {
                        columnDefinition1,
                        columnDefinition2,
                    },
                    RowDefinitions =
                    {
                        rowDefinition1,
                        rowDefinition2,
                    },
                    Children =
                    {
                        // row 1
                        pillCodeSign,
                        eventCode,
                        // row 2
                        stackLayout1,
                    }
                },
            };

            return frame;
        }
    }

}
