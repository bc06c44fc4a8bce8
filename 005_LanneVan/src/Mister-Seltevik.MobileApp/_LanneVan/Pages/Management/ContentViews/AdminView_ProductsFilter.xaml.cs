/*
 * Builds in code the view for one list row: a two-column grid whose left label shows the row
 * item's name and whose right column holds a fixed 40 by 40 image.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Resources;
using LanneVan.Services;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using Syncfusion.XForms.Buttons;
using LanneVan.Utils;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Pages.Management.Controls;
namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_ProductsFilter :ContentView,   IContentView
    {
        private sealed partial class blp
        {
            /// <summary>
            /// Each call builds a new grid with new children, so rows made from it do not share
            /// view instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The first column takes the width left over, and the second is fixed at 40 to
                // match the image's width request.
                var root = new Grid()
                {
                    ColumnDefinitions =
                        {
                            new ColumnDefinition(),
                            new ColumnDefinition{ Width = 40},
                        },
                };
                // The binding only uses the property name "Name", so any binding context with a
                // Name property fills this label.
                root.Children.Add(new Label()
                {
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(10,0,0,0)
                }.Bind(Label.TextProperty, nameof(MaterialGroup.Name)).Set(Grid.ColumnProperty, 0));
                // The image source comes from calling the markup extension's ProvideValue directly
                // with a null service provider, outside XAML.
                root.Children.Add(new Forms9Patch.Image()
                {
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Margin = new Thickness(0,0,10,0),
                    Source = (Xamarin.Forms.ImageSource)((IMarkupExtension)new ImageMultiResourceExtension()
                    {
                        Source = "LanneVan.Resources.Images.check"
                    }).ProvideValue(null),
                }.Set(Grid.ColumnProperty, 1));
                return root;
            }
        }
    }
}
