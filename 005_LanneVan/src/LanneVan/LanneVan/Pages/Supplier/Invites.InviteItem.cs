/*
 * Builds in code the view for one invite: a rounded frame around a grid holding a name label, a
 * status line, an arrow image and a divider, with text bound to Name, InviteStatus, ProductCount
 * and Status on whatever binding context the host assigns. Three more labels are added hidden, in
 * cells the visible labels already use.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    public partial class Invites : ContentPage
    {
        private sealed partial class InviteItemTemplate
        {
            /// <summary>
            /// Each call builds a new, separate tree of controls, so rows never share control
            /// instances; the result is typed object but is always the Frame built at the end.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // One accent colour shared by the status span and the hidden Status label.
                Color accentColor = Color.FromRgb(211, 47, 47);

                // Two star columns split the width left after the fixed 35-unit arrow column; at
                // 335 wide they get 150 each, before grid spacing. The last row is 1 unit tall and
                // holds only the divider.
                var tmpInvitesPanel = new Grid();
                tmpInvitesPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                tmpInvitesPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                tmpInvitesPanel.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
                tmpInvitesPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                tmpInvitesPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                tmpInvitesPanel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var img = new Forms9Patch.Image
                {
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.End,
                };
                Grid.SetRow(img, 0);
                // Spanning all three rows keeps the arrow vertically placed against the whole
                // item, divider row included.
                Grid.SetRowSpan(img, 3);
                Grid.SetColumn(img, 2);
                img.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.None);
                var arrowImage = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.color.arrow_left" };
                // The markup extension is called directly with no service provider; the cast
                // throws if it returns anything but an ImageSource.
                img.Source = (ImageSource)((IMarkupExtension)arrowImage).ProvideValue(null);
                img.WidthRequest = 25;
                tmpInvitesPanel.Children.Add(img);

                var boxLine = new BoxView { BackgroundColor = Color.FromRgb(236, 239, 241) };
                // Row 2 is the 1-unit row, so the BoxView draws as a full-width divider across all
                // three columns.
                Grid.SetRow(boxLine, 2);
                Grid.SetColumnSpan(boxLine, 3);
                tmpInvitesPanel.Children.Add(boxLine);

                var label = new Tellenex.Xam.Controls.Label();
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                // Spanning both star columns gives the name every column except the arrow's.
                Grid.SetColumnSpan(label, 2);
                label.SetValue(Label.FontFamilyProperty, "LanneVan.Resources.Fonts.Exo2-Mediym.ttf");
                label.SetValue(Label.FontSizeProperty, 20.0);
                label.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label.SetValue(Label.LineBreakModeProperty, LineBreakMode.CharacterWrap);
                // Text comes from the Name property of the binding context.
                label.SetBinding(Label.TextProperty, "Name");
                label.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Start);
                tmpInvitesPanel.Children.Add(label);

                var inviteStats = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    IsVisible = true,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Start,
                };
                Grid.SetRow(inviteStats, 1);
                Grid.SetColumn(inviteStats, 0);
                Grid.SetColumnSpan(inviteStats, 2);
                // With InviteStatus "Pending" and ProductCount 3, the spans read "Pending for 3
                // products", only "Pending" in the accent colour.
                var inviteStatusText = new FormattedString();
                var span = new Span { TextColor = accentColor };
                span.SetBinding(Span.TextProperty, "InviteStatus");
                inviteStatusText.Spans.Add(span);
                inviteStatusText.Spans.Add(new Span { Text = " for" });
                var span2 = new Span();
                // The leading space in the format keeps the count apart from the " for" span.
                span2.SetBinding(Span.TextProperty, new Binding("ProductCount", stringFormat: " {0} products"));
                inviteStatusText.Spans.Add(span2);
                inviteStats.FormattedText = inviteStatusText;
                tmpInvitesPanel.Children.Add(inviteStats);

                // Hidden, and bound to Status rather than a count; it sits in row 0, column 1, a
                // cell the name label also covers.
                var productsCount = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.End,
                    IsVisible = false,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = accentColor,
                    VerticalTextAlignment = TextAlignment.Start,
                };
                Grid.SetRow(productsCount, 0);
                Grid.SetColumn(productsCount, 1);
                productsCount.SetBinding(Label.TextProperty, "Status");
                tmpInvitesPanel.Children.Add(productsCount);

                // Hidden; it shares row 1, column 0 with the visible status line, and would show
                // "Products" above a bold count such as 3.
                var productsCountText1 = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = false,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    VerticalTextAlignment = TextAlignment.Start,
                };
                Grid.SetRow(productsCountText1, 1);
                Grid.SetColumn(productsCountText1, 0);
                var productsCountText = new FormattedString();
                productsCountText.Spans.Add(new Span { Text = "Products\n" });
                var span4 = new Span { FontAttributes = FontAttributes.Bold, FontSize = 18 };
                span4.SetBinding(Span.TextProperty, "ProductCount");
                productsCountText.Spans.Add(span4);
                productsCountText1.FormattedText = productsCountText;
                tmpInvitesPanel.Children.Add(productsCountText1);

                // Hidden; it shares row 1, column 1 with the status line, and would show "Status"
                // above the bold InviteStatus value.
                var statusText = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = false,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    VerticalTextAlignment = TextAlignment.Start,
                };
                Grid.SetRow(statusText, 1);
                Grid.SetColumn(statusText, 1);
                var statusCountText = new FormattedString();
                statusCountText.Spans.Add(new Span { Text = "Status\n" });
                var span7 = new Span { FontAttributes = FontAttributes.Bold, FontSize = 18 };
                span7.SetBinding(Span.TextProperty, "InviteStatus");
                statusCountText.Spans.Add(span7);
                statusText.FormattedText = statusCountText;
                tmpInvitesPanel.Children.Add(statusText);

                // The grid is returned wrapped in a frame with 5 units of padding, rounded corners
                // and no shadow.
                var childFormFrame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false,
                    Content = tmpInvitesPanel,
                };
                return childFormFrame;
            }
        }
    }
}
