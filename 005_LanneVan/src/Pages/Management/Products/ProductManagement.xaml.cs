/*
 * Builds, in code, the view for a single product entry: a rounded Frame around a grid with a
 * picture, name, article code, price, an options button and a row of status icons.
 * CreateProductItemView assembles the tree and calls CreateStatusIcon, LoadMultiResourceImage and
 * GetTemplateResource for icons, image sources and value converters. Every value shown is bound by
 * property path rather than set, so the same view displays whichever product becomes its
 * BindingContext. Converters are looked up in the page's resources first, then in the
 * application's.
 */
using LanneVan.Models;
using Xamarin.Forms;

using LanneVan.Pages.Trading;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Core;
using System.Dynamic;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core.Helper;
using LanneVan.Pages.Resources;
using Rg.Plugins.Popup.Extensions;
using LanneVan.Resources;
using Syncfusion.ListView.XForms;
using LanneVan.Pages.Main;
using LanneVan.Pages.Management.Packagings;
using Xamarin.Essentials;
using P42.Utils.Environments;
using Xamarin.Forms.Internals;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductManagement : ContentPage
    {
        /// <summary>
        /// Returns a new Frame each call; nothing is cached, so each caller gets its own tree with
        /// its own Clicked subscription on the options button.
        /// </summary>
        private View CreateProductItemView()
        {
            var frame = new Xamarin.Forms.Frame
            {
                Margin = new Thickness(1),
                Padding = new Thickness(5),
                CornerRadius = 4f,
                HasShadow = false
            };
            // A dynamic resource rather than a fixed colour, so the background follows later
            // changes to that resource key, for example a theme swap.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

            var grid = new Grid();
            // Columns 0 and 3 are fixed at 60 and 40 units; columns 1 and 2 share the rest 2:3, so
            // at a width of 400 they get 120 and 180.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            // Three equal star rows: rows 0 and 1 hold the picture, name and button, and row 2
            // holds the status bar and price.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Status bar with the product id and its state icons
            var statusBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            // The status bar spans columns 0 to 2 of the bottom row, leaving column 3 free.
            Grid.SetRow(statusBar, 2);
            Grid.SetColumn(statusBar, 0);
            Grid.SetColumnSpan(statusBar, 3);

            var idLabel = new Xamarin.Forms.Label
            {
                FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label))
            };
            idLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
            statusBar.Children.Add(idLabel);

            // One converter instance is fetched once and shared by both icons that need their flag
            // inverted.
            var inverseBoolConverter = (IValueConverter)GetTemplateResource("inverseBoolConverter");
            statusBar.Children.Add(CreateStatusIcon("HasWarning", "LanneVan.Resources.Images.color.warning"));
            // Inverted so the not-approved icon is visible while IsApproved is false; the next
            // line does the same for IsPublished and the invisible icon.
            statusBar.Children.Add(CreateStatusIcon("IsApproved", "LanneVan.Resources.Images.color.not_approved", inverseBoolConverter));
            statusBar.Children.Add(CreateStatusIcon("IsPublished", "LanneVan.Resources.Images.color.invisible", inverseBoolConverter));
            statusBar.Children.Add(CreateStatusIcon("IsHunt", "LanneVan.Resources.Images.color.hunt"));
            statusBar.Children.Add(CreateStatusIcon("IsSelfOffer", "LanneVan.Resources.Images.color.ssop"));
            statusBar.Children.Add(CreateStatusIcon("IsCategoryMissing", "LanneVan.Resources.Images.color.category"));
            statusBar.Children.Add(CreateStatusIcon("IsTagsMissing", "LanneVan.Resources.Images.color.tag"));
            statusBar.Children.Add(CreateStatusIcon("IsPriceMissing", "LanneVan.Resources.Images.color.price"));
            statusBar.Children.Add(CreateStatusIcon("IsNoteMissing", "LanneVan.Resources.Images.color.note"));
            statusBar.Children.Add(CreateStatusIcon("IsImageMissing", "LanneVan.Resources.Images.color.image"));
            statusBar.Children.Add(CreateStatusIcon("IsDimensionMissing", "LanneVan.Resources.Images.color.dimension"));
            statusBar.Children.Add(CreateStatusIcon("IsDiscount", "LanneVan.Resources.Images.color.discount"));
            statusBar.Children.Add(CreateStatusIcon("IsFeatured", "LanneVan.Resources.Images.color.star_color"));
            statusBar.Children.Add(CreateStatusIcon("IsFixedPrice", "LanneVan.Resources.Images.color.fixedprice"));
            statusBar.Children.Add(CreateStatusIcon("IsWholesale", "LanneVan.Resources.Images.color.wholesale"));
            statusBar.Children.Add(CreateStatusIcon("IsSpecialOffer", "LanneVan.Resources.Images.color.special_offer"));
            statusBar.Children.Add(CreateStatusIcon("IsCustomVisible", "LanneVan.Resources.Images.color.user_group_96px"));
            grid.Children.Add(statusBar);

            // The placeholder and the thumbnail use this one converter on the same ThumbPath
            // binding and differ only in the parameter, so the converter decides which of the two
            // is visible.
            var imageIsVisibleConverter = (IValueConverter)GetTemplateResource("prodImageIsVisibleConverter");

            // Placeholder shown when the product has no picture
            var placeholderImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            // Both images sit in the same cell, rows 0 and 1 of column 0, stacked on top of each
            // other.
            Grid.SetRow(placeholderImage, 0);
            Grid.SetRowSpan(placeholderImage, 2);
            Grid.SetColumn(placeholderImage, 0);
            placeholderImage.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
            placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Picture.ThumbPath", converter: imageIsVisibleConverter, converterParameter: "False"));
            // The placeholder's source is a fixed resource set once, not bound.
            placeholderImage.Source = LoadMultiResourceImage("LanneVan.Resources.Images.products");
            grid.Children.Add(placeholderImage);

            var thumbImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            Grid.SetRow(thumbImage, 0);
            Grid.SetRowSpan(thumbImage, 2);
            Grid.SetColumn(thumbImage, 0);
            thumbImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Picture.ThumbPath", converter: imageIsVisibleConverter, converterParameter: "True"));
            // The thumbnail's source comes from ThumbPath passed through the prodImageConverter
            // resource.
            thumbImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                new Binding("Picture.ThumbPath", converter: (IValueConverter)GetTemplateResource("prodImageConverter")));
            grid.Children.Add(thumbImage);

            var nameLabel = new Tellenex.Xam.Controls.Label
            {
                FontSize = 16,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Start
            };
            // The name spans rows 0 and 1 across columns 1 and 2, so it shares row 1 of column 2
            // with the article code placed below, which is pushed to the end horizontally.
            Grid.SetRow(nameLabel, 0);
            Grid.SetRowSpan(nameLabel, 2);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            grid.Children.Add(nameLabel);

            var articleCodeLabel = new Tellenex.Xam.Controls.Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(articleCodeLabel, 1);
            Grid.SetColumn(articleCodeLabel, 2);
            Grid.SetColumnSpan(articleCodeLabel, 2);
            articleCodeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "ArticleCode");
            grid.Children.Add(articleCodeLabel);

            var priceLabel = new Tellenex.Xam.Controls.Label
            {
                FontFamily = "SemiBold",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The price shares the bottom row with the status bar, taking columns 2 and 3, which
            // overlaps the status bar's span in column 2.
            Grid.SetRow(priceLabel, 2);
            Grid.SetColumn(priceLabel, 2);
            Grid.SetColumnSpan(priceLabel, 2);
            priceLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                new Binding("Price", converter: (IValueConverter)GetTemplateResource("Currency")));
            grid.Children.Add(priceLabel);

            var optionsButton = new ToolButton
            {
                HeightRequest = 30,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(optionsButton, 0);
            Grid.SetRowSpan(optionsButton, 2);
            Grid.SetColumn(optionsButton, 3);
            // Padding of 5 on the right only keeps the icon off the frame's right edge.
            optionsButton.SetValue(ImageButton.PaddingProperty, new Thickness(0, 0, 5, 0));
            optionsButton.SetValue(ToolButton.AspectProperty, Aspect.AspectFit);
            // Each built view subscribes the page's btnOptions_Clicked, so the handler is reached
            // from every product entry created here.
            optionsButton.Clicked += btnOptions_Clicked;
            // The markup extension is called directly with a null service provider to get an
            // ImageSource in code; this icon uses ImageResourceExtension while the others go
            // through ImageMultiResourceExtension.
            optionsButton.Source = (ImageSource)((Xamarin.Forms.Xaml.IMarkupExtension)new ImageResourceExtension
            {
                Source = "LanneVan.Resources.Images.color.options_icon_dark"
            }).ProvideValue(null);
            grid.Children.Add(optionsButton);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Makes a 25 by 25 icon whose visibility is bound to visibilityPath; with no converter the
        /// bound value is used as the IsVisible boolean directly.
        /// </summary>
        private Tellenex.Xam.Controls.Image CreateStatusIcon(string visibilityPath, string imageResource, IValueConverter converter = null)
        {
            var icon = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 25,
                WidthRequest = 25
            };
            icon.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: converter));
            // The source is fixed per icon; only visibility changes with the bound item.
            icon.Source = LoadMultiResourceImage(imageResource);
            return icon;
        }

        /// <summary>
        /// Static helper that turns a resource name into an ImageSource through
        /// ImageMultiResourceExtension, called outside XAML with no service provider.
        /// </summary>
        private static ImageSource LoadMultiResourceImage(string source)
        {
            return (ImageSource)((Xamarin.Forms.Xaml.IMarkupExtension)new ImageMultiResourceExtension
            {
                Source = source
            }).ProvideValue(null);
        }

        /// <summary>
        /// Looks a key up in the page's Resources first and falls back to the application's
        /// resources, so a page can override an application-wide converter.
        /// </summary>
        private object GetTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The dictionary indexer throws when the key is absent rather than returning null, so
            // every key requested here must exist at page or application level.
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
