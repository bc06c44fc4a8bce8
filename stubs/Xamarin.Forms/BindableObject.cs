// Stand-in for Xamarin.Forms: BindableObject, BindableProperty and property store (headless).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
	public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

	public sealed class BindablePropertyKey
	{
		internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
		public BindableProperty BindableProperty { get; }
	}

	public sealed class BindableProperty
	{
		public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
		public delegate void BindingPropertyChangedDelegate<in TPropertyType>(BindableObject bindable, TPropertyType oldValue, TPropertyType newValue);
		public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
		public delegate object CoerceValueDelegate(BindableObject bindable, object value);
		public delegate object CreateDefaultValueDelegate(BindableObject bindable);
		public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

		public static readonly object UnsetValue = new object();

		BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
			ValidateValueDelegate validateValue, BindingPropertyChangedDelegate propertyChanged, BindingPropertyChangingDelegate propertyChanging,
			CoerceValueDelegate coerceValue, CreateDefaultValueDelegate defaultValueCreator, bool isReadOnly)
		{
			if (propertyName == null) throw new ArgumentNullException(nameof(propertyName));
			if (returnType == null) throw new ArgumentNullException(nameof(returnType));
			if (defaultBindingMode == BindingMode.Default) defaultBindingMode = BindingMode.OneWay;
			// A non-null default value whose type does not match the return type is stored here as
			// given, while Xamarin.Forms throws an ArgumentException for it.
			if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
				defaultValue = Activator.CreateInstance(returnType);
			PropertyName = propertyName;
			ReturnType = returnType;
			DeclaringType = declaringType;
			DefaultValue = defaultValue;
			DefaultBindingMode = defaultBindingMode;
			ValidateValue = validateValue;
			PropertyChanged = propertyChanged;
			PropertyChanging = propertyChanging;
			CoerceValue = coerceValue;
			DefaultValueCreator = defaultValueCreator;
			IsReadOnly = isReadOnly;
		}

		public string PropertyName { get; }
		public Type ReturnType { get; }
		public Type DeclaringType { get; }
		public object DefaultValue { get; }
		public BindingMode DefaultBindingMode { get; }
		public bool IsReadOnly { get; }
		internal ValidateValueDelegate ValidateValue { get; }
		internal BindingPropertyChangedDelegate PropertyChanged { get; }
		internal BindingPropertyChangingDelegate PropertyChanging { get; }
		internal CoerceValueDelegate CoerceValue { get; }
		internal CreateDefaultValueDelegate DefaultValueCreator { get; }

		public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
			ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
			=> new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

		public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWay,
			ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
			=> new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);

		public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
			ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
			=> new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));

		TypeConverter propertyConverter;
		bool propertyConverterSearched;

		internal TypeConverter PropertyConverter
		{
			get
			{
				if (propertyConverterSearched) return propertyConverter;
				propertyConverterSearched = true;
				var flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
				MemberInfo member = null;
				try { member = DeclaringType?.GetProperty(PropertyName, flags); }
				catch (AmbiguousMatchException) { }
				member = member ?? (MemberInfo)DeclaringType?.GetMethod("Get" + PropertyName, BindingFlags.Public | BindingFlags.Static);
				propertyConverter = TypeConverterLookup.For(member);
				return propertyConverter;
			}
		}

		internal bool TryConvert(ref object value)
		{
			if (value == null)
				return !ReturnType.IsValueType || Nullable.GetUnderlyingType(ReturnType) != null;
			if (value is string s && !ReturnType.IsInstanceOfType(value) && PropertyConverter != null)
			{
				try { value = PropertyConverter.ConvertFromInvariantString(s); return ValueConversion.TryConvert(ref value, ReturnType); }
				catch (Exception) { return false; }
			}
			return ValueConversion.TryConvert(ref value, ReturnType);
		}
	}

	static class ValueConversion
	{
		public static bool TryConvert(ref object value, Type type)
		{
			if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
			if (type.IsInstanceOfType(value)) return true;
			var target = Nullable.GetUnderlyingType(type) ?? type;
			if (target.IsInstanceOfType(value)) return true;
			var vtype = value.GetType();
			var op = FindImplicit(target, vtype, target) ?? FindImplicit(vtype, vtype, target);
			if (op != null) { value = op.Invoke(null, new[] { value }); return true; }
			try
			{
				if (target.IsEnum)
				{
					if (value is string s) { value = Enum.Parse(target, s.Trim()); return true; }
					if (vtype.IsPrimitive) { value = Enum.ToObject(target, value); return true; }
					return false;
				}
				if (value is string str && target != typeof(string))
				{
					var conv = TypeConverterLookup.For(target);
					if (conv != null && conv.CanConvertFrom(typeof(string))) { value = conv.ConvertFromInvariantString(str); return true; }
				}
				if (target == typeof(string)) { value = value.ToString(); return true; }
				if (value is IConvertible && (target.IsPrimitive || target == typeof(decimal)))
				{
					value = System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch (Exception) { }
			return false;
		}

		static MethodInfo FindImplicit(Type owner, Type from, Type to)
		{
			foreach (var m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != "op_Implicit" || m.ReturnType != to) continue;
				var ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from)) return m;
			}
			return null;
		}
	}

	public abstract class BindableObject : INotifyPropertyChanged
	{
		internal sealed class Context
		{
			public object Value;
			public bool IsSet;
			public bool FromStyle;
			public bool Inherited;
			public BindingExpression Binding;
			public string DynamicKey;
		}

		public static readonly BindableProperty BindingContextProperty =
			BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null, BindingMode.OneWay,
				propertyChanged: (b, o, n) => b.BindingContextChangedInternal());

		readonly Dictionary<BindableProperty, Context> values = new Dictionary<BindableProperty, Context>();
		bool applyingBinding;

		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;
		public event EventHandler BindingContextChanged;

		public object BindingContext
		{
			get => GetValue(BindingContextProperty);
			set => SetValue(BindingContextProperty, value);
		}

		Context GetContext(BindableProperty property, bool create)
		{
			if (values.TryGetValue(property, out var c) || !create) return c;
			c = new Context();
			c.Value = property.DefaultValueCreator != null ? property.DefaultValueCreator(this) : property.DefaultValue;
			values[property] = c;
			return c;
		}

		public object GetValue(BindableProperty property)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			var c = values.TryGetValue(property, out var ctx) ? ctx : null;
			if (c != null) return c.Value;
			if (property.DefaultValueCreator != null) return GetContext(property, true).Value;
			return property.DefaultValue;
		}

		public bool IsSet(BindableProperty property) => values.TryGetValue(property, out var c) && c.IsSet;

		public void SetValue(BindableProperty property, object value)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
			SetValueFromUser(property, value);
		}

		public void SetValue(BindablePropertyKey propertyKey, object value)
		{
			if (propertyKey == null) throw new ArgumentNullException(nameof(propertyKey));
			SetValueFromUser(propertyKey.BindableProperty, value);
		}

		void SetValueFromUser(BindableProperty property, object value)
		{
			var c = GetContext(property, false);
			if (c != null && c.DynamicKey != null && !applyingDynamic) c.DynamicKey = null;
			if (c?.Binding != null && !applyingBinding)
			{
				var mode = c.Binding.Mode;
				if (mode == BindingMode.OneWay || mode == BindingMode.OneTime)
				{
					c.Binding.Unapply();
					c.Binding = null;
				}
			}
			if (property == BindingContextProperty)
				SetBindingContextCore(value, false);
			else
				SetValueCore(property, value, false);
		}

		bool applyingDynamic;

		internal void SetDynamicValue(BindableProperty property, object value)
		{
			applyingDynamic = true;
			try { SetValueCore(property, value, false); }
			finally { applyingDynamic = false; }
		}

		internal void SetStyleValue(BindableProperty property, object value)
		{
			var c = GetContext(property, false);
			if (c != null && c.IsSet && !c.FromStyle) return;
			SetValueCore(property, value, true);
		}

		internal void ClearStyleValue(BindableProperty property)
		{
			var c = GetContext(property, false);
			if (c != null && c.FromStyle) ClearValueCore(property);
		}

		internal void SetValueCore(BindableProperty property, object value, bool fromStyle, bool inherited = false)
		{
			if (value == BindableProperty.UnsetValue) { ClearValueCore(property); return; }
			// A value that cannot be converted throws an ArgumentException in this stub, while
			// Xamarin.Forms logs a warning and leaves the property unchanged.
			if (!property.TryConvert(ref value))
				throw new ArgumentException($"Value of type {value?.GetType().Name ?? "null"} can't be converted to {property.ReturnType.Name} for {property.PropertyName}", nameof(value));
			if (property.ValidateValue != null && !property.ValidateValue(this, value))
				throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
			if (property.CoerceValue != null) value = property.CoerceValue(this, value);
			var c = GetContext(property, true);
			c.IsSet = true;
			c.FromStyle = fromStyle;
			c.Inherited = inherited;
			var original = c.Value;
			bool same = property == BindingContextProperty ? ReferenceEquals(value, original) : Equals(value, original);
			if (same) return;
			property.PropertyChanging?.Invoke(this, original, value);
			OnPropertyChanging(property.PropertyName);
			c.Value = value;
			if (c.Binding != null && !applyingBinding) c.Binding.PushToSource();
			OnPropertyChanged(property.PropertyName);
			property.PropertyChanged?.Invoke(this, original, value);
		}

		public void ClearValue(BindableProperty property)
		{
			// A null property fails here with a NullReferenceException, unlike Xamarin.Forms,
			// which throws an ArgumentNullException.
			if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
			ClearValueCore(property);
		}

		/// <summary>
		/// A null key fails here with a NullReferenceException rather than the
		/// ArgumentNullException that Xamarin.Forms throws.
		/// </summary>
		public void ClearValue(BindablePropertyKey propertyKey) => ClearValueCore(propertyKey.BindableProperty);

		void ClearValueCore(BindableProperty property)
		{
			var c = GetContext(property, false);
			if (c == null) return;
			var original = c.Value;
			var value = property.DefaultValueCreator != null ? property.DefaultValueCreator(this) : property.DefaultValue;
			c.IsSet = false;
			c.FromStyle = false;
			if (Equals(original, value)) return;
			property.PropertyChanging?.Invoke(this, original, value);
			OnPropertyChanging(property.PropertyName);
			c.Value = value;
			OnPropertyChanged(property.PropertyName);
			property.PropertyChanged?.Invoke(this, original, value);
		}

		public void SetBinding(BindableProperty targetProperty, BindingBase binding)
		{
			if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
			if (binding == null) throw new ArgumentNullException(nameof(binding));
			var c = GetContext(targetProperty, true);
			c.Binding?.Unapply();
			c.DynamicKey = null;
			c.Binding = new BindingExpression(binding, this, targetProperty);
			c.Binding.Apply();
		}

		public void RemoveBinding(BindableProperty property)
		{
			var c = GetContext(property, false);
			if (c?.Binding == null) return;
			c.Binding.Unapply();
			c.Binding = null;
		}

		internal BindingBase GetBinding(BindableProperty property) => GetContext(property, false)?.Binding?.Binding;

		internal void SetValueFromBinding(BindableProperty property, object value)
		{
			applyingBinding = true;
			try
			{
				if (property == BindingContextProperty) SetBindingContextCore(value, false);
				else SetValueCore(property, value, false);
			}
			finally { applyingBinding = false; }
		}

		internal Context GetContextFor(BindableProperty property, bool create) => GetContext(property, create);

		internal IEnumerable<KeyValuePair<BindableProperty, Context>> Contexts => values.ToList();

		public static void SetInheritedBindingContext(BindableObject bindable, object value)
		{
			if (bindable == null) return;
			var c = bindable.GetContext(BindingContextProperty, false);
			if (c != null && c.IsSet && !c.Inherited) return;
			if (c?.Binding != null) { c.Binding.Apply(); return; }
			bindable.SetBindingContextCore(value, true);
		}

		void SetBindingContextCore(object value, bool inherited)
		{
			var c = GetContext(BindingContextProperty, true);
			if (ReferenceEquals(c.Value, value))
			{
				c.IsSet = true;
				c.Inherited = inherited;
				return;
			}
			SetValueCore(BindingContextProperty, value, false, inherited);
		}

		void BindingContextChangedInternal()
		{
			ApplyBindings();
			OnBindingContextChanged();
		}

		protected void ApplyBindings()
		{
			foreach (var kv in values.ToList())
				if (kv.Key != BindingContextProperty && kv.Value.Binding != null)
					kv.Value.Binding.Apply();
		}

		internal void ReapplyRelativeBindings()
		{
			foreach (var kv in values.ToList())
				if (kv.Value.Binding != null && (kv.Value.Binding.Binding is TemplateBinding || (kv.Value.Binding.Binding is Binding b && b.Source is RelativeBindingSource)))
					kv.Value.Binding.Apply();
		}

		protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

		protected virtual void OnPropertyChanging([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
			=> PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	public static class BindableObjectExtensions
	{
		public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
			IValueConverter converter = null, string stringFormat = null)
			=> self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
	}
}
