/*
 * Builds two card layouts in code: a goods card whose two stacked labels bind to GoodName and
 * JobTitle, and a warehouse card whose single label binds to Name. Each static method returns a
 * new Frame on every call, and the labels get their text from whatever BindingContext the frame is
 * later given.
 */
using LanneVan.Models;
using LanneVan.Models.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Warehouse
{
    public partial class WarehousesManaging : ContentPage
    {
        /// <summary>
        /// Neither grid row sets a height, so both use the default star height and share the grid's
        /// height equally.
        /// </summary>
        private static Frame LoadGoodItemTemplate()
        {
            var goodNameLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 18,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(goodNameLabel, 0);
            Grid.SetColumn(goodNameLabel, 0);
            // The path is only a string, so it is resolved when a BindingContext arrives; if the
            // property is missing, the text stays empty and nothing is thrown.
            goodNameLabel.SetBinding(Label.TextProperty, "GoodName");

            var jobTitleLabel = new Label
            {
                FontSize = 16,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(jobTitleLabel, 1);
            Grid.SetColumn(jobTitleLabel, 0);
            jobTitleLabel.SetBinding(Label.TextProperty, "JobTitle");

            var grid = new Grid
            {
                RowDefinitions = { new RowDefinition(), new RowDefinition() },
                ColumnDefinitions = { new ColumnDefinition() }
            };
            grid.Children.Add(goodNameLabel);
            grid.Children.Add(jobTitleLabel);

            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 5),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
            // A dynamic resource keeps the background tied to the key, so replacing that resource
            // later recolors frames that already exist; if the key is missing, the default color
            // stays.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
            return frame;
        }

        private static Frame LoadWarehouseItemTemplate()
        {
            var nameLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            // With a span of 2 the label covers both columns; for a grid 290 wide it gets the 250
            // star width plus the fixed 40.
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "Name");

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(40) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
                }
            };
            grid.Children.Add(nameLabel);

            // This frame has uniform padding of 5 and no dynamic background, unlike the goods
            // card.
            return new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
        }
    }
}
