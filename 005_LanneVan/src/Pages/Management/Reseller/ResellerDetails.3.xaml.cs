/*
 * Builds in code the template for one employee entry on the reseller details page. It is a framed
 * two-row grid with the bound name and job title, plus a row of status icons above a row of
 * contact icons. Each icon's IsVisible is bound to one property of the bound item. Contact icons
 * route that binding through a converter looked up by key, first in the page's resources and then
 * in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Reseller
{
	public partial class ResellerDetails : ContentPage
	{
		/// <summary>
		/// Each call creates a new set of controls, and all bindings resolve against the
		/// BindingContext that the returned Frame receives.
		/// </summary>
		private object LoadEmployeeTemplate()
		{
			var grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition());
			grid.RowDefinitions.Add(new RowDefinition());
			// The grid has only one column, so the labels and icon stacks all sit in column 0. The
			// stacks overlap the labels and are pushed to the right edge by EndAndExpand.
			grid.ColumnDefinitions.Add(new ColumnDefinition());

			var nameLabel = new Tellenex.Xam.Controls.Label
			{
				FontFamily = "SemiBold",
				FontSize = 18,
				LineBreakMode = LineBreakMode.NoWrap,
				VerticalTextAlignment = TextAlignment.Center
			};
			nameLabel.SetBinding(Label.TextProperty, new Binding("GoodName"));
			Grid.SetRow(nameLabel, 0);
			Grid.SetColumn(nameLabel, 0);
			grid.Children.Add(nameLabel);

			var jobTitleLabel = new Label
			{
				FontSize = 16,
				VerticalTextAlignment = TextAlignment.Center
			};
			jobTitleLabel.SetBinding(Label.TextProperty, new Binding("JobTitle"));
			Grid.SetRow(jobTitleLabel, 1);
			Grid.SetColumn(jobTitleLabel, 0);
			grid.Children.Add(jobTitleLabel);

			var statusIcons = new StackLayout
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			// No column is set, so it takes the default of column 0 and shares row 0 with the name
			// label.
			Grid.SetRow(statusIcons, 0);
			statusIcons.Children.Add(CreateStatusIcon("IsEmpInvited", "LanneVan.Resources.Images.color.invited"));
			statusIcons.Children.Add(CreateStatusIcon("IsAdmin", "LanneVan.Resources.Images.color.company_manager"));
			statusIcons.Children.Add(CreateStatusIcon("IsSuspended", "LanneVan.Resources.Images.color.suspended"));
			statusIcons.Children.Add(CreateStatusIcon("IsDefault", "LanneVan.Resources.Images.color.star_color"));
			statusIcons.Children.Add(CreateStatusIcon("HasCustomPermissions", "LanneVan.Resources.Images.color.custom_permissions"));
			grid.Children.Add(statusIcons);

			var contactIcons = new StackLayout
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Orientation = StackOrientation.Horizontal
			};
			Grid.SetRow(contactIcons, 1);
			contactIcons.Children.Add(CreateContactIcon("Email", "LanneVan.Resources.Images.color.email"));
			contactIcons.Children.Add(CreateContactIcon("PhoneLand", "LanneVan.Resources.Images.color.office_phone"));
			contactIcons.Children.Add(CreateContactIcon("PhoneWhatsApp", "LanneVan.Resources.Images.color.whatsapp"));
			contactIcons.Children.Add(CreateContactIcon("PhoneMobile", "LanneVan.Resources.Images.color.mobile_phone"));
			contactIcons.Children.Add(CreateContactIcon("WeChat", "LanneVan.Resources.Images.color.wechat"));
			grid.Children.Add(contactIcons);

			return new Frame
			{
				Padding = new Thickness(5, 2, 5, 5),
				CornerRadius = 5,
				HasShadow = false,
				Content = grid
			};
		}

		private Tellenex.Xam.Controls.Image CreateStatusIcon(string visibilityPath, string resource)
		{
			// With no converter, the bound property's value drives visibility directly.
			var image = CreateIcon(resource, new Binding(visibilityPath));
			image.HorizontalOptions = LayoutOptions.End;
			return image;
		}

		private Tellenex.Xam.Controls.Image CreateContactIcon(string visibilityPath, string resource)
		{
			// If neither resource dictionary holds the key, the converter is null and the binding
			// passes the raw value to IsVisible.
			var converter = FindConverter("hideifnullconverter");
			return CreateIcon(resource, new Binding(visibilityPath, converter: converter, converterParameter: "True"));
		}

		private static Tellenex.Xam.Controls.Image CreateIcon(string resource, Binding visibility)
		{
			var image = new Tellenex.Xam.Controls.Image
			{
				HeightRequest = 30,
				WidthRequest = 30
			};
			image.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFit);
			image.SetBinding(VisualElement.IsVisibleProperty, visibility);
			image.Source = LoadImage(resource);
			return image;
		}

		private static ImageSource LoadImage(string resource)
		{
			var extension = new ImageMultiResourceExtension { Source = resource };
			// ProvideValue is given a null service provider. The cast throws InvalidCastException
			// if the extension returns something that is not an ImageSource.
			return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
		}

		private IValueConverter FindConverter(string key)
		{
			object value;
			// A page-level entry wins over the application one. If the key maps to a non-converter
			// object, the result is null rather than falling through.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as IValueConverter;
			return null;
		}
	}
}
