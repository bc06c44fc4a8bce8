/*
 * Builds, in code, the view for one payment type entry: a rounded Frame holding a Grid with the
 * bound name, an icon tied to IsEnabled, an options button that carries the item's ID, and a row
 * of up to three group names plus a count of further groups. Every binding is relative, so the
 * returned view takes its values from whatever BindingContext it is given. Converters are looked
 * up by key through FindStaticResource, which checks the page's own resources before the
 * application's. Those keys must therefore exist in one of the two before LoadDataTemplate runs.
 */
using LanneVan.CustomControls;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.PaymentTypes
{
	public partial class PaymentTypeManagement : ContentPage
	{
		public PaymentTypeManagement ()
		{
			// Loads the XAML part of the page, including any resources declared there, which
			// FindStaticResource searches first.
			InitializeComponent ();
		}

		/// <summary>
		/// Each call builds a new control tree, so every item gets its own controls rather than
		/// sharing one set.
		/// </summary>
		private object LoadDataTemplate()
		{
			var frame = new Frame
			{
				Padding = new Thickness(10),
				CornerRadius = 5f,
				HasShadow = false
			};
			// A dynamic resource, unlike a fixed value, makes the background follow later
			// replacements of the FrameColor entry.
			frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameColor");

			var grid = new Grid();
			// The two equal star rows hold the name on top and the group list below; the fixed 20
			// and 40 columns hold the icon and the button, which span both rows.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

			var nameLabel = new Tellenex.Xam.Controls.Label
			{
				AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
				FontFamily = "Medium",
				FontSize = 16,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalTextAlignment = TextAlignment.Center
			};
			nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
			Grid.SetRow(nameLabel, 0);
			Grid.SetColumn(nameLabel, 0);
			grid.Children.Add(nameLabel);

			var disabledImage = new Tellenex.Xam.Controls.TintedImage
			{
				Aspect = Aspect.AspectFit,
				HeightRequest = 20,
				WidthRequest = 20
			};
			// The icon's visibility is derived from IsEnabled through the converter, so no
			// separate flag on the item is needed.
			disabledImage.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("IsEnabled", converter: (IValueConverter)FindStaticResource("inverseBoolConverter")));
			disabledImage.Source = (ImageSource)new ImageMultiResourceExtension
			{
				Source = "LanneVan.Resources.Images.color.invisible"
			}.ProvideValue(null);
			Grid.SetRow(disabledImage, 0);
			Grid.SetRowSpan(disabledImage, 2);
			Grid.SetColumn(disabledImage, 1);
			grid.Children.Add(disabledImage);

			var btnListOption = new Tellenex.Xam.Controls.ToolButton
			{
				Padding = new Thickness(5),
				Aspect = Aspect.AspectFit,
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Center
			};
			btnListOption.Clicked += btnListOption_Clicked;
			// Binding the parameter to ID lets the shared Clicked handler tell which item's button
			// was pressed.
			btnListOption.SetBinding(ImageButton.CommandParameterProperty, new Binding("ID"));
			btnListOption.Source = (ImageSource)new ImageResourceExtension
			{
				Source = "LanneVan.Resources.Images.color.options_icon_short"
			}.ProvideValue(null);
			Grid.SetRow(btnListOption, 0);
			Grid.SetRowSpan(btnListOption, 2);
			Grid.SetColumn(btnListOption, 2);
			grid.Children.Add(btnListOption);

			// Spacing 0 leaves all gaps between group names to the separator text held inside the
			// labels.
			var groupsLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0
			};
			Grid.SetRow(groupsLayout, 1);
			Grid.SetColumn(groupsLayout, 0);

			var firstGroupLabel = new MultiLabel { FontSize = 14 };
			firstGroupLabel.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("GroupsCount.FirstGroup", converter: (IValueConverter)FindStaticResource("hideifnullconverter"), converterParameter: "true"));
			firstGroupLabel.SetBinding(MultiLabel.Value1Property, new Binding("GroupsCount.FirstGroup"));
			groupsLayout.Children.Add(firstGroupLabel);

			var secondGroupLabel = new MultiLabel { FontSize = 14 };
			secondGroupLabel.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("GroupsCount.SecondGroup", converter: (IValueConverter)FindStaticResource("hideifnullconverter"), converterParameter: "true"));
			// The fixed ", " comes before the bound name, so only the second and third labels
			// carry a separator and the first starts the list without one.
			secondGroupLabel.SetValue(MultiLabel.Value1Property, ", ");
			secondGroupLabel.SetBinding(MultiLabel.Value2Property, new Binding("GroupsCount.SecondGroup"));
			groupsLayout.Children.Add(secondGroupLabel);

			var thirdGroupLabel = new MultiLabel { FontSize = 14 };
			thirdGroupLabel.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("GroupsCount.ThirdGroup", converter: (IValueConverter)FindStaticResource("hideifnullconverter"), converterParameter: "true"));
			thirdGroupLabel.SetValue(MultiLabel.Value1Property, ", ");
			thirdGroupLabel.SetBinding(MultiLabel.Value2Property, new Binding("GroupsCount.ThirdGroup"));
			groupsLayout.Children.Add(thirdGroupLabel);

			var moreGroupsLabel = new MultiLabel { FontSize = 14 };
			moreGroupsLabel.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("GroupsCount.GroupsCount", converter: (IValueConverter)FindStaticResource("hideifnullzeroconverter"), converterParameter: "true"));
			moreGroupsLabel.SetValue(MultiLabel.Value1Property, " ");
			moreGroupsLabel.SetValue(MultiLabel.Value2Property, "and ");
			moreGroupsLabel.SetBinding(MultiLabel.Value3Property, new Binding("GroupsCount.GroupsCount"));
			moreGroupsLabel.SetValue(MultiLabel.Value4Property, " ");
			moreGroupsLabel.SetValue(MultiLabel.Value5Property, "more..");
			groupsLayout.Children.Add(moreGroupsLabel);

			grid.Children.Add(groupsLayout);

			frame.Content = grid;
			return frame;
		}

		private object FindStaticResource(string key)
		{
			// Page resources win over application resources with the same key; the null check
			// covers a page whose XAML declared none.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// A key found in neither dictionary is not caught here, so a misspelled key fails at
			// this call.
			return Application.Current.Resources[key];
		}
	}
}
