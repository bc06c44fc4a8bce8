// Stand-in for Xamarin.Forms: MessagingCenter and DependencyService (headless).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
	public interface IMessagingCenter
	{
		void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
		void Send<TSender>(TSender sender, string message) where TSender : class;
		void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
		void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
		void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
		void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
	}

	public class MessagingCenter : IMessagingCenter
	{
		public static IMessagingCenter Instance { get; } = new MessagingCenter();

		sealed class Subscription
		{
			/// <summary>
			/// Subscribers are held by strong reference here, so one that never unsubscribes keeps
			/// getting messages and is never collected; Xamarin.Forms holds subscribers through
			/// weak references and drops those that have been collected.
			/// </summary>
			public object Subscriber;
			public object Source;
			public Action<object, object> Callback;
		}

		readonly Dictionary<(string, Type, Type), List<Subscription>> subscriptions = new Dictionary<(string, Type, Type), List<Subscription>>();

		public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Instance.Send(sender, message, args);
		public static void Send<TSender>(TSender sender, string message) where TSender : class => Instance.Send(sender, message);
		public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);
		public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);
		public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Instance.Unsubscribe<TSender, TArgs>(subscriber, message);
		public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Instance.Unsubscribe<TSender>(subscriber, message);

		void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args)
		{
			if (sender == null) throw new ArgumentNullException(nameof(sender));
			InnerSend(message, typeof(TSender), typeof(TArgs), sender, args);
		}

		void IMessagingCenter.Send<TSender>(TSender sender, string message)
		{
			if (sender == null) throw new ArgumentNullException(nameof(sender));
			InnerSend(message, typeof(TSender), null, sender, null);
		}

		void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
		{
			if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));
		}

		void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
		{
			if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
			if (callback == null) throw new ArgumentNullException(nameof(callback));
			InnerSubscribe(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));
		}

		void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);
		void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), null, subscriber);

		void InnerSend(string message, Type senderType, Type argType, object sender, object args)
		{
			if (message == null) throw new ArgumentNullException(nameof(message));
			List<Subscription> list;
			lock (subscriptions)
			{
				if (!subscriptions.TryGetValue((message, senderType, argType), out var subs)) return;
				list = subs.ToList();
			}
			foreach (var sub in list)
			{
				lock (subscriptions)
					if (!subscriptions.TryGetValue((message, senderType, argType), out var current) || !current.Contains(sub)) continue;
				if (sub.Source == null || ReferenceEquals(sub.Source, sender)) sub.Callback(sender, args);
			}
		}

		void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, object source, Action<object, object> callback)
		{
			if (message == null) throw new ArgumentNullException(nameof(message));
			lock (subscriptions)
			{
				var key = (message, senderType, argType);
				if (!subscriptions.TryGetValue(key, out var list)) subscriptions[key] = list = new List<Subscription>();
				list.Add(new Subscription { Subscriber = subscriber, Source = source, Callback = callback });
			}
		}

		void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
		{
			if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
			if (message == null) throw new ArgumentNullException(nameof(message));
			lock (subscriptions)
			{
				var key = (message, senderType, argType);
				if (!subscriptions.TryGetValue(key, out var list)) return;
				list.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
				if (list.Count == 0) subscriptions.Remove(key);
			}
		}

		internal static void ClearSubscribers()
		{
			var mc = (MessagingCenter)Instance;
			lock (mc.subscriptions) mc.subscriptions.Clear();
		}
	}

	public static class DependencyService
	{
		static readonly object gate = new object();
		static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
		static readonly Dictionary<Type, object> globals = new Dictionary<Type, object>();
		static bool scanned;

		public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
		{
			lock (gate)
			{
				ScanAssemblies();
				if (fetchTarget == DependencyFetchTarget.GlobalInstance && globals.TryGetValue(typeof(T), out var g)) return (T)g;
				// When T has no registration, this stub still creates a concrete T. Xamarin.Forms
				// returns null for a type that was neither registered nor found through a
				// [Dependency] attribute.
				if (!implementations.TryGetValue(typeof(T), out var impl))
				{
					impl = typeof(T).IsInterface || typeof(T).IsAbstract ? null : typeof(T);
					if (impl == null) return null;
				}
				var instance = (T)Activator.CreateInstance(impl);
				if (fetchTarget == DependencyFetchTarget.GlobalInstance) globals[typeof(T)] = instance;
				return instance;
			}
		}

		public static void Register<T>() where T : class
		{
			lock (gate) implementations[typeof(T)] = typeof(T);
		}

		public static void Register<T, TImpl>() where T : class where TImpl : class, T
		{
			lock (gate)
			{
				implementations[typeof(T)] = typeof(TImpl);
				globals.Remove(typeof(T));
			}
		}

		public static void RegisterSingleton<T>(T instance) where T : class
		{
			lock (gate)
			{
				implementations[typeof(T)] = instance.GetType();
				globals[typeof(T)] = instance;
			}
		}

		static void ScanAssemblies()
		{
			if (scanned) return;
			scanned = true;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				IEnumerable<DependencyAttribute> attrs;
				try { attrs = asm.GetCustomAttributes<DependencyAttribute>(); }
				catch (Exception) { continue; }
				foreach (var a in attrs)
					foreach (var itf in a.Implementor.GetInterfaces().Append(a.Implementor))
						if (!implementations.ContainsKey(itf)) implementations[itf] = a.Implementor;
			}
		}
	}
}
