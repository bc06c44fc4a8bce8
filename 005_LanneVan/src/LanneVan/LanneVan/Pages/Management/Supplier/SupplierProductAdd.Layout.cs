using System;
using System.Dynamic;
using Tellenex.Xam.Controls.Enums;
using LanneVan.CustomControls;
using LanneVan.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Data = Syncfusion.DataSource.DataSource;

namespace LanneVan.Pages.Management.Supplier
{
    // ReSharper disable once InconsistentNaming
    public partial class SupplierProductAdd : MMContentPage
    {
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            Title = "New Supplier Product";
            SetValue(EnableBackButtonOverrideProperty, true);

            var enabledTextColor = Color.FromRgb(254, 254, 254);
            var disabledTextColor = Color.FromRgb(232, 237, 242);

            GridView CreateGridView(DataTemplate itemTemplate)
            {
                var gridView = new GridView
                {
                    Padding = new Thickness(5),
                    ColumnSpacing = 5,
                    RowSpacing = 5
                };
                gridView.SetValue(GridView.MaxColumnsProperty, 2);
                gridView.SetValue(GridView.TileHeightProperty, 60f);
                gridView.SetValue(GridView.ItemTemplateProperty, itemTemplate);
                return gridView;
            }

            SfTabItem CreateStepTab(string title, string caption, string fontFamily, GridView gridView)
            {
                var captionLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = fontFamily,
                    FontSize = 20,
                    Text = caption
                };
                var stack = new StackLayout
                {
                    Padding = new Thickness(10),
                    Children = { captionLabel, gridView }
                };
                return new SfTabItem
                {
                    Title = title,
                    TitleFontSize = 14,
                    Content = new ScrollView { Content = stack }
                };
            }

            Forms9Patch.ButtonState CreateButtonState(string text, Color textColor)
            {
                return new Forms9Patch.ButtonState
                {
                    FontFamily = "SemiBold",
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Horizontal,
                    Text = text,
                    TextColor = textColor
                };
            }

            Forms9Patch.StateButton CreateNavigationButton(string text, EventHandler clicked)
            {
                var button = new Forms9Patch.StateButton
                {
                    Alignment = TextAlignment.Center,
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Orientation = StackOrientation.Vertical,
                    TrailingImage = true,
                    DefaultState = CreateButtonState(text, enabledTextColor),
                    DisabledState = CreateButtonState(text, disabledTextColor)
                };
                button.Clicked += clicked;
                return button;
            }

            // Header with the bread crumb of the current selection
            lblBreadCrumb = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "LanneVan.Resources.Fonts.Exo2-Light.ttf",
                FontSize = 18,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Select a part type!",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            var header = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { lblBreadCrumb }
            };
            Grid.SetRow(header, 0);

            // Selection steps
            grdBrands = CreateGridView(new DataTemplate(new BrandsItemTemplate { root = this }.LoadDataTemplate));
            grdModels = CreateGridView(new DataTemplate(new ModelsItemTemplate { root = this }.LoadDataTemplate));
            grdSubModels = CreateGridView(new DataTemplate(new SubModelsItemTemplate { root = this }.LoadDataTemplate));
            grdPartTypes = CreateGridView(new DataTemplate(new PartTypesItemTemplate { root = this }.LoadDataTemplate));
            grdProductType = CreateGridView(new DataTemplate(new ProductTypesItemTemplate { root = this }.LoadDataTemplate));
            grdColors = CreateGridView(new DataTemplate(new ColorsItemTemplate { root = this }.LoadDataTemplate));

            // Overview of the selected combinations
            var lblSummary = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "This is summary of your selected combination.\nSome items may not found in our database. Please review them and if products actually exists on supplier you can suggest to LanneVan."
            };
            Grid.SetRow(lblSummary, 0);

            lstProductsList = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 70,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(new ProductsListItemTemplate { root = this }.LoadDataTemplate)
            };
            lstProductsList.SetBinding(SfListView.ItemsSourceProperty, "Items");
            Grid.SetRow(lstProductsList, 1);

            var overviewGrid = new Grid
            {
                Padding = new Thickness(5, 0, 5, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            overviewGrid.Children.Add(lblSummary);
            overviewGrid.Children.Add(lstProductsList);

            var overviewTab = new SfTabItem
            {
                Title = "Overview",
                TitleFontSize = 14,
                Content = overviewGrid
            };

            tvProducts = new SfTabView
            {
                Margin = new Thickness(0, 0, 0, -50),
                DisplayMode = TabDisplayMode.NoHeader,
                EnableSwiping = false,
                VisibleHeaderCount = 10
            };
            Grid.SetRow(tvProducts, 1);
            Grid.SetColumn(tvProducts, 0);
            tvProducts.Items.Add(CreateStepTab("Brands", "Select Brand", "Regular", grdBrands));
            tvProducts.Items.Add(CreateStepTab("Models", "Select Model", "Regular", grdModels));
            tvProducts.Items.Add(CreateStepTab("SubModels", "Select SubModel", "Regular", grdSubModels));
            tvProducts.Items.Add(CreateStepTab("Part Type", "Select Part Type", "Regular", grdPartTypes));
            tvProducts.Items.Add(CreateStepTab("Product Type", "Select Product Type", "Regular", grdProductType));
            tvProducts.Items.Add(CreateStepTab("Colors", "Select Colors", "Medium", grdColors));
            tvProducts.Items.Add(overviewTab);

            // Navigation buttons
            btnPrev = CreateNavigationButton("BACK", btnBackClicked);
            Grid.SetRow(btnPrev, 0);
            Grid.SetColumn(btnPrev, 0);

            Cancel = CreateNavigationButton("Cancel", btnCancelClicked);
            Grid.SetRow(Cancel, 0);
            Grid.SetColumn(Cancel, 1);
            Grid.SetColumnSpan(Cancel, 2);

            btnNext = CreateNavigationButton("NEXT", btnNextClicked);
            btnNext.IsEnabled = false;
            btnNext.IsVisible = true;
            Grid.SetRow(btnNext, 0);
            Grid.SetColumn(btnNext, 3);

            btnSave = CreateNavigationButton("SAVE", btnSaveClicked);
            btnSave.IsEnabled = false;
            btnSave.IsVisible = false;
            Grid.SetRow(btnSave, 0);
            Grid.SetColumn(btnSave, 3);

            var footer = new Grid
            {
                BackgroundColor = Color.FromRgb(59, 77, 101),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(70) }
                }
            };
            Grid.SetRow(footer, 2);
            Grid.SetColumn(footer, 0);
            footer.Children.Add(btnPrev);
            footer.Children.Add(Cancel);
            footer.Children.Add(btnNext);
            footer.Children.Add(btnSave);

            var rootGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(60) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(70) }
                }
            };
            rootGrid.Children.Add(header);
            rootGrid.Children.Add(tvProducts);
            rootGrid.Children.Add(footer);

            Content = rootGrid;
        }
    }
}
