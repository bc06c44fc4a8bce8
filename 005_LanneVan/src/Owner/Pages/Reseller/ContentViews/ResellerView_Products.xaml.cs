/*
 * Builds the row templates for a product-name list in code, while the constructor loads the view's
 * compiled XAML. All three templates share one grid with a star-sized name label. The plain and
 * second templates leave a 20-unit trailing column empty. The selected template widens it to 40
 * and places a check image there.
 */
using Tellenex.Xam.Model;
using Tellenex.Xam.Tools;

using LanneVan.Common;
using LanneVan.Connector;
using LanneVan.Pages.Common;

using Syncfusion.SfRating.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResellerView_Products : ContentView
    {
        #region constructors

        public ResellerView_Products()
        {
            InitializeComponent();
        }

        #endregion constructors

        #region templates

        private static Label CreateNameLabel()
        {
            Label label = new Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against each row's BindingContext, so items need a Name
            // property to show text.
            label.SetBinding(Label.TextProperty, "Name");
            Grid.SetColumn(label, 0);
            return label;
        }

        /// <summary>
        /// The first column keeps the default star width and takes whatever the fixed trailing
        /// column leaves.
        /// </summary>
        private static Grid CreateNameGrid(double trailingColumnWidth)
        {
            Grid grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = trailingColumnWidth });
            grid.Children.Add(CreateNameLabel());
            return grid;
        }

        private static DataTemplate CreateNameItemTemplate()
        {
            // The factory runs once per realized row, so no grid or label is shared between items.
            return new DataTemplate(() => CreateNameGrid(20));
        }

        private static DataTemplate CreateSelectedNameItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // 40 matches the check image's width request, so the image fills the whole column.
                Grid grid = CreateNameGrid(40);

                Forms9Patch.Image checkImage = new Forms9Patch.Image
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.None,
                    HeightRequest = 40,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(ResellerView_Products).Assembly),
                    WidthRequest = 40
                };
                Grid.SetColumn(checkImage, 1);
                grid.Children.Add(checkImage);

                return grid;
            });
        }

        private static DataTemplate CreateSecondNameItemTemplate()
        {
            return new DataTemplate(() => CreateNameGrid(20));
        }

        #endregion templates
    }
}
