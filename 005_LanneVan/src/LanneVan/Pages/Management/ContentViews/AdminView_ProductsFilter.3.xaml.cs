/*
 * Supplies the row templates for a list in an admin filter view. Each template builds its row in
 * code: a grid whose first column holds a label bound to the item's Name. One template adds a
 * 40-wide check image, and the other keeps an empty 20-wide column. A field also reads the
 * "FilterSvc" data from TellenexSvcMnr.
 */
using System.Drawing;
using Tellenex.Xam.Core.ContainerViews;
using Tellenex.Xam.Core.Data;
using Tellenex.Xam.Core.DataServices;
using Tellenex.Xam.Core.Managers;
using Tellenex.Xam.Core.Messages;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models.ManagementGroup;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ImageSource = Xamarin.Forms.ImageSource;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_ProductsFilter : ContentView, IContentView
    {
        
        /// <summary>
        /// Field initializers run before the constructor body, so this call happens before
        /// InitializeComponent for every new instance.
        /// </summary>
        DataControlProperties vrProdData = TellenexSvcMnr.GetData("FilterSvc");

        public AdminView_ProductsFilter()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Expression-bodied, so each read returns a new DataTemplate. The first column has no
        /// width, so it takes whatever space the fixed 40-unit second column leaves.
        /// </summary>
        public DataTemplate Row2L1L2rTemplate => new DataTemplate(() =>
        {
            Grid grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition {Width = 40}
                }
            };

            Label label = new Label
            {
                FontSize = 18,
                Margin = new Thickness(10,0,0,0)
            };


            // The binding resolves against each row's BindingContext, so row items need a Name
            // property for text to show.
            label.SetBinding(Label.TextProperty, new Binding("Name"));
            label.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(label);

            Forms9Patch.Image image2 = new Forms9Patch.Image
            {
                Margin = new Thickness(0,0,10,0),
                Fill = Forms9Patch.Fill.None,
            };

            // The label sets no column and so stays in column 0, while the image goes in the fixed
            // right column.
            Xamarin.Forms.Grid.SetColumn(image2, 1);
            image2.HeightRequest = 40;
            // The markup extension is called directly in code with a null service provider, and
            // its result is cast to ImageSource.
            image2.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.check" }).ProvideValue(null);
            image2.WidthRequest = 40;

            grid.Children.Add(image2);

            return grid;

            
        });


        /// <summary>
        /// Same label layout as Row2L1L2rTemplate, but the 20-wide second column stays empty, so
        /// rows show only the name.
        /// </summary>
        public DataTemplate RowGrpTemplate => new DataTemplate(() =>
        {
            Grid grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition {Width = 20}
                }
            };

            Label label = new Label
            {
                FontSize = 18,
                Margin = new Thickness(10,0,0,0)
            };


            label.SetBinding(Label.TextProperty, new Binding("Name"));
            label.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(label);
            
            return grid;


        });

        
    }
}
