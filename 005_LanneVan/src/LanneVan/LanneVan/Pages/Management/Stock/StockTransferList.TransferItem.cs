/*
 * Builds, in code, the visual tree for one stock transfer entry: a rounded, shadowless frame
 * around a six-row grid of labels bound to properties of the item's binding context. Row 0 holds
 * the created date and the QR code, both 16-point and wrapping. Rows 1 to 5 each pair a fixed
 * 14-point caption with a truncating value label. Every label is styled through one shared helper,
 * so the rows differ only in font size, alignment, truncation and padding.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferList : ContentPage
    {
        private sealed partial class TransferItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(10.0),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // A dynamic resource rather than a fixed color, so the background follows later
                // changes to the "FrameColor" resource.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameColor");

                var grid = new Grid();
                // Six auto-height rows, one for each row index 0 to 5 used below; a new row of
                // labels needs this count raised.
                for (int row = 0; row < 6; row++)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                var createdDate = CreateLabel(0, 16.0, TextAlignment.Start, LineBreakMode.WordWrap);
                createdDate.SetBinding(Label.TextProperty, "CreatedDate");
                createdDate.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(createdDate);

                // Same row and the grid's single default column as createdDate, so the two sit
                // apart only through start versus end text alignment.
                var qrCode = CreateLabel(0, 16.0, TextAlignment.End, LineBreakMode.WordWrap);
                qrCode.SetBinding(Label.TextProperty, "QRCode");
                qrCode.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(qrCode);

                // Each caption shares its cell with the value label added next; captions align to
                // the start and values to the end.
                grid.Children.Add(CreateCaptionLabel(1, "Stocks"));
                grid.Children.Add(CreateValueLabel(1, "StockCount"));

                grid.Children.Add(CreateCaptionLabel(2, "Sample Count"));
                grid.Children.Add(CreateValueLabel(2, "SampleCount"));

                grid.Children.Add(CreateCaptionLabel(3, "From Account"));
                grid.Children.Add(CreateValueLabel(3, "FromAccount"));

                grid.Children.Add(CreateCaptionLabel(4, "To Account"));
                grid.Children.Add(CreateValueLabel(4, "ToAccount"));

                grid.Children.Add(CreateCaptionLabel(5, "Status"));
                grid.Children.Add(CreateValueLabel(5, "Status"));

                frame.Content = grid;
                return frame;
            }

            private static global::Tellenex.Xam.Controls.Label CreateCaptionLabel(int row, string text)
            {
                var label = CreateLabel(row, 14.0, TextAlignment.Start, LineBreakMode.TailTruncation);
                label.Text = text;
                return label;
            }

            /// <summary>
            /// Does not reuse CreateLabel because the 5-unit horizontal padding is set before
            /// styling; the path resolves against the item's binding context.
            /// </summary>
            private static global::Tellenex.Xam.Controls.Label CreateValueLabel(int row, string path)
            {
                var label = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label, row);
                label.Padding = new Thickness(5.0, 0.0, 5.0, 0.0);
                ApplyTextStyle(label, 14.0, TextAlignment.End, LineBreakMode.TailTruncation);
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            private static global::Tellenex.Xam.Controls.Label CreateLabel(int row, double fontSize, TextAlignment alignment, LineBreakMode lineBreakMode)
            {
                var label = new global::Tellenex.Xam.Controls.Label();
                Grid.SetRow(label, row);
                ApplyTextStyle(label, fontSize, alignment, lineBreakMode);
                return label;
            }

            /// <summary>
            /// Called by both factories, so every label in the template gets the same auto-fit mode
            /// and the "Medium" font family.
            /// </summary>
            private static void ApplyTextStyle(global::Tellenex.Xam.Controls.Label label, double fontSize, TextAlignment alignment, LineBreakMode lineBreakMode)
            {
                label.AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.FullFit;
                label.FontFamily = "Medium";
                label.FontSize = fontSize;
                label.HorizontalTextAlignment = alignment;
                label.LineBreakMode = lineBreakMode;
            }
        }
    }
}
