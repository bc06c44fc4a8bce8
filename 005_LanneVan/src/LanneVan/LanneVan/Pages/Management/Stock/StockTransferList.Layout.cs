/*
 * Builds the stock transfer page in code: a search row with filter and sort buttons, then two
 * empty-state labels and a load-more list sharing one row.
 */
using System;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Tellenex.Xam.Dialogs;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferList : ContentPage
    {
        private void InitializeComponent()
        {
            this.Title = (string)((IMarkupExtension)new MLExtension { Text = "Stock Transfer" }).ProvideValue(null);

            var content = new Grid()
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height= new GridLength (45)
                    },
                    new RowDefinition
                    {
                        Height= new GridLength (1, GridUnitType.Star)
                    }
                }
            };

            pnlSearchFrame = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        Height= new GridLength (45)
                    }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(1,GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(50)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(50)
                    }
                },
                Padding= new Thickness (0),
                ColumnSpacing=5,
                RowSpacing=0,
                StyleId="pnlSearchFrame"
            };
            Grid.SetRow(pnlSearchFrame, 0);

            var searchFrameOuter = new Frame
            {
                Margin = new Thickness(5,0,5,0),
                Padding= new Thickness(10),
                HasShadow=false,
                CornerRadius =(float) new OnPlatform<float>
                {
                    iOS=5,
                    Android=10
                }
            };
            searchFrameOuter.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            Grid.SetRow(searchFrameOuter, 0);
            Grid.SetColumn(searchFrameOuter, 0);
            Grid.SetColumnSpan(searchFrameOuter, 3);
            pnlSearchFrame.Children.Add(searchFrameOuter);

            var searchFrameInner = new Frame
            {
                Margin = new Thickness(5,0,5,0),
                Padding= new Thickness(5),
                HasShadow=false,
                CornerRadius =(float) new OnPlatform<float>
                {
                    iOS=5,
                    Android=10
                }
            };
            searchFrameInner.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            Grid.SetRow(searchFrameInner, 0);
            Grid.SetColumn(searchFrameInner, 0);
            pnlSearchFrame.Children.Add(searchFrameInner);

            filterText = new Tellenex.Xam.Controls.ExtendedSearchBar
            {
                Margin = new Thickness(5,0,5,0),
                BackgroundColor=Color.Transparent,
                CornerRadius=5,
                EnableCustomStyle=true,
                FontSize=16,
                HeightRequest=50,
                Placeholder="Search...",
                PlaceholderColor=new Color(189d/255d,189d/255d,189d/255d,1),
                RoundBackgroundColor=Color.Transparent,
                StrokeColor=Color.Transparent,
                StyleId="filterText"
            };
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetDynamicResource(Tellenex.Xam.Controls.ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            filterText.TextChanged += OnFilterTextChanged;
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            pnlSearchFrame.Children.Add(filterText);

            btnFilter = new Tellenex.Xam.Controls.ToolButton
            {
                HeightRequest=40,
                HorizontalOptions=LayoutOptions.Start,
                Icon=Tellenex.Xam.Controls.Enums.ToolIcon.Filter,
                PressedColor= Color.Red,
                TintColor=new Color(250d/255,250d/255,250d/255,1) ,
                WidthRequest=40,
                StyleId="btnFilter"
            };
            btnFilter.Clicked += btnFilter_Clicked;
            Grid.SetRow(btnFilter, 0);
            Grid.SetColumn(btnFilter, 1);
            pnlSearchFrame.Children.Add(btnFilter);

            btnSort = new Tellenex.Xam.Controls.ToolButton
            {
                Padding=new Thickness(5),
                HeightRequest=40,
                HorizontalOptions=LayoutOptions.Start,
                Icon=Tellenex.Xam.Controls.Enums.ToolIcon.Menu,
                PressedColor= Color.Red,
                TintColor=Color.Transparent,
                WidthRequest=40,
                StyleId="btnSort"
            };
            btnSort.Clicked += btnSort_Clicked;
            Grid.SetRow(btnSort, 0);
            Grid.SetColumn(btnSort, 2);
            pnlSearchFrame.Children.Add(btnSort);

            content.Children.Add(pnlSearchFrame);

            lblEmpty = new Tellenex.Xam.Controls.Label
            {
                Margin=new Thickness(20),
                AutoFit=Tellenex.Xam.Controls.Enums.AutoFit.Height,
                FontFamily="Regular",
                FontSize=18,
                HorizontalTextAlignment=TextAlignment.Center,
                IsVisible=false,
                LineBreakMode= LineBreakMode.WordWrap,
                Text=(string)((IMarkupExtension)new MLExtension { Text = "Label.Empty" }).ProvideValue(null),
                VerticalOptions=LayoutOptions.FillAndExpand,
                VerticalTextAlignment=TextAlignment.Center,
                StyleId="lblEmpty"
            };
            Grid.SetRow(lblEmpty, 1);
            content.Children.Add(lblEmpty);

            lblEmptyFilter = new Tellenex.Xam.Controls.Label
            {
                Margin=new Thickness(20),
                AutoFit=Tellenex.Xam.Controls.Enums.AutoFit.Height,
                FontFamily="Medium",
                FontSize=20,
                HorizontalTextAlignment=TextAlignment.Center,
                IsVisible=false,
                LineBreakMode= LineBreakMode.WordWrap,
                Text=(string)((IMarkupExtension)new MLExtension { Text = "Label.FilterEmpty" }).ProvideValue(null),
                VerticalTextAlignment=TextAlignment.Center,
                StyleId="lblEmptyFilter"
            };
            Grid.SetRow(lblEmptyFilter, 1);
            content.Children.Add(lblEmptyFilter);

            lstItems = new SfListView
            {
                AutoFitMode= AutoFitMode.Height,
                HeightRequest=180,
                ItemSize=160,
                ItemSpacing= new Thickness(5),
                LoadMoreOption= LoadMoreOption.Manual,
                Orientation= Syncfusion.ListView.XForms.Orientation.Vertical,
                SelectionMode=Syncfusion.ListView.XForms.SelectionMode.Single,
                StyleId="lstItems"
            };
            Grid.SetRow(lstItems, 1);
            lstItems.SetBinding(SfListView.IsBusyProperty, new Binding("IsRefreshing", BindingMode.TwoWay));
            lstItems.SetBinding(SfListView.ItemsSourceProperty, new Binding("ItemsMore"));
            lstItems.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreItemsCommand"));
            lstItems.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: lstItems));
            lstItems.SelectionChanged += lstItems_SelectionChanged;

            lstItems.LoadMoreTemplate = new DataTemplate(() =>
            {
                var _dots = new Grid
                {
                    HorizontalOptions= LayoutOptions.Center,
                    VerticalOptions=LayoutOptions.Center,
                    RowDefinitions=
                    {
                        new RowDefinition
                        {
                            Height=new GridLength (10)
                        }
                    },

                    ColumnDefinitions=
                    {
                        new ColumnDefinition
                        {
                            Width=new GridLength (10)
                        },
                        new ColumnDefinition
                        {
                            Width=new GridLength (10)
                        },
                        new ColumnDefinition
                        {
                            Width=new GridLength (10)
                        },
                    }
                };

                for (int column = 0; column < 3; column++)
                {
                    var _dot = new Frame
                    {
                        CornerRadius=10,
                        Padding=0,
                        HasShadow=false,
                        BackgroundColor=Color.Gray,
                        HorizontalOptions=LayoutOptions.FillAndExpand,
                        VerticalOptions=LayoutOptions.FillAndExpand
                    };
                    Grid.SetRow(_dot, 0);
                    Grid.SetColumn(_dot, column);
                    _dots.Children.Add(_dot);
                }

                var _content= new Grid
                {
                    RowDefinitions=
                    {
                        new RowDefinition
                        {
                            Height=new GridLength(40)
                        }
                    }
                };
                Grid.SetRow(_dots, 0);
                _content.Children.Add(_dots);

                return _content;
            });

            lstItems.ItemTemplate = new DataTemplate (()=>
            {
                var _content=new Grid
                {
                    RowDefinitions=
                    {
                        new RowDefinition
                        {
                            Height=new GridLength(80)
                        }
                    },
                    Children=
                    {
                        (View)new TransferItemTemplate().LoadDataTemplate()
                    }
                };

                return _content;
            });

            lstItems.SelectedItemTemplate = new DataTemplate (()=>
            {
                var _content=new Grid
                {
                    RowDefinitions=
                    {
                        new RowDefinition
                        {
                            Height=new GridLength(80)
                        }
                    },
                    Children=
                    {
                        (View)new TransferItemTemplate().LoadDataTemplate()
                    }
                };

                return _content;
            });

            content.Children.Add(lstItems);

            Content = content;
        }
    }
}
