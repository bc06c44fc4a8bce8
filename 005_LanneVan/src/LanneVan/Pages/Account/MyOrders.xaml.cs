/*
 * Builds the orders page in code: a search bar and sort button sit above a list bound to the
 * binding context's "Items", with an empty-state label in the same row. The list starts hidden and
 * sorts by CreateDate, newest first, through its data source. Typing in the search bar, or a new
 * binding context, installs a filter and refreshes filtering and sorting. The sort button opens a
 * popup whose result replaces the sort order.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Moco;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LanneVan.MLExtension;
using static LanneVan.Services.Option;

namespace LanneVan.Pages.Account
{
    public partial class MyOrders : ContentPage
    {
        private Grid pnlSearchFrame;
        private Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private Tellenex.Xam.Controls.ToolButton btnSort;
        private Tellenex.Xam.Controls.Label lblEmpty;
        /// <summary>
        /// Starts hidden while lblEmpty starts visible in the same grid row.
        /// </summary>
        private SfListView lstOrders;

        private void InitializeComponent()
        {
            var mainGrid = new Grid();
            pnlSearchFrame = new Grid { StyleId = "pnlSearchFrame" };
            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar { StyleId = "filterText" };
            btnSort = new Tellenex.Xam.Controls.ToolButton { StyleId = "btnSort" };
            lblEmpty = new Tellenex.Xam.Controls.Label { StyleId = "lblEmpty" };
            lstOrders = new SfListView { StyleId = "lstOrders" };

            Title = "MyOrders".ToLocal();
            Resources = new ResourceDictionary
            {
                { "payNowConverter", new PayNowButtonVisibilityConverter() }
            };

            mainGrid.SetValue(Grid.PaddingProperty, new Thickness(5));
            mainGrid.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            mainGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45") });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            pnlSearchFrame.SetValue(Grid.RowProperty, 0);
            pnlSearchFrame.SetValue(Grid.PaddingProperty, new Thickness(0));
            pnlSearchFrame.SetValue(Grid.ColumnSpacingProperty, 5d);
            pnlSearchFrame.SetValue(Grid.RowSpacingProperty, 0d);
            pnlSearchFrame.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("45") });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
            pnlSearchFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") });

            var searchFrameOuter = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = new OnPlatform<float>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS }, Value = 5f },
                        new On { Platform = new List<string> { Device.Android }, Value = 10f },
                    },
                },
            };
            searchFrameOuter.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            pnlSearchFrame.Children.Add(searchFrameOuter, 0, 2, 0, 1);

            var searchFrameInner = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = new OnPlatform<float>
                {
                    Platforms =
                    {
                        new On { Platform = new List<string> { Device.iOS }, Value = 5f },
                        new On { Platform = new List<string> { Device.Android }, Value = 10f },
                    },
                },
            };
            searchFrameInner.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            pnlSearchFrame.Children.Add(searchFrameInner, 0, 0);

            filterText.SetValue(Grid.RowProperty, 0);
            filterText.SetValue(Grid.ColumnProperty, 0);
            filterText.SetValue(Grid.MarginProperty, new Thickness(5, 0, 5, 0));
            filterText.SetValue(BackgroundColorProperty, Color.Transparent);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.CornerRadiusProperty, 5);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.EnableCustomStyleProperty, true);
            filterText.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetValue(SearchBar.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("16"));
            filterText.SetValue(HeightRequestProperty, 50d);
            filterText.Placeholder = "Search".ToLocal();
            filterText.SetValue(SearchBar.PlaceholderColorProperty, new Color(0.7411764860153198, 0.7411764860153198, 0.7411764860153198, 1));
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
            filterText.SetValue(Tellenex.Xam.Controls.ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
            filterText.TextChanged += OnFilterTextChanged;
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            pnlSearchFrame.Children.Add(filterText);

            btnSort.SetValue(Grid.RowProperty, 0);
            btnSort.SetValue(Grid.ColumnProperty, 1);
            btnSort.SetValue(ImageButton.PaddingProperty, new Thickness(5));
            btnSort.Clicked += btnSort_Clicked;
            btnSort.SetValue(HeightRequestProperty, 40d);
            btnSort.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.IconProperty, Tellenex.Xam.Controls.Enums.ToolIcon.FiltersStar);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.PressedColorProperty, Color.Red);
            btnSort.SetValue(Tellenex.Xam.Controls.ToolButton.TintColorProperty, Color.Transparent);
            btnSort.SetValue(WidthRequestProperty, 40d);
            pnlSearchFrame.Children.Add(btnSort);

            mainGrid.Children.Add(pnlSearchFrame);

            lblEmpty.SetValue(Grid.RowProperty, 1);
            lblEmpty.SetValue(Grid.MarginProperty, new Thickness(20));
            lblEmpty.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.FontFamilyProperty, "Medium");
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.FontSizeProperty,
                new FontSizeConverter().ConvertFromInvariantString("18"));
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.HorizontalTextAlignmentProperty,
                new TextAlignmentConverter().ConvertFromInvariantString("Center"));
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("True"));
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.LineBreakModeProperty, LineBreakMode.WordWrap);
            lblEmpty.Text = "Label.Empty".ToLocal();
            lblEmpty.SetValue(Tellenex.Xam.Controls.Label.VerticalTextAlignmentProperty,
                new TextAlignmentConverter().ConvertFromInvariantString("Center"));
            mainGrid.Children.Add(lblEmpty);

            lstOrders.SetValue(Grid.RowProperty, 1);
            lstOrders.SetValue(SfListView.AutoFitModeProperty, AutoFitMode.Height);
            lstOrders.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);
            lstOrders.SetValue(IsVisibleProperty, new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            lstOrders.SetValue(SfListView.ItemSpacingProperty, new Thickness(5));
            lstOrders.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            lstOrders.SetValue(SfListView.DataSourceProperty, new Syncfusion.DataSource.DataSource
            {
                SortDescriptors =
                {
                    new Syncfusion.DataSource.SortDescriptor
                    {
                        Direction = Syncfusion.DataSource.ListSortDirection.Descending,
                        PropertyName = "CreateDate"
                    }
                }
            });

            lstOrders.SetValue(SfListView.ItemTemplateProperty, new DataTemplate(() =>
            {
                var vWrapper = new ViewWrapper();

                vWrapper.SetValue(Grid.RowSpanProperty, 1);
                vWrapper.SetValue(Grid.ColumnSpanProperty, 2);
                vWrapper.SetValue(Grid.PaddingProperty, new Thickness(0));

                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("100") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80") });
                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });

                vWrapper.Children.Add(new Frame
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["SearchFrameBackgroundColor2"],
                    HasShadow = false,
                    CornerRadius = new OnPlatform<float>
                    {
                        Platforms =
                        {
                            new On { Platform = new List<string> { Device.iOS }, Value = 5f },
                            new On { Platform = new List<string> { Device.Android }, Value = 10f },
                        },
                    },
                }, 0, 3, 0, 1);

                vWrapper.Children.Add(new Frame
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(5),
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["SearchFrameBackgroundColor1"],
                    HasShadow = false,
                    CornerRadius = new OnPlatform<float>
                    {
                        Platforms =
                        {
                            new On { Platform = new List<string> { Device.iOS }, Value = 5f },
                            new On { Platform = new List<string> { Device.Android }, Value = 10f },
                        },
                    },
                }, 0, 0);

                vWrapper.Children.Add(new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
                    Padding = new Thickness(15, 5, 15, 5),
                    hasBorder = true,
                    BorderColor = (Color)Application.Current.Resources["HeaderColor"],
                    TextColor = Color.WhiteSmoke,
                    BackgroundColor = Color.FromHex("327e79"),
                    FontFamily = "Bold",
                    FontSize = 15,
                    LineBreakMode = LineBreakMode.WordWrap,
                }.Bind(Label.TextProperty, "ServiceProviderFullName"), 0, 3, 0, 1);

                vWrapper.Children.Add(new StackLayout
                {
                    Margin = new Thickness(5),
                    Padding = new Thickness(10),
                    BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["BackgroundColor"],
                    Children =
                        {
                            new StackLayout
                            {
                                Spacing = 5,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        Orientation = StackOrientation.Horizontal,
                                        Children =
                                        {
                                            new Image
                                            {
                                                Source = FileImageSource.FromFile("calendar.png"),
                                                Aspect = Aspect.AspectFit,
                                                HeightRequest = 35,
                                                WidthRequest = 35
                                            },
                                            new ExtendedLabel
                                            {
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                TextColor = (Color)Application.Current.Resources ["FrameBackgroundColor"],
                                                VerticalTextAlignment = TextAlignment.Center,
                                            }.Bind(Label.TextProperty,
                                                "BookingTimestamp",
                                                convert: (time) => $"Date: {Convert.ToDateTime(time).ToString("d")}"),
                                            new ExtendedLabel
                                            {
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                TextColor = (Color)Application.Current.Resources ["FrameBackgroundColor"],
                                                VerticalTextAlignment = TextAlignment.Center,
                                            }.Bind(Label.TextProperty,
                                                "BookingTimestamp",
                                                convert: (time) => Convert.ToDateTime(time).ToString("HH:mm"))
                                        }
                                    },
                                    new ExtendedLabel
                                    {
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = 18,
                                        TextColor = (Color)Application.Current.Resources ["FrameBackgroundColor"],
                                        VerticalTextAlignment = TextAlignment.Center,
                                    }.Bind(Label.TextProperty,
                                        "ServicePlace",
                                        convert: (place) => $"Where: {place}")
                                }
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.StartAndExpand,
                                        VerticalOptions = LayoutOptions.EndAndExpand,
                                        Children =
                                        {
                                            new ExtendedLabel{
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                TextColor = (Color)Application.Current.Resources ["FrameBackgroundColor"],
                                                Text = "Total Price:"
                                            },
                                            new ExtendedLabel
                                            {
                                                Margin=new Thickness(0, 0, 0, 10),
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = 18,
                                                TextColor = Color.FromHex("327e79")
                                            }.Bind(Label.TextProperty, "Amount", convert: (amount) => $"${amount}"),
                                        }
                                    },
                                }
                            }
                        }
                }, 0, 3, 1, 2);

                return vWrapper;
            }));
            lstOrders.SetValue(SfListView.SelectedItemTemplateProperty, new DataTemplate(() =>
            {
                var vWrapper = new ViewWrapper();

                vWrapper.SetValue(Grid.RowSpanProperty, 2);
                vWrapper.SetValue(Grid.ColumnSpanProperty, 2);
                vWrapper.SetValue(Grid.MarginProperty, new Thickness(0));
                vWrapper.SetValue(Grid.PaddingProperty, new Thickness(0));

                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                vWrapper.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("140") });

                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80") });
                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                vWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") });

                vWrapper.Children.Add(new Frame
                {
                    BackgroundColor = new Color(0, 0, 0, 0.5),
                    HeightRequest = 500,
                    WidthRequest = 500,
                    CornerRadius = 5,
                    Content = new ActivityIndicator
                    {
                        WidthRequest = 150,
                        HeightRequest = 150,
                        Scale = .5,
                        Color = (Color)Application.Current.Resources["HeaderColor"],
                        BindingContext = this.BindingContext,
                        IsEnabled = true,
                        IsRunning = true,
                        IsVisible = true,
                    }.Bind(ActivityIndicator.IsRunningProperty, "IsBusy")
                }.Bind(IsVisibleProperty, "IsBusy"));

                return vWrapper;
            }));
            mainGrid.Children.Add(lstOrders);

            Content = mainGrid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Passing empty text installs a filter that lets every item through.
            FilterItems("");
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            FilterItems(e.NewTextValue);
        }

        private void FilterItems(string text)
        {
            // Filtering is skipped unless the data source is the Syncfusion DataSource.
            if (lstOrders.DataSource is Syncfusion.DataSource.DataSource dataSource
                && dataSource is Syncfusion.DataSource.DataSource)
            {
                dataSource.Filter = (obj) =>
                {
                    // Blank or whitespace-only text keeps all items, and anything that isn't an
                    // Order is dropped.
                    if (string.IsNullOrEmpty(text.Trim())) return true;

                    if (!(obj is Order order)) return false;

                    int parsedNumber;

                    // Matches when any field contains the search box text, or the text parses as
                    // an integer equal to either price; for example, "120" matches an order priced
                    // 120.
                    if (new List<bool> {
                        order.Id.ToString().Contains(filterText.Text.ToLower()),
                        order.ServiceTypeFullName.ToString().ToLower().Contains(filterText.Text.ToLower()),
                        order.CreateDate.ToString().ToLower().Contains(filterText.Text.ToLower()),
                        order.OrderStatus.ToString().ToLower().Contains(filterText.Text.ToLower()),
                        (int.TryParse(filterText.Text, out parsedNumber) && (order.ServicePrice == parsedNumber || order.ServicePriceTotal == parsedNumber))
                    }.Any(value => value == true))
                        return true;

                    return false;
                };

                // The new predicate only takes effect after this refresh, and re-sorting keeps the
                // order intact.
                dataSource.RefreshFilter();
                dataSource.RefreshSorting();
            }
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The callback clears the existing descriptors before adding the chosen ones, so the
            // choice replaces the old sort instead of extending it.
            Application.Current.MainPage.Navigation.PushPopupAsync(new SortPage()
                .SetData(this.lstOrders.DataSource.SortDescriptors,
                (sortDescriptions) =>
                {
                    ((Syncfusion.DataSource.DataSource)lstOrders.DataSource).SortDescriptors.Clear();

                    foreach (var sortDescription in sortDescriptions)
                        ((Syncfusion.DataSource.DataSource)lstOrders.DataSource).SortDescriptors
                        .Add(sortDescription);

                    lstOrders.DataSource.RefreshSorting();
                }));
        }
    }
}
