/*
 * Builds the list's load-more row: a grid holding one red, vertically centred indicator.
 */
using Xamarin.Forms;

using Syncfusion.ListView.XForms;


namespace LanneVan.Pages.Reseller.ContentViews
{
    public partial class ResellerView_Products : ContentView
    {
		#region private code

		// indicator shown while more products are being loaded
		private DataTemplate CreateLoadMoreTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new Grid();

				var indicator = new LoadMoreIndicator
				{
					VerticalOptions = LayoutOptions.Center,
					Color = Color.Red
				};
				// Both bindings read IsBusy from the inherited binding context, so the indicator
				// runs only while it is visible and is hidden once loading stops.
				indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
				indicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

				layout.Children.Add(indicator);
				return layout;
			});
		}

		#endregion
	}
}
