// Stand-in for Xamarin.Forms: platform-specifics configuration (values stored, nothing drawn) (headless).
namespace Xamarin.Forms
{
	public interface IConfigPlatform { }

	public interface IConfigElement<out T> where T : Element
	{
		T Element { get; }
	}

	public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
		where TPlatform : IConfigPlatform where TElement : Element
	{
	}

	public interface IElementConfiguration<out TElement> where TElement : Element
	{
		IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
	}

	internal sealed class PlatformConfigurationRegistry<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
		where TPlatform : IConfigPlatform where TElement : Element
	{
		public PlatformConfigurationRegistry(TElement element) { Element = element; }
		public TElement Element { get; }
	}
}

namespace Xamarin.Forms.PlatformConfiguration
{
	public sealed class iOS : IConfigPlatform { }
	public sealed class Android : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
	using FormsElement = Xamarin.Forms.Page;

	public static class Page
	{
		/// <summary>
		/// Here the value is only stored and read back through these helpers. In Xamarin.Forms on
		/// iOS, setting it to true makes the page's padding follow the safe-area insets.
		/// </summary>
		public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.Create("UseSafeArea", typeof(bool), typeof(Page), false);

		public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
		public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);

		public static IPlatformElementConfiguration<iOS, FormsElement> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
		{
			SetUseSafeArea(config.Element, value);
			return config;
		}

		public static bool UsingSafeArea(this IPlatformElementConfiguration<iOS, FormsElement> config) => GetUseSafeArea(config.Element);
	}
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
	public static class Page
	{
	}
}
