/*
 * A warehouse-management page whose constructor builds the controls declared in the page's XAML. A
 * static helper builds a card-style list item template with two stacked labels that bind to each
 * item's GoodName and JobTitle properties.
 */
namespace LanneVan.Pages.Management.Warehouse {
    using System.Collections.Generic;
    using Forms9Patch;
    using Tellenex.Xam.Core.Extensions;
    using Tellenex.Xam.Dialogs;
    using Microsoft.AppCenter.Analytics;
    using LanneVan.Models;
    using LanneVan.Pages.Common;
    using Syncfusion.ListView.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Warehouses managing content page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarehousesManaging : ContentPage {
        /// <summary>
        /// Initializes a new instance of the <see cref="WarehousesManaging"/> class.
        /// </summary>
        /// <param name="warehouses">The warehouses.</param>
        public WarehousesManaging(IList<WarehouseNode> warehouses) {
            // Creates and wires up the controls declared in the XAML half of this partial class,
            // so it must run before any of those controls are used.
            InitializeComponent();
        }

        /// <summary>
        /// Creates the list item template showing the name and the job title in a card.
        /// </summary>
        /// <returns>The item data template.</returns>
        private static DataTemplate CreateItemTemplate() {
            // The factory lambda runs each time a cell is created, so every item gets its own
            // grid, labels and frame.
            return new DataTemplate(() => {
                var grid = new Xamarin.Forms.Grid();
                // Two rows in a single column put the name on top and the job title beneath it.
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var nameLabel = new Tellenex.Xam.Controls.Label {
                    FontFamily = "SemiBold",
                    FontSize = 18,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                // This path binding resolves against the item's BindingContext; if the item has no
                // GoodName property, the label stays empty.
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "GoodName");
                Xamarin.Forms.Grid.SetRow(nameLabel, 0);
                Xamarin.Forms.Grid.SetColumn(nameLabel, 0);
                grid.Children.Add(nameLabel);

                var jobTitleLabel = new Xamarin.Forms.Label {
                    FontSize = 16,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                jobTitleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "JobTitle");
                Xamarin.Forms.Grid.SetRow(jobTitleLabel, 1);
                Xamarin.Forms.Grid.SetColumn(jobTitleLabel, 0);
                grid.Children.Add(jobTitleLabel);

                // The padding is 5 on the left, 2 on top, 5 on the right and 5 at the bottom, and
                // the frame gives each item its rounded card outline.
                return new Xamarin.Forms.Frame {
                    Padding = new Thickness(5, 2, 5, 5),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };
            });
        }
    }
}
