/*
 * Declares a subclass that adds nothing to its base selector.
 */
namespace LanneVan.CustomControls
{
    public class ChatMessageTemplateSelector : FeedbackMessageTemplateSelector
    {
    }
}
