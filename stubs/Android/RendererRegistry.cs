// Stand-in for Xamarin.Forms.Platform.Android: Platform's renderer lookup, creating the [assembly: ExportRenderer] renderer of an element (headless).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
	public static class RendererRegistry
	{
		static readonly object gate = new object();
		static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
		static readonly Dictionary<Type, Type> renderers = new Dictionary<Type, Type>();
		static readonly ConditionalWeakTable<Element, IVisualElementRenderer> attached = new ConditionalWeakTable<Element, IVisualElementRenderer>();

		public static IVisualElementRenderer Attach(Element element, Context context)
		{
			if (!(element is VisualElement visual)) return null;
			lock (gate)
			{
				if (attached.TryGetValue(element, out var existing)) return existing;
				var rendererType = FindRendererType(element.GetType());
				// With no exported renderer for the type or its bases this gives null, while
				// Xamarin.Forms falls back to a default renderer.
				if (rendererType == null) return null;
				var withContext = rendererType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
				var renderer = (IVisualElementRenderer)(withContext != null ? withContext.Invoke(new object[] { context }) : Activator.CreateInstance(rendererType, true));
				attached.Add(element, renderer);
				renderer.SetElement(visual);
				return renderer;
			}
		}

		public static IVisualElementRenderer GetRenderer(Element element)
		{
			lock (gate) return element != null && attached.TryGetValue(element, out var renderer) ? renderer : null;
		}

		static Type FindRendererType(Type elementType)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!scanned.Add(assembly)) continue;
				IEnumerable<ExportRendererAttribute> exports;
				try { exports = assembly.GetCustomAttributes<ExportRendererAttribute>(); }
				catch (Exception) { continue; }
				foreach (var export in exports) renderers[export.HandlerType] = export.TargetType;
			}
			for (var type = elementType; type != null && type != typeof(Element); type = type.BaseType)
				if (renderers.TryGetValue(type, out var rendererType)) return rendererType;
			return null;
		}
	}
}
