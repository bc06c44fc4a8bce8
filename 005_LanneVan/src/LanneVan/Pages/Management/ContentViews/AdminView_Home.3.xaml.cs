/*
 * Code-behind for a XAML-defined content view, compiled ahead of time per the XamlCompilation
 * attribute, whose constructor builds the elements declared in its markup.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Extensions;
using Tellenex.Xam.Dialogs.Dialogs;
using LanneVan.Utils;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
	#region Enums

	#endregion

	#region Supporting Objects

	#endregion

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminView_Home : ContentView
	{
		#region Constants

		#endregion

		#region Events

		#endregion

		#region Properties

		#endregion

		#region Constructors

		public AdminView_Home()
		{
			// This loads the compiled XAML and assigns named elements, so it must run before any
			// code touches them.
			InitializeComponent();
		}

		#endregion

		#region Lifecycle

		#endregion

		#region Public Methods

		#endregion

		#region Event Handlers

		#endregion
	}
}
