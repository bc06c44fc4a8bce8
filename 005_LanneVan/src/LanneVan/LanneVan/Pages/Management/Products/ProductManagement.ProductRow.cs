/*
 * Builds, in code, the visual tree for one product row of the management list: a frame holding a
 * grid with a thumbnail, name, article code, price, an options button and a strip of status icons.
 * LoadDataTemplate creates each control and binds it to properties of the row's binding context.
 * CreateFlag and FromMultiResource produce the small icons. FindResource looks up converters in
 * the page's resources before the application's. The options button forwards clicks to the page
 * through `root`, so `root` must be set before the template is loaded.
 */
using System;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
	public partial class ProductManagement : ContentPage
	{
		private sealed partial class ProductItemTemplate
		{
			/// <summary>
			/// Returns the finished Frame as object. Each call builds a new, independent tree, so
			/// every row gets its own controls and bindings.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Frame frame = new Frame();
				// A fresh name scope per row lets the name "frame" be registered in every row
				// without clashing with other rows.
				NameScope nameScope = new NameScope();
				NameScope.SetNameScope(frame, nameScope);
				((INameScope)nameScope).RegisterName("frame", frame);
				// A newly created Frame has no StyleId, so the name is applied here; the check
				// only keeps a value that was already set.
				if (frame.StyleId == null)
				{
					frame.StyleId = "frame";
				}
				frame.Margin = new Thickness(1.0);
				frame.Padding = new Thickness(5.0);
				frame.CornerRadius = 4f;
				frame.HasShadow = false;

				// The two fixed columns take 100 units and the rest splits 2:3 between the star
				// columns. With 360 units, column 1 gets 104 and column 2 gets 156. The three rows
				// share the height equally.
				Grid grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60.0) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.0, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40.0) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

				// The status strip fills the bottom row across the first three columns. Spacing 0
				// lets the ID and the 25-unit icons sit edge to edge, and hidden icons take no
				// room.
				StackLayout stacking = new StackLayout();
				Grid.SetRow(stacking, 2);
				Grid.SetColumn(stacking, 0);
				Grid.SetColumnSpan(stacking, 3);
				stacking.Orientation = StackOrientation.Horizontal;
				stacking.Spacing = 0.0;

				Xamarin.Forms.Label idLabel = new Xamarin.Forms.Label();
				idLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Xamarin.Forms.Label));
				idLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "ID");
				stacking.Children.Add(idLabel);

				stacking.Children.Add(CreateFlag(new Binding("HasWarning"), "LanneVan.Resources.Images.color.warning"));
				// IsApproved and IsPublished go through the resource keyed inverseBoolConverter,
				// unlike the other flags, which bind their flag straight to visibility.
				stacking.Children.Add(CreateFlag(new Binding("IsApproved", converter: (IValueConverter)FindResource("inverseBoolConverter")), "LanneVan.Resources.Images.color.not_approved"));
				stacking.Children.Add(CreateFlag(new Binding("IsPublished", converter: (IValueConverter)FindResource("inverseBoolConverter")), "LanneVan.Resources.Images.color.invisible"));
				stacking.Children.Add(CreateFlag(new Binding("IsHunt"), "LanneVan.Resources.Images.color.hunt"));
				stacking.Children.Add(CreateFlag(new Binding("IsSelfOffer"), "LanneVan.Resources.Images.color.ssop"));
				stacking.Children.Add(CreateFlag(new Binding("IsCategoryMissing"), "LanneVan.Resources.Images.color.category"));
				stacking.Children.Add(CreateFlag(new Binding("IsTagsMissing"), "LanneVan.Resources.Images.color.tag"));
				stacking.Children.Add(CreateFlag(new Binding("IsPriceMissing"), "LanneVan.Resources.Images.color.price"));
				stacking.Children.Add(CreateFlag(new Binding("IsNoteMissing"), "LanneVan.Resources.Images.color.note"));
				stacking.Children.Add(CreateFlag(new Binding("IsImageMissing"), "LanneVan.Resources.Images.color.image"));
				stacking.Children.Add(CreateFlag(new Binding("IsDimensionMissing"), "LanneVan.Resources.Images.color.dimension"));
				stacking.Children.Add(CreateFlag(new Binding("IsDiscount"), "LanneVan.Resources.Images.color.discount"));
				stacking.Children.Add(CreateFlag(new Binding("IsFeatured"), "LanneVan.Resources.Images.color.star_color"));
				stacking.Children.Add(CreateFlag(new Binding("IsFixedPrice"), "LanneVan.Resources.Images.color.fixedprice"));
				stacking.Children.Add(CreateFlag(new Binding("IsWholesale"), "LanneVan.Resources.Images.color.wholesale"));
				stacking.Children.Add(CreateFlag(new Binding("IsSpecialOffer"), "LanneVan.Resources.Images.color.special_offer"));
				stacking.Children.Add(CreateFlag(new Binding("IsCustomVisible"), "LanneVan.Resources.Images.color.user_group_96px"));
				grid.Children.Add(stacking);

				// The placeholder and the thumbnail share the same cell, spanning rows 0–1 of
				// column 0. Both bind visibility to Picture.ThumbPath through one converter and
				// differ only in the parameter "False" or "True". Which one shows depends on how
				// that converter reads the parameter.
				Tellenex.Xam.Controls.Image placeholderImage = new Tellenex.Xam.Controls.Image();
				Grid.SetRow(placeholderImage, 0);
				Grid.SetRowSpan(placeholderImage, 2);
				Grid.SetColumn(placeholderImage, 0);
				placeholderImage.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
				placeholderImage.HeightRequest = 75.0;
				placeholderImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "False"));
				placeholderImage.Source = FromMultiResource("LanneVan.Resources.Images.products");
				placeholderImage.WidthRequest = 75.0;
				grid.Children.Add(placeholderImage);

				// Added after the placeholder, so the thumbnail is drawn above it when both are
				// visible. Its source is ThumbPath passed through the prodImageConverter resource.
				Tellenex.Xam.Controls.Image thumbImage = new Tellenex.Xam.Controls.Image();
				Grid.SetRow(thumbImage, 0);
				Grid.SetRowSpan(thumbImage, 2);
				Grid.SetColumn(thumbImage, 0);
				thumbImage.HeightRequest = 75.0;
				thumbImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "True"));
				thumbImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("Picture.ThumbPath", converter: (IValueConverter)FindResource("prodImageConverter")));
				thumbImage.WidthRequest = 75.0;
				grid.Children.Add(thumbImage);

				// The name spans rows 0–1 and columns 1–2, wraps by word and starts at the top. In
				// row 1 it shares column 2 with the article code label.
				Tellenex.Xam.Controls.Label nameLabel = new Tellenex.Xam.Controls.Label();
				Grid.SetRow(nameLabel, 0);
				Grid.SetRowSpan(nameLabel, 2);
				Grid.SetColumn(nameLabel, 1);
				Grid.SetColumnSpan(nameLabel, 2);
				nameLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16.0);
				nameLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, LineBreakMode.WordWrap);
				nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
				nameLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, TextAlignment.Start);
				grid.Children.Add(nameLabel);

				// The article code is right-aligned across columns 2–3 of the middle row, which
				// puts it in the same cells as part of the name and the options button.
				Tellenex.Xam.Controls.Label articleCodeLabel = new Tellenex.Xam.Controls.Label();
				Grid.SetRow(articleCodeLabel, 1);
				Grid.SetColumn(articleCodeLabel, 2);
				Grid.SetColumnSpan(articleCodeLabel, 2);
				articleCodeLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 12.0);
				articleCodeLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.End);
				articleCodeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "ArticleCode");
				articleCodeLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
				grid.Children.Add(articleCodeLabel);

				// The price's text comes from the Currency resource converter applied to Price. It
				// is right-aligned in columns 2–3 of the bottom row, so column 2 overlaps the end
				// of the status strip.
				Tellenex.Xam.Controls.Label priceLabel = new Tellenex.Xam.Controls.Label();
				Grid.SetRow(priceLabel, 2);
				Grid.SetColumn(priceLabel, 2);
				Grid.SetColumnSpan(priceLabel, 2);
				priceLabel.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "SemiBold");
				priceLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, 16.0);
				priceLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.End);
				priceLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, LineBreakMode.WordWrap);
				priceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindResource("Currency")));
				priceLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Center);
				priceLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, TextAlignment.Center);
				grid.Children.Add(priceLabel);

				// The options button sits in the top two rows of the last, 40-unit column. Its
				// click goes to the page's btnOptions_Clicked with the button as sender.
				Tellenex.Xam.Controls.ToolButton toolButton = new Tellenex.Xam.Controls.ToolButton();
				Grid.SetRow(toolButton, 0);
				Grid.SetRowSpan(toolButton, 2);
				Grid.SetColumn(toolButton, 3);
				toolButton.SetValue(ImageButton.PaddingProperty, new Thickness(0.0, 0.0, 5.0, 0.0));
				toolButton.SetValue(Tellenex.Xam.Controls.ToolButton.AspectProperty, Aspect.AspectFit);
				toolButton.Clicked += new EventHandler(root.btnOptions_Clicked);
				toolButton.SetValue(VisualElement.HeightRequestProperty, 30.0);
				toolButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, LayoutOptions.Start);
				toolButton.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_dark" }).ProvideValue(null);
				toolButton.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, LayoutOptions.Start);
				toolButton.SetValue(VisualElement.WidthRequestProperty, 40.0);
				grid.Children.Add(toolButton);

				frame.Content = grid;
				return frame;
			}

			/// <summary>
			/// Makes one 25×25 status icon with a fixed image. Only its visibility is bound, so the
			/// icon shows or hides as the given binding changes.
			/// </summary>
			private static Tellenex.Xam.Controls.Image CreateFlag(BindingBase isVisibleBinding, string resource)
			{
				Tellenex.Xam.Controls.Image image = new Tellenex.Xam.Controls.Image();
				image.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
				image.HeightRequest = 25.0;
				image.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);
				image.Source = FromMultiResource(resource);
				image.WidthRequest = 25.0;
				return image;
			}

			private static ImageSource FromMultiResource(string resource)
			{
				// The extension is given no service provider; it only resolves the named resource
				// into an ImageSource.
				return (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = resource }).ProvideValue(null);
			}

			/// <summary>
			/// Page resources take priority, so a key defined on both the page and the application
			/// resolves to the page's value.
			/// </summary>
			private object FindResource(string key)
			{
				if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
				{
					return value;
				}
				// If the page lacks the key, the application dictionary's indexer is used, and it
				// throws when the key is absent there too. Callers cast the result to
				// IValueConverter, so a value of another type fails at that cast.
				return Application.Current.Resources[key];
			}
		}
	}
}
