/*
 * Builds the filter page in code: six titled multi-select list panels, plus Clear, Apply and
 * Cancel.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        /// <summary>
        /// Each item template's loader gets the template, then its enclosing views innermost first,
        /// then the page.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);

            ImageSource LoadImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);

            var rootGrid = new Grid
            {
                Padding = new Thickness(5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 40 }
                }
            };
            var scroll = new ScrollView();
            var pnlFilter = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            Frame CreatePanel(int row, string title, double titleFontSize, Tellenex.Xam.Controls.ToolButton editButton, EventHandler editClicked,
                SfListView list, AutoFitMode autoFitMode, string itemsPath, Func<object[], object> templateLoader)
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                Grid.SetRow(frame, row);

                var content = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 25 }
                    }
                };

                var titleLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                    FontFamily = "Regular",
                    FontSize = titleFontSize,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = Translate(title),
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(titleLabel, 0);
                Grid.SetColumn(titleLabel, 0);
                content.Children.Add(titleLabel);

                Grid.SetRow(editButton, 0);
                Grid.SetColumn(editButton, 1);
                ((ImageButton)editButton).Clicked += editClicked;
                editButton.HeightRequest = 25;
                editButton.Source = LoadImage("LanneVan.Resources.Images.ios.plus_128px");
                editButton.SetDynamicResource(Tellenex.Xam.Controls.ToolButton.TintColorProperty, "OptionButtonTintColor");
                editButton.WidthRequest = 25;
                content.Children.Add(editButton);

                Grid.SetRow(list, 1);
                Grid.SetColumnSpan(list, 2);
                list.AutoFitMode = autoFitMode;
                list.HeightRequest = 10;
                list.ItemSize = 130;
                list.ItemSpacing = new Thickness(5);
                list.SetBinding(SfListView.ItemsSourceProperty, itemsPath);
                list.Orientation = Orientation.Vertical;
                list.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
                list.LayoutManager = new GridLayout { SpanCount = 3 };

                DataTemplate itemTemplate = null;
                itemTemplate = new DataTemplate(() => templateLoader(new object[]
                {
                    itemTemplate,
                    list,
                    content,
                    frame,
                    pnlFilter,
                    scroll,
                    rootGrid,
                    this
                }));
                list.ItemTemplate = itemTemplate;
                content.Children.Add(list);

                frame.Content = content;
                return frame;
            }

            btnCategoriesEdit = new Tellenex.Xam.Controls.ToolButton();
            lstCategories = new SfListView();
            btnPartsEdit = new Tellenex.Xam.Controls.ToolButton();
            lstPartTypes = new SfListView();
            btnBrandsEdit = new Tellenex.Xam.Controls.ToolButton();
            lstBrands = new SfListView();
            btnModelsEdit = new Tellenex.Xam.Controls.ToolButton();
            lstModels = new SfListView();
            btnSubModelsEdit = new Tellenex.Xam.Controls.ToolButton();
            lstSubModels = new SfListView();
            btnQualitiesEdit = new Tellenex.Xam.Controls.ToolButton();
            lstQualities = new SfListView();
            btnSave = new Tellenex.Xam.Controls.Button();
            btnCancel = new Tellenex.Xam.Controls.Button();

            Title = Translate("Dialog.Title.ProductFilter");
            NavigationPage.SetHasBackButton(this, false);

            btnClear = new ToolbarItem();
            btnClear.Clicked += btnClear_Clicked;
            btnClear.Order = ToolbarItemOrder.Primary;
            btnClear.Priority = 1;
            btnClear.Text = Translate("Clear");
            ToolbarItems.Add(btnClear);

            Grid.SetRow(scroll, 0);
            Grid.SetColumnSpan(scroll, 2);

            pnlCategories = CreatePanel(0, "Categories", 16, btnCategoriesEdit, btnCategoriesEdit_Clicked,
                lstCategories, AutoFitMode.None, "CategoryItemData",
                values => new CategoryItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlCategories);

            pnlPartTypes = CreatePanel(1, "Part Types", 18, btnPartsEdit, btnPartsEdit_Clicked,
                lstPartTypes, AutoFitMode.Height, "PartItemData",
                values => new PartTypeItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlPartTypes);

            pnlBrands = CreatePanel(2, "Brands", 18, btnBrandsEdit, btnBrandsEdit_Clicked,
                lstBrands, AutoFitMode.Height, "BrandItemData",
                values => new BrandItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlBrands);

            pnlModels = CreatePanel(3, "Models", 18, btnModelsEdit, btnModelsEdit_Clicked,
                lstModels, AutoFitMode.Height, "ModelItemData",
                values => new ModelItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlModels);

            pnlSubModels = CreatePanel(4, "Sub Models", 18, btnSubModelsEdit, btnSubModelsEdit_Clicked,
                lstSubModels, AutoFitMode.Height, "SubModelItemData",
                values => new SubModelItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlSubModels);

            pnlQualities = CreatePanel(5, "Product Qualities", 16, btnQualitiesEdit, btnQualitiesEdit_Clicked,
                lstQualities, AutoFitMode.Height, "QualityItemData",
                values => new QualityItemTemplateScope { root = this, parentValues = values }.LoadDataTemplate());
            pnlFilter.Children.Add(pnlQualities);

            scroll.Content = pnlFilter;
            rootGrid.Children.Add(scroll);

            Grid.SetRow(btnSave, 2);
            Grid.SetColumn(btnSave, 1);
            ((Button)btnSave).Clicked += btnSave_Clicked;
            btnSave.CommandParameter = "1";
            btnSave.FontSize = 18;
            btnSave.HeightRequest = 40;
            btnSave.Text = Translate("Button.Apply");
            rootGrid.Children.Add(btnSave);

            Grid.SetRow(btnCancel, 2);
            Grid.SetColumn(btnCancel, 0);
            ((Button)btnCancel).Clicked += btnCancel_Clicked;
            btnCancel.CommandParameter = "2";
            btnCancel.FontSize = 18;
            btnCancel.HeightRequest = 40;
            btnCancel.Text = Translate("Button.Cancel");
            rootGrid.Children.Add(btnCancel);

            Content = rootGrid;
        }
    }
}
