/*
 * Builds the orders page in code: a search row with filter and sort buttons sits above a content
 * cell where the empty-state labels and the order list overlap, and the list takes its items, busy
 * flag and load-more command from the binding context.
 */
using Tellenex.Core.Helpers;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using LanneVan.CustomControls;
using LanneVan.Models.Business;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PullToRefresh;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
	public partial class OrderManagement : ContentPage
	{
		private Grid pnlSearchFrame;
		private ExtendedSearchBar filterText;
		private ToolButton btnFilter;
		private ToolButton btnSort;
		private Tellenex.Xam.Controls.Label lblEmpty;
		private Tellenex.Xam.Controls.Label lblEmptyOrderFilter;
		private SfListView lstOrders;

		public OrderManagement()
		{
			this.InitializeComponent();
			// This runs after InitializeComponent, so it replaces the title set there.
			this.Title = ML.CustomerOrders;
		}

		private static string Translate(string key)
		{
			// Calls the markup extension directly with no service provider, so translated text is
			// available outside XAML.
			return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
		}

		private static float SearchFrameCornerRadius()
		{
			if (Device.RuntimePlatform == Device.iOS)
				return 5f;
			if (Device.RuntimePlatform == Device.Android)
				return 10f;
			return 0f;
		}

		private void InitializeComponent()
		{
			this.Title = Translate("Customer Orders");

			var root = new Grid
			{
				Padding = new Thickness(5),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
			root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			this.pnlSearchFrame = new Grid
			{
				Padding = new Thickness(0),
				ColumnSpacing = 5,
				RowSpacing = 0
			};
			Grid.SetRow(this.pnlSearchFrame, 0);
			this.pnlSearchFrame.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
			this.pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			this.pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			this.pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

			var outerFrame = new Frame
			{
				Margin = new Thickness(5, 0, 5, 0),
				Padding = new Thickness(10),
				HasShadow = false,
				CornerRadius = SearchFrameCornerRadius()
			};
			Grid.SetRow(outerFrame, 0);
			Grid.SetColumn(outerFrame, 0);
			Grid.SetColumnSpan(outerFrame, 3);
			outerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
			this.pnlSearchFrame.Children.Add(outerFrame);

			var innerFrame = new Frame
			{
				Margin = new Thickness(5, 0, 5, 0),
				Padding = new Thickness(5),
				HasShadow = false,
				CornerRadius = SearchFrameCornerRadius()
			};
			Grid.SetRow(innerFrame, 0);
			Grid.SetColumn(innerFrame, 0);
			innerFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
			this.pnlSearchFrame.Children.Add(innerFrame);

			this.filterText = new ExtendedSearchBar
			{
				Margin = new Thickness(5, 0, 5, 0),
				BackgroundColor = Color.Transparent,
				FontSize = 16,
				HeightRequest = 50,
				Placeholder = Translate("Search"),
				PlaceholderColor = Color.FromHex("#BDBDBD")
			};
			Grid.SetRow(this.filterText, 0);
			Grid.SetColumn(this.filterText, 0);
			this.filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
			this.filterText.SetValue(ExtendedSearchBar.CornerRadiusProperty, 5);
			this.filterText.SetValue(ExtendedSearchBar.EnableCustomStyleProperty, true);
			this.filterText.SetDynamicResource(ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
			this.filterText.SetValue(ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
			this.filterText.SetValue(ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
			this.filterText.TextChanged += this.OnFilterTextChanged;
			this.filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
			this.pnlSearchFrame.Children.Add(this.filterText);

			this.btnFilter = new ToolButton
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Start
			};
			Grid.SetRow(this.btnFilter, 0);
			Grid.SetColumn(this.btnFilter, 1);
			this.btnFilter.Clicked += this.btnFilter_Clicked;
			this.btnFilter.SetValue(ToolButton.IconProperty, ToolIcon.Filter);
			this.btnFilter.SetValue(ToolButton.PressedColorProperty, Color.Red);
			this.btnFilter.SetValue(ToolButton.TintColorProperty, Color.Transparent);
			this.pnlSearchFrame.Children.Add(this.btnFilter);

			this.btnSort = new ToolButton
			{
				Padding = new Thickness(5),
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Start
			};
			Grid.SetRow(this.btnSort, 0);
			Grid.SetColumn(this.btnSort, 2);
			this.btnSort.Clicked += this.btnSort_Clicked;
			this.btnSort.SetValue(ToolButton.IconProperty, ToolIcon.Sort);
			this.btnSort.SetValue(ToolButton.PressedColorProperty, Color.Red);
			this.btnSort.SetValue(ToolButton.TintColorProperty, Color.Transparent);
			this.pnlSearchFrame.Children.Add(this.btnSort);

			root.Children.Add(this.pnlSearchFrame);

			this.lblEmpty = new Tellenex.Xam.Controls.Label
			{
				AutoFit = AutoFit.Lines,
				FontFamily = "Regular",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = true,
				Text = Translate("Label.Empty"),
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(this.lblEmpty, 1);
			root.Children.Add(this.lblEmpty);

			this.lblEmptyOrderFilter = new Tellenex.Xam.Controls.Label
			{
				Margin = new Thickness(20),
				AutoFit = AutoFit.Lines,
				FontFamily = "Medium",
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = false,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Label.FilterEmpty"),
				VerticalTextAlignment = TextAlignment.Center
			};
			Grid.SetRow(this.lblEmptyOrderFilter, 1);
			root.Children.Add(this.lblEmptyOrderFilter);

			this.lstOrders = new SfListView
			{
				Padding = new Thickness(5),
				AutoFitMode = AutoFitMode.Height,
				HorizontalOptions = LayoutOptions.Fill,
				IsVisible = false,
				ItemSpacing = new Thickness(0, 0, 0, 10),
				LoadMoreOption = LoadMoreOption.Manual
			};
			Grid.SetRow(this.lstOrders, 1);
			this.lstOrders.SetBinding(SfListView.IsBusyProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
			this.lstOrders.SetBinding(SfListView.ItemsSourceProperty, new Binding("ItemsMore"));
			this.lstOrders.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreItemsCommand"));
			this.lstOrders.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: this.lstOrders));

			var dataSource = new Syncfusion.DataSource.DataSource();
			dataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
			{
				PropertyName = "CreateDate",
				Direction = Syncfusion.DataSource.ListSortDirection.Descending
			});
			this.lstOrders.DataSource = dataSource;

			this.lstOrders.ItemTemplate = new DataTemplate(this.LoadItemTemplate);
			this.lstOrders.SelectedItemTemplate = new DataTemplate(this.LoadSelectedItemTemplate);
			root.Children.Add(this.lstOrders);

			this.Content = root;
		}
	}
}
