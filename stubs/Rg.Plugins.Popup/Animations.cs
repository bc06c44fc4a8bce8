// Stand-in for Rg.Plugins.Popup: popup animations (headless: they finish at once) and their EasingTypeConverter.
using System;
using System.Reflection;
using Rg.Plugins.Popup.Converters.TypeConverters;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Empty in this stub, whereas the library's IPopupAnimation declares Preparing, Disposing,
    /// Appearing and Disappearing, which run the animation.
    /// </summary>
    public interface IPopupAnimation
    {
    }

    public class FadeAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;

        [TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingIn { get; set; } = Easing.Linear;

        [TypeConverter(typeof(EasingTypeConverter))]
        public Easing EasingOut { get; set; } = Easing.Linear;
    }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    public class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var name = value?.Trim() ?? "";
            if (name.StartsWith("Easing.", StringComparison.Ordinal))
                name = name.Substring("Easing.".Length);
            var field = typeof(Easing).GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field?.GetValue(null) is Easing easing)
                return easing;
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Easing)}");
        }
    }
}
