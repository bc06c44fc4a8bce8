/*
 * Builds, in code, the row template for a list of chosen category items and handles deleting rows
 * from it. The constructor loads the XAML and then assigns the template to lvItemSavePark. Each
 * row's trash button is wired to btnDeleteItemFromList, which reads the row's bound
 * CatItemViewModel and removes it from AddTenderVM.ListCategory. When that collection is empty,
 * the handler hides the list and the save button and shows the empty label.
 */
using Tellenex.Xam.Core;
using LanneVan.Models.Tendering;
using LanneVan.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep3 : ContentPage
    {
        public AddTenderStep3()
        {
            InitializeComponent();
            // The template is assigned after InitializeComponent because lvItemSavePark is created
            // by that call.
            lvItemSavePark.ItemTemplate = CreateItemTemplate();
        }


        private void btnDeleteItemFromList(object sender, EventArgs e)
        {
            // The button sits inside a row built by the template, so its BindingContext is that
            // row's item. The as-cast yields null for any other type.
            var item = ((BindableObject)sender).BindingContext as CatItemViewModel;
            AddTenderVM.ListCategory.Remove(item);

            // Visibility changes only when the collection becomes empty; removing one of three
            // items leaves the list and save button shown.
            if (AddTenderVM.ListCategory.Count < 1)
            {
                lvItemSavePark.IsVisible = false;
                btnSave.IsVisible = false;
                lblEmpty.IsVisible = true;
            }
        }

        private DataTemplate CreateItemTemplate()
        {
            // The factory runs for each row the list creates, so every row gets its own views and
            // its own Clicked subscription.
            return new DataTemplate(() =>
            {
                Frame frame = new Frame
                {
                    CornerRadius = 5f,
                    HasShadow = false,
                    Padding = new Thickness(5, 2, 5, 2)
                };
                // As a dynamic resource, the background colour is looked up by key and follows
                // later changes to that resource.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

                // The two star columns split the width that the 75-unit column leaves. With 365
                // units of content width, each gets (365 - 75) / 2 = 145. The two star rows share
                // the height equally.
                var dg = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(75, GridUnitType.Absolute) },
                    },

                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                    }
                };

                // The trash icon is resolved from an embedded resource path by calling the markup
                // extension's ProvideValue directly, as XAML would.
                var btndelete = new Forms9Patch.StateButton
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalTextAlignment = TextAlignment.Start,
                    CommandParameter = "cart",
                    Alignment = TextAlignment.Start,
                    ToggleBehavior = false,
                    TrailingImage = true,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    DefaultState = new Forms9Patch.ButtonState
                    {
                        TextColor = Color.FromHex("#FAFAFA"),
                        FontFamily = "Medium",
                        HorizontalTextAlignment = TextAlignment.Start,
                        HasTightSpacing = true,
                        Orientation = StackOrientation.Horizontal,
                        IconImage = new Forms9Patch.Image
                        {
                            Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.trash" }).ProvideValue(null),
                            TintColor = Color.FromHex("#FAFAFA"),
                            HeightRequest = 30
                        }
                    },
                };

                btndelete.Clicked += btnDeleteItemFromList;
                // Column 2 is the fixed 75-unit column. Spanning both rows gives the button the
                // full row height beside the two text lines.
                dg.Children.Add(btndelete, 2, 0);
                Grid.SetRowSpan(btndelete, 2);


                var lblname = new Label
                {
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#FAFAFA"),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };

                lblname.SetBinding(Label.TextProperty, "Name");
                // Added without coordinates, so the label lands in column 0, row 0.
                dg.Children.Add(lblname);

                var lblshow = new Label
                {
                    FontSize = 18,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.End
                };

                // This label has no binding and holds a single space.
                lblshow.Text = " ";
                dg.Children.Add(lblshow, 1, 0);

                var stackback = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 3, 10, 3),
                    HeightRequest = 60,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var stackload = new StackLayout { Orientation = StackOrientation.Horizontal };

                var lblprovience = new Label() { FontSize = 16, TextColor = Color.FromHex("#FAFAFA"), VerticalTextAlignment = TextAlignment.Center };
                lblprovience.SetBinding(Label.TextProperty, "Provience");
                stackload.Children.Add(lblprovience);
                // The one-space label separates the province and bazaar texts in the horizontal
                // stack.
                var lbldistrict = new Label() { FontSize = 16, VerticalTextAlignment = TextAlignment.Center, Text = " " };
                stackload.Children.Add(lbldistrict);
                var lblbazaar = new Label() { FontSize = 16, TextColor = Color.FromHex("#FAFAFA"), VerticalTextAlignment = TextAlignment.Center };
                lblbazaar.SetBinding(Label.TextProperty, "Bazaar");
                stackload.Children.Add(lblbazaar);

                stackback.Children.Add(stackload);
                // The arguments are left, right, top and bottom, so the stack covers columns 0 to
                // 1 of row 1 and the location line runs under both the name and the blank label.
                dg.Children.Add(stackback, 0, 2, 1, 2);

                frame.Content = dg;
                return frame;
            });
        }

    }


}
