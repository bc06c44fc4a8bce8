/*
 * Card views for stream items. A shared base builds labels bound to the product name, content,
 * default comment and rating, optionally shows a media icon, and adds a comments link. The three
 * subclasses differ only in the icon; the text cell has none. The comments link pushes a comment
 * page built from the current binding context.
 */
using Xamarin.Forms;

namespace LanneVan.CustomCells
{
    public abstract class StreamCell : ContentView
    {
        protected StreamCell(string mediaIcon)
        {
            var product = new Tellenex.Xam.Controls.Label { FontFamily = "Medium", FontSize = 16, LineBreakMode = LineBreakMode.WordWrap };
            product.SetBinding(Label.TextProperty, "ProductName");
            var content = new Tellenex.Xam.Controls.Label { FontSize = 15, LineBreakMode = LineBreakMode.WordWrap };
            content.SetBinding(Label.TextProperty, "StreamContent");
            var comment = new Tellenex.Xam.Controls.Label { FontSize = 14, FontAttributes = FontAttributes.Italic, LineBreakMode = LineBreakMode.WordWrap };
            // The binding goes through DefaultComment, so the label stays empty when
            // DefaultComment is null.
            comment.SetBinding(Label.TextProperty, "DefaultComment.Comment");
            var rating = new Tellenex.Xam.Controls.Label { FontSize = 13, HorizontalTextAlignment = TextAlignment.End };
            // For example, a Rating of 4.5 is shown as ★ 4.5.
            rating.SetBinding(Label.TextProperty, new Binding("Rating", stringFormat: "★ {0}"));

            var body = new StackLayout { Spacing = 5, Children = { product } };
            if (mediaIcon != null)
                body.Children.Add(new Tellenex.Xam.Controls.TintedImage { Aspect = Aspect.AspectFit, HeightRequest = 40, Source = ImageExtension.FromResource(mediaIcon) });
            body.Children.Add(content);
            body.Children.Add(comment);
            body.Children.Add(rating);
            var comments = new Tellenex.Xam.Controls.Label { StyleId = "btnComments", FontSize = 13, Text = MultiLanguage.Translate("Comments") };
            // BindingContext is cast when the link is clicked, not when the cell is built. The
            // cell must be bound to a StreamModel by then; any other type throws
            // InvalidCastException.
            comments.Clicked += async (s, e) => await App.Main.Navigation.PushAsync(new LanneVan.Pages.Common.HomeStream.StreamComment((LanneVan.Models.StreamModel)BindingContext));
            body.Children.Add(comments);
            Content = new Frame { CornerRadius = 5, HasShadow = false, Padding = 10, Margin = new Thickness(0, 5), Content = body };
        }
    }

    public class StreamText : StreamCell
    {
        public StreamText() : base(null) { }
    }

    public class StreamImage : StreamCell
    {
        public StreamImage() : base("LanneVan.Resources.Images.color.image_128px") { }
    }

    public class StreamVideo : StreamCell
    {
        public StreamVideo() : base("LanneVan.Resources.Images.color.video_128px") { }
    }
}
