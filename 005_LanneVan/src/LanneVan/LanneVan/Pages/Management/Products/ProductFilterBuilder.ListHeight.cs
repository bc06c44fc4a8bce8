/*
 * Sizes a Syncfusion list view to fit its items, laid out three per row, and hides the list when
 * it has no items.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using API = LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products {
    public partial class ProductFilterBuilder : ContentPage {
        private async Task HandlingListViewHeight(Syncfusion.ListView.XForms.SfListView ListName, int itemCount)
        {
            if (itemCount > 0)
            {
                ListName.IsVisible = true;
                // Rows round up, so 7 items give 3 rows and 1 or 2 items give 1 row.
                var rows = (int)Math.Ceiling((double)itemCount / 3);

                if (itemCount >= 3)
                {
                    // Each row adds ItemSize plus top and bottom spacing, plus a fixed 20; 7
                    // items, size 100, spacing 5 and 5 give 350.
                    ListName.HeightRequest = (ListName.ItemSize * rows) + ListName.ItemSpacing.Bottom * rows + ListName.ItemSpacing.Top * rows + 20;
                }
                else
                {
                    ListName.HeightRequest = ListName.ItemSize + ListName.ItemSpacing.Bottom * rows + ListName.ItemSpacing.Top * rows + 20;
                }

                // Redraws the list so the new height applies.
                ListName.RefreshView();
            }
            else
            {
                // A zero or negative count hides the list.
                ListName.IsVisible = false;
            }
        }
    }
}
