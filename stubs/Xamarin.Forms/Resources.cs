// Stand-in for Xamarin.Forms: ResourceDictionary, Style, Setter, triggers, behaviors and visual states (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public class ResourceDictionary : IDictionary<string, object>
	{
		readonly Dictionary<string, object> inner = new Dictionary<string, object>();
		readonly ObservableCollection<ResourceDictionary> merged = new ObservableCollection<ResourceDictionary>();
		ResourceDictionary mergedInstance;
		Type mergedWith;

		public ResourceDictionary()
		{
			merged.CollectionChanged += (s, e) =>
			{
				if (e.NewItems != null) foreach (ResourceDictionary d in e.NewItems) d.ValuesChanged += OnMergedChanged;
				if (e.OldItems != null) foreach (ResourceDictionary d in e.OldItems) d.ValuesChanged -= OnMergedChanged;
				OnValuesChanged();
			};
		}

		internal event EventHandler ValuesChanged;

		void OnMergedChanged(object sender, EventArgs e) => OnValuesChanged();
		void OnValuesChanged() => ValuesChanged?.Invoke(this, EventArgs.Empty);

		public ICollection<ResourceDictionary> MergedDictionaries => merged;

		[TypeConverter(typeof(TypeTypeConverter))]
		public Type MergedWith
		{
			get => mergedWith;
			set
			{
				if (mergedWith == value) return;
				if (value != null && !typeof(ResourceDictionary).IsAssignableFrom(value))
					throw new ArgumentException("MergedWith should inherit from ResourceDictionary");
				mergedWith = value;
				if (mergedInstance != null) mergedInstance.ValuesChanged -= OnMergedChanged;
				mergedInstance = value == null ? null : (ResourceDictionary)Activator.CreateInstance(value);
				if (mergedInstance != null) mergedInstance.ValuesChanged += OnMergedChanged;
				OnValuesChanged();
			}
		}

		/// <summary>
		/// Source here is a plain stored Uri that loads nothing. In Xamarin.Forms, setting it from
		/// code throws InvalidOperationException, and only the XAML loader fills the dictionary
		/// from the referenced source.
		/// </summary>
		public Uri Source { get; set; }

		public int Count => inner.Count;
		public bool IsReadOnly => false;
		public ICollection<string> Keys => inner.Keys;
		public ICollection<object> Values => inner.Values;

		public object this[string index]
		{
			get
			{
				if (TryGetValue(index, out var v)) return v;
				throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");
			}
			set
			{
				inner[index] = value;
				OnValuesChanged();
			}
		}

		public void Add(string key, object value)
		{
			if (inner.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
			inner.Add(key, value);
			OnValuesChanged();
		}

		public void Add(Style style)
		{
			if (style.TargetType == null) throw new ArgumentException("Implicit style needs a TargetType");
			// A second implicit style for the same TargetType silently replaces the first here,
			// because this line goes through the indexer. Xamarin.Forms stores it with Add instead
			// and throws ArgumentException for the duplicate key.
			if (string.IsNullOrEmpty(style.Class)) this[style.TargetType.FullName] = style;
			else
			{
				var key = Style.StyleClassPrefix + style.Class;
				var list = inner.TryGetValue(key, out var o) ? (List<Style>)o : new List<Style>();
				list.Add(style);
				this[key] = list;
			}
		}

		public void Add(ResourceDictionary mergedResourceDictionary) => merged.Add(mergedResourceDictionary);

		public void Clear() { inner.Clear(); OnValuesChanged(); }
		public bool ContainsKey(string key) => inner.ContainsKey(key);
		public bool Remove(string key) { var r = inner.Remove(key); if (r) OnValuesChanged(); return r; }

		public bool TryGetValue(string key, out object value)
		{
			if (inner.TryGetValue(key, out value)) return true;
			foreach (var d in merged.Reverse())
				if (d != null && d.TryGetValue(key, out value)) return true;
			if (mergedInstance != null && mergedInstance.TryGetValue(key, out value)) return true;
			value = null;
			return false;
		}

		void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
		bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)inner).Contains(item);
		void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)inner).CopyTo(array, arrayIndex);
		bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) => Remove(item.Key);
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => inner.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public interface IAttachedObject
	{
		void AttachTo(BindableObject bindable);
		void DetachFrom(BindableObject bindable);
	}

	internal sealed class AttachedCollection<T> : ObservableCollection<T> where T : BindableObject, IAttachedObject
	{
		readonly BindableObject owner;
		public AttachedCollection(BindableObject owner) { this.owner = owner; }

		protected override void ClearItems()
		{
			foreach (var item in this) item.DetachFrom(owner);
			base.ClearItems();
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			item.AttachTo(owner);
		}

		protected override void RemoveItem(int index)
		{
			this[index].DetachFrom(owner);
			base.RemoveItem(index);
		}

		protected override void SetItem(int index, T item)
		{
			this[index].DetachFrom(owner);
			base.SetItem(index, item);
			item.AttachTo(owner);
		}
	}

	[ContentProperty(nameof(Value))]
	public sealed class Setter
	{
		readonly Dictionary<BindableObject, (object value, bool wasSet, BindingBase binding, string dynamicKey)> originals =
			new Dictionary<BindableObject, (object, bool, BindingBase, string)>();

		public BindableProperty Property { get; set; }
		public string TargetName { get; set; }
		public object Value { get; set; }

		BindableObject Resolve(BindableObject target)
		{
			if (string.IsNullOrEmpty(TargetName)) return target;
			return (target as Element)?.FindByName(TargetName) as BindableObject ?? target;
		}

		internal void Apply(BindableObject target, bool fromStyle)
		{
			target = Resolve(target);
			if (Property == null) return;
			if (!fromStyle && !originals.ContainsKey(target))
			{
				var c = target.GetContextFor(Property, false);
				originals[target] = (target.GetValue(Property), c != null && c.IsSet, c?.Binding?.Binding, c?.DynamicKey);
			}
			if (Value is BindingBase binding) target.SetBinding(Property, binding);
			else if (Value is DynamicResource dr && target is Element el) el.SetDynamicResource(Property, dr.Key);
			else if (fromStyle) target.SetStyleValue(Property, Value);
			else
			{
				target.RemoveBinding(Property);
				target.SetValueCore(Property, Value, false);
			}
		}

		internal void Unapply(BindableObject target, bool fromStyle)
		{
			target = Resolve(target);
			if (Property == null) return;
			if (fromStyle)
			{
				if (Value is BindingBase) target.RemoveBinding(Property);
				target.ClearStyleValue(Property);
				return;
			}
			if (!originals.TryGetValue(target, out var o)) return;
			originals.Remove(target);
			target.RemoveBinding(Property);
			if (o.binding != null) target.SetBinding(Property, o.binding);
			else if (o.dynamicKey != null && target is Element el) el.SetDynamicResource(Property, o.dynamicKey);
			else if (o.wasSet) target.SetValueCore(Property, o.value, false);
			else target.ClearValue(Property);
		}
	}

	public interface IStyle
	{
		Type TargetType { get; }
		void Apply(BindableObject bindable);
		void UnApply(BindableObject bindable);
	}

	[ContentProperty(nameof(Setters))]
	public sealed class Style : IStyle
	{
		internal const string StyleClassPrefix = "Xamarin.Forms.StyleClass.";
		readonly List<BindableObject> targets = new List<BindableObject>();
		Style basedOn;

		public Style([TypeConverter(typeof(TypeTypeConverter))] Type targetType)
		{
			TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
		}

		public bool ApplyToDerivedTypes { get; set; }
		public string BaseResourceKey { get; set; }
		public bool CanCascade { get; set; }
		public string Class { get; set; }
		public Type TargetType { get; }
		public IList<Setter> Setters { get; } = new List<Setter>();
		public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
		public IList<Behavior> Behaviors { get; } = new List<Behavior>();

		public Style BasedOn
		{
			get => basedOn;
			set
			{
				if (value != null && !value.TargetType.IsAssignableFrom(TargetType))
					throw new ArgumentException("BasedOn.TargetType is not compatible with TargetType");
				basedOn = value;
			}
		}

		Style EffectiveBase(BindableObject bindable)
		{
			if (basedOn != null) return basedOn;
			if (BaseResourceKey != null && bindable is Element e && e.TryGetResource(BaseResourceKey, out var o)) return o as Style;
			return null;
		}

		public void Apply(BindableObject bindable)
		{
			targets.Add(bindable);
			EffectiveBase(bindable)?.Apply(bindable);
			foreach (var s in Setters) s.Apply(bindable, true);
			foreach (var t in Triggers) ((IAttachedObject)t).AttachTo(bindable);
			foreach (var b in Behaviors) ((IAttachedObject)b).AttachTo(bindable);
		}

		public void UnApply(BindableObject bindable)
		{
			foreach (var b in Behaviors) ((IAttachedObject)b).DetachFrom(bindable);
			foreach (var t in Triggers) ((IAttachedObject)t).DetachFrom(bindable);
			foreach (var s in Setters) s.Unapply(bindable, true);
			EffectiveBase(bindable)?.UnApply(bindable);
			targets.Remove(bindable);
		}
	}

	public abstract class Condition
	{
		internal abstract void Attach(BindableObject target, Action changed);
		internal abstract void Detach(BindableObject target);
		internal abstract bool IsTrue(BindableObject target);

		internal static bool ValueEquals(object current, object expected)
		{
			if (Equals(current, expected)) return true;
			if (current == null || expected == null) return false;
			object conv = expected;
			if (ValueConversion.TryConvert(ref conv, current.GetType()) && Equals(current, conv)) return true;
			return string.Equals(current.ToString(), expected.ToString(), StringComparison.Ordinal);
		}
	}

	public sealed class PropertyCondition : Condition
	{
		readonly Dictionary<BindableObject, System.ComponentModel.PropertyChangedEventHandler> handlers = new Dictionary<BindableObject, System.ComponentModel.PropertyChangedEventHandler>();
		public BindableProperty Property { get; set; }
		public object Value { get; set; }

		internal override void Attach(BindableObject target, Action changed)
		{
			System.ComponentModel.PropertyChangedEventHandler h = (s, e) => { if (e.PropertyName == Property?.PropertyName) changed(); };
			handlers[target] = h;
			target.PropertyChanged += h;
		}

		internal override void Detach(BindableObject target)
		{
			if (handlers.TryGetValue(target, out var h)) target.PropertyChanged -= h;
			handlers.Remove(target);
		}

		internal override bool IsTrue(BindableObject target) => Property != null && ValueEquals(target.GetValue(Property), Value);
	}

	public sealed class BindingCondition : Condition
	{
		readonly BindableProperty boundProperty;
		readonly Dictionary<BindableObject, Action> callbacks = new Dictionary<BindableObject, Action>();

		public BindingCondition()
		{
			boundProperty = BindableProperty.CreateAttached("Bound", typeof(object), typeof(BindingCondition), null,
				propertyChanged: (b, o, n) => { if (callbacks.TryGetValue(b, out var cb)) cb(); });
		}

		public BindingBase Binding { get; set; }
		public object Value { get; set; }

		internal override void Attach(BindableObject target, Action changed)
		{
			callbacks[target] = changed;
			if (Binding != null) target.SetBinding(boundProperty, Binding);
		}

		internal override void Detach(BindableObject target)
		{
			callbacks.Remove(target);
			target.RemoveBinding(boundProperty);
			target.ClearValue(boundProperty);
		}

		internal override bool IsTrue(BindableObject target) => ValueEquals(target.GetValue(boundProperty), Value);
	}

	public abstract class TriggerBase : BindableObject, IAttachedObject
	{
		readonly List<BindableObject> targets = new List<BindableObject>();
		readonly HashSet<BindableObject> active = new HashSet<BindableObject>();

		internal TriggerBase(Type targetType) { TargetType = targetType; }

		public Type TargetType { get; }
		/// <summary>
		/// Setters stays an ordinary editable list after IsSealed becomes true in this stub. In
		/// Xamarin.Forms it is a sealed list, and changing it once the trigger has been attached
		/// throws InvalidOperationException.
		/// </summary>
		public IList<Setter> Setters { get; } = new List<Setter>();
		public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
		public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
		public bool IsSealed { get; private set; }

		internal abstract IEnumerable<Condition> AllConditions { get; }

		void IAttachedObject.AttachTo(BindableObject bindable)
		{
			IsSealed = true;
			targets.Add(bindable);
			foreach (var c in AllConditions) c.Attach(bindable, () => Evaluate(bindable));
			Evaluate(bindable);
		}

		void IAttachedObject.DetachFrom(BindableObject bindable)
		{
			foreach (var c in AllConditions) c.Detach(bindable);
			if (active.Remove(bindable))
				foreach (var s in Setters.Reverse()) s.Unapply(bindable, false);
			targets.Remove(bindable);
		}

		void Evaluate(BindableObject bindable)
		{
			if (!targets.Contains(bindable)) return;
			bool now = AllConditions.All(c => c.IsTrue(bindable));
			bool was = active.Contains(bindable);
			if (now == was) return;
			if (now)
			{
				active.Add(bindable);
				foreach (var a in EnterActions) a.DoInvoke(bindable);
				foreach (var s in Setters) s.Apply(bindable, false);
			}
			else
			{
				active.Remove(bindable);
				foreach (var a in ExitActions) a.DoInvoke(bindable);
				foreach (var s in Setters.Reverse()) s.Unapply(bindable, false);
			}
		}
	}

	public abstract class TriggerAction
	{
		protected TriggerAction(Type associatedType) { AssociatedType = associatedType; }
		protected Type AssociatedType { get; }
		protected abstract void Invoke(object sender);
		internal void DoInvoke(object sender) => Invoke(sender);
	}

	public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
	{
		protected TriggerAction() : base(typeof(T)) { }
		protected override void Invoke(object sender) => Invoke((T)sender);
		protected abstract void Invoke(T sender);
	}

	[ContentProperty(nameof(Setters))]
	public sealed class Trigger : TriggerBase
	{
		readonly PropertyCondition condition = new PropertyCondition();
		public Trigger([TypeConverter(typeof(TypeTypeConverter))] Type targetType) : base(targetType) { }
		public BindableProperty Property { get => condition.Property; set => condition.Property = value; }
		public object Value { get => condition.Value; set => condition.Value = value; }
		internal override IEnumerable<Condition> AllConditions { get { yield return condition; } }
	}

	[ContentProperty(nameof(Setters))]
	public sealed class DataTrigger : TriggerBase
	{
		readonly BindingCondition condition = new BindingCondition();
		public DataTrigger([TypeConverter(typeof(TypeTypeConverter))] Type targetType) : base(targetType) { }
		public BindingBase Binding { get => condition.Binding; set => condition.Binding = value; }
		public object Value { get => condition.Value; set => condition.Value = value; }
		internal override IEnumerable<Condition> AllConditions { get { yield return condition; } }
	}

	[ContentProperty(nameof(Setters))]
	public sealed class MultiTrigger : TriggerBase
	{
		public MultiTrigger([TypeConverter(typeof(TypeTypeConverter))] Type targetType) : base(targetType) { }
		public IList<Condition> Conditions { get; } = new List<Condition>();
		internal override IEnumerable<Condition> AllConditions => Conditions;
	}

	public abstract class Behavior : BindableObject, IAttachedObject
	{
		internal Behavior(Type associatedType) { AssociatedType = associatedType ?? throw new ArgumentNullException(nameof(associatedType)); }

		protected Type AssociatedType { get; }

		void IAttachedObject.AttachTo(BindableObject bindable)
		{
			if (bindable == null) throw new ArgumentNullException(nameof(bindable));
			if (!AssociatedType.IsInstanceOfType(bindable)) throw new InvalidOperationException("bindable not an instance of AssociatedType");
			OnAttachedTo(bindable);
		}

		void IAttachedObject.DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);

		protected virtual void OnAttachedTo(BindableObject bindable) { }
		protected virtual void OnDetachingFrom(BindableObject bindable) { }
	}

	public abstract class Behavior<T> : Behavior where T : BindableObject
	{
		protected Behavior() : base(typeof(T)) { }

		protected override void OnAttachedTo(BindableObject bindable)
		{
			base.OnAttachedTo(bindable);
			OnAttachedTo((T)bindable);
		}

		protected virtual void OnAttachedTo(T bindable) { }

		protected override void OnDetachingFrom(BindableObject bindable)
		{
			OnDetachingFrom((T)bindable);
			base.OnDetachingFrom(bindable);
		}

		protected virtual void OnDetachingFrom(T bindable) { }
	}

	public static class VisualStateManager
	{
		public class CommonStates
		{
			public const string Normal = "Normal";
			public const string Disabled = "Disabled";
			public const string Focused = "Focused";
			public const string Selected = "Selected";
		}

		public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
			propertyChanged: (b, o, n) =>
			{
				if (o is VisualStateGroupList ol) ol.Element = null;
				if (n is VisualStateGroupList nl) nl.Element = (VisualElement)b;
			},
			defaultValueCreator: b => new VisualStateGroupList { Element = (VisualElement)b });

		public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
		public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);

		public static bool GoToState(VisualElement visualElement, string name)
		{
			if (!visualElement.IsSet(VisualStateGroupsProperty)) return false;
			var groups = (VisualStateGroupList)visualElement.GetValue(VisualStateGroupsProperty);
			foreach (var group in groups)
			{
				var target = group.States.FirstOrDefault(s => s.Name == name);
				if (target == null) continue;
				if (group.CurrentState == target) return true;
				if (group.CurrentState != null)
					foreach (var s in group.CurrentState.Setters.Reverse()) s.Unapply(visualElement, false);
				group.CurrentState = target;
				foreach (var s in target.Setters) s.Apply(visualElement, false);
				return true;
			}
			return false;
		}

		public static bool HasVisualStateGroups(this VisualElement element) => element.IsSet(VisualStateGroupsProperty);
	}

	public class VisualStateGroupList : ObservableCollection<VisualStateGroup>
	{
		VisualElement element;
		internal VisualElement Element
		{
			get => element;
			set { element = value; foreach (var g in this) g.Owner = value; }
		}

		protected override void InsertItem(int index, VisualStateGroup item)
		{
			base.InsertItem(index, item);
			item.Owner = element;
		}
	}

	[ContentProperty(nameof(States))]
	public sealed class VisualStateGroup
	{
		VisualElement owner;
		public VisualStateGroup() { States = new StateList(this); }
		public Type TargetType { get; set; }
		public string Name { get; set; }
		public IList<VisualState> States { get; }
		public VisualState CurrentState { get; internal set; }

		internal VisualElement Owner
		{
			get => owner;
			set
			{
				owner = value;
				if (value != null)
					foreach (var s in States)
						if (s.StateTriggers.Any(t => t.IsActive)) { VisualStateManager.GoToState(value, s.Name); break; }
			}
		}

		sealed class StateList : ObservableCollection<VisualState>
		{
			readonly VisualStateGroup group;
			public StateList(VisualStateGroup group) { this.group = group; }
			protected override void InsertItem(int index, VisualState item) { base.InsertItem(index, item); item.Group = group; }
		}
	}

	public sealed class VisualState
	{
		public VisualState() { StateTriggers = new TriggerList(this); }
		public string Name { get; set; }
		public IList<Setter> Setters { get; } = new List<Setter>();
		public IList<StateTriggerBase> StateTriggers { get; }
		public Type TargetType { get; set; }
		internal VisualStateGroup Group { get; set; }

		sealed class TriggerList : ObservableCollection<StateTriggerBase>
		{
			readonly VisualState state;
			public TriggerList(VisualState state) { this.state = state; }
			protected override void InsertItem(int index, StateTriggerBase item) { base.InsertItem(index, item); item.State = state; }
		}
	}

	public abstract class StateTriggerBase : BindableObject
	{
		public event EventHandler IsActiveChanged;
		public bool IsActive { get; private set; }
		/// <summary>
		/// IsAttached stays false, and OnAttached and OnDetached are never called in this stub.
		/// Xamarin.Forms calls them as the trigger's visual state group is attached to and detached
		/// from an element.
		/// </summary>
		public bool IsAttached { get; private set; }
		internal VisualState State { get; set; }

		protected void SetActive(bool active)
		{
			if (IsActive == active) return;
			IsActive = active;
			IsActiveChanged?.Invoke(this, EventArgs.Empty);
			var owner = State?.Group?.Owner;
			if (active && owner != null) VisualStateManager.GoToState(owner, State.Name);
		}

		protected virtual void OnAttached() { }
		protected virtual void OnDetached() { }
	}

	public sealed class StateTrigger : StateTriggerBase
	{
		public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(StateTrigger), false,
			propertyChanged: (b, o, n) => ((StateTrigger)b).SetActive((bool)n));
		public new bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }
	}
}
