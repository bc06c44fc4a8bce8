/*
 * Builds in code a data template for a product list. Each item becomes a framed card showing
 * either a bundled, theme-tinted product image or the item's own thumbnail, plus its converted
 * name and its order name. Values come from the bound item's Picture.ThumbPath, Name and OrderName
 * through converters taken from the page's Resources. Those resource keys must be present by the
 * time items are created, because they are read inside the template factory.
 */
using LanneVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Models;
using Syncfusion.XForms.ComboBox;
using Newtonsoft.Json;
using Xamarin.Forms.Extended;
using System.Reflection;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core.Dialogs;
using LanneVan.ViewModels;
using LanneVan.Pages.Delivery;
using Rg.Plugins.Popup.Services;
using LanneVan.Helpers;
using Essentials = Xamarin.Essentials;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage
    {
       
            /// <summary>
            /// Returns a template, not a view. Nothing is built until the list asks for an item.
            /// </summary>
            DataTemplate LoadDataTemplate()
            {
                // The lambda runs once per created item, so each card gets its own controls and
                // bindings, and the Resources lookups inside it happen at that point.
                return new DataTemplate(() =>
                {
                    // This image comes from an embedded resource in the page's own assembly, not
                    // from the bound item, so it is the same for every card.
                    var productImage = new TintedImage 
                    { 
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 75,
                        Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.products", typeof(CustomerDetails).GetTypeInfo().Assembly),
                        WidthRequest = 75,
                    };
                    // Both images bind visibility to the same path and converter, with opposite
                    // parameters ("False" here, "True" below). The converter decides which of the
                    // two is shown for a given ThumbPath.
                    productImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Resources["prodImageIsVisibleConverter"], converterParameter: "False"));
                    // A dynamic resource makes the tint follow any later change to
                    // "ImageTintcolor" instead of copying its value once.
                    productImage.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");

                    var productPicture = new Tellenex.Xam.Controls.Image 
                    { 
                        HeightRequest = 75,
                        WidthRequest = 75,
                    };
                    // The thumbnail control uses the "True" parameter, the counterpart of the
                    // tinted image's "False".
                    productPicture.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
                    productPicture.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)Resources["prodImageConverter"]));

                    var nameLabel = new Tellenex.Xam.Controls.Label
                    {
                        FontFamily = "Regular", 
                        FontSize = 15,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        MaxLines = 2,
                        VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    };
                    // Name goes through the "MultiLanguge" converter before display. MaxLines 2
                    // with tail truncation keeps long names to two lines.
                    nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name", converter: (IValueConverter)Resources["MultiLanguge"]));

                    var orderLabel = new Xamarin.Forms.Label 
                    { 
                        FontSize = 13,
                        LineBreakMode = LineBreakMode.NoWrap,
                        VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
                    };
                    // OrderName is bound directly with no converter. NoWrap keeps it to one line
                    // in its 30-unit row.
                    orderLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderName"));

                    // The card grid has a 90-wide left column and a star column taking the
                    // remaining width. Rows are fixed at 40, 30 and 30.
                    var mainStack = new Frame 
                    {
                        Padding = 5,
                        CornerRadius = 5,
                        HasShadow = false,
                        Content = new Grid
                        {
                            RowDefinitions =
                            {
                                new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") },
                                new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") },
                                new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") }
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90") },
                                new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }

                            },
                            Children =
                            {
                                {
                                    new StackLayout{
                                    // Only one image of the pair is visible at a time, so the
                                    // stack shows a single picture at column 0, row 1.
                                    Children =
                                        {
                                            productImage,
                                            productPicture
                                        }},
                                    0, 1
                                },

                                {
                                    new Grid{
                                        // Add(view, 0, 2, 0, 1) gives left, right, top and bottom
                                        // edges, so this name row spans both outer columns in row
                                        // 0. Inside it, a star column holds the label beside a
                                        // fixed 40-wide column.
                                        ColumnDefinitions = { new ColumnDefinition {},
                                                              new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")} },

                                        VerticalOptions = LayoutOptions.Start,
                                        Children =
                                            {
                                                nameLabel,
                                            }
                                    },
                                    0, 2, 0, 1
                                },

                                { orderLabel, 1, 1 }

                            }
                        }
                    };

                    // The frame is the root view the template produces for each item.
                    return mainStack;
                });
            }

    }

}
