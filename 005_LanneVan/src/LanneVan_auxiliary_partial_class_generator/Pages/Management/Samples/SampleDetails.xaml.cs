/*
 * Builds the three-tab page in code: request details, shipment list, shipment details.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Samples
{
	public partial class SampleDetails : ContentPage
	{
		/// <summary>
		/// Both shipment panels start hidden behind visible placeholder labels.
		/// </summary>
		private void InitializeComponent()
		{
			string Translate(string key) =>
				(string)((Xamarin.Forms.Xaml.IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
			ImageSource LoadImage(string source) =>
				(ImageSource)((Xamarin.Forms.Xaml.IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);

			Color statusColor = Color.FromRgb(211, 47, 47);
			Color buttonTextColor = Color.FromRgb(250, 250, 250);

			Title = Translate("Sample Details");

			tvSampleDetals = new Syncfusion.XForms.TabView.SfTabView();
			tvSampleDetals.VisibleHeaderCount = 3;

			// Tab 1: sample request details
			var tbiSampleDetails = new Syncfusion.XForms.TabView.SfTabItem();
			tbiSampleDetails.Title = Translate("Details");
			tbiSampleDetails.TitleFontSize = 16;

			var pnlSamples = new StackLayout { Padding = new Thickness(10) };

			var grdSample = new Grid();
			grdSample.ColumnDefinitions.Add(new ColumnDefinition());
			grdSample.ColumnDefinitions.Add(new ColumnDefinition());
			grdSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdSample.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var lblSampleTitle = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Sample Details")
			};
			Grid.SetRow(lblSampleTitle, 0);
			Grid.SetColumn(lblSampleTitle, 0);
			Grid.SetColumnSpan(lblSampleTitle, 2);
			grdSample.Children.Add(lblSampleTitle);

			lblRequestCode = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Medium",
				FontSize = 18,
				Text = "RequestCode"
			};
			Grid.SetRow(lblRequestCode, 1);
			Grid.SetColumn(lblRequestCode, 0);
			Grid.SetColumnSpan(lblRequestCode, 2);
			grdSample.Children.Add(lblRequestCode);

			lblOfferCode = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Regular",
				FontSize = 16,
				Text = "OfferCode"
			};
			Grid.SetRow(lblOfferCode, 2);
			Grid.SetColumn(lblOfferCode, 0);
			Grid.SetColumnSpan(lblOfferCode, 2);
			grdSample.Children.Add(lblOfferCode);

			lblRequestdate = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Regular",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.End,
				Text = "RequestDate"
			};
			Grid.SetRow(lblRequestdate, 1);
			Grid.SetColumn(lblRequestdate, 1);
			grdSample.Children.Add(lblRequestdate);

			lblRequestStatus = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Medium",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.End,
				Text = "RequestStatus",
				TextColor = statusColor
			};
			Grid.SetRow(lblRequestStatus, 2);
			Grid.SetColumn(lblRequestStatus, 1);
			grdSample.Children.Add(lblRequestStatus);

			lblSupplierName = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "Medium",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.Start,
				Text = "SupplierName"
			};
			Grid.SetRow(lblSupplierName, 3);
			Grid.SetColumn(lblSupplierName, 0);
			Grid.SetColumnSpan(lblSupplierName, 2);
			grdSample.Children.Add(lblSupplierName);

			var frmSampleDetails = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false,
				Content = grdSample
			};
			pnlSamples.Children.Add(frmSampleDetails);

			var grdSampleProducts = new Grid();
			grdSampleProducts.RowDefinitions.Add(new RowDefinition());
			grdSampleProducts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdSampleProducts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var frmSampleProducts = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false
			};

			var lblRequestedSamples = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Sample Requested Products")
			};
			Grid.SetRow(lblRequestedSamples, 0);
			grdSampleProducts.Children.Add(lblRequestedSamples);

			var lblProductHelp = new Tellenex.Xam.Controls.Label
			{
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
				FontFamily = "Regular",
				FontSize = 16,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Label.ClickProduct")
			};
			Grid.SetRow(lblProductHelp, 1);
			grdSampleProducts.Children.Add(lblProductHelp);

			lstSampleProducts = new Syncfusion.ListView.XForms.SfListView
			{
				Margin = new Thickness(-5, 0, -5, 0),
				GroupHeaderSize = 70,
				HeaderSize = 75,
				HeightRequest = 300,
				ItemSize = 80,
				ItemSpacing = new Thickness(5)
			};
			Grid.SetRow(lstSampleProducts, 2);
			lstSampleProducts.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, new Binding("Items"));
			lstSampleProducts.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
			lstSampleProducts.VerticalOptions = LayoutOptions.Fill;

			var sampleProductTemplate = new DataTemplate();
			var sampleProductLoader = new avu
			{
				parentValues = new object[] { sampleProductTemplate, lstSampleProducts, grdSampleProducts, frmSampleProducts, pnlSamples, tbiSampleDetails, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)sampleProductTemplate).LoadTemplate = sampleProductLoader.LoadDataTemplate;
			lstSampleProducts.ItemTemplate = sampleProductTemplate;

			var selectedSampleProductTemplate = new DataTemplate();
			var selectedSampleProductLoader = new avv
			{
				parentValues = new object[] { selectedSampleProductTemplate, lstSampleProducts, grdSampleProducts, frmSampleProducts, pnlSamples, tbiSampleDetails, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)selectedSampleProductTemplate).LoadTemplate = selectedSampleProductLoader.LoadDataTemplate;
			lstSampleProducts.SelectedItemTemplate = selectedSampleProductTemplate;

			grdSampleProducts.Children.Add(lstSampleProducts);
			frmSampleProducts.Content = grdSampleProducts;
			pnlSamples.Children.Add(frmSampleProducts);

			tbiSampleDetails.Content = pnlSamples;
			tvSampleDetals.Items.Add(tbiSampleDetails);

			// Tab 2: shipment list
			var tbiShipmentList = new Syncfusion.XForms.TabView.SfTabItem();
			tbiShipmentList.Title = Translate("Shipments");
			tbiShipmentList.TitleFontSize = 16;

			var pnlShipment = new StackLayout
			{
				Padding = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			lblNoShipments = new Tellenex.Xam.Controls.Label
			{
				Margin = new Thickness(10),
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
				FontFamily = "Medium",
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = true,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Label.Empty"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			pnlShipment.Children.Add(lblNoShipments);

			pnlShipmentList = new StackLayout
			{
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			var frmShipmentList = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false
			};

			var grdShipmentList = new Grid();
			grdShipmentList.RowDefinitions.Add(new RowDefinition());
			grdShipmentList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipmentList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var lblSampleShipments = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Sample Shipments")
			};
			Grid.SetRow(lblSampleShipments, 0);
			grdShipmentList.Children.Add(lblSampleShipments);

			var lblShipmentHelp = new Tellenex.Xam.Controls.Label
			{
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
				FontFamily = "Regular",
				FontSize = 18,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Label.ClickShipment")
			};
			Grid.SetRow(lblShipmentHelp, 1);
			grdShipmentList.Children.Add(lblShipmentHelp);

			lstShipments = new Syncfusion.ListView.XForms.SfListView
			{
				GroupHeaderSize = 70,
				HeaderSize = 75,
				HeightRequest = 300,
				ItemSize = 80,
				ItemSpacing = new Thickness(5)
			};
			Grid.SetRow(lstShipments, 2);
			lstShipments.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
			lstShipments.VerticalOptions = LayoutOptions.Fill;

			var shipmentTemplate = new DataTemplate();
			var shipmentLoader = new avw
			{
				parentValues = new object[] { shipmentTemplate, lstShipments, grdShipmentList, frmShipmentList, pnlShipmentList, pnlShipment, tbiShipmentList, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)shipmentTemplate).LoadTemplate = shipmentLoader.LoadDataTemplate;
			lstShipments.ItemTemplate = shipmentTemplate;

			var selectedShipmentTemplate = new DataTemplate();
			var selectedShipmentLoader = new avx
			{
				parentValues = new object[] { selectedShipmentTemplate, lstShipments, grdShipmentList, frmShipmentList, pnlShipmentList, pnlShipment, tbiShipmentList, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)selectedShipmentTemplate).LoadTemplate = selectedShipmentLoader.LoadDataTemplate;
			lstShipments.SelectedItemTemplate = selectedShipmentTemplate;

			grdShipmentList.Children.Add(lstShipments);
			frmShipmentList.Content = grdShipmentList;
			pnlShipmentList.Children.Add(frmShipmentList);
			pnlShipment.Children.Add(pnlShipmentList);

			tbiShipmentList.Content = pnlShipment;
			tvSampleDetals.Items.Add(tbiShipmentList);

			// Tab 3: shipment details
			var tbiShipmentDetails = new Syncfusion.XForms.TabView.SfTabItem();
			tbiShipmentDetails.Title = Translate("Shipment Details");
			tbiShipmentDetails.TitleFontSize = 16;

			var pnlShipmentDetailsTab = new StackLayout
			{
				Padding = new Thickness(10),
				VerticalOptions = LayoutOptions.FillAndExpand
			};

			lblNoShipmentSelected = new Tellenex.Xam.Controls.Label
			{
				Margin = new Thickness(10),
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
				FontFamily = "Medium",
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.Center,
				IsVisible = true,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = Translate("Label.NoShipmentSelected"),
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			pnlShipmentDetailsTab.Children.Add(lblNoShipmentSelected);

			pnlShipmentDetails = new Grid { IsVisible = false };
			pnlShipmentDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			pnlShipmentDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			pnlShipmentDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

			var frmShipment = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false
			};
			Grid.SetRow(frmShipment, 0);

			var grdShipment = new Grid();
			grdShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipment.ColumnDefinitions.Add(new ColumnDefinition());

			var lblShipmentDetailsTitle = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Shipment Details")
			};
			Grid.SetRow(lblShipmentDetailsTitle, 0);
			grdShipment.Children.Add(lblShipmentDetailsTitle);

			lblShipmentCode = new Tellenex.Xam.Controls.Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = "Regular",
				FontSize = 18,
				Text = "ShipmentCode"
			};
			Grid.SetRow(lblShipmentCode, 1);
			grdShipment.Children.Add(lblShipmentCode);

			lblShipmentDate = new Tellenex.Xam.Controls.Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = "Regular",
				FontSize = 18,
				Text = "lblShipmentDate"
			};
			Grid.SetRow(lblShipmentDate, 2);
			grdShipment.Children.Add(lblShipmentDate);

			lblShipmentStatus = new Tellenex.Xam.Controls.Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = "Regular",
				FontSize = 18,
				HorizontalTextAlignment = TextAlignment.End,
				Text = "lblShipmentStatus",
				TextColor = statusColor
			};
			Grid.SetRow(lblShipmentStatus, 1);
			grdShipment.Children.Add(lblShipmentStatus);

			pnlShipmenNote = new StackLayout();
			Grid.SetRow(pnlShipmenNote, 4);

			var lblShipmentNoteTitle = new Tellenex.Xam.Controls.Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Remarks by Supplier")
			};
			pnlShipmenNote.Children.Add(lblShipmentNoteTitle);

			lblShipmentNote = new Tellenex.Xam.Controls.Label
			{
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
				FontAttributes = FontAttributes.Bold,
				FontFamily = "Regular",
				FontSize = 20,
				LineBreakMode = LineBreakMode.WordWrap,
				Text = "[ShipmentNote]"
			};
			pnlShipmenNote.Children.Add(lblShipmentNote);
			grdShipment.Children.Add(pnlShipmenNote);

			frmShipment.Content = grdShipment;
			pnlShipmentDetails.Children.Add(frmShipment);

			var frmShipmentProducts = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5,
				HasShadow = false
			};
			Grid.SetRow(frmShipmentProducts, 1);

			var grdShipmentProducts = new Grid();
			grdShipmentProducts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grdShipmentProducts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var lblProducts = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				Text = Translate("Products in this Shipment")
			};
			Grid.SetRow(lblProducts, 0);
			grdShipmentProducts.Children.Add(lblProducts);

			lstShipmentProducts = new Syncfusion.ListView.XForms.SfListView
			{
				Margin = new Thickness(-5, 0, -5, 0),
				GroupHeaderSize = 70,
				HeaderSize = 75,
				ItemSize = 80,
				ItemSpacing = new Thickness(5)
			};
			Grid.SetRow(lstShipmentProducts, 1);
			lstShipmentProducts.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
			lstShipmentProducts.VerticalOptions = LayoutOptions.Fill;

			var shipmentProductTemplate = new DataTemplate();
			var shipmentProductLoader = new avy
			{
				parentValues = new object[] { shipmentProductTemplate, lstShipmentProducts, grdShipmentProducts, frmShipmentProducts, pnlShipmentDetails, pnlShipmentDetailsTab, tbiShipmentDetails, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)shipmentProductTemplate).LoadTemplate = shipmentProductLoader.LoadDataTemplate;
			lstShipmentProducts.ItemTemplate = shipmentProductTemplate;

			var selectedShipmentProductTemplate = new DataTemplate();
			var selectedShipmentProductLoader = new avz
			{
				parentValues = new object[] { selectedShipmentProductTemplate, lstShipmentProducts, grdShipmentProducts, frmShipmentProducts, pnlShipmentDetails, pnlShipmentDetailsTab, tbiShipmentDetails, tvSampleDetals, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)selectedShipmentProductTemplate).LoadTemplate = selectedShipmentProductLoader.LoadDataTemplate;
			lstShipmentProducts.SelectedItemTemplate = selectedShipmentProductTemplate;

			grdShipmentProducts.Children.Add(lstShipmentProducts);
			frmShipmentProducts.Content = grdShipmentProducts;
			pnlShipmentDetails.Children.Add(frmShipmentProducts);

			btnSetAsReceived = new Forms9Patch.StateButton();
			Grid.SetRow(btnSetAsReceived, 2);
			btnSetAsReceived.Margin = new Thickness(5);
			btnSetAsReceived.SetValue(Forms9Patch.Button.AlignmentProperty, TextAlignment.Center);
			btnSetAsReceived.Clicked += btnShipmentReceived;
			btnSetAsReceived.HeightRequest = 40;
			btnSetAsReceived.IsEnabled = true;
			btnSetAsReceived.SetValue(Forms9Patch.Button.OrientationProperty, StackOrientation.Vertical);
			btnSetAsReceived.SetValue(Forms9Patch.Button.ToggleBehaviorProperty, false);
			btnSetAsReceived.SetValue(Forms9Patch.Button.TrailingImageProperty, true);

			var defaultState = new Forms9Patch.ButtonState();
			defaultState.SetValue(Forms9Patch.ButtonState.AutoFitProperty, Forms9Patch.AutoFit.Lines);
			defaultState.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
			defaultState.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20.0);
			defaultState.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
			defaultState.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
			defaultState.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5.0);
			defaultState.Text = Translate("Button.SetShipment");
			defaultState.SetValue(Forms9Patch.ButtonState.TextColorProperty, buttonTextColor);

			var defaultBackground = new Forms9Patch.Image();
			defaultBackground.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25, -1, 25, -1));
			defaultBackground.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.Fill);
			defaultBackground.Source = LoadImage("LanneVan.Resources.Images.btn_white");
			defaultBackground.SetValue(Forms9Patch.Image.TintColorProperty, Color.FromRgb(67, 160, 71));
			defaultState.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, defaultBackground);
			btnSetAsReceived.SetValue(Forms9Patch.StateButton.DefaultStateProperty, defaultState);

			var disabledState = new Forms9Patch.ButtonState();
			disabledState.SetValue(Forms9Patch.ButtonState.AutoFitProperty, Forms9Patch.AutoFit.Lines);
			disabledState.SetValue(Forms9Patch.ButtonState.FontFamilyProperty, "Regular");
			disabledState.SetValue(Forms9Patch.ButtonState.FontSizeProperty, 20.0);
			disabledState.SetValue(Forms9Patch.ButtonState.HasTightSpacingProperty, true);
			disabledState.SetValue(Forms9Patch.ButtonState.OrientationProperty, StackOrientation.Vertical);
			disabledState.SetValue(Forms9Patch.ButtonState.SpacingProperty, 5.0);
			disabledState.Text = Translate("Button.SetShipment");
			disabledState.SetValue(Forms9Patch.ButtonState.TextColorProperty, buttonTextColor);

			var disabledBackground = new Forms9Patch.Image();
			disabledBackground.SetValue(Forms9Patch.Image.CapInsetsProperty, new Thickness(25, -1, 25, -1));
			disabledBackground.SetValue(Forms9Patch.Image.FillProperty, Forms9Patch.Fill.Fill);
			disabledBackground.Source = LoadImage("LanneVan.Resources.Images.btn_white");
			disabledBackground.SetValue(Forms9Patch.Image.TintColorProperty, Color.FromRgb(96, 125, 139));
			disabledState.SetValue(Forms9Patch.ButtonState.BackgroundImageProperty, disabledBackground);
			btnSetAsReceived.SetValue(Forms9Patch.StateButton.DisabledStateProperty, disabledState);

			pnlShipmentDetails.Children.Add(btnSetAsReceived);
			pnlShipmentDetailsTab.Children.Add(pnlShipmentDetails);

			tbiShipmentDetails.Content = pnlShipmentDetailsTab;
			tvSampleDetals.Items.Add(tbiShipmentDetails);

			Content = tvSampleDetals;
		}
	}
}
