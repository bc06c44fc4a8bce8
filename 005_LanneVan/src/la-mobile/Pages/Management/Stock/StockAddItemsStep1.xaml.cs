/*
 * Builds, in code, the item template for a list of samples: each item becomes a grey rounded frame
 * around a one-column, two-row grid whose labels are bound by name to the item's sample code,
 * supplier and status.
 */
using LanneVan.Controllers.NepTun;
using LanneVan.Controllers.Stock;
using LanneVan.Controllers.Stocking;
using LanneVan.Managers.Navigation;
using LanneVan.Models.Inventory;
using LanneVan.Models.Ordering;
using LanneVan.Models.Personnel;
using LanneVan.SourceManagers;
using LanneVan.Stock;
using System.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock {
  public partial class StockAddItemsStep1 : global::Xamarin.Forms.ContentPage {

    private DataTemplate CreateSampleItemTemplate() {
      // The factory runs once for each item the list creates, so every item gets its own grid and
      // labels instead of sharing controls.
      return new DataTemplate(() => {
        var grid = new Grid { ColumnSpacing = 5 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        // Both rows are star-sized, so they split the grid's height evenly.
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var lblSampleCode = new global::Tellenex.Xam.Controls.Label {
          AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height,
          FontFamily = "SemiBold",
          FontSize = 16,
          LineBreakMode = LineBreakMode.WordWrap
        };
        // Bindings are resolved by property name against each item's binding context at runtime,
        // so renaming the model property gives no compile error.
        lblSampleCode.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SampleCode");
        grid.Children.Add(lblSampleCode, 0, 0);

        var lblSupplier = new global::Tellenex.Xam.Controls.Label {
          AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height,
          FontFamily = "Regular",
          FontSize = 16,
          LineBreakMode = LineBreakMode.WordWrap
        };
        // The string format puts "from " before the supplier name, so a name X shows as "from X".
        lblSupplier.SetBinding(global::Xamarin.Forms.Label.TextProperty, "SupplierName", stringFormat: "from {0:0}");
        grid.Children.Add(lblSupplier, 0, 1);

        var lblStatus = new global::Tellenex.Xam.Controls.Label {
          AutoFit = global::Tellenex.Xam.Controls.Enums.AutoFit.Height,
          FontFamily = "Regular",
          FontSize = 16,
          HorizontalTextAlignment = TextAlignment.End,
          LineBreakMode = LineBreakMode.WordWrap
        };
        lblStatus.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Status");
        // Status shares the sample code's cell, and its end alignment places it at the right edge
        // of that row.
        grid.Children.Add(lblStatus, 0, 0);

        return new Frame {
          Padding = 2,
          BackgroundColor = Color.FromRgb(240, 240, 240),
          CornerRadius = 5,
          HasShadow = false,
          Content = grid
        };
      });
    }
  }
}
