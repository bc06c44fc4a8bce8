// Stand-in for Xamarin.Forms: Internals (NameScope, ResourceLoader, IDataTemplate, DynamicResource) (headless).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.Internals
{
	public interface INameScope
	{
		object FindByName(string name);
		void RegisterName(string name, object scopedElement);
		void UnregisterName(string name);
	}

	// Xamarin.Forms' log: what the framework reports (such as a binding path not found) goes to each listener.
	public abstract class LogListener
	{
		public abstract void Warning(string category, string message);
	}

	public static class Log
	{
		public static IList<LogListener> Listeners { get; } = new List<LogListener>();

		public static void Warning(string category, string message)
		{
			foreach (var listener in Listeners.ToArray())
				listener.Warning(category, message);
		}
	}

	public class NameScope : INameScope
	{
		public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), default(INameScope));

		readonly Dictionary<string, object> names = new Dictionary<string, object>();

		public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
		public static void SetNameScope(BindableObject bindable, INameScope value)
		{
			if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
		}

		public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;

		public void RegisterName(string name, object scopedElement)
		{
			if (name == null) throw new ArgumentNullException(nameof(name));
			if (names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
			names[name] = scopedElement;
		}

		public void UnregisterName(string name) => names.Remove(name);

		public IEnumerable<KeyValuePair<string, object>> Names => names;
	}

	public interface IDataTemplate
	{
		Func<object> LoadTemplate { get; set; }
	}

	public class DynamicResource
	{
		public DynamicResource(string key) { Key = key; }
		public string Key { get; private set; }
	}

	public static class ResourceLoader
	{
		public sealed class ResourceLoadingQuery
		{
			public AssemblyName AssemblyName { get; set; }
			public string ResourcePath { get; set; }
			public object Instance { get; set; }
		}

		public sealed class ResourceLoadingResponse
		{
			public string ResourceContent { get; set; }
			public bool UseDesignProperties { get; set; }
		}

		public static Func<ResourceLoadingQuery, ResourceLoadingResponse> ResourceProvider2 { get; set; }

		public static bool CanProvideContentFor(ResourceLoadingQuery query) => ResourceProvider2?.Invoke(query) != null;
	}
}
