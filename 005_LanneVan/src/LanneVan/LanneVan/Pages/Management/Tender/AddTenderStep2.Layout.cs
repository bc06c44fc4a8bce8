/*
 * Builds the tender step page in code as a tab view with three tabs: products already in the
 * tender, products from orders, and other products with a search bar and sort button. Each list
 * gets template loaders that are handed the template, list, grid, tab, tab view and page.
 * SetUpStateButton places each bottom button in its grid row and gives it an enabled look and a
 * grey disabled look, both built by CreateButtonState.
 */
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2 : ContentPage
    {
        #region Methods

        private void InitializeComponent()
        {
            Title = "New Tender Step 2/4";

            tvTenderProducts = new SfTabView
            {
                VisibleHeaderCount = 3
            };

            // Tender products tab
            var tenderProductsTab = new SfTabItem
            {
                Title = "Tender Products",
                TitleFontSize = 16
            };

            var tenderProductsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 60 }
                }
            };

            lblNoTenderProducts = new Tellenex.Xam.Controls.Label
            {
                Margin = 10,
                FontFamily = "Regular",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = "No products added to tender!\n\n You can add new products to this tender from Order Products (which ordered by customers) or Other Products (which all products) tabs.",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            tenderProductsGrid.Children.Add(lblNoTenderProducts);

            lstSelectedTenderProducts = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = false,
                ItemSize = 110,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lstSelectedTenderProducts, 0);
            lstSelectedTenderProducts.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var selectedProductTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)selectedProductTemplate).LoadTemplate = new SelectedTenderProductTemplate
            {
                parentValues = new object[] { selectedProductTemplate, lstSelectedTenderProducts, tenderProductsGrid, tenderProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstSelectedTenderProducts.ItemTemplate = selectedProductTemplate;

            var selectedProductSelectedTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)selectedProductSelectedTemplate).LoadTemplate = new SelectedTenderProductSelectedTemplate
            {
                parentValues = new object[] { selectedProductSelectedTemplate, lstSelectedTenderProducts, tenderProductsGrid, tenderProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstSelectedTenderProducts.SelectedItemTemplate = selectedProductSelectedTemplate;
            tenderProductsGrid.Children.Add(lstSelectedTenderProducts);

            btnContinue = new Forms9Patch.StateButton();
            SetUpStateButton(btnContinue, "Continue", Color.FromHex("#43A047"), 1, true);
            btnContinue.Clicked += btnCreateNowClicked;
            tenderProductsGrid.Children.Add(btnContinue);

            tenderProductsTab.Content = tenderProductsGrid;
            tvTenderProducts.Items.Add(tenderProductsTab);

            // Order products tab
            var orderProductsTab = new SfTabItem
            {
                Title = "Order Products",
                TitleFontSize = 16
            };

            var orderProductsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 60 }
                }
            };

            lblNoOrders = new Tellenex.Xam.Controls.Label
            {
                Margin = 10,
                FontFamily = "Regular",
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "There are no orders available for tender creation!",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblNoOrders.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Both;
            orderProductsGrid.Children.Add(lblNoOrders);

            lstTenderProducts = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 80,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lstTenderProducts.SetBinding(SfListView.ItemsSourceProperty, "Items");

            var orderProductTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)orderProductTemplate).LoadTemplate = new OrderProductTemplate
            {
                parentValues = new object[] { orderProductTemplate, lstTenderProducts, orderProductsGrid, orderProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstTenderProducts.ItemTemplate = orderProductTemplate;

            var orderProductSelectedTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)orderProductSelectedTemplate).LoadTemplate = new OrderProductSelectedTemplate
            {
                parentValues = new object[] { orderProductSelectedTemplate, lstTenderProducts, orderProductsGrid, orderProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstTenderProducts.SelectedItemTemplate = orderProductSelectedTemplate;
            orderProductsGrid.Children.Add(lstTenderProducts);

            btnAddToSelectedList = new Forms9Patch.StateButton();
            SetUpStateButton(btnAddToSelectedList, "Add Selected to Tender", Color.FromHex("#1976D2"), 1, false);
            btnAddToSelectedList.Clicked += btnAddSelectedToList_Clicked;
            orderProductsGrid.Children.Add(btnAddToSelectedList);

            orderProductsTab.Content = orderProductsGrid;
            tvTenderProducts.Items.Add(orderProductsTab);

            // Other products tab
            var otherProductsTab = new SfTabItem
            {
                Title = "Other Products",
                TitleFontSize = 16
            };

            var otherProductsGrid = new Grid
            {
                Padding = new Thickness(0, 5),
                RowDefinitions =
                {
                    new RowDefinition { Height = 45 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 60 }
                }
            };

            pnlSearchFrame = new Grid
            {
                Padding = 0,
                ColumnSpacing = 5,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = 45 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };
            Grid.SetRow(pnlSearchFrame, 0);

            float searchFrameCornerRadius = Device.RuntimePlatform == Device.iOS ? 5f
                : Device.RuntimePlatform == Device.Android ? 10f
                : 0f;

            var searchFrameBackground = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = 10,
                HasShadow = false,
                CornerRadius = searchFrameCornerRadius
            };
            Grid.SetRow(searchFrameBackground, 0);
            Grid.SetColumn(searchFrameBackground, 0);
            Grid.SetColumnSpan(searchFrameBackground, 2);
            searchFrameBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            pnlSearchFrame.Children.Add(searchFrameBackground);

            var searchFrameForeground = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = 5,
                HasShadow = false,
                CornerRadius = searchFrameCornerRadius
            };
            Grid.SetRow(searchFrameForeground, 0);
            Grid.SetColumn(searchFrameForeground, 0);
            searchFrameForeground.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            pnlSearchFrame.Children.Add(searchFrameForeground);

            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = "Search...",
                PlaceholderColor = Color.FromHex("#BDBDBD")
            };
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.CornerRadiusProperty, 5);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.EnableCustomStyleProperty, true);
            filterText.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            filterText.TextChanged += OnFilterTextChanged;
            pnlSearchFrame.Children.Add(filterText);

            btnSort = new Tellenex.Xam.Controls.ToolButton
            {
                Padding = 5,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40
            };
            Grid.SetRow(btnSort, 0);
            Grid.SetColumn(btnSort, 1);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, Tellenex.Xam.Controls.Enums.ToolIcon.Sort);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.Transparent);
            btnSort.Clicked += btnSort_Clicked;
            pnlSearchFrame.Children.Add(btnSort);

            otherProductsGrid.Children.Add(pnlSearchFrame);

            lstOtherProducts = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 80,
                ItemSpacing = new Thickness(5),
                LoadMoreOption = LoadMoreOption.Manual,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(lstOtherProducts, 1);
            lstOtherProducts.SetBinding(SfListView.ItemsSourceProperty, "ProductsMore");
            lstOtherProducts.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            lstOtherProducts.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: lstOtherProducts));

            var otherProductsLoadMoreTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)otherProductsLoadMoreTemplate).LoadTemplate = new OtherProductsLoadMoreTemplate
            {
                parentValues = new object[] { otherProductsLoadMoreTemplate, lstOtherProducts, otherProductsGrid, otherProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstOtherProducts.LoadMoreTemplate = otherProductsLoadMoreTemplate;

            var otherProductTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)otherProductTemplate).LoadTemplate = new OtherProductTemplate
            {
                parentValues = new object[] { otherProductTemplate, lstOtherProducts, otherProductsGrid, otherProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstOtherProducts.ItemTemplate = otherProductTemplate;

            var otherProductSelectedTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)otherProductSelectedTemplate).LoadTemplate = new OtherProductSelectedTemplate
            {
                parentValues = new object[] { otherProductSelectedTemplate, lstOtherProducts, otherProductsGrid, otherProductsTab, tvTenderProducts, this },
                root = this
            }.LoadDataTemplate;
            lstOtherProducts.SelectedItemTemplate = otherProductSelectedTemplate;
            otherProductsGrid.Children.Add(lstOtherProducts);

            btnAddToSelectedList2 = new Forms9Patch.StateButton();
            SetUpStateButton(btnAddToSelectedList2, "Add Selected to Tender", Color.FromHex("#1976D2"), 2, false);
            btnAddToSelectedList2.Clicked += btnAddSelectedToList2_Clicked;
            otherProductsGrid.Children.Add(btnAddToSelectedList2);

            otherProductsTab.Content = otherProductsGrid;
            tvTenderProducts.Items.Add(otherProductsTab);

            Content = tvTenderProducts;
        }

        private static void SetUpStateButton(Forms9Patch.StateButton button, string text, Color enabledTintColor, int row, bool isEnabled)
        {
            // Row 1 is the 60-high row of the two-row grids; row 2 is that row in the three-row
            // other-products grid.
            Grid.SetRow(button, row);
            button.Margin = 5;
            button.HeightRequest = 40;
            button.IsEnabled = isEnabled;
            button.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
            button.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Vertical);
            button.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
            button.SetValue(Forms9Patch.Button.TrailingImageProperty, true);
            button.SetValue(Forms9Patch.StateButton.DefaultStateProperty, CreateButtonState(text, enabledTintColor));
            button.SetValue(Forms9Patch.StateButton.DisabledStateProperty, CreateButtonState(text, Color.FromHex("#607D8B")));
        }

        private static Forms9Patch.ButtonState CreateButtonState(string text, Color tintColor)
        {
            var backgroundImage = new Forms9Patch.Image();
            backgroundImage.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25, -1, 25, -1));
            backgroundImage.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.Fill);
            var imageExtension = new ImageMultiResourceExtension
            {
                Source = "LanneVan.Resources.Images.btn_white"
            };
            // Resolves the embedded image by its resource name in code, passing no service
            // provider.
            backgroundImage.Source = (ImageSource)((IMarkupExtension)imageExtension).ProvideValue(null);
            backgroundImage.SetValue(Forms9Patch.Image.TintColorProperty, tintColor);

            var state = new Forms9Patch.ButtonState();
            state.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
            state.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20d);
            state.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
            state.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
            state.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5d);
            state.SetValue(Forms9Patch.ButtonState.TextProperty, text);
            state.SetValue(Forms9Patch.ButtonState.TextColorProperty, Color.FromHex("#FAFAFA"));
            state.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, backgroundImage);
            return state;
        }
        #endregion
    }
}
