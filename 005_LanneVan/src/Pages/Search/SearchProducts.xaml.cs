/*
 * Builds the product search page entirely in code and switches its panels as the user types or
 * searches. InitializeComponent creates every control and stores it in the fields at the end of
 * the class, so it must run before any handler fires. The handlers toggle the history panel,
 * discovery panel, empty label and product list, and pass searches and chip clicks to the
 * VMSearchProducts found in BindingContext. Visibility changes are queued onto the main thread
 * through JobScheduler.MainThread or Device.BeginInvokeOnMainThread.
 */
using LanneVan.Models;
using LanneVan.ViewModels;
using LanneVan.ViewModels.Base;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Search
{
    public partial class SearchProducts : ContentPage
    {
        #region Layout

        /// <summary>
        /// Row 1 of the main grid holds the panels, the empty label and the list on top of each
        /// other, so IsVisible alone decides which one shows. The converters and selector go into
        /// Resources so templates can find them by key. Frame corners are 5 on iOS, 10 on Android
        /// and 0 on other platforms.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("layoutSelector", new CustomControls.CustomerProductsViewDataTemplateSelector());
            Resources.Add("prodImageConverter", new Converters.ProductImageUrlConverter());
            Resources.Add("prodImageIsVisibleConverter", new Converters.ProductImageIsVisibleConterter());
            Resources.Add("hideifnullconverter", new Converters.HideIfBindingNullConverter());

            Title = Translate("Search Products");

            var frameCornerRadius = Device.RuntimePlatform == Device.iOS
                ? 5f
                : (Device.RuntimePlatform == Device.Android ? 10f : 0f);

            var grdMain = new Grid
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            #region Search Frame

            pnlSearchFrame = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 5,
                RowSpacing = 0
            };
            Grid.SetRow(pnlSearchFrame, 0);
            pnlSearchFrame.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            var frmSearchOuter = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            frmSearchOuter.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            Grid.SetRow(frmSearchOuter, 0);
            Grid.SetColumn(frmSearchOuter, 0);
            Grid.SetColumnSpan(frmSearchOuter, 2);
            pnlSearchFrame.Children.Add(frmSearchOuter);

            var frmSearchInner = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            frmSearchInner.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            Grid.SetRow(frmSearchInner, 0);
            Grid.SetColumn(frmSearchInner, 0);
            pnlSearchFrame.Children.Add(frmSearchInner);

            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = Translate("Search"),
                PlaceholderColor = Color.FromRgb(189, 189, 189)
            };
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.CornerRadiusProperty, 5);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.EnableCustomStyleProperty, true);
            filterText.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
            filterText.SearchButtonPressed += filterText_SearchButtonPressed;
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
            filterText.TextChanged += filterText_TextChanged;
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            pnlSearchFrame.Children.Add(filterText);

            btnSearch = new Tellenex.Xam.Controls.ToolButton
            {
                Margin = new Thickness(0, 5, 5, 0),
                HeightRequest = 30,
                IsEnabled = true,
                Source = LoadImage("LanneVan.Resources.Images.search"),
                WidthRequest = 30
            };
            Grid.SetRow(btnSearch, 0);
            Grid.SetColumn(btnSearch, 1);
            btnSearch.Clicked += btnSearch_Clicked;
            pnlSearchFrame.Children.Add(btnSearch);

            grdMain.Children.Add(pnlSearchFrame);

            #endregion Search Frame

            var pnlPanels = new StackLayout();
            Grid.SetRow(pnlPanels, 1);

            #region Search History Panel

            pnlSearchHistory = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false
            };

            var grdSearchHistory = new Grid();
            grdSearchHistory.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdSearchHistory.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdSearchHistory.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdSearchHistory.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

            var lblSearchHistory = CreateHeaderLabel(Translate("Search History"));
            Grid.SetRow(lblSearchHistory, 0);
            Grid.SetColumn(lblSearchHistory, 0);
            grdSearchHistory.Children.Add(lblSearchHistory);

            lbtnClear = CreateLinkLabel(Translate("Clear"));
            Grid.SetRow(lbtnClear, 0);
            Grid.SetColumn(lbtnClear, 1);
            grdSearchHistory.Children.Add(lbtnClear);

            chipHistory = CreateChipGroup("SearchText");
            Grid.SetRow(chipHistory, 1);
            Grid.SetColumn(chipHistory, 0);
            Grid.SetColumnSpan(chipHistory, 2);
            chipHistory.ChipClicked += chipHistory_ChipClicked;
            grdSearchHistory.Children.Add(chipHistory);

            pnlSearchHistory.Content = grdSearchHistory;
            pnlPanels.Children.Add(pnlSearchHistory);

            #endregion Search History Panel

            #region Discovery Panel

            pnlDiscovery = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 5,
                HasShadow = false
            };

            var grdDiscovery = new Grid();
            grdDiscovery.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdDiscovery.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdDiscovery.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdDiscovery.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });

            var lblDiscovery = CreateHeaderLabel(Translate("Discovery"));
            Grid.SetRow(lblDiscovery, 0);
            Grid.SetColumn(lblDiscovery, 0);
            grdDiscovery.Children.Add(lblDiscovery);

            lbtnRefresh = CreateLinkLabel(Translate("Refresh"));
            Grid.SetRow(lbtnRefresh, 0);
            Grid.SetColumn(lbtnRefresh, 1);
            grdDiscovery.Children.Add(lbtnRefresh);

            chipDiscovery = CreateChipGroup("DiscoveryText");
            Grid.SetRow(chipDiscovery, 1);
            Grid.SetColumn(chipDiscovery, 0);
            Grid.SetColumnSpan(chipDiscovery, 2);
            chipDiscovery.ChipClicked += chipDiscovery_ChipClicked;
            grdDiscovery.Children.Add(chipDiscovery);

            pnlDiscovery.Content = grdDiscovery;
            pnlPanels.Children.Add(pnlDiscovery);

            #endregion Discovery Panel

            grdMain.Children.Add(pnlPanels);

            #region Empty Label

            lblEmpty = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                FontFamily = "Jalsavan.Mobile.Resources.Fonts.Exo2-Regular.ttf",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Translate("Label.Empty"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmpty, 1);
            grdMain.Children.Add(lblEmpty);

            #endregion Empty Label

            #region Items List

            lstItems = new Syncfusion.ListView.XForms.SfListView
            {
                IsVisible = false,
                ItemSize = 200,
                ItemSpacing = new Thickness(3),
                LoadMoreOption = Syncfusion.ListView.XForms.LoadMoreOption.AutoOnScroll
            };
            Grid.SetRow(lstItems, 1);
            lstItems.SetBinding(Syncfusion.ListView.XForms.SfListView.IsBusyProperty, new Binding("IsBusy", BindingMode.TwoWay));
            lstItems.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, "ProductsMore");
            lstItems.SetBinding(Syncfusion.ListView.XForms.SfListView.LoadMoreCommandProperty, "LoadMoreItemsCommand");
            lstItems.SetBinding(Syncfusion.ListView.XForms.SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: lstItems));
            lstItems.SelectionChanged += lstItems_SelectionChanged;
            lstItems.LoadMoreTemplate = new DataTemplate(LoadMoreDataTemplate);
            lstItems.ItemTemplate = new DataTemplate(ItemDataTemplate);
            grdMain.Children.Add(lstItems);

            #endregion Items List

            Content = grdMain;
        }

        private static string Translate(string text)
        {
            // Evaluates the localisation markup extension directly, outside XAML, with no service
            // provider, and casts its result to string.
            return (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
        }

        private static ImageSource LoadImage(string source)
        {
            // Uses the same direct markup-extension evaluation to turn an embedded resource name
            // into an ImageSource.
            return (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);
        }

        private static Tellenex.Xam.Controls.Label CreateHeaderLabel(string text)
        {
            return new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                FontFamily = "Regular",
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = text
            };
        }

        /// <summary>
        /// Unlike the header label, this one is right-aligned, tinted and not input-transparent, so
        /// it can receive taps.
        /// </summary>
        private static Tellenex.Xam.Controls.Label CreateLinkLabel(string text)
        {
            return new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width,
                FontFamily = "Regular",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End,
                InputTransparent = false,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = text,
                TextColor = Color.FromRgb(144, 164, 174)
            };
        }

        private static SfChipGroup CreateChipGroup(string displayMemberPath)
        {
            // DisplayMemberPath picks the property of each bound item that becomes chip text, for
            // example "SearchText" for history. The flex layout lays chips left to right and wraps
            // them onto new lines.
            return new SfChipGroup
            {
                ChipPadding = new Thickness(8, 8, 0, 0),
                DisplayMemberPath = displayMemberPath,
                IsEnabled = true,
                Type = SfChipsType.Action,
                ChipLayout = new FlexLayout
                {
                    Padding = new Thickness(2, 1, 1, 1),
                    AlignContent = FlexAlignContent.Start,
                    AlignItems = FlexAlignItems.Start,
                    Direction = FlexDirection.Row,
                    HorizontalOptions = LayoutOptions.Start,
                    JustifyContent = FlexJustify.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Wrap = FlexWrap.Wrap
                }
            };
        }

        #endregion Layout

        #region Events

        #region Lists

        #region Items

        #endregion Items

        #region Chips

        #region Chips: Search History

        #endregion Chips: Search History

        #region Chips: Discovery

        private void chipDiscovery_ChipClicked(object sender, EventArgs args)
        {
            JobScheduler.MainThread((args2) =>
            {
                var chipGroup = (sender as SfChipGroup);
                // The selected item must be read before the selection is cleared. An item of
                // another type becomes null through the as-cast and is passed on as null.
                var chip = chipGroup.SelectedItem;
                var discoveryChip = chip as Models.CustomerProductsSearchChips;

                // Clearing the selection leaves no chip shown as selected after the click.
                chipGroup.SelectedIndex = -1;

                (BindingContext as VMSearchProducts).OnChipClicked(discoveryChip);
            });
        }

        #endregion Chips: Discovery

        #endregion Chips

        #endregion Lists

        #region btnSearch

        private void btnSearch_Clicked(object sender, EventArgs args)
        {
            btnSearch.IsEnabled = false;

            // Task.Run returns at once, and the panel changes then run later on the main thread,
            // after this handler has finished.
            Task.Run(() =>
            {
                JobScheduler.MainThread((args2) =>
                {
                    this.CloseSearchFrame();

                    pnlSearchHistory.IsVisible = false;
                    pnlDiscovery.IsVisible = false;
                });
            });
        }

        #endregion btnSearch

        #region lbtnClear_clicked

        private void lbtnClear_Tapped(object sender, EventArgs args)
        {
            // Removing from the end means each RemoveAt leaves the indices still to be visited
            // unchanged.
            for(var i = chipHistory.Children.Count -1; i >= 0; i--)
            {
                chipHistory.Children.RemoveAt(i);
            }
        }

        #endregion lbtnClear_clicked

        #region Search SearchBar

        #region filterText_SearchButtonPressed

        private void filterText_SearchButtonPressed(object sender, EventArgs args)
        {
            var bar = (sender as Xamarin.Forms.SearchBar);
            // With empty text no search runs, and the history panel is shown in place of results.
            if(!string.IsNullOrEmpty(bar.Text))
            {
                (this.BindingContext as VMSearchProducts).SearchCommand.Execute(null);

                Device.BeginInvokeOnMainThread(() =>
                {
                    pnlSearchHistory.IsVisible = false;
                    pnlDiscovery.IsVisible = false;
                });
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    pnlSearchHistory.IsVisible = true;
                    pnlDiscovery.IsVisible = false;
                });
            }
        }

        #endregion filterText_SearchButtonPressed

        #region filterText_TextChanged

        /// <summary>
        /// Example traces: with empty text, 0 products and not busy, history and discovery show,
        /// the list hides and the empty label shows. With empty text while busy, the list shows
        /// instead of the label. With any text, all four are hidden and IsFiltered becomes true.
        /// </summary>
        private void filterText_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs args)
        {
            Task.Run(() =>
            {
                JobScheduler.MainThread((args2) =>
                {
                    pnlSearchHistory.IsVisible = string.IsNullOrEmpty(args.NewTextValue);
                    // Discovery shows only when the text is empty and the view model has no
                    // products yet.
                    pnlDiscovery.IsVisible = string.IsNullOrEmpty(args.NewTextValue) && (_vm.Products.Count == 0);

                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = false;
                    _vm.IsFiltered = !string.IsNullOrEmpty(args.NewTextValue);

                    if (string.IsNullOrEmpty(args.NewTextValue))
                    {
                        this.lstItems.IsVisible = true;

                        if (_vm.Products.Count == 0)
                        {
                            if(!_vm.IsBusy)
                            {
                                this.lblEmpty.IsVisible = true;
                                lstItems.IsVisible = false;
                            }
                        }
                    }
                });
            });
        }

        #endregion filterText_TextChanged

        #endregion Search SearchBar

        #endregion Events

        /// <summary>
        /// Re-reads BindingContext on each access and is null when the context is not a
        /// VMSearchProducts.
        /// </summary>
        private VMSearchProducts _vm => BindingContext as VMSearchProducts;

        /// <summary>
        /// These fields are set only in InitializeComponent and stay null until it runs.
        /// </summary>
        private Grid pnlSearchFrame;
        private Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private Tellenex.Xam.Controls.ToolButton btnSearch;
        private Frame pnlSearchHistory;
        private Tellenex.Xam.Controls.Label lbtnClear;
        private SfChipGroup chipHistory;
        private Frame pnlDiscovery;
        private Tellenex.Xam.Controls.Label lbtnRefresh;
        private SfChipGroup chipDiscovery;
        private Tellenex.Xam.Controls.Label lblEmpty;
        private Syncfusion.ListView.XForms.SfListView lstItems;
    }
}
