// Stand-in for Xamarin.Forms: Application (current app, main page, modal stack, properties, lifecycle) (headless).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Forms
{
	public class Application : Element, IResourcesProvider
	{
		static Application current;
		readonly List<Page> modalPages = new List<Page>();
		ResourceDictionary resources;
		Page mainPage;
		Dictionary<string, object> properties;

		public Application()
		{
			Device.CaptureMainThread();
			Current = this;
		}

		public static Application Current
		{
			get => current;
			set => current = value;
		}

		internal bool IsRunning { get; set; }

		public Page MainPage
		{
			get => mainPage;
			set
			{
				if (value == null) throw new ArgumentNullException(nameof(value));
				if (mainPage == value) return;
				OnPropertyChanging();
				var old = mainPage;
				bool visible = IsRunning && modalPages.Count == 0;
				if (old != null)
				{
					if (visible) old.SendDisappearing();
					RemoveLogicalChild(old);
				}
				mainPage = value;
				InsertLogicalChild(0, value);
				OnPropertyChanged();
				if (visible) value.SendAppearing();
			}
		}

		public bool IsResourcesCreated => resources != null;

		public ResourceDictionary Resources
		{
			get
			{
				if (resources == null) Resources = new ResourceDictionary();
				return resources;
			}
			set
			{
				if (resources == value) return;
				OnPropertyChanging();
				if (resources != null) resources.ValuesChanged -= OnResourceValuesChanged;
				resources = value;
				if (resources != null) resources.ValuesChanged += OnResourceValuesChanged;
				OnPropertyChanged();
				ResourcesChanged();
			}
		}

		void OnResourceValuesChanged(object sender, EventArgs e) => ResourcesChanged();

		public IDictionary<string, object> Properties => properties ?? (properties = LoadProperties());

		static Dictionary<string, object> LoadProperties()
		{
			var dict = new Dictionary<string, object>();
			var path = HeadlessPlatform.PropertiesPath;
			if (path == null || !File.Exists(path)) return dict;
			using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
				foreach (var p in doc.RootElement.EnumerateObject())
				{
					switch (p.Value.ValueKind)
					{
						case JsonValueKind.String: dict[p.Name] = p.Value.GetString(); break;
						case JsonValueKind.True: dict[p.Name] = true; break;
						case JsonValueKind.False: dict[p.Name] = false; break;
						// Only strings, booleans and numbers are read back, and each number
						// returns as int when it fits Int32, else as double, so a saved long or
						// float comes back as another type; Xamarin.Forms restores the stored
						// types.
						case JsonValueKind.Number: dict[p.Name] = p.Value.TryGetInt32(out var i) ? (object)i : p.Value.GetDouble(); break;
					}
				}
			return dict;
		}

		public Task SavePropertiesAsync()
		{
			var path = HeadlessPlatform.PropertiesPath;
			if (path == null || properties == null) return Task.CompletedTask;
			var data = properties.Where(kv => kv.Value is string || kv.Value is bool || kv.Value is int || kv.Value is long || kv.Value is double || kv.Value is float || kv.Value is decimal)
				.ToDictionary(kv => kv.Key, kv => kv.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(data));
			return Task.CompletedTask;
		}

		internal IReadOnlyList<Page> ModalPages => modalPages;

		public event EventHandler<ModalPushedEventArgs> ModalPushed;
		public event EventHandler<ModalPoppedEventArgs> ModalPopped;
		public event EventHandler<Page> PageAppearing;
		public event EventHandler<Page> PageDisappearing;

		internal Page VisibleRoot => modalPages.Count > 0 ? modalPages[modalPages.Count - 1] : mainPage;

		internal Task PushModal(Page page)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			var previous = VisibleRoot;
			modalPages.Add(page);
			AddLogicalChild(page);
			if (IsRunning)
			{
				previous?.SendDisappearing();
				page.SendAppearing();
			}
			ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
			return Task.CompletedTask;
		}

		internal Task<Page> PopModal()
		{
			if (modalPages.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
			var page = modalPages[modalPages.Count - 1];
			if (IsRunning) page.SendDisappearing();
			modalPages.RemoveAt(modalPages.Count - 1);
			RemoveLogicalChild(page);
			if (IsRunning) VisibleRoot?.SendAppearing();
			ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
			return Task.FromResult(page);
		}

		internal void OnPageAppearing(Page page) => PageAppearing?.Invoke(this, page);
		internal void OnPageDisappearing(Page page) => PageDisappearing?.Invoke(this, page);

		protected virtual void OnStart() { }
		protected virtual void OnSleep() { }
		protected virtual void OnResume() { }

		public void SendStart()
		{
			IsRunning = true;
			OnStart();
		}

		public void SendSleep()
		{
			OnSleep();
			SavePropertiesAsync();
		}

		public void SendResume()
		{
			IsRunning = true;
			OnResume();
		}
	}

	public static class Device
	{
		public const string iOS = "iOS";
		public const string Android = "Android";
		public const string UWP = "UWP";
		public const string macOS = "macOS";
		public const string GTK = "GTK";
		public const string Tizen = "Tizen";
		public const string WPF = "WPF";

		static SynchronizationContext mainContext;

		/// <summary>
		/// Settable here and Android by default; in Xamarin.Forms RuntimePlatform is read-only and
		/// comes from the running platform.
		/// </summary>
		public static string RuntimePlatform { get; set; } = Android;
		public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
		public static FlowDirection FlowDirection { get; set; } = FlowDirection.LeftToRight;

		internal static SynchronizationContext MainContext
		{
			get => mainContext;
			set => mainContext = value;
		}

		internal static void CaptureMainThread()
		{
			if (mainContext == null) mainContext = SynchronizationContext.Current;
		}

		public static bool IsInvokeRequired => mainContext != null && SynchronizationContext.Current != mainContext;

		public static void BeginInvokeOnMainThread(Action action)
		{
			var ctx = mainContext;
			// With no captured main context the action runs at once on the calling thread, so
			// callers see it finish before this returns; Xamarin.Forms always queues it to the UI
			// thread.
			if (ctx == null) action();
			else ctx.Post(_ => action(), null);
		}

		public static Task InvokeOnMainThreadAsync(Action action) => InvokeOnMainThreadAsync(() => { action(); return true; });

		public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
		{
			var tcs = new TaskCompletionSource<T>();
			BeginInvokeOnMainThread(() =>
			{
				try { tcs.SetResult(func()); }
				catch (Exception ex) { tcs.SetException(ex); }
			});
			return tcs.Task;
		}

		public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => InvokeOnMainThreadAsync(async () => { await funcTask().ConfigureAwait(false); return true; });

		public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
		{
			var tcs = new TaskCompletionSource<T>();
			BeginInvokeOnMainThread(async () =>
			{
				try { tcs.SetResult(await funcTask().ConfigureAwait(false)); }
				catch (Exception ex) { tcs.SetException(ex); }
			});
			return tcs.Task;
		}

		[Obsolete("OpenUri is obsolete as of version 4.3.0. Use Launcher.OpenAsync (or other appropriate APIs) from Xamarin.Essentials instead.")]
		public static void OpenUri(Uri uri) => HeadlessPlatform.RecordOpenedUri(uri);

		public static Task<SynchronizationContext> GetMainThreadSynchronizationContextAsync() => Task.FromResult(mainContext ?? SynchronizationContext.Current);

		public static void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer(_ => BeginInvokeOnMainThread(() =>
			{
				bool again;
				try { again = callback(); }
				catch { timer.Dispose(); throw; }
				if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
				else timer.Dispose();
			}), null, interval, Timeout.InfiniteTimeSpan);
		}

		public static T OnPlatform<T>(T iOS, T Android, T WinPhone)
		{
			switch (RuntimePlatform)
			{
				case Device.iOS: return iOS;
				case Device.Android: return Android;
				default: return WinPhone;
			}
		}

		public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
		{
			var a = RuntimePlatform == Device.iOS ? iOS : RuntimePlatform == Device.Android ? Android : WinPhone;
			(a ?? Default)?.Invoke();
		}

		public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType() ?? typeof(Label));
		public static double GetNamedSize(NamedSize size, Type targetElementType) => GetNamedSize(size, targetElementType, false);

		/// <summary>
		/// useOldSizes is ignored here, and sizes come from a fixed table chosen only by
		/// RuntimePlatform, not from the platform's font settings as in Xamarin.Forms.
		/// </summary>
		public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			bool ios = RuntimePlatform == iOS;
			switch (size)
			{
				case NamedSize.Default:
					if (ios) return typeof(Label).IsAssignableFrom(targetElementType) ? 17 : 16;
					return typeof(Button).IsAssignableFrom(targetElementType) ? 14 : 14;
				case NamedSize.Micro: return ios ? 12 : 10;
				case NamedSize.Small: return ios ? 14 : 14;
				case NamedSize.Medium: return ios ? 17 : 17;
				case NamedSize.Large: return ios ? 22 : 22;
				case NamedSize.Body: return ios ? 17 : 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return ios ? 17 : 96;
				case NamedSize.Subtitle: return ios ? 22 : 16;
				case NamedSize.Title: return ios ? 28 : 24;
				default: throw new ArgumentOutOfRangeException(nameof(size));
			}
		}
	}
}
