/*
 * Declares the controls of the payment type page and builds its list rows in code. The normal
 * template and the selected template share CreateRow, and only the selected one gets a themed
 * background. Each row shows the name, a read-only enabled switch and an options button wired to
 * the shared option handler.
 */
using Tellenex.Xam.Controls;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.PaymentTypes
{
    public partial class PaymentTypeManagement
    {
        Grid pnlSearchFrame;
        ExtendedSearchBar filterText;
        ToolButton btnSort;
        Tellenex.Xam.Controls.Label lblEmpty;
        SfListView lstItems;

        /// <summary>
        /// Template for unselected rows, without a background resource.
        /// </summary>
        object CreateItemTemplate() => CreateRow(false);

        object CreateSelectedItemTemplate() => CreateRow(true);

        View CreateRow(bool selected)
        {
            var name = new Tellenex.Xam.Controls.Label { FontSize = 18, FontFamily = "Medium" };
            name.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            // The switch is disabled, so it only shows IsEnabled and the user cannot toggle it.
            var enabled = new Switch { IsEnabled = false };
            enabled.SetBinding(Switch.IsToggledProperty, "IsEnabled");
            var options = new ToolButton { StyleId = "btnListOption", WidthRequest = 40, HeightRequest = 40, Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Menu };
            // The row's ID is passed as CommandParameter, so the shared btnListOption_Clicked
            // handler can tell which payment type was clicked.
            options.SetBinding(ToolButton.CommandParameterProperty, "ID");
            options.Clicked += btnListOption_Clicked;
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Column widths: the name fills the remaining space, the switch takes its natural
            // width, and the button gets a fixed 50.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.Children.Add(name, 0, 0);
            grid.Children.Add(enabled, 1, 0);
            grid.Children.Add(options, 2, 0);
            var frame = new Frame { Padding = new Thickness(10, 5), CornerRadius = 5, HasShadow = false, Content = grid };
            if (selected)
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
            return frame;
        }
    }
}
