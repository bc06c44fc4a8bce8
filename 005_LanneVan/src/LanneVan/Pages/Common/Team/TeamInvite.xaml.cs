/*
 * Backs a XAML-defined page and can build a list item template whose two labels show MenuTitle and
 * Name through a language converter. The converter is looked up in the page's resources first,
 * then in the application's.
 */
using Tellenex.Xam.Controls.Extensions;
using Tellenex.Xam.Dialogs;

using LanneVan.Models;
using LanneVan.Models.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TeamInvite : ContentPage
	{
		public TeamInvite()
		{
			// Loads the XAML-defined page resources, which the converter lookup below reads.
			InitializeComponent();

			Debug.WriteIf(ZenvoVelSettings.VoterSettings.Debug, "In Common.Team.TeamInvite");

		}

		private DataTemplate CreateTeamItemTemplate()
		{
			// The factory runs once per created item, so each item gets its own labels and repeats
			// the converter lookup.
			return new DataTemplate(() =>
			{
				var converter = GetMultiLanguageConverter();

				var titleLabel = new Label
				{
					FontSize = 16,
					LineBreakMode = LineBreakMode.NoWrap,
					TextColor = Color.FromHex("#FAFAFA"),
					VerticalTextAlignment = TextAlignment.Center
				};
				titleLabel.SetBinding(Label.TextProperty, new Binding("MenuTitle", converter: converter));

				var nameLabel = new Label
				{
					FontSize = 14,
					LineBreakMode = LineBreakMode.NoWrap,
					TextColor = Color.FromHex("#FAFAFA"),
					VerticalTextAlignment = TextAlignment.Center
				};
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name", converter: converter));

				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition());
				grid.RowDefinitions.Add(new RowDefinition());
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				grid.Children.Add(titleLabel, 0, 0);
				grid.Children.Add(nameLabel, 0, 1);

				var frame = new Frame
				{
					Padding = new Thickness(5, 2, 5, 5),
					CornerRadius = 5,
					HasShadow = false,
					Content = grid
				};
				// Unlike a fixed color, a dynamic resource updates if that resource is replaced at
				// run time.
				frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

				return frame;
			});
		}

		private IValueConverter GetMultiLanguageConverter()
		{
			// A value under this key that is not a converter returns null without checking the
			// application's resources. A null converter leaves bindings showing raw values.
			if (Resources.TryGetValue("MultiLanguge", out var value))
				return value as IValueConverter;

			if (Application.Current != null && Application.Current.Resources.TryGetValue("MultiLanguge", out value))
				return value as IValueConverter;

			return null;
		}
	}
}
