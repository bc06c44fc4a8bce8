/*
 * Builds the row views for lists in the products filter admin view. Each `LoadDataTemplate`
 * returns a new two-column Grid whose first, star-sized column holds a Label bound to the row's
 * `Name`. The checked variant also puts a check image in its second column, so selected rows can
 * be told apart from plain ones. `NameItemTemplate` and `OtherNameItemTemplate` build the same
 * layout.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Extended;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs;
using Syncfusion.SfNumericTextBox.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using LanneVan.Models;
using Forms9Patch;
using Syncfusion.SfPicker.XForms;
using Rg.Plugins.Popup.Extensions;
using Microsoft.AppCenter.Analytics;
using Plugin.LocalNotifications;
using Syncfusion.XForms.Buttons;

namespace LanneVan.Pages.Management.ContentViews
{
	public partial class AdminView_ProductsFilter : Xamarin.Forms.ContentView, IContentView
	{
		private sealed partial class NameItemTemplate
		{
			/// <summary>
			/// A new Grid is built on every call, so rows never share view instances. The 20-unit
			/// second column stays empty and reserves a right-hand gap.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var grid = new Xamarin.Forms.Grid();
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20) });

				var label = new Xamarin.Forms.Label
				{
					Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0),
					FontSize = 18
				};
				Xamarin.Forms.Grid.SetColumn(label, 0);
				// The binding path is resolved against whatever `BindingContext` the row receives.
				// An item without a `Name` property leaves the label blank rather than failing.
				label.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
				label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				grid.Children.Add(label);
				return grid;
			}
		}

		private sealed class CheckedNameItemTemplate
		{
			internal object[] parentValues;

			internal AdminView_ProductsFilter root;

			public CheckedNameItemTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				var grid = new Xamarin.Forms.Grid();
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
				// The 40-unit width matches the image's 40 by 40 size request, so the check icon
				// fills its column without being clipped.
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(40) });

				var label = new Xamarin.Forms.Label
				{
					Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0),
					FontSize = 18
				};
				Xamarin.Forms.Grid.SetColumn(label, 0);
				label.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
				label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				grid.Children.Add(label);

				var image = new Forms9Patch.Image
				{
					Margin = new Xamarin.Forms.Thickness(0, 0, 10, 0),
					Fill = Forms9Patch.Fill.Fill,
					HeightRequest = 40
				};
				Xamarin.Forms.Grid.SetColumn(image, 1);
				// The image is loaded from the assembly that contains this template type. The
				// resource therefore must be embedded in that same assembly.
				image.Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(CheckedNameItemTemplate).GetTypeInfo().Assembly);
				image.WidthRequest = 40;
				grid.Children.Add(image);
				return grid;
			}
		}

		private sealed class OtherNameItemTemplate
		{
			internal object[] parentValues;

			internal AdminView_ProductsFilter root;

			public OtherNameItemTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				// This layout is the same as `NameItemTemplate`'s: a star label column plus an
				// empty 20-unit column. A change to one usually needs the same change in the
				// other.
				var grid = new Xamarin.Forms.Grid();
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition());
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20) });

				var label = new Xamarin.Forms.Label
				{
					Margin = new Xamarin.Forms.Thickness(10, 0, 0, 0),
					FontSize = 18
				};
				Xamarin.Forms.Grid.SetColumn(label, 0);
				label.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
				label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				grid.Children.Add(label);
				return grid;
			}
		}

		private sealed partial class ListItemTemplate
		{
			internal object[] parentValues;

			internal AdminView_ProductsFilter root;

			public ListItemTemplate()
			{
			}
		}
	}
}
