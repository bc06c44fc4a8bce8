// Stand-in for Xamarin.Forms: Element tree, resources lookup and dynamic resources (headless).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public interface IResourcesProvider
	{
		bool IsResourcesCreated { get; }
		ResourceDictionary Resources { get; set; }
	}

	public class ElementEventArgs : EventArgs
	{
		public ElementEventArgs(Element element) { Element = element ?? throw new ArgumentNullException(nameof(element)); }
		public Element Element { get; }
	}

	public abstract class Element : BindableObject
	{
		public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);
		public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element), null);

		readonly List<Element> logicalChildren = new List<Element>();
		Element parent;
		Guid? id;

		/// <summary>
		/// The setter here accepts any number of assignments. In Xamarin.Forms, setting
		/// AutomationId when it already has a value throws InvalidOperationException.
		/// </summary>
		public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
		public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
		public string StyleId { get; set; }
		public Guid Id => id ?? (id = Guid.NewGuid()).Value;

		public IReadOnlyList<Element> LogicalChildren => logicalChildren;

		public event EventHandler<ElementEventArgs> ChildAdded;
		public event EventHandler<ElementEventArgs> ChildRemoved;
		public event EventHandler<ElementEventArgs> DescendantAdded;
		public event EventHandler<ElementEventArgs> DescendantRemoved;

		public Element Parent
		{
			get => parent;
			set
			{
				if (parent == value) return;
				OnPropertyChanging(nameof(Parent));
				parent = value;
				if (value != null) SetInheritedBindingContext(this, value.BindingContext);
				OnParentSet();
				OnPropertyChanged(nameof(Parent));
				AncestryChanged();
			}
		}

		public Element RealParent => parent;

		internal Element TemplateOwner { get; set; }

		protected virtual void OnParentSet() { }

		protected void AddLogicalChild(Element child) => InsertLogicalChild(logicalChildren.Count, child);

		protected void InsertLogicalChild(int index, Element child)
		{
			if (child == null) return;
			for (var e = this; e != null; e = e.parent)
				if (e == child) throw new InvalidOperationException("An element cannot be added as a child of itself or of its descendants.");
			if (child.parent != null && child.parent != this) child.parent.RemoveLogicalChild(child);
			logicalChildren.Remove(child);
			logicalChildren.Insert(Math.Min(Math.Max(index, 0), logicalChildren.Count), child);
			OnChildAdded(child);
		}

		protected bool RemoveLogicalChild(Element child)
		{
			int index = logicalChildren.IndexOf(child);
			if (index < 0) return false;
			logicalChildren.RemoveAt(index);
			OnChildRemoved(child, index);
			return true;
		}

		protected void ClearLogicalChildren()
		{
			foreach (var c in logicalChildren.ToList()) RemoveLogicalChild(c);
		}

		protected virtual void OnChildAdded(Element child)
		{
			child.Parent = this;
			ChildAdded?.Invoke(this, new ElementEventArgs(child));
			RaiseDescendant(child, true);
		}

		protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
		{
			if (child.Parent == this) child.Parent = null;
			ChildRemoved?.Invoke(this, new ElementEventArgs(child));
			RaiseDescendant(child, false);
		}

		void RaiseDescendant(Element child, bool added)
		{
			for (var e = this; e != null; e = e.parent)
			{
				if (added) e.DescendantAdded?.Invoke(e, new ElementEventArgs(child));
				else e.DescendantRemoved?.Invoke(e, new ElementEventArgs(child));
			}
		}

		public IEnumerable<Element> Descendants()
		{
			var stack = new Stack<Element>(logicalChildren.AsEnumerable().Reverse());
			while (stack.Count > 0)
			{
				var e = stack.Pop();
				yield return e;
				for (int i = e.logicalChildren.Count - 1; i >= 0; i--) stack.Push(e.logicalChildren[i]);
			}
		}

		protected override void OnBindingContextChanged()
		{
			foreach (var child in logicalChildren.ToList())
				SetInheritedBindingContext(child, BindingContext);
			base.OnBindingContextChanged();
		}

		/// <summary>
		/// When no element up the parent chain has a name scope, this stub returns null.
		/// Xamarin.Forms throws InvalidOperationException in that case.
		/// </summary>
		public object FindByName(string name)
		{
			for (var e = this; e != null; e = e.parent)
			{
				var scope = NameScope.GetNameScope(e);
				if (scope != null) return scope.FindByName(name);
			}
			return null;
		}

		internal INameScope FindNameScope()
		{
			for (var e = this; e != null; e = e.parent)
			{
				var scope = NameScope.GetNameScope(e);
				if (scope != null) return scope;
			}
			return null;
		}

		public bool TryGetResource(string key, out object value)
		{
			bool appSeen = false;
			for (var e = this; e != null; e = e.parent)
			{
				if (e is Application) appSeen = true;
				if (e is IResourcesProvider rp && rp.IsResourcesCreated && rp.Resources.TryGetValue(key, out value)) return true;
			}
			var app = Application.Current;
			if (!appSeen && app != null && app.IsResourcesCreated && app.Resources.TryGetValue(key, out value)) return true;
			value = null;
			return false;
		}

		public void SetDynamicResource(BindableProperty property, string key)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));
			RemoveBinding(property);
			var c = GetContextFor(property, true);
			c.DynamicKey = key;
			if (TryGetResource(key, out var value)) SetDynamicValue(property, value);
		}

		public void RemoveDynamicResource(BindableProperty property)
		{
			var c = GetContextFor(property, false);
			if (c != null) c.DynamicKey = null;
		}

		void AncestryChanged()
		{
			ReapplyRelativeBindings();
			OnResourcesChanged();
			foreach (var child in logicalChildren.ToList())
				child.AncestryChanged();
		}

		internal void ResourcesChanged()
		{
			OnResourcesChanged();
			foreach (var child in logicalChildren.ToList())
				child.ResourcesChanged();
		}

		internal virtual void OnResourcesChanged()
		{
			foreach (var kv in Contexts)
			{
				var key = kv.Value.DynamicKey;
				if (key != null && TryGetResource(key, out var value))
				{
					SetDynamicValue(kv.Key, value);
					kv.Value.DynamicKey = key;
				}
			}
		}
	}

	public static class NameScopeExtensions
	{
		public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
	}
}
