/*
 * Builds the stream management page in code: a New toolbar button, a search bar over two layered
 * frames beside a sort button, and an empty-state label sharing a row with a list bound to
 * ItemsMore that passes itself to LoadMoreItemsCommand.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace LanneVan.Pages.Management.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamListPage : ContentPage
    {
        #region Fields

        private ToolbarItem btnNew;
        private Grid pnlSearchFrame;
        private ExtendedSearchBar filterText;
        private ToolButton btnSort;
        private Tellenex.Xam.Controls.Label lblEmpty;
        private SfListView lstItems;

        #endregion Fields

        #region Initialization

        private void InitializeComponent()
        {
            // Sets the title
            Title = "Stream Management".Localized();

            // Adds the new button
            var newButton = new ToolbarItem
            {
                Text = "Button.New".Localized(),
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
            };
            newButton.Clicked += btnNew_Clicked;
            ToolbarItems.Add(newButton);

            // Builds the UI
            var mainFrame = new Grid
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(45) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };
            var searchGrid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 5,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(45) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) }
                },
            };

            var searchFrame = new Frame
            {
                Margin = new Thickness(5, 0),
                Padding = 10,
                HasShadow = false,
                CornerRadius = (float)new OnPlatform<float>
                {
                    Platforms =
                    {
                        new On { Platform = new[] { Device.iOS }, Value = 5f },
                        new On { Platform = new[] { Device.Android }, Value = 10f }
                    }
                },
            };
            searchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            searchGrid.Children.Add(searchFrame, 0, 0);
            Grid.SetColumnSpan(searchFrame, 2);
            var searchFrame2 = new Frame
            {
                Margin = new Thickness(5, 0),
                Padding = 5,
                HasShadow = false,
                CornerRadius = (float)new OnPlatform<float>
                {
                    Platforms =
                    {
                        new On { Platform = new[] { Device.iOS }, Value = 5f },
                        new On { Platform = new[] { Device.Android }, Value = 10f }
                    }
                },
            };
            searchFrame2.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            searchGrid.Children.Add(searchFrame2, 0, 0);
            var filter = new ExtendedSearchBar
            {
                Margin = new Thickness(5, 0),
                BackgroundColor = Color.Transparent,
                CornerRadius = 5,
                EnableCustomStyle = true,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"),
                HeightRequest = 50,
                Placeholder = "Search".Localized(),
                PlaceholderColor = new Color(0.74117648601531982, 0.74117648601531982, 0.74117648601531982, 1),
                RoundBackgroundColor = Color.Transparent,
                StrokeColor = Color.Transparent
            };
            filter.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filter.SetDynamicResource(ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filter.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            filter.TextChanged += OnFilterTextChanged;
            searchGrid.Children.Add(filter, 0, 0);
            var sortButton = new ToolButton
            {
                Padding = new Thickness(5),
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Icon = ToolIcon.Reorder,
                PressedColor = Color.Red,
                TintColor = Color.Transparent,
                WidthRequest = 40
            };
            sortButton.Clicked += btnSort_Clicked;
            searchGrid.Children.Add(sortButton, 1, 0);
            mainFrame.Children.Add(searchGrid, 0, 0);

            var emptyLabel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = AutoFit.Text,
                FontFamily = "Regular",
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Margin = 20,
                Text = "Label.NoActivePost".Localized(),
                VerticalTextAlignment = TextAlignment.Center
            };
            mainFrame.Children.Add(emptyLabel, 0, 1);

            // Lists the stream items
            var listFrame = new SfListView
            {
                GroupHeaderSize = 70,
                HeaderSize = 75,
                ItemSize = 90,
                ItemSpacing = new Thickness(5),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    // Content
                    var content = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = 0,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                        },
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        }
                    };

                    // Underlying frame
                    var frame = new Frame
                    {
                        HasShadow = false,
                        Margin = 10,
                        Padding = 0,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // White frame
                    var whiteFrame = new Frame
                    {
                        Margin = new Thickness(5, 0),
                        Padding = 10,
                        BackgroundColor = (Color)Application.Current.Resources["SearchFrameBackgroundColor2"],
                        HasShadow = false,
                        CornerRadius = (float)new OnPlatform<float>
                        {
                            Platforms =
                        {
                            new On { Platform = new[] { Device.iOS }, Value = 5f },
                            new On { Platform = new[] { Device.Android }, Value = 10f }
                        }
                        },
                    };

                    // Red frame
                    var redFrame = new Frame
                    {
                        Margin = new Thickness(4, 0),
                        Padding = 5,
                        BackgroundColor = (Color)Application.Current.Resources["SearchFrameBackgroundColor1"],
                        HasShadow = false,
                        CornerRadius = (float)new OnPlatform<float>
                        {
                            Platforms =
                        {
                            new On { Platform = new[] { Device.iOS }, Value = 5f },
                            new On { Platform = new[] { Device.Android }, Value = 10f }
                        }
                        },
                    };

                    // Content at all
                    var mainGrid = new Grid
                    {
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    mainGrid.Children.Add(whiteFrame, 0, 0);
                    mainGrid.Children.Add(redFrame, 0, 0);

                    // Set table grid
                    var gridResult = new Grid
                    {
                    HorizontalOptions = LayoutOptions.FillAndExpand, 
                    VerticalOptions = LayoutOptions.FillAndExpand, 
                    RowDefinitions =
                    {
                        new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition() { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) },
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
                    },
                };


                    // Icon
                    Image iconImage = new OptimizedImage
                    {
                        Aspect = Aspect.AspectFit,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 5 ,0)
                    };

                    var sfBadgeView = new Syncfusion.XForms.BadgeView.SfBadgeView()
                    {
                        Content = iconImage,
                        BadgeSettings = new Syncfusion.XForms.BadgeView.BadgeSetting
                        {
                            BackgroundColor = Color.Transparent,
                            BadgeType = Syncfusion.XForms.BadgeView.BadgeType.Success,
                            BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.Available,
                            BadgePosition = Syncfusion.XForms.BadgeView.BadgePosition.BottomRight,
                            BadgeAlignment = Syncfusion.XForms.BadgeView.BadgeAlignment.End,
                            Offset = new Point(0, 0)
                        }
                    };
                    mainGrid.Children.Add(sfBadgeView, 0, 0);
                    iconImage.SetBinding(Image.SourceProperty, new Binding("Source"));

                    // Title
                    Xamarin.Forms.Label titleLabel = new Xamarin.Forms.Label
                    {
                        Margin = new Thickness(0),
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Black,
                        FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    };
                    titleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("StreamContent"));
                    gridResult.Children.Add(titleLabel, 1, 0);

                    // Date
                    Xamarin.Forms.Label dateLabel = new Xamarin.Forms.Label
                    {
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Gray,
                        FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                    };
                    dateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("CreatedAt"));
                    gridResult.Children.Add(dateLabel, 1, 1);

                    mainGrid.Children.Add(gridResult, 1, 0);

                    // Compose the result
                    frame.Content = mainGrid;
                    content.Children.Add(frame, 0, 0);
                    return content;
                }),
                SelectedItemTemplate = new DataTemplate(() =>
                {
                    // Content
                    var content = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = 0,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                        },
                        RowSpacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        }
                    };

                    // Underlying frame
                    var frame = new Frame
                    {
                        HasShadow = false,
                        Margin = 10,
                        Padding = 0,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // White frame
                    var whiteFrame = new Frame
                    {
                        Margin = new Thickness(5, 0),
                        Padding = 10,
                        BackgroundColor = (Color)Application.Current.Resources["SearchFrameBackgroundColor2"],
                        HasShadow = false,
                        CornerRadius = (float)new OnPlatform<float>
                        {
                            Platforms =
                        {
                            new On { Platform = new[] { Device.iOS }, Value = 5f },
                            new On { Platform = new[] { Device.Android }, Value = 10f }
                        }
                        },
                    };

                    // Red frame
                    var redFrame = new Frame
                    {
                        Margin = new Thickness(4, 0),
                        Padding = 5,
                        BackgroundColor = (Color)Application.Current.Resources["SearchFrameBackgroundColor1"],
                        HasShadow = false,
                        CornerRadius = (float)new OnPlatform<float>
                        {
                            Platforms =
                        {
                            new On { Platform = new[] { Device.iOS }, Value = 5f },
                            new On { Platform = new[] { Device.Android }, Value = 10f }
                        }
                        },
                    };

                    // Content at all
                    var mainGrid = new Grid
                    {
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(50, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    mainGrid.Children.Add(whiteFrame, 0, 0);
                    mainGrid.Children.Add(redFrame, 0, 0);

                    // Table grid
                    var gridResult = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        RowDefinitions =
                    {
                        new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition() { Height = GridLength.Auto }
                    },
                        ColumnDefinitions =
                    {
                        new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Absolute) },
                        new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    };

                    // Icon
                    Image iconImage = new OptimizedImage
                    {
                        Aspect = Aspect.AspectFit,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        BackgroundColor = Color.Transparent,
                        Margin = new Thickness(0, 0, 5, 0)
                    };
                    var sfBadgeView = new Syncfusion.XForms.BadgeView.SfBadgeView()
                    {
                        Content = iconImage,
                        BadgeSettings = new Syncfusion.XForms.BadgeView.BadgeSetting
                        {
                            BackgroundColor = Color.Transparent,
                            BadgeType = Syncfusion.XForms.BadgeView.BadgeType.Success,
                            BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.Available,
                            BadgePosition = Syncfusion.XForms.BadgeView.BadgePosition.BottomRight,
                            BadgeAlignment = Syncfusion.XForms.BadgeView.BadgeAlignment.End,
                            Offset = new Point(0, 0)
                        }
                    };

                    mainGrid.Children.Add(sfBadgeView, 0, 0);
                    iconImage.SetBinding(Image.SourceProperty, new Binding("Source"));

                    // Title
                    Xamarin.Forms.Label titleLabel = new Xamarin.Forms.Label
                    {
                        Margin = new Thickness(0),
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Black,
                        FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    };
                    titleLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("StreamContent"));
                    gridResult.Children.Add(titleLabel, 1, 0);

                    // Date
                    Xamarin.Forms.Label dateLabel = new Xamarin.Forms.Label
                    {
                        Padding = 0,
                        BackgroundColor = Color.Transparent,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Gray,
                        FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14"),
                    };
                    dateLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("CreatedAt"));
                    gridResult.Children.Add(dateLabel, 1, 1);

                    mainGrid.Children.Add(gridResult);

                    // Compose the result
                    frame.Content = mainGrid;
                    content.Children.Add(frame, 0, 0);
                    return content;
                })
            };
            listFrame.SetBinding(SfListView.IsBusyProperty, new Binding
            {
                Mode = BindingMode.TwoWay,
                Path = "IsBusy"
            });
            listFrame.SetBinding(SfListView.ItemsSourceProperty, new Binding
            {
                Path = "ItemsMore"
            });
            listFrame.SetBinding(SfListView.LoadMoreCommandProperty, new Binding
            {
                Path = "LoadMoreItemsCommand"
            });
            listFrame.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding
            {
                Source = listFrame
            });
            mainFrame.Children.Add(listFrame, 0, 1);

            btnNew = newButton;
            pnlSearchFrame = searchGrid;
            filterText = filter;
            btnSort = sortButton;
            lblEmpty = emptyLabel;
            lstItems = listFrame;

            Content = mainFrame;
        }

        #endregion Initialization
    }
}
