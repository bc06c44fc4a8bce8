/*
 * Builds the item template for a list of product references, rendering each item as a rounded
 * frame whose two-row grid shows the article code and order name on top and the product name
 * below. Every label binds by property name to the item's binding context, so the bound objects
 * need ArticleCode, OrderName and Name properties.
 */
namespace LanneVan.Pages.Management.Products {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReferencesList : ContentPage {
        
        /// <summary>
        /// The factory lambda runs once per realised item, so each item gets its own frame, grid
        /// and labels, with nothing shared between items.
        /// </summary>
        private DataTemplate CreateReferenceItemTemplate() {
            return new DataTemplate(() => {
                Frame frame = new Frame {
                    Padding = new Thickness(5, 2, 5, 2),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // Being a dynamic resource, the background follows whatever the resource
                // dictionary holds under this key, even when it is replaced at runtime.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
                
                Grid grid = new Grid();
                // Two equal star rows split the frame's height evenly between the header and the
                // name.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                
                StackLayout headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(headerLayout, 0);
                
                Label articleCodeLabel = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.FromHex("#FAFAFA"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each item's binding context; a missing property
                // leaves the text empty instead of throwing.
                articleCodeLabel.SetBinding(Label.TextProperty, "ArticleCode");
                headerLayout.Children.Add(articleCodeLabel);
                
                Label orderNameLabel = new Label {
                    FontSize = 20,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.FromHex("#FAFAFA"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderNameLabel.SetBinding(Label.TextProperty, "OrderName");
                headerLayout.Children.Add(orderNameLabel);
                
                // The blank label adds trailing space sized by the platform's medium font after
                // the order name.
                Label spacerLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Text = " "
                };
                headerLayout.Children.Add(spacerLabel);
                
                grid.Children.Add(headerLayout);
                
                StackLayout nameLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(nameLayout, 1);
                
                // Word wrap lets long names span several lines, while the header labels use NoWrap
                // and can be clipped.
                Label nameLabel = new Label {
                    FontSize = 17,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Color.FromHex("#FAFAFA"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLayout.Children.Add(nameLabel);
                
                grid.Children.Add(nameLayout);
                
                frame.Content = grid;
                return frame;
            });
        }
    }
}
