/*
 * Builds the visual tree for one product row and returns it as a Frame that holds a StackLayout,
 * which in turn holds a grid of four columns and three rows. Each element gets fixed styling and
 * bindings to the row's binding context (Name, OemCode, OrderName, Price, IsInCart,
 * Picture.ThumbPath). Converters for those bindings come from FindConverter, which searches
 * parentValues and then application resources. Embedded images come from ProvideImage. The
 * thumbnail cell stacks a tinted placeholder and a bound image, and the same converter, given the
 * parameters "False" and "True", decides which one is visible.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList
    {
        private sealed partial class ProductItemTemplate
        {
            /// <summary>
            /// Each call creates a new, independent set of controls, so no element is shared
            /// between rows. Bindings resolve later, against whatever binding context the returned
            /// Frame receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The bottom margin of -5 pulls the next row up by 5 units, so rows sit tighter
                // than their top and bottom margins of 2 alone would allow.
                var __frame = new Frame
                              {
                                  Margin       = new Thickness(2, 2, 2, -5),
                                  Padding      = new Thickness(1),
                                  CornerRadius = 5,
                                  HasShadow    = false
                              };


                var __stack = new StackLayout
                              {
                                  Padding     = new Thickness(5),
                                  Orientation = StackOrientation.Vertical
                              };


                // The fixed rows add up to 100 units (40 + 30 + 30). The first two columns take 30
                // and 90 units, and the two star columns split the remaining width equally: at 320
                // wide each gets (320 - 120) / 2 = 100.
                var __grid = new Grid
                             {
                                 ColumnDefinitions =
                                 {
                                     new ColumnDefinition {Width = new GridLength(30)},
                                     new ColumnDefinition {Width = new GridLength(90)},
                                     new ColumnDefinition {Width = GridLength.Star},
                                     new ColumnDefinition {Width = GridLength.Star}
                                 },
                                 RowDefinitions =
                                 {
                                     new RowDefinition {Height = new GridLength(40)},
                                     new RowDefinition {Height = new GridLength(30)},
                                     new RowDefinition {Height = new GridLength(30)}
                                 }
                             };


                // This is a static unchecked-circle image. Nothing in this method binds or changes
                // its source.
                var __selectionBox = new Forms9Patch.Image
                                     {
                                         Fill            = Forms9Patch.Fill.Fill,
                                         HeightRequest   = 30,
                                         Source          = ProvideImage("LanneVan.Resources.Images.color.checkbox_circ_unc_256"),
                                         VerticalOptions = LayoutOptions.Center,
                                         WidthRequest    = 30
                                     };
                Grid.SetRow(__selectionBox, 0);
                // A span of 3 lets the 30-unit image centre vertically across the whole 100-unit
                // height instead of only the first row.
                Grid.SetRowSpan(__selectionBox, 3);
                Grid.SetColumn(__selectionBox, 0);


                __grid.Children.Add(__selectionBox);


                // This inner grid stacks two 75-unit images in the same cell of column 1. End
                // alignment plus the 10-unit bottom margin keeps them toward the bottom of the
                // 100-unit span.
                var __grid1 = new Grid
                              {
                                  Margin          = new Thickness(0, 0, 0, 10),
                                  VerticalOptions = LayoutOptions.End
                              };
                Grid.SetRowSpan(__grid1, 3);
                Grid.SetColumn(__grid1, 1);


                var __tintedImageIsVisible = new Tellenex.Xam.Controls.TintedImage
                                             {
                                                 Aspect        = Aspect.AspectFit,
                                                 HeightRequest = 75
                                             };


                // The converter receives the thumbnail path with the parameter "False". The bound
                // image below uses the same path with "True", so the two are meant to be visible
                // in opposite cases.
                __tintedImageIsVisible.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "False"));


                __tintedImageIsVisible.Source          = ProvideImage("LanneVan.Resources.Images.products");
                // The channels are given as 0–1 fractions with alpha 1d, so the tint is fully
                // opaque over the placeholder image.
                __tintedImageIsVisible.TintColor       = new Color(0.9098039269447327, 0.929411768913269, 0.9490196108818054, 1d);
                __tintedImageIsVisible.VerticalOptions = LayoutOptions.Center;
                __tintedImageIsVisible.WidthRequest    = 75;


                __grid1.Children.Add(__tintedImageIsVisible);


                var __image = new Tellenex.Xam.Controls.Image
                              {
                                  HeightRequest = 75
                              };


                __image.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageIsVisibleConverter"), converterParameter: "True"));


                // The source comes from the same Picture.ThumbPath, turned into an image by a
                // separate converter, prodImageConverter.
                __image.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                    new Binding("Picture.ThumbPath", converter: FindConverter("prodImageConverter")));


                __image.WidthRequest = 75;


                __grid1.Children.Add(__image);


                __grid.Children.Add(__grid1);


                var __label = new Label
                              {
                                  FontAttributes = FontAttributes.None,
                                  FontSize       = 16,
                                  LineBreakMode  = LineBreakMode.WordWrap
                              };
                // The row index 0 is set explicitly. The column span of 4 lets the name use the
                // full row width, and WordWrap lets long names wrap within the 40-unit row.
                Grid.SetRow(__label, 0);
                Grid.SetColumnSpan(__label, 4);


                __label.SetBinding(Label.TextProperty, "Name");


                __grid.Children.Add(__label);


                // The -10 top margin lifts the two code lines toward the name. Spacing of 2 keeps
                // them close together within rows 1–2.
                var __stack1 = new StackLayout
                               {
                                   Margin          = new Thickness(0, -10, 0, 0),
                                   Spacing         = 2,
                                   VerticalOptions = LayoutOptions.Start
                               };
                Grid.SetRow(__stack1, 1);
                Grid.SetRowSpan(__stack1, 2);
                // Column 2 with a span of 2 covers both star columns, the same horizontal area as
                // the price label and the info button.
                Grid.SetColumn(__stack1, 2);
                Grid.SetColumnSpan(__stack1, 2);


                var __label1 = new Label
                               {
                                   FontAttributes = FontAttributes.None,
                                   FontSize       = 12,
                                   LineBreakMode  = LineBreakMode.NoWrap
                               };


                __label1.SetBinding(Label.TextProperty, "OemCode");


                // With NoWrap and end alignment, long codes are cut to a single line rather than
                // pushing the stack taller.
                __label1.VerticalTextAlignment = TextAlignment.End;


                __stack1.Children.Add(__label1);


                var __label2 = new Label
                               {
                                   FontAttributes = FontAttributes.None,
                                   FontSize       = 12,
                                   LineBreakMode  = LineBreakMode.NoWrap
                               };


                __label2.SetBinding(Label.TextProperty, "OrderName");


                __label2.VerticalTextAlignment = TextAlignment.End;


                __stack1.Children.Add(__label2);


                __grid.Children.Add(__stack1);


                // This label sits in row 1, column 3, inside the area stack1 also spans.
                // HorizontalOptions.End pushes it to the right edge so it sits beside the codes.
                var __label3 = new Label
                               {
                                   FontSize          = 16,
                                   HorizontalOptions = LayoutOptions.End,
                                   LineBreakMode     = LineBreakMode.WordWrap
                               };
                Grid.SetRow(__label3, 1);
                Grid.SetColumn(__label3, 3);


                // Binding applies the Currency converter first and the StringFormat afterwards, so
                // a converted "12.50" is shown as " 12.50" with a leading space.
                __label3.SetBinding(Label.TextProperty,
                    new Binding("Price", converter: FindConverter("Currency"), stringFormat: " {0}"));


                __label3.VerticalOptions       = LayoutOptions.Center;
                __label3.VerticalTextAlignment = TextAlignment.Center;


                __grid.Children.Add(__label3);


                var __image1 = new Forms9Patch.Image
                               {
                                   Margin        = new Thickness(0, 0, 0, 5),
                                   Fill          = Forms9Patch.Fill.Fill,
                                   HeightRequest = 50
                               };
                // The cart icon uses the bottom cell of column 0. That cell is inside the area the
                // selection image spans, so the two share column 0.
                Grid.SetRow(__image1, 2);
                Grid.SetColumn(__image1, 0);


                // IsInCart is bound straight to IsVisible with no converter, so it must produce a
                // bool for the cart icon to show or hide.
                __image1.SetBinding(VisualElement.IsVisibleProperty, "IsInCart");


                __image1.Source          = ProvideImage("LanneVan.Resources.Images.color.cart_color");
                __image1.VerticalOptions = LayoutOptions.Center;
                __image1.WidthRequest    = 50;


                __grid.Children.Add(__image1);


                // With ToggleBehavior false the button does not stay selected after a tap. Its
                // fixed text and colour come only from DefaultState.
                var __stateButton = new Forms9Patch.StateButton
                                    {
                                        Alignment               = TextAlignment.Start,
                                        AutoFit                 = Forms9Patch.AutoFit.Lines,
                                        HeightRequest           = 40,
                                        HorizontalTextAlignment = TextAlignment.Start,
                                        LineBreakMode           = LineBreakMode.NoWrap,
                                        Orientation             = StackOrientation.Vertical,
                                        ToggleBehavior          = false,
                                        TrailingImage           = true,
                                        WidthRequest            = 40,
                                        DefaultState            = new Forms9Patch.ButtonState
                                                                  {
                                                                      FontFamily              = "Regular",
                                                                      FontSize                = 16,
                                                                      HasTightSpacing         = true,
                                                                      HorizontalTextAlignment = TextAlignment.End,
                                                                      Orientation             = StackOrientation.Horizontal,
                                                                      Spacing                 = -5,
                                                                      Text                    = "Product Info",
                                                                      TextColor               = new Color(0.5647059082984924, 0.6431372761726379, 0.6823529601097107, 1d)
                                                                  }
                                    };
                Grid.SetRow(__stateButton, 2);
                Grid.SetColumn(__stateButton, 2);
                Grid.SetColumnSpan(__stateButton, 2);


                // The handler is subscribed once per created row. Every row's button routes to the
                // same root.onBtnInfoClicked, with that row's button as the sender.
                __stateButton.Clicked += root.onBtnInfoClicked;


                __grid.Children.Add(__stateButton);


                __stack.Children.Add(__grid);


                // Nesting happens bottom-up: the grid goes into the stack, and the stack becomes
                // the frame's content. The frame is the single element returned to the caller.
                __frame.Content = __stack;


                return __frame;
            }


            /// <summary>
            /// The first entry in parentValues that is a VisualElement with a matching resource key
            /// wins. Null Resources are skipped rather than causing a failure.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                foreach (var parent in parentValues)
                {
                    // The cast to IValueConverter throws InvalidCastException if the key exists
                    // but maps to a non-converter resource.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return (IValueConverter)value;
                }

                // Application resources are consulted only after every parent has missed. A null
                // Application.Current falls through to the exception.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return (IValueConverter)appValue;

                // A missing key fails while the row is being built, not later when the binding
                // runs.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }


            /// <summary>
            /// A fresh service provider is built on every call, with a type resolver scoped to the
            /// ProductsList assembly. ImageMultiResourceExtension then resolves the dotted
            /// embedded-resource name into an ImageSource.
            /// </summary>
            private static ImageSource ProvideImage(string source)
            {
                var serviceProvider = new XamlServiceProvider();
                serviceProvider.Add(typeof(IXamlTypeResolver), new XamlTypeResolver(new XmlNamespaceResolver(), typeof(ProductsList).Assembly));
                return (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension {Source = source}).ProvideValue(serviceProvider);
            }
        }
    }
}
