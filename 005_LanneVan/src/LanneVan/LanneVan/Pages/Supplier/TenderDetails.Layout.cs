/*
 * Builds the TenderDetails page in code as a two-tab SfTabView. The first tab holds the tender
 * code, note, product list and the user's offers, with a create-offer button pinned below. The
 * second tab holds either a placeholder label or the selected offer's details with a cancel
 * button. At start the placeholders are visible and the offer list, offer details and cancel
 * button are hidden. Static helpers give the grids, frames, labels, lists and buttons a shared
 * look and set each control's grid row.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Forms9Patch;
using Syncfusion.SfNumericTextBox.XForms;
using ImageSource = Xamarin.Forms.ImageSource;
using Syncfusion.XForms.TabView;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderDetails : ContentPage
    {
        /// <summary>
        /// Assigns the page's named controls while building the tree and sets Content last. The
        /// offer code and offer status labels both go in row 0, with the status right-aligned on
        /// the same line.
        /// </summary>
        private void InitializeComponent()
        {
            NavigationPage.SetBackButtonTitle(this, "Back");

            tvTenderDetails = new SfTabView { VisibleHeaderCount = 2 };

            // Tender details tab
            pnlTenderDetails = new Grid { Padding = new Thickness(0), VerticalOptions = LayoutOptions.FillAndExpand };
            pnlTenderDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pnlTenderDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            pnlTenderDetails.ColumnDefinitions.Add(new ColumnDefinition());
            pnlTenderDetails.ColumnDefinitions.Add(new ColumnDefinition());

            var tenderContent = new Xamarin.Forms.StackLayout { Padding = new Thickness(10, 5, 10, 5) };

            var tenderCodeGrid = CreateGrid(GridLength.Auto, GridLength.Star);
            tenderCodeGrid.Children.Add(CreateLabel(0, "Medium", 18, "Tender Code"));
            lblSelectedTenderName = CreateLabel(1, "Regular", 20, "Tender Code");
            tenderCodeGrid.Children.Add(lblSelectedTenderName);
            tenderContent.Children.Add(CreateFrame(tenderCodeGrid));

            var tenderNoteGrid = CreateGrid(GridLength.Auto, GridLength.Star);
            tenderNoteGrid.Children.Add(CreateLabel(0, "Medium", 18, "Tender Note"));
            lblTenderNote = CreateLabel(1, "Regular", 20, "Tender Name");
            lblTenderNote.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
            lblTenderNote.LineBreakMode = LineBreakMode.WordWrap;
            tenderNoteGrid.Children.Add(lblTenderNote);
            pnlTenderNote = CreateFrame(tenderNoteGrid);
            tenderContent.Children.Add(pnlTenderNote);

            var tenderProductsGrid = CreateGrid(GridLength.Star, GridLength.Auto);
            tenderProductsGrid.Children.Add(CreateLabel(0, "Medium", 18, "Tender Products"));
            lstTenderProducts = CreateListView(80, Syncfusion.ListView.XForms.SelectionMode.Multiple, LoadTenderProductTemplate);
            tenderProductsGrid.Children.Add(lstTenderProducts);
            tenderContent.Children.Add(CreateFrame(tenderProductsGrid));

            var tenderOffersGrid = CreateGrid(GridLength.Auto, GridLength.Star);
            tenderOffersGrid.Children.Add(CreateLabel(0, "Medium", 18, "My Offers"));
            lblNoOffer = CreateLabel(1, "Medium", 18, "You didn't create an offer yet!");
            lblNoOffer.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
            lblNoOffer.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
            lblNoOffer.IsVisible = true;
            lblNoOffer.LineBreakMode = LineBreakMode.WordWrap;
            lblNoOffer.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
            tenderOffersGrid.Children.Add(lblNoOffer);
            lstTenderProductsOffers = CreateListView(70, Syncfusion.ListView.XForms.SelectionMode.Single, LoadTenderOfferTemplate);
            lstTenderProductsOffers.IsVisible = false;
            tenderOffersGrid.Children.Add(lstTenderProductsOffers);
            pnlTenderProductOffers = CreateFrame(tenderOffersGrid);
            tenderContent.Children.Add(pnlTenderProductOffers);

            var tenderScroll = new ScrollView { Content = tenderContent };
            Grid.SetRow(tenderScroll, 0);
            Grid.SetColumnSpan(tenderScroll, 2);
            pnlTenderDetails.Children.Add(tenderScroll);

            btnCreateOffer = CreateStateButton(
                CreateButtonState("Create New Offer", Color.FromHex("#43A047")),
                CreateButtonState("Create   Offer", Color.FromHex("#607D8B")),
                btnCreateOfferClicked);
            Grid.SetRow(btnCreateOffer, 1);
            Grid.SetColumn(btnCreateOffer, 0);
            Grid.SetColumnSpan(btnCreateOffer, 2);
            pnlTenderDetails.Children.Add(btnCreateOffer);

            tvTenderDetails.Items.Add(new SfTabItem { Title = "Tender Details", TitleFontSize = 16, Content = pnlTenderDetails });

            // Offer details tab
            var offerTab = new Xamarin.Forms.StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            lblNoOfferSelected = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "No offer selected. \n\nPlease select a tender then select an offer if exists to see its details.",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            offerTab.Children.Add(lblNoOfferSelected);

            var offerContent = new Xamarin.Forms.StackLayout();

            var offerHeaderGrid = CreateGrid(GridLength.Auto, GridLength.Auto);
            lblOfferCode = CreateLabel(0, "Medium", 20, "");
            offerHeaderGrid.Children.Add(lblOfferCode);
            lblOfferDate = CreateLabel(1, "Regular", 18, "");
            offerHeaderGrid.Children.Add(lblOfferDate);
            lblOfferStatus = CreateLabel(0, "Regular", 18, "");
            lblOfferStatus.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End;
            lblOfferStatus.TextColor = Color.FromHex("#D32F2F");
            offerHeaderGrid.Children.Add(lblOfferStatus);
            offerContent.Children.Add(CreateFrame(offerHeaderGrid));

            var offerItemsGrid = CreateGrid(GridLength.Star, GridLength.Auto);
            var offerItemsHeader = CreateLabel(0, "Medium", 18, "Offer Items");
            offerItemsHeader.FontSize = (double)Application.Current.Resources["FrameHeaderFontSize"];
            offerItemsGrid.Children.Add(offerItemsHeader);
            lstOfferProducts = CreateListView(85, Syncfusion.ListView.XForms.SelectionMode.Multiple, LoadOfferProductTemplate);
            offerItemsGrid.Children.Add(lstOfferProducts);
            offerContent.Children.Add(CreateFrame(offerItemsGrid));

            btnCancelOffer = CreateStateButton(
                CreateButtonState("Cancel Offer", Color.FromHex("#D32F2F")),
                CreateButtonState("Cancel Offer", Color.FromHex("#607D8B")),
                btnCancelOffer_Clicked);
            btnCancelOffer.IsVisible = false;
            offerContent.Children.Add(btnCancelOffer);

            pnlSelectedOfferDetails = new ScrollView { Padding = new Thickness(10), IsVisible = false, Content = offerContent };
            offerTab.Children.Add(pnlSelectedOfferDetails);

            tvTenderDetails.Items.Add(new SfTabItem { Title = "Offer Details", TitleFontSize = 16, Content = offerTab });

            Content = tvTenderDetails;
        }

        /// <summary>
        /// Adds one row per argument, in the order given.
        /// </summary>
        private static Grid CreateGrid(params GridLength[] rowHeights)
        {
            var grid = new Grid();
            foreach (var height in rowHeights)
                grid.RowDefinitions.Add(new RowDefinition { Height = height });
            return grid;
        }

        /// <summary>
        /// Wraps each section grid in a flat frame with rounded corners.
        /// </summary>
        private static Xamarin.Forms.Frame CreateFrame(Grid content)
        {
            return new Xamarin.Forms.Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                Content = content
            };
        }

        /// <summary>
        /// The row index is only attached with Grid.SetRow, so it takes effect once the label is
        /// added to a Grid. For example, row 1 places a value below its header in row 0.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateLabel(int row, string fontFamily, double fontSize, string text)
        {
            var label = new Tellenex.Xam.Controls.Label
            {
                FontFamily = fontFamily,
                FontSize = fontSize,
                Text = text
            };
            Grid.SetRow(label, row);
            return label;
        }

        /// <summary>
        /// Each list is fixed at 300 units high and placed in row 1, under its header label in row
        /// 0. loadTemplate builds the view for each item.
        /// </summary>
        private static SfListView CreateListView(double itemSize, Syncfusion.ListView.XForms.SelectionMode selectionMode, Func<object> loadTemplate)
        {
            var listView = new SfListView
            {
                Margin = new Thickness(-5, 0, -5, 0),
                GroupHeaderSize = 70,
                HeaderSize = 75,
                HeightRequest = 300,
                ItemSize = itemSize,
                ItemSpacing = new Thickness(5),
                SelectionMode = selectionMode,
                VerticalOptions = LayoutOptions.Fill,
                ItemTemplate = new DataTemplate(loadTemplate)
            };
            // Binds to an Items property on the BindingContext.
            listView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            Grid.SetRow(listView, 1);
            return listView;
        }

        /// <summary>
        /// Tints one white button image from this assembly's resources with the given color, so a
        /// single image serves every button color.
        /// </summary>
        private static Forms9Patch.ButtonState CreateButtonState(string text, Color tintColor)
        {
            return new Forms9Patch.ButtonState
            {
                FontFamily = "Regular",
                FontSize = 20,
                HasTightSpacing = true,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Text = text,
                TextColor = Color.FromHex("#FAFAFA"),
                BackgroundImage = new Forms9Patch.Image
                {
                    CapInsets = new Thickness(25, -1, 25, -1),
                    Fill = Forms9Patch.Fill.Fill,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.btn_white", typeof(TenderDetails).GetTypeInfo().Assembly),
                    TintColor = tintColor
                }
            };
        }

        /// <summary>
        /// The clicked handler is attached here, once per button, and the disabled look comes from
        /// disabledState.
        /// </summary>
        private static Forms9Patch.StateButton CreateStateButton(Forms9Patch.ButtonState defaultState, Forms9Patch.ButtonState disabledState, EventHandler clicked)
        {
            var button = new Forms9Patch.StateButton
            {
                Margin = new Thickness(5),
                Alignment = Xamarin.Forms.TextAlignment.Center,
                HeightRequest = 40,
                IsEnabled = true,
                Orientation = StackOrientation.Vertical,
                ToggleBehavior = false,
                TrailingImage = true,
                DefaultState = defaultState,
                DisabledState = disabledState
            };
            button.Clicked += clicked;
            return button;
        }
    }
}
