/*
 * Builds the product filter page for one machine id and defines how each product tile in a list
 * looks. The constructor loads the XAML layout first and then sets a view model created from the
 * id, so every binding on the page resolves against that view model. LoadDataTemplate returns a
 * template that builds one framed tile per item. Each tile has an image row and a name row, both
 * bound to the item's ModelIcon and Name.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Pages.Management.MachinaMenus;
using LanneVan.ViewModels;
using LanneVan.ViewModels.Pages.Management.Products;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductFilterBuilder :ContentPage
    {
        public ProductFilterBuilder(int machinaId)
        {
            InitializeComponent();
          
            // Setting the context after InitializeComponent lets the new view model reach every
            // control the XAML has just created.
            this.BindingContext = new ProductFilterBuilderVm(machinaId);
        }
       
        private DataTemplate LoadDataTemplate()
      {
          // The factory runs once per item, so each tile gets its own frame, grid and images, and
          // tiles share no view instances.
          return new DataTemplate(() =>
          {
            // DYNAMIC BACKGROUND COLOR
            var Frame = new Frame()
            {
                  Padding = new Thickness(5),
                  CornerRadius = 5,
                  HasShadow = false,

            };
            // A dynamic resource makes the tile background follow later changes to the
            // FrameInListBackgroundColor entry, such as a theme swap.
            Frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            // Fixed heights of 80 and 40 give the 75-unit images room in the top row and leave the
            // name a single strip below.
            var Grid = new Grid()
            {
                                  RowDefinitions =
                                  {new RowDefinition() { Height =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80")},
                                  new RowDefinition() { Height =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")}
                                  
                                  }

            };

            var moduleImageLayout = new StackLayout();
            Grid.SetRow(moduleImageLayout, 0);

          
            var prodImage = new Tellenex.Xam.Controls.TintedImage()
            {
                HeightRequest = 75,
                Aspect = Aspect.AspectFit,
                WidthRequest = 75,
                Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension() { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null)
            };
            prodImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
            // This image and productLogo use the same converter on ModelIcon with opposite
            // parameters, so which one shows depends on the converter's result for each parameter.
            prodImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ModelIcon", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"],converterParameter:"False"));
           
             moduleImageLayout.Children.Add(prodImage);

            var productLogo = new Tellenex.Xam.Controls.Image()
            {
                HeightRequest = 75,
               
                WidthRequest = 75
            };
            // The logo source comes from ModelIcon through the FromResource converter.
            productLogo.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("ModelIcon", converter: (IValueConverter)Application.Current.Resources["FromResource"]));
            productLogo.SetBinding(VisualElement.IsVisibleProperty, new Binding("ModelIcon", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"],converterParameter:"True"));
            moduleImageLayout.Children.Add(productLogo);

            Grid.Children.Add(moduleImageLayout);
            
            var ProductNameLabel =new Tellenex.Xam.Controls.Label()
            {
                AutoFit =  AutoFit.WidthAndHeight,
                FontFamily = "Medium",
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("15"),
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(ProductNameLabel, 1);
            // Long names are cut at the end rather than wrapped.
            ProductNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            
            Grid.Children.Add(ProductNameLabel);

            Frame.Content = Grid;
            return Frame;
        
        });

    }
        
    }
}
