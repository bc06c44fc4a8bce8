// Stand-in for Xamarin.Forms: BindingBase, Binding, RelativeBindingSource and binding evaluation (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
	public interface IValueConverter
	{
		object Convert(object value, Type targetType, object parameter, CultureInfo culture);
		object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
	}

	public abstract class BindingBase
	{
		BindingMode mode = BindingMode.Default;
		/// <summary>
		/// The setters in this stub accept changes at any time, while Xamarin.Forms throws an
		/// InvalidOperationException when a binding is changed after it has been applied.
		/// </summary>
		public BindingMode Mode { get => mode; set => mode = value; }
		public string StringFormat { get; set; }
		public object TargetNullValue { get; set; }
		public object FallbackValue { get; set; }
	}

	public sealed class Binding : BindingBase
	{
		public const string SelfPath = ".";
		public static readonly object DoNothing = new object();

		public Binding() { }

		public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
			string stringFormat = null, object source = null)
		{
			// A path of only whitespace is accepted here, while Xamarin.Forms throws an
			// ArgumentException for it. SplitPath turns such a path into no parts, so TryEvaluate
			// yields the source itself.
			if (path == null) throw new ArgumentNullException(nameof(path));
			Path = path;
			Mode = mode;
			Converter = converter;
			ConverterParameter = converterParameter;
			StringFormat = stringFormat;
			Source = source;
		}

		public string Path { get; set; } = SelfPath;
		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public object Source { get; set; }
		public string UpdateSourceEventName { get; set; }
	}

	public sealed class TemplateBinding : BindingBase
	{
		public TemplateBinding() { }
		public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null)
		{
			Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat;
		}
		public string Path { get; set; }
		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
	}

	public enum RelativeBindingSourceMode { TemplatedParent = 1, Self = 2, FindAncestor = 3, FindAncestorBindingContext = 4 }

	public sealed class RelativeBindingSource
	{
		public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
		{
			// FindAncestor and FindAncestorBindingContext with no ancestor type are accepted here,
			// unlike Xamarin.Forms, which throws. ResolveSource then finds no match and returns
			// null.
			Mode = mode; AncestorType = ancestorType; AncestorLevel = ancestorLevel;
		}
		public RelativeBindingSourceMode Mode { get; }
		public Type AncestorType { get; }
		public int AncestorLevel { get; }
		public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
		public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);
	}

	internal sealed class BindingExpression
	{
		readonly BindableObject target;
		readonly BindableProperty property;
		readonly Dictionary<INotifyPropertyChanged, string> listened = new Dictionary<INotifyPropertyChanged, string>();
		object lastSource;
		bool applied;

		public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property)
		{
			Binding = binding; this.target = target; this.property = property;
		}

		public BindingBase Binding { get; }

		public BindingMode Mode => Binding.Mode == BindingMode.Default ? property.DefaultBindingMode : Binding.Mode;

		string Path => Binding is Binding b ? b.Path : (Binding as TemplateBinding)?.Path;
		IValueConverter Converter => Binding is Binding b ? b.Converter : (Binding as TemplateBinding)?.Converter;
		object Parameter => Binding is Binding b ? b.ConverterParameter : (Binding as TemplateBinding)?.ConverterParameter;

		object ResolveSource()
		{
			if (Binding is TemplateBinding) return TemplatedParent();
			var b = (Binding)Binding;
			if (b.Source is RelativeBindingSource rs)
			{
				switch (rs.Mode)
				{
					case RelativeBindingSourceMode.Self: return target;
					case RelativeBindingSourceMode.TemplatedParent: return TemplatedParent();
					default:
						int level = rs.AncestorLevel < 1 ? 1 : rs.AncestorLevel;
						bool elementType = typeof(Element).IsAssignableFrom(rs.AncestorType) && rs.Mode != RelativeBindingSourceMode.FindAncestorBindingContext;
						for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
						{
							object candidate = elementType ? e : e.BindingContext;
							if (candidate != null && rs.AncestorType != null && rs.AncestorType.IsInstanceOfType(candidate) && --level == 0)
								return candidate;
						}
						return null;
				}
			}
			if (b.Source != null) return b.Source;
			if (property == BindableObject.BindingContextProperty)
				return (target as Element)?.Parent?.BindingContext;
			return target.BindingContext;
		}

		Element TemplatedParent()
		{
			for (var e = target as Element; e != null; e = e.Parent)
				if (e.TemplateOwner != null) return e.TemplateOwner;
			return null;
		}

		static bool IsSourceSet(BindingBase binding) => binding is Binding b && b.Source != null;

		public void Apply()
		{
			Unlisten();
			applied = true;
			var source = ResolveSource();
			lastSource = source;
			var mode = Mode;
			if (mode == BindingMode.OneWayToSource)
			{
				PushToSource();
				return;
			}
			bool ok = TryEvaluate(source, mode != BindingMode.OneTime, out var value);
			SetTarget(ok, value, source);
		}

		void SetTarget(bool ok, object value, object source)
		{
			if (!ok)
			{
				if (Binding.FallbackValue != null) value = Binding.FallbackValue;
				else if (source == null && !IsSourceSet(Binding)) value = property.DefaultValue;
				else value = property.DefaultValue;
			}
			else
			{
				var conv = Converter;
				if (conv != null) value = conv.Convert(value, property.ReturnType, Parameter, CultureInfo.CurrentUICulture);
				if (value == null && Binding.TargetNullValue != null) value = Binding.TargetNullValue;
				else if (Binding.StringFormat != null && value != BindableProperty.UnsetValue)
				{
					try { value = string.Format(Binding.StringFormat, value); }
					catch (FormatException) { }
				}
			}
			if (value == Xamarin.Forms.Binding.DoNothing) return;
			if (!property.TryConvert(ref value))
				value = property.DefaultValue;
			target.SetValueFromBinding(property, value);
		}

		bool TryEvaluate(object source, bool listen, out object value)
		{
			value = source;
			var parts = SplitPath(Path);
			if (source == null) return false;
			object current = source;
			for (int i = 0; i < parts.Count; i++)
			{
				var part = parts[i];
				if (listen && current is INotifyPropertyChanged npc && !listened.ContainsKey(npc))
				{
					npc.PropertyChanged += OnSourceChanged;
					listened.Add(npc, part);
				}
				var owner = current;
				if (!TryGetPart(owner, part, out current))
				{
					if (!part.StartsWith("[") && FindProperty(owner.GetType(), part) == null && owner.GetType().GetField(part, BindingFlags.Public | BindingFlags.Instance) == null)
						Internals.Log.Warning("Binding", $"'{part}' property not found on '{owner}', target property: '{target.GetType().FullName}.{property.PropertyName}'");
					return false;
				}
				if (current == null) { value = null; return i == parts.Count - 1; }
			}
			value = current;
			return true;
		}

		void OnSourceChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!applied) return;
			if (!string.IsNullOrEmpty(e.PropertyName) && sender is INotifyPropertyChanged npc && listened.TryGetValue(npc, out var part))
			{
				bool indexer = part.StartsWith("[");
				if (indexer ? !(e.PropertyName == "Item" || e.PropertyName.StartsWith("Item[")) : e.PropertyName != part) return;
			}
			Action reapply = () =>
			{
				if (!applied) return;
				var mode = Mode;
				if (mode == BindingMode.OneWayToSource || mode == BindingMode.OneTime) return;
				Unlisten();
				var source = ResolveSource();
				bool ok = TryEvaluate(source, true, out var value);
				SetTarget(ok, value, source);
			};
			if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(reapply);
			else reapply();
		}

		public void PushToSource()
		{
			var mode = Mode;
			if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
			var source = lastSource ?? ResolveSource();
			if (source == null) return;
			var parts = SplitPath(Path);
			if (parts.Count == 0) return;
			object current = source;
			for (int i = 0; i < parts.Count - 1; i++)
				if (!TryGetPart(current, parts[i], out current) || current == null) return;
			var value = target.GetValue(property);
			var last = parts[parts.Count - 1];
			var memberType = GetPartType(current, last);
			var conv = Converter;
			if (conv != null) value = conv.ConvertBack(value, memberType ?? typeof(object), Parameter, CultureInfo.CurrentUICulture);
			if (value == Xamarin.Forms.Binding.DoNothing) return;
			TrySetPart(current, last, value);
		}

		public void Unapply()
		{
			applied = false;
			Unlisten();
		}

		void Unlisten()
		{
			foreach (var n in listened.Keys) n.PropertyChanged -= OnSourceChanged;
			listened.Clear();
		}

		internal static List<string> SplitPath(string path)
		{
			var list = new List<string>();
			if (string.IsNullOrWhiteSpace(path)) return list;
			foreach (var raw in path.Trim().Split('.'))
			{
				var p = raw.Trim();
				if (p.Length == 0) continue;
				int br = p.IndexOf('[');
				if (br > 0)
				{
					list.Add(p.Substring(0, br));
					p = p.Substring(br);
				}
				while (p.StartsWith("["))
				{
					int end = p.IndexOf(']');
					if (end < 0) break;
					list.Add(p.Substring(0, end + 1));
					p = p.Substring(end + 1);
				}
				if (p.Length > 0) list.Add(p);
			}
			return list;
		}

		static PropertyInfo FindIndexer(Type type, string arg, out object index)
		{
			index = null;
			foreach (var pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var ps = pi.GetIndexParameters();
				if (ps.Length != 1) continue;
				object idx = arg;
				if (ValueConversion.TryConvert(ref idx, ps[0].ParameterType)) { index = idx; return pi; }
			}
			return null;
		}

		static PropertyInfo FindProperty(Type type, string name)
		{
			try { return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance); }
			catch (AmbiguousMatchException)
			{
				return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
			}
		}

		static bool TryGetPart(object obj, string part, out object value)
		{
			value = null;
			if (obj == null) return false;
			try
			{
				if (part.StartsWith("["))
				{
					var arg = part.Substring(1, part.Length - 2).Trim();
					if (obj is Array arr && int.TryParse(arg, out var ai)) { if (ai < 0 || ai >= arr.Length) return false; value = arr.GetValue(ai); return true; }
					var pi = FindIndexer(obj.GetType(), arg, out var idx);
					if (pi == null) return false;
					if (obj is IList list && idx is int i && (i < 0 || i >= list.Count)) return false;
					if (obj is IDictionary dict && !dict.Contains(idx)) return false;
					value = pi.GetValue(obj, new[] { idx });
					return true;
				}
				var prop = FindProperty(obj.GetType(), part);
				if (prop == null || !prop.CanRead)
				{
					var field = obj.GetType().GetField(part, BindingFlags.Public | BindingFlags.Instance);
					if (field == null) return false;
					value = field.GetValue(obj);
					return true;
				}
				value = prop.GetValue(obj);
				return true;
			}
			catch (TargetInvocationException) { return false; }
		}

		static Type GetPartType(object obj, string part)
		{
			if (obj == null) return null;
			if (part.StartsWith("["))
				return FindIndexer(obj.GetType(), part.Substring(1, part.Length - 2).Trim(), out _)?.PropertyType;
			return FindProperty(obj.GetType(), part)?.PropertyType ?? obj.GetType().GetField(part)?.FieldType;
		}

		static void TrySetPart(object obj, string part, object value)
		{
			try
			{
				if (part.StartsWith("["))
				{
					var pi = FindIndexer(obj.GetType(), part.Substring(1, part.Length - 2).Trim(), out var idx);
					if (pi == null || !pi.CanWrite) return;
					if (ValueConversion.TryConvert(ref value, pi.PropertyType)) pi.SetValue(obj, value, new[] { idx });
					return;
				}
				var prop = FindProperty(obj.GetType(), part);
				if (prop != null)
				{
					if (!prop.CanWrite || prop.SetMethod == null || !prop.SetMethod.IsPublic) return;
					if (ValueConversion.TryConvert(ref value, prop.PropertyType)) prop.SetValue(obj, value);
					return;
				}
				var field = obj.GetType().GetField(part, BindingFlags.Public | BindingFlags.Instance);
				if (field != null && ValueConversion.TryConvert(ref value, field.FieldType)) field.SetValue(obj, value);
			}
			catch (TargetInvocationException) { }
		}
	}
}
