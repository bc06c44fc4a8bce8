/*
 * Builds the stock-item wizard in code: a 60-unit breadcrumb header, a tab view of seven selection
 * steps with its headers hidden and swiping off, and a 70-unit bar of four buttons whose Clicked
 * handlers drive the steps.
 */
using System;
using System.Timers;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
	public partial class StockAddItems : ContentPage
	{
		private Tellenex.Xam.Controls.Label lblBreadCrumb;
		private SfTabView tvProducts;
		private LanneVan.CustomControls.GridView grdPartTypes;
		private LanneVan.CustomControls.GridView grdBrands;
		private LanneVan.CustomControls.GridView grdModels;
		private LanneVan.CustomControls.GridView grdSubModels;
		private LanneVan.CustomControls.GridView grdQualityType;
		private LanneVan.CustomControls.GridView grdColors;
		private ExtendedEntry txtQrCode;
		private Tellenex.Xam.Controls.Label lblBarcodeCount;
		/// <summary>
		/// Binds its items to Items on the page's binding context, and lets several rows be
		/// selected at once.
		/// </summary>
		private SfListView lstBarCodes;
		private Forms9Patch.StateButton btnPrev;
		private Forms9Patch.StateButton Cancel;
		/// <summary>
		/// Starts disabled, as does the save button.
		/// </summary>
		private Forms9Patch.StateButton btnNext;
		private Forms9Patch.StateButton btnSave;

		private void InitializeComponent()
		{
			Title = "New Stock Items";

			var barColor = Color.FromHex("#3B4D65");
			var stateTextColor = Color.FromHex("#FEFEFE");
			var disabledTextColor = Color.FromHex("#E8EDF2");

			var grdMain = new Grid();
			grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
			grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });

			// Header with breadcrumb
			lblBreadCrumb = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "LanneVan.Resources.Fonts.Exo2-Light.ttf",
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label)),
				LineBreakMode = LineBreakMode.WordWrap,
				Text = "Select a part type!",
				TextColor = Color.FromHex("#FAFAFA"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			var stkHeader = new StackLayout
			{
				Padding = new Thickness(10, 0, 10, 0),
				BackgroundColor = barColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			stkHeader.Children.Add(lblBreadCrumb);
			Grid.SetRow(stkHeader, 0);
			grdMain.Children.Add(stkHeader);

			// Wizard tabs
			tvProducts = new SfTabView
			{
				Margin = new Thickness(0, 0, 0, 2),
				DisplayMode = TabDisplayMode.NoHeader,
				EnableSwiping = false,
				VisibleHeaderCount = 10
			};
			Grid.SetRow(tvProducts, 1);
			Grid.SetColumn(tvProducts, 0);

			// Part type
			grdPartTypes = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdPartTypes.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdPartTypes.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdPartTypes.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new PartTypeTemplate { root = this }.LoadDataTemplate));
			var stkPartTypes = new StackLayout { Padding = new Thickness(10) };
			stkPartTypes.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select Part Type" });
			stkPartTypes.Children.Add(grdPartTypes);
			tvProducts.Items.Add(new SfTabItem { Title = "Part Type", TitleFontSize = 14, Content = new ScrollView { Content = stkPartTypes } });

			// Brands
			grdBrands = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdBrands.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdBrands.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdBrands.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new BrandTemplate { root = this }.LoadDataTemplate));
			var stkBrands = new StackLayout { Padding = new Thickness(10) };
			stkBrands.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select Brand" });
			stkBrands.Children.Add(grdBrands);
			tvProducts.Items.Add(new SfTabItem { Title = "Brands", TitleFontSize = 14, Content = new ScrollView { Content = stkBrands } });

			// Models
			grdModels = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdModels.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdModels.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdModels.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new ModelTemplate { root = this }.LoadDataTemplate));
			var stkModels = new StackLayout { Padding = new Thickness(10) };
			stkModels.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select Model" });
			stkModels.Children.Add(grdModels);
			tvProducts.Items.Add(new SfTabItem { Title = "Models", TitleFontSize = 14, Content = new ScrollView { Content = stkModels } });

			// SubModels
			grdSubModels = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdSubModels.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdSubModels.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdSubModels.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new SubModelTemplate { root = this }.LoadDataTemplate));
			var stkSubModels = new StackLayout { Padding = new Thickness(10) };
			stkSubModels.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select SubModel" });
			stkSubModels.Children.Add(grdSubModels);
			tvProducts.Items.Add(new SfTabItem { Title = "SubModels", TitleFontSize = 14, Content = new ScrollView { Content = stkSubModels } });

			// Product quality
			grdQualityType = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdQualityType.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdQualityType.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdQualityType.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new QualityTypeTemplate { root = this }.LoadDataTemplate));
			var stkQuality = new StackLayout { Padding = new Thickness(10) };
			stkQuality.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select Quality" });
			stkQuality.Children.Add(grdQualityType);
			tvProducts.Items.Add(new SfTabItem { Title = "Product Quality", TitleFontSize = 14, Content = new ScrollView { Content = stkQuality } });

			// Colors
			grdColors = new LanneVan.CustomControls.GridView { Padding = new Thickness(5), ColumnSpacing = 5, RowSpacing = 5 };
			grdColors.SetValue(LanneVan.CustomControls.GridView.MaxColumnsProperty, 2);
			grdColors.SetValue(LanneVan.CustomControls.GridView.TileHeightProperty, 60f);
			grdColors.SetValue(LanneVan.CustomControls.GridView.ItemTemplateProperty, new DataTemplate(new ColorTemplate { root = this }.LoadDataTemplate));
			var stkColors = new StackLayout { Padding = new Thickness(10) };
			stkColors.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Select Colors" });
			stkColors.Children.Add(grdColors);
			tvProducts.Items.Add(new SfTabItem { Title = "Colors", TitleFontSize = 14, Content = new ScrollView { Content = stkColors } });

			// Ref code: QR entry
			txtQrCode = new ExtendedEntry
			{
				HeightRequest = 40,
				Placeholder = "QR Code ",
				Text = string.Empty
			};
			txtQrCode.SetValue(ExtendedEntry.BorderErrorColorProperty, Color.Red);
			txtQrCode.SetValue(ExtendedEntry.CornerRadiusProperty, 10);
			txtQrCode.SetValue(ExtendedEntry.ErrorTextProperty, "Required");
			txtQrCode.Completed += txtQrCode_Completed;
			txtQrCode.Behaviors.Add(new Tellenex.Xam.Controls.Behaviors.EmptyEntryValidatorBehavior());

			var lblQrRequired = new Xamarin.Forms.Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label)),
				IsVisible = false,
				Text = "Required Field",
				TextColor = Color.Red
			};
			var requiredTrigger = new DataTrigger(typeof(Xamarin.Forms.Label))
			{
				Binding = new Binding("IsValid", source: txtQrCode),
				Value = "False"
			};
			requiredTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
			lblQrRequired.Triggers.Add(requiredTrigger);

			var stkQrCode = new StackLayout();
			stkQrCode.Children.Add(new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Scan Product QR Code" });
			stkQrCode.Children.Add(txtQrCode);
			stkQrCode.Children.Add(lblQrRequired);
			var frmQrCode = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false, Content = stkQrCode };

			// Ref code: added barcodes
			var grdBarcodes = new Grid();
			grdBarcodes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdBarcodes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			var lblBarcodes = new Tellenex.Xam.Controls.Label { FontFamily = "Regular", FontSize = 18, Text = "Added Barcodes" };
			Grid.SetRow(lblBarcodes, 0);
			grdBarcodes.Children.Add(lblBarcodes);
			lblBarcodeCount = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Regular",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.End,
				Text = "0 Items"
			};
			Grid.SetRow(lblBarcodeCount, 0);
			grdBarcodes.Children.Add(lblBarcodeCount);
			lstBarCodes = new SfListView
			{
				ItemSize = 45,
				ItemSpacing = new Thickness(5)
			};
			lstBarCodes.SetBinding(SfListView.ItemsSourceProperty, "Items");
			lstBarCodes.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
			lstBarCodes.ItemTemplate = new DataTemplate(new BarcodeTemplate { root = this }.LoadDataTemplate);
			Grid.SetRow(lstBarCodes, 1);
			grdBarcodes.Children.Add(lstBarCodes);
			var frmBarcodes = new Frame { Padding = new Thickness(10), CornerRadius = 5, HasShadow = false, Content = grdBarcodes };

			var stkRefCode = new StackLayout { Padding = new Thickness(10) };
			stkRefCode.Children.Add(frmQrCode);
			stkRefCode.Children.Add(frmBarcodes);
			tvProducts.Items.Add(new SfTabItem { Title = "Ref Code", TitleFontSize = 14, Content = new ScrollView { Content = stkRefCode } });

			grdMain.Children.Add(tvProducts);

			// Bottom buttons
			var grdButtons = new Grid { BackgroundColor = barColor };
			grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grdButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grdButtons.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
			Grid.SetRow(grdButtons, 2);
			Grid.SetColumn(grdButtons, 0);

			btnPrev = new Forms9Patch.StateButton
			{
				Alignment = TextAlignment.Center,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Orientation = StackOrientation.Horizontal,
				TrailingImage = true,
				DefaultState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "NEXY", TextColor = stateTextColor },
				DisabledState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "NEXT", TextColor = disabledTextColor }
			};
			btnPrev.Clicked += btnBackClicked;
			Grid.SetRow(btnPrev, 0);
			Grid.SetColumn(btnPrev, 0);
			grdButtons.Children.Add(btnPrev);

			Cancel = new Forms9Patch.StateButton
			{
				Alignment = TextAlignment.Center,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Orientation = StackOrientation.Horizontal,
				TrailingImage = true,
				DefaultState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "Cancel", TextColor = stateTextColor },
				DisabledState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "Cancel", TextColor = disabledTextColor }
			};
			Cancel.Clicked += btnCancelClicked;
			Grid.SetRow(Cancel, 0);
			Grid.SetColumn(Cancel, 1);
			grdButtons.Children.Add(Cancel);

			btnNext = new Forms9Patch.StateButton
			{
				Alignment = TextAlignment.Center,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEnabled = false,
				IsVisible = true,
				Orientation = StackOrientation.Horizontal,
				TrailingImage = true,
				DefaultState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "NEXT", TextColor = stateTextColor },
				DisabledState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "NEXT", TextColor = disabledTextColor }
			};
			btnNext.Clicked += btnNextClicked;
			Grid.SetRow(btnNext, 0);
			Grid.SetColumn(btnNext, 2);
			grdButtons.Children.Add(btnNext);

			btnSave = new Forms9Patch.StateButton
			{
				Alignment = TextAlignment.Center,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				IsEnabled = false,
				IsVisible = true,
				Orientation = StackOrientation.Horizontal,
				TrailingImage = true,
				DefaultState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "SAVE", TextColor = stateTextColor },
				DisabledState = new Forms9Patch.ButtonState { FontFamily = "SemiBold", HorizontalTextAlignment = TextAlignment.Center, Orientation = StackOrientation.Vertical, Text = "SAVE", TextColor = disabledTextColor }
			};
			btnSave.Clicked += btnSaveClicked;
			Grid.SetRow(btnSave, 0);
			Grid.SetColumn(btnSave, 3);
			grdButtons.Children.Add(btnSave);

			grdMain.Children.Add(grdButtons);

			Content = grdMain;
		}
	}
}
