/*
 * Builds in code the visual tree for one category tile: a rounded, shadowless frame holding a
 * two-row grid, with an icon area on top and the item's name below. LoadDataTemplate creates each
 * element, sets its layout and theme values, binds it to CategoryIcon and Name, and nests children
 * bottom-up before returning the frame. For each markup extension it uses, CreateServiceProvider
 * supplies the target property, the shared name scope, and the chain of the object, its ancestors
 * and parentValues.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanneVan.Pages.Customer.ContentViews
{
	public partial class CustomerView_Home : ContentView
	{
		private sealed partial class CategoryItemTemplate
		{
			/// <summary>
			/// Each call returns a new Frame with its own child elements, so tiles share no
			/// elements.
			/// </summary>
			internal object LoadDataTemplate()
			{
				NameScope nameScope = new NameScope();
				Frame resource16Id = new Frame();
				// The name scope is attached to the root so lookups made from any descendant
				// resolve against this tile.
				NameScope.SetNameScope(resource16Id, nameScope);
				resource16Id.Padding = 5;
				// A dynamic resource keeps the colour tied to the key, so a later resource change
				// updates tiles that already exist.
				resource16Id.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
				resource16Id.CornerRadius = 5;
				resource16Id.HasShadow = false;
				Grid resource17Id = new Grid();
				// Rows are fixed at 80 and 40, which leaves room for the 75-high images in row 0
				// and two label lines in row 1.
				resource17Id.RowDefinitions.Add(new RowDefinition
				{
					Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80")
				});
				resource17Id.RowDefinitions.Add(new RowDefinition
				{
					Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")
				});
				StackLayout resource18Id = new StackLayout();
				resource18Id.SetValue(Grid.RowProperty, 0);
				Tellenex.Xam.Controls.TintedImage resource19Id = new Tellenex.Xam.Controls.TintedImage();
				resource19Id.Aspect = Aspect.AspectFit;
				resource19Id.HeightRequest = 75;
				// Both images bind visibility to CategoryIcon through the same converter, this one
				// with parameter "False" and the other with "True". That converter alone decides
				// which image shows.
				resource19Id.SetBinding(VisualElement.IsVisibleProperty, new Binding
				{
					Converter = (IValueConverter)new StaticResourceExtension
					{
						Key = "prodImageIsVisibleConverter"
					}.ProvideValue(CreateServiceProvider(typeof(BindingExtension).GetProperty("Converter"), nameScope,
						new BindingExtension(),
						resource19Id,
						resource18Id,
						resource17Id,
						resource16Id)),
					ConverterParameter = "False",
					Path = "CategoryIcon"
				});
				resource19Id.Source = (ImageSource)new ImageMultiResourceExtension
				{
					Source = "LanneVan.Resources.Images.products"
				}.ProvideValue(CreateServiceProvider(Tellenex.Xam.Controls.TintedImage.SourceProperty, nameScope,
					resource19Id,
					resource18Id,
					resource17Id,
					resource16Id));
				resource19Id.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
				resource19Id.WidthRequest = 75;
				resource18Id.Children.Add((View)resource19Id);
				Tellenex.Xam.Controls.Image resource20Id = new Tellenex.Xam.Controls.Image();
				resource20Id.HeightRequest = 75;
				resource20Id.SetBinding(VisualElement.IsVisibleProperty, new Binding
				{
					Converter = (IValueConverter)new StaticResourceExtension
					{
						Key = "prodImageIsVisibleConverter"
					}.ProvideValue(CreateServiceProvider(typeof(BindingExtension).GetProperty("Converter"), nameScope,
						new BindingExtension(),
						resource20Id,
						resource18Id,
						resource17Id,
						resource16Id)),
					ConverterParameter = "True",
					Path = "CategoryIcon"
				});
				// Unlike the tinted image, which has a fixed source, this image's source comes
				// from CategoryIcon through the converter keyed "FromResource".
				resource20Id.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding
				{
					Converter = (IValueConverter)new StaticResourceExtension
					{
						Key = "FromResource"
					}.ProvideValue(CreateServiceProvider(typeof(BindingExtension).GetProperty("Converter"), nameScope,
						new BindingExtension(),
						resource20Id,
						resource18Id,
						resource17Id,
						resource16Id)),
					Path = "CategoryIcon"
				});
				resource20Id.WidthRequest = 75;
				resource18Id.Children.Add((View)resource20Id);
				resource17Id.Children.Add((View)resource18Id);
				Tellenex.Xam.Controls.Label resource21Id = new Tellenex.Xam.Controls.Label();
				resource21Id.SetValue(Grid.RowProperty, 1);
				resource21Id.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines;
				resource21Id.SetValue(Tellenex.Xam.Controls.Label.FontFamilyProperty, "Medium");
				resource21Id.SetValue(Tellenex.Xam.Controls.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("15"));
				resource21Id.SetValue(Tellenex.Xam.Controls.Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
				// With MaxLines 2, a longer name is cut at the end of the second line.
				resource21Id.SetValue(Tellenex.Xam.Controls.Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
				resource21Id.SetValue(Tellenex.Xam.Controls.Label.MaxLinesProperty, 2);
				resource21Id.SetBinding(Tellenex.Xam.Controls.Label.TextProperty, new Binding
				{
					Path = "Name"
				});
				resource17Id.Children.Add((View)resource21Id);
				// The grid becomes the frame's content only after all its children are added.
				resource16Id.Content = (View)resource17Id;
				return resource16Id;
			}

			IServiceProvider CreateServiceProvider(object targetProperty, INameScope nameScope, params object[] objectAndParents)
			{
				// Passed objects come first, then parentValues. Three objects with two parent
				// values give five entries, ordered from the target outward.
				object[] values = new object[objectAndParents.Length + parentValues.Length];
				Array.Copy(objectAndParents, values, objectAndParents.Length);
				Array.Copy(parentValues, 0, values, objectAndParents.Length, parentValues.Length);
				SimpleValueTargetProvider valueTargetProvider = new SimpleValueTargetProvider(values, targetProperty, nameScope);
				XamlServiceProvider serviceProvider = new XamlServiceProvider();
				// One provider object is registered under both interfaces, so value-target and
				// reference lookups see the same chain and scope.
				serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
				serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
				return serviceProvider;
			}
		}
	}
}
