/*
 * Contract that sets a badge's text and colours on a page's toolbar item.
 */
using Xamarin.Forms;

namespace LanneVan.Interfaces
{
      public interface IToolbarItemBadgeService
    {
        void SetBadge(Page page, ToolbarItem item, string value,
            Color backgroundColor, Color textColor);
    }
}
