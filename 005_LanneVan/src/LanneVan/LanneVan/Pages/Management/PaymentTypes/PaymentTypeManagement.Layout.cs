/*
 * Builds the page in code: a search box and sort button above a list bound to Items.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Models;
using LanneVan.Views;
using P42.Utils;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.PaymentTypes
{
    public partial class PaymentTypeManagement : ContentPage
    {
        /// <summary>
        /// The hidden empty-state label and the list share row 1.
        /// </summary>
        private void InitializeComponent()
        {
            Title = (string)((IMarkupExtension)new MLExtension { Text = "Payment Types" }).ProvideValue(null);

            float frameCornerRadius = Device.RuntimePlatform == Device.iOS ? 5f
                : Device.RuntimePlatform == Device.Android ? 10f
                : 0f;

            var root = new Grid { Padding = new Thickness(5) };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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

            var outerSearchFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(10),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            Grid.SetRow(outerSearchFrame, 0);
            Grid.SetColumn(outerSearchFrame, 0);
            Grid.SetColumnSpan(outerSearchFrame, 2);
            outerSearchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor2");
            pnlSearchFrame.Children.Add(outerSearchFrame);

            var innerSearchFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(5),
                HasShadow = false,
                CornerRadius = frameCornerRadius
            };
            Grid.SetRow(innerSearchFrame, 0);
            Grid.SetColumn(innerSearchFrame, 0);
            innerSearchFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "SearchFrameBackgroundColor1");
            pnlSearchFrame.Children.Add(innerSearchFrame);

            filterText = new ExtendedSearchBar
            {
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                HeightRequest = 50,
                Placeholder = "Search...",
                PlaceholderColor = Color.FromRgb(189, 189, 189)
            };
            Grid.SetRow(filterText, 0);
            Grid.SetColumn(filterText, 0);
            filterText.SetDynamicResource(SearchBar.CancelButtonColorProperty, "SearchFrameSearchBarTextColor");
            filterText.SetValue(ExtendedSearchBar.CornerRadiusProperty, 5);
            filterText.SetValue(ExtendedSearchBar.EnableCustomStyleProperty, true);
            filterText.SetDynamicResource(ExtendedSearchBar.FocusBorderColorProperty, "SearchFrameSearchBarFocusBorderColor");
            filterText.SetValue(ExtendedSearchBar.RoundBackgroundColorProperty, Color.Transparent);
            filterText.SetValue(ExtendedSearchBar.StrokeColorProperty, Color.Transparent);
            filterText.TextChanged += filterText_TextChanged;
            filterText.SetDynamicResource(SearchBar.TextColorProperty, "SearchFrameSearchBarTextColor");
            pnlSearchFrame.Children.Add(filterText);

            btnSort = new ToolButton
            {
                Padding = new Thickness(5),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(btnSort, 0);
            Grid.SetColumn(btnSort, 1);
            btnSort.Clicked += btnSort_Clicked;
            btnSort.SetValue(ToolButton.IconProperty, ToolIcon.Sort);
            btnSort.SetValue(ToolButton.PressedColorProperty, Color.Red);
            btnSort.SetValue(ToolButton.TintColorProperty, Color.Transparent);
            pnlSearchFrame.Children.Add(btnSort);

            root.Children.Add(pnlSearchFrame);

            lblEmpty = new Tellenex.Xam.Controls.Label
            {
                Margin = new Thickness(20),
                AutoFit = AutoFit.Lines,
                FontFamily = "Regular",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lblEmpty, 1);
            lblEmpty.Text = (string)((IMarkupExtension)new MLExtension { Text = "Label.Empty" }).ProvideValue(null);
            root.Children.Add(lblEmpty);

            lstItems = new SfListView
            {
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.None,
                HeightRequest = 180,
                ItemSize = 65,
                ItemSpacing = new Thickness(5),
                Orientation = Syncfusion.ListView.XForms.Orientation.Vertical,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None
            };
            Grid.SetRow(lstItems, 1);
            lstItems.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            lstItems.ItemTemplate = new DataTemplate(CreateItemTemplate);
            lstItems.SelectedItemTemplate = new DataTemplate(CreateSelectedItemTemplate);
            root.Children.Add(lstItems);

            Content = root;
        }
    }
}
