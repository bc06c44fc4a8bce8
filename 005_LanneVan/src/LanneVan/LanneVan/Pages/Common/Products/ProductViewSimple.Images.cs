/*
 * Builds a data template whose images are 250 by 250, aspect-filled and bound to each item's
 * BigPath through a converter that is looked up first in the page's resources, then in the
 * application's.
 */
namespace LanneVan.Pages.Common.Products
{
	using Xamarin.Forms;

	public partial class ProductViewSimple : ContentPage
	{
		#region business methods

		private DataTemplate CreateImageTemplate()
		{
			return new DataTemplate(() =>
			{
				var image = new Tellenex.Xam.Controls.Image();
				image.SetValue(Tellenex.Xam.Controls.Image.AspectProperty, Aspect.AspectFill);
				image.HeightRequest = 250d;
				// A missing or non-converter resource gives a null converter, so BigPath is bound
				// unconverted.
				image.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("BigPath", converter: this.FindResource("prodImageConverter") as IValueConverter));
				image.WidthRequest = 250d;
				return image;
			});
		}

		/// <summary>
		/// Page resources win over application ones on a shared key; null comes back when neither
		/// holds it.
		/// </summary>
		private object FindResource(string key)
		{
			object value;
			if (this.Resources != null && this.Resources.TryGetValue(key, out value))
			{
				return value;
			}

			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}

			return null;
		}
		#endregion
	}
}
