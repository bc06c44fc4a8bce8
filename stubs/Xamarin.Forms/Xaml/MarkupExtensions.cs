// Stand-in for Xamarin.Forms.Xaml: the built-in markup extensions (Binding, StaticResource, DynamicResource, x:Static, x:Reference, x:Type, OnPlatform, OnIdiom ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Xaml
{
    [ContentProperty(nameof(Path))]
    public sealed class BindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = ".";
        public BindingMode Mode { get; set; } = BindingMode.Default;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public string UpdateSourceEventName { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source)
            {
                UpdateSourceEventName = UpdateSourceEventName,
                FallbackValue = FallbackValue,
                TargetNullValue = TargetNullValue,
            };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Path))]
    public sealed class TemplateBindingExtension : IMarkupExtension<BindingBase>
    {
        public string Path { get; set; } = ".";
        public BindingMode Mode { get; set; } = BindingMode.Default;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, RelativeBindingSource.TemplatedParent);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Mode))]
    public sealed class RelativeSourceExtension : IMarkupExtension<RelativeBindingSource>
    {
        public RelativeBindingSourceMode Mode { get; set; }
        public int AncestorLevel { get; set; } = 1;
        public Type AncestorType { get; set; }

        public RelativeBindingSource ProvideValue(IServiceProvider serviceProvider)
        {
            if (AncestorType != null && Mode != RelativeBindingSourceMode.FindAncestorBindingContext)
                return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, AncestorType, AncestorLevel);
            return new RelativeBindingSource(Mode, AncestorType, AncestorLevel);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Key))]
    public sealed class StaticResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
                throw new XamlParseException("you must specify a key in {StaticResource}", serviceProvider);
            // A null service provider here only yields no parent objects, so the lookup goes on to
            // Application.Current. Xamarin.Forms instead throws ArgumentNullException for a null
            // provider.
            var parents = (serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideParentValues)?.ParentObjects ?? Enumerable.Empty<object>();
            foreach (var parent in parents)
            {
                var resources = parent as ResourceDictionary ?? (parent as VisualElement)?.Resources ?? (parent as Application)?.Resources;
                if (resources != null && resources.TryGetValue(Key, out var value))
                    return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(Key, out var appValue))
                return appValue;
            throw new XamlParseException($"StaticResource not found for key {Key}", serviceProvider);
        }
    }

    [ContentProperty(nameof(Key))]
    public sealed class DynamicResourceExtension : IMarkupExtension<DynamicResource>
    {
        public string Key { get; set; }

        public DynamicResource ProvideValue(IServiceProvider serviceProvider)
        {
            if (Key == null)
                throw new XamlParseException("DynamicResource markup require a key", serviceProvider);
            return new DynamicResource(Key);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Member))]
    public class StaticExtension : IMarkupExtension
    {
        public string Member { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var member = Member?.Trim();
            var dot = member?.LastIndexOf('.') ?? -1;
            if (dot < 0)
                throw new XamlParseException($"Syntax for x:Static is [Member=][prefix:]typeName.staticMemberName", serviceProvider);
            if (!(serviceProvider?.GetService(typeof(IXamlTypeResolver)) is IXamlTypeResolver resolver))
                throw new ArgumentException("No IXamlTypeResolver in IServiceProvider");
            var typeName = member.Substring(0, dot);
            var name = member.Substring(dot + 1);
            if (!resolver.TryResolve(typeName, out var type))
            {
                // Nested types: prefix:Outer.Inner.Member
                var parts = typeName.Split('.');
                if (!resolver.TryResolve(parts[0], out type))
                    throw new XamlParseException($"Type {typeName} not found", serviceProvider);
                foreach (var nested in parts.Skip(1))
                    type = type?.GetNestedType(nested, BindingFlags.Public);
                if (type == null)
                    throw new XamlParseException($"Type {typeName} not found", serviceProvider);
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(null);
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property.GetValue(null);
            }
            throw new XamlParseException($"No static member found for {Member}", serviceProvider);
        }
    }

    [ContentProperty(nameof(Name))]
    public class ReferenceExtension : IMarkupExtension
    {
        public string Name { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));
            var value = (serviceProvider.GetService(typeof(IReferenceProvider)) as IReferenceProvider)?.FindByName(Name);
            if (value != null)
                return value;
            var parents = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideParentValues)?.ParentObjects ?? Enumerable.Empty<object>();
            foreach (var bindable in parents.OfType<BindableObject>())
            {
                value = NameScope.GetNameScope(bindable)?.FindByName(Name);
                if (value != null)
                    return value;
            }
            throw new XamlParseException($"Can not find the object referenced by `{Name}`", serviceProvider);
        }
    }

    [ContentProperty(nameof(TypeName))]
    public class TypeExtension : IMarkupExtension<Type>
    {
        public string TypeName { get; set; }

        public Type ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(TypeName))
                throw new InvalidOperationException("TypeName isn't set.");
            if (!(serviceProvider?.GetService(typeof(IXamlTypeResolver)) is IXamlTypeResolver resolver))
                throw new ArgumentException("No IXamlTypeResolver in IServiceProvider");
            return resolver.Resolve(TypeName, serviceProvider);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class NullExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    [ContentProperty(nameof(Items))]
    public class ArrayExtension : IMarkupExtension<Array>
    {
        public IList Items { get; } = new ArrayList();
        public Type Type { get; set; }

        public Array ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == null)
                throw new InvalidOperationException("Type argument mandatory for x:Array");
            var array = Array.CreateInstance(Type, Items.Count);
            for (var i = 0; i < Items.Count; i++)
                array.SetValue(Items[i], i);
            return array;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Default))]
    public class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object GTK { get; set; }
        public object iOS { get; set; }
        public object macOS { get; set; }
        public object Tizen { get; set; }
        public object UWP { get; set; }
        public object WPF { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A platform property that is null falls back to Default here, so a platform given
            // x:Null still takes Default. If nothing at all is set, this gives null or a default
            // value. Xamarin.Forms marks unset properties with a private sentinel instead, so an
            // explicit null is kept. It throws XamlParseException when no platform and no Default
            // is set. When no value applies, it returns the target bindable property's default
            // value.
            object value;
            switch (Device.RuntimePlatform)
            {
                case Device.Android: value = Android ?? Default; break;
                case Device.iOS: value = iOS ?? Default; break;
                case Device.GTK: value = GTK ?? Default; break;
                case Device.macOS: value = macOS ?? Default; break;
                case Device.Tizen: value = Tizen ?? Default; break;
                case Device.UWP: value = UWP ?? Default; break;
                case Device.WPF: value = WPF ?? Default; break;
                default: value = Default; break;
            }
            return XamlTargets.Provide(value, Converter, ConverterParameter, serviceProvider);
        }
    }

    [ContentProperty(nameof(Default))]
    public class OnIdiomExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Phone { get; set; }
        public object Tablet { get; set; }
        public object Desktop { get; set; }
        public object TV { get; set; }
        public object Watch { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // As with OnPlatformExtension, an idiom set to null takes Default here. Setting
            // nothing at all gives null or a default value rather than the XamlParseException that
            // Xamarin.Forms throws.
            object value;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone: value = Phone ?? Default; break;
                case TargetIdiom.Tablet: value = Tablet ?? Default; break;
                case TargetIdiom.Desktop: value = Desktop ?? Default; break;
                case TargetIdiom.TV: value = TV ?? Default; break;
                case TargetIdiom.Watch: value = Watch ?? Default; break;
                default: value = Default; break;
            }
            return XamlTargets.Provide(value, Converter, ConverterParameter, serviceProvider);
        }
    }

    public class FontImageExtension : IMarkupExtension<ImageSource>
    {
        public string FontFamily { get; set; }
        public string Glyph { get; set; }
        public Color Color { get; set; }
        [TypeConverter(typeof(FontSizeConverter))]
        public double Size { get; set; } = 30d;

        public ImageSource ProvideValue(IServiceProvider serviceProvider) =>
            new FontImageSource { FontFamily = FontFamily, Glyph = Glyph, Color = Color, Size = Size };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    // Converts an OnPlatform/OnIdiom choice to the type of the property it is assigned to.
    static class XamlTargets
    {
        public static object Provide(object value, IValueConverter converter, object parameter, IServiceProvider serviceProvider)
        {
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            Type type = null;
            MemberInfo member = null;
            // Only the target property itself gives the type here. Xamarin.Forms' OnPlatform and
            // OnIdiom extensions also take the type from Setter.Property when the target object is
            // a Setter.
            switch (target?.TargetProperty)
            {
                case BindableProperty bp:
                    type = bp.ReturnType;
                    member = XamlTypes.FindProperty(bp.DeclaringType, bp.PropertyName);
                    break;
                case PropertyInfo pi:
                    type = pi.PropertyType;
                    member = pi;
                    break;
            }
            if (converter != null)
                return converter.Convert(value, type ?? typeof(object), parameter, System.Globalization.CultureInfo.CurrentUICulture);
            if (value is string s && type != null && type != typeof(object))
            {
                var resolver = serviceProvider.GetService(typeof(IXamlTypeResolver)) as IXamlTypeResolver;
                return XamlTypes.ConvertString(s, type, member, n => resolver?.Resolve(n), n => null);
            }
            if (value == null && type != null && type.IsValueType)
                return Activator.CreateInstance(type);
            return XamlTypes.ConvertObject(value, type);
        }
    }
}
