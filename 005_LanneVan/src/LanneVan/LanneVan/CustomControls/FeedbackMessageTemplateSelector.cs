/*
 * Picks a chat-bubble layout for each feedback message, depending on whether the logged-in account
 * wrote it. Own messages sit on the right with a wide left margin and a highlight background; all
 * others sit on the left with the margin mirrored. Both templates build the same three labels:
 * creator name, message text and creation date.
 */
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class FeedbackMessageTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate ownTemplate = new DataTemplate(() => CreateMessage(true));
        readonly DataTemplate otherTemplate = new DataTemplate(() => CreateMessage(false));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var message = item as FeedbackMessagesModel;
            // Falls to the other-person layout when the item is not a FeedbackMessagesModel, when
            // no user or account is logged in, or when the IDs differ.
            bool isOwn = message != null && App.LoggedUser?.Account != null && message.CreatorID == App.LoggedUser.Account.ID;
            return isOwn ? ownTemplate : otherTemplate;
        }

        static View CreateMessage(bool isOwn)
        {
            var creator = new Tellenex.Xam.Controls.Label { FontFamily = "Medium", FontSize = 13 };
            creator.SetBinding(Label.TextProperty, "CreatorName");
            var message = new Tellenex.Xam.Controls.Label { FontSize = 16, LineBreakMode = LineBreakMode.WordWrap };
            message.SetBinding(Label.TextProperty, "Message");
            var date = new Tellenex.Xam.Controls.Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.End };
            // "{0:g}" prints short date and short time in the current culture.
            date.SetBinding(Label.TextProperty, new Binding("CreatedDate", stringFormat: "{0:g}"));
            var frame = new Frame
            {
                CornerRadius = 5,
                HasShadow = false,
                Padding = 10,
                Margin = isOwn ? new Thickness(50, 0, 5, 0) : new Thickness(5, 0, 50, 0),
                HorizontalOptions = isOwn ? LayoutOptions.End : LayoutOptions.Start,
                Content = new StackLayout { Spacing = 2, Children = { creator, message, date } }
            };
            // A dynamic resource, not a fixed colour, so a later change to the named theme
            // resource repaints bubbles already on screen.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, isOwn ? "FrameSelectedInListBackgroundColor" : "FrameInListBackgroundColor");
            return frame;
        }
    }
}
