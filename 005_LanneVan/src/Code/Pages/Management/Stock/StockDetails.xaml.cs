/*
 * Builds a stock-item detail page in code: a toolbar edit button and a swipeable two-tab view,
 * with one tab holding a grid of labels bound to view-model properties and the other a paged
 * history list. The constructor builds the controls first, then creates a StockDetailsViewModel
 * from the page's navigation and the given item, hooks its load and update events, and only then
 * sets it as binding context, so every string-path binding resolves against it. When the view
 * model raises its load event, the page asks it for data once. The edit button forwards to the
 * view model's Edit method.
 */
using LanneVan.Common.Base;
using Tellenex.Xam.Controls.Enums;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabel = Tellenex.Xam.Controls.Label;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockDetails : ContentPage
    {
        #region Variables

        /// <summary>
        /// Created once in the constructor and used as the binding context of every bound control
        /// on the page.
        /// </summary>
        private readonly StockDetailsViewModel viewModel;

        private ToolbarItem btnEdit;
        private SfTabView tvStock;
        private XLabel lblEmpty;
        private SfListView lstItems;

        #endregion

        #region Constructors

        /// <summary>
        /// The controls are built before the view model exists, so their path bindings stay
        /// unresolved until the BindingContext is assigned at the end.
        /// </summary>
        public StockDetails(StockItemModel item)
        {
            InitializeComponent();

            this.viewModel = new StockDetailsViewModel(this.Navigation);
            // The item is handed over before the events are hooked and before binding, so the view
            // model already holds it when bindings first read its properties.
            this.viewModel.selectedItem = item;

            this.viewModel.loadView += this.OnViewLoad;
            this.viewModel.updateView += this.OnViewUpdate;

            this.BindingContext = this.viewModel;
        }

        #endregion

        #region Event Handlers

        private void btnEdit_Clicked(object sender, System.EventArgs e)
        {
            this.viewModel.Edit();
        }

        /// <summary>
        /// Runs the data load, then detaches itself, so a later load event from the same view model
        /// does not trigger another GetData call.
        /// </summary>
        private void OnViewLoad(object sender, CommonEventArgs e)
        {
            this.Load();

            this.viewModel.loadView -= this.OnViewLoad;
        }

        private void OnViewUpdate(object sender, CommonEventArgs e)
        {
        }

        #endregion

        #region Public Methods

        public void Refresh()
        {
        }

        #endregion

        #region Methods

        private void Load()
        {
            this.viewModel.GetData();
        }

        private void InitializeComponent()
        {
            this.Title = Translate("Stock Detail");

            this.btnEdit = new ToolbarItem
            {
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Text = Translate("Button.Edit")
            };
            this.btnEdit.Clicked += this.btnEdit_Clicked;
            this.ToolbarItems.Add(this.btnEdit);

            this.tvStock = new SfTabView
            {
                Margin = new Thickness(5),
                DisplayMode = TabDisplayMode.Text,
                EnableSwiping = true,
                VisibleHeaderCount = 2
            };

            this.tvStock.Items.Add(this.CreateDetailTab());
            this.tvStock.Items.Add(this.CreateHistoryTab());

            this.Content = this.tvStock;
        }

        /// <summary>
        /// Lays out nine auto-height rows on a 150-unit caption column and a star value column. Row
        /// 0 is the bold product name, rows 1 to 7 are caption/value pairs, and row 8 is a status
        /// line.
        /// </summary>
        private SfTabItem CreateDetailTab()
        {
            Grid grid = new Grid();

            // The count must cover the highest row index used below, which is 8; a label placed
            // past the defined rows would not get its own row.
            for (int row = 0; row < 9; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            XLabel lblProduct = CreateLabel(0, 0, 18, FontAttributes.Bold, true);
            Grid.SetColumnSpan(lblProduct, 2);
            lblProduct.SetBinding(Label.TextProperty, "ProductName");
            grid.Children.Add(lblProduct);

            AddCaption(grid, 1, "QR Code");
            // Unlike the other values, this one does not get AutoFit.Lines, so it relies only on
            // the two-line tail truncation set in CreateLabel.
            AddValue(grid, 1, "QRCode", false);

            AddCaption(grid, 2, "Type");
            AddValue(grid, 2, "StockType", true);

            AddCaption(grid, 3, "Warehouse");
            AddValue(grid, 3, "Warehouse", true);

            AddCaption(grid, 4, "Creator");
            AddValue(grid, 4, "CreatedName", true);

            AddCaption(grid, 5, "Created Date");
            AddValue(grid, 5, "CreatedDate", true);

            AddCaption(grid, 6, "Item Status");
            AddValue(grid, 6, "ItemStatus", true);

            AddCaption(grid, 7, "Packing Status");
            AddValue(grid, 7, "PackingStatus", true);

            XLabel lblOnTransport = CreateLabel(8, 0, 14, FontAttributes.None, true);
            Grid.SetColumnSpan(lblOnTransport, 2);
            lblOnTransport.SetBinding(VisualElement.IsVisibleProperty, "OnTransport");
            lblOnTransport.Text = "On Transport";
            grid.Children.Add(lblOnTransport);

            // Occupies the same cell as the transport label. Its visibility goes through the
            // application resource "inverseBoolConverter", so which label shows depends on that
            // converter's output for OnTransport. The indexer lookup throws if the key is missing.
            XLabel lblInStock = CreateLabel(8, 0, 14, FontAttributes.None, true);
            Grid.SetColumnSpan(lblInStock, 2);
            lblInStock.SetBinding(VisualElement.IsVisibleProperty, new Binding("OnTransport", converter: (IValueConverter)Application.Current.Resources["inverseBoolConverter"]));
            lblInStock.Text = "In Stock";
            grid.Children.Add(lblInStock);

            Frame frame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5f,
                HasShadow = false,
                Content = grid
            };

            return new SfTabItem
            {
                Title = Translate("Stock Detail"),
                TitleFontColor = Color.FromHex("#333333"),
                Content = frame
            };
        }

        /// <summary>
        /// The empty-state label and the list share row 0. The label starts hidden and the list
        /// visible, and nothing in this class switches them.
        /// </summary>
        private SfTabItem CreateHistoryTab()
        {
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            this.lblEmpty = new XLabel
            {
                AutoFit = AutoFit.Lines,
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Translate("Label.Empty"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(this.lblEmpty, 0);
            grid.Children.Add(this.lblEmpty);

            this.lstItems = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                IsVisible = true,
                ItemSize = 160,
                ItemSpacing = new Thickness(5),
                LoadMoreOption = LoadMoreOption.Manual,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            Grid.SetRow(this.lstItems, 0);
            // A two-way binding lets the list's busy state write back into IsRefreshing as well as
            // read from it.
            this.lstItems.SetBinding(SfListView.IsBusyProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
            this.lstItems.SetBinding(SfListView.ItemsSourceProperty, "ItemsMore");
            this.lstItems.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            // Binding the parameter to the list itself means the load-more command receives the
            // SfListView instance. With LoadMoreOption.Manual, loading starts from the load-more
            // template view.
            this.lstItems.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: this.lstItems));
            this.lstItems.LoadMoreTemplate = new DataTemplate(this.CreateLoadMoreView);
            this.lstItems.ItemTemplate = new DataTemplate(this.CreateItemView);
            grid.Children.Add(this.lstItems);

            return new SfTabItem
            {
                Title = Translate("Stock History"),
                TitleFontColor = Color.FromHex("#333333"),
                Content = grid
            };
        }

        private static void AddCaption(Grid grid, int row, string key)
        {
            XLabel label = CreateLabel(row, 0, 14, FontAttributes.None, true);
            label.Text = Translate(key);
            grid.Children.Add(label);
        }

        private static void AddValue(Grid grid, int row, string path, bool autoFit)
        {
            XLabel label = CreateLabel(row, 1, 14, FontAttributes.None, autoFit);
            label.SetBinding(Label.TextProperty, path);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Gives every label the same padding, start alignment, two-line maximum and tail
        /// truncation. Only the row, column, size, weight and optional line auto-fit vary.
        /// </summary>
        private static XLabel CreateLabel(int row, int column, double fontSize, FontAttributes attributes, bool autoFit)
        {
            XLabel label = new XLabel
            {
                Padding = new Thickness(5, 0, 5, 0),
                FontAttributes = attributes,
                FontSize = fontSize,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center
            };

            if (autoFit)
            {
                label.AutoFit = AutoFit.Lines;
            }

            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);

            return label;
        }

        /// <summary>
        /// Resolves a key through MLExtension outside XAML by calling ProvideValue directly with a
        /// null service provider, then casts the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
        }

        #endregion
    }
}
