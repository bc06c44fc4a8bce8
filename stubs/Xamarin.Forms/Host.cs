// Stand-in for Xamarin.Forms: the platform side (app loading, dialogs, UI thread) that a headless host drives.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Headless
{
	/// <summary>
	/// No OS lifecycle reaches this stub. LoadApplication starts the app and sends Appearing to the
	/// top modal page, else MainPage, and sleep and resume happen only when the host calls
	/// SendSleep or SendResume.
	/// </summary>
	public static class HeadlessPlatform
	{
		static readonly List<Uri> openedUris = new List<Uri>();

		public static string PropertiesPath { get; set; }

		public static IReadOnlyList<Uri> OpenedUris { get { lock (openedUris) return openedUris.ToList(); } }

		internal static void RecordOpenedUri(Uri uri) { lock (openedUris) openedUris.Add(uri); }

		public static void SetMainThread(SynchronizationContext context) => Device.MainContext = context;

		public static void LoadApplication(Application application)
		{
			if (application == null) throw new ArgumentNullException(nameof(application));
			Application.Current = application;
			application.SendStart();
			(application.ModalPages.Count > 0 ? application.ModalPages[application.ModalPages.Count - 1] : application.MainPage)?.SendAppearing();
		}

		public static void SendSleep()
		{
			var app = Application.Current;
			if (app == null) return;
			app.VisibleRoot?.SendDisappearing();
			app.SendSleep();
		}

		public static void SendResume()
		{
			var app = Application.Current;
			if (app == null) return;
			app.SendResume();
			app.VisibleRoot?.SendAppearing();
		}

		public static Page TopPage
		{
			get
			{
				var page = Application.Current?.VisibleRoot;
				while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
				return page;
			}
		}

		public static bool SendBackButtonPressed() => Application.Current?.VisibleRoot?.SendBackButtonPressed() ?? false;

		public static void Reset()
		{
			if (Application.Current != null) Application.Current.IsRunning = false;
			Application.Current = null;
			Dialogs.Clear();
			MessagingCenter.ClearSubscribers();
		}
	}

	public enum DialogKind { Alert, ActionSheet, Prompt }

	/// <summary>
	/// No native dialog is shown in this stub. The request waits in Dialogs.Pending until the host
	/// calls Answer with a button or prompt text, or calls Dismiss, and only then do its tasks
	/// complete.
	/// </summary>
	public sealed class DialogRequest
	{
		readonly TaskCompletionSource<object> tcs = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

		internal DialogRequest(Page page, DialogKind kind, string title, string message, string accept, string cancel, string destruction,
			string[] buttons, string placeholder, string initialValue)
		{
			Page = page; Kind = kind; Title = title; Message = message; Accept = accept; Cancel = cancel; Destruction = destruction;
			Placeholder = placeholder; InitialValue = initialValue;
			var all = new List<string>();
			if (kind == DialogKind.ActionSheet)
			{
				if (destruction != null) all.Add(destruction);
				if (buttons != null) all.AddRange(buttons.Where(b => b != null));
				if (cancel != null) all.Add(cancel);
			}
			else
			{
				if (accept != null) all.Add(accept);
				if (cancel != null) all.Add(cancel);
			}
			Buttons = all;
			BoolTask = tcs.Task.ContinueWith(t => t.Result is bool b && b, TaskContinuationOptions.ExecuteSynchronously);
			TextTask = tcs.Task.ContinueWith(t => t.Result as string, TaskContinuationOptions.ExecuteSynchronously);
		}

		public Page Page { get; }
		public DialogKind Kind { get; }
		public string Title { get; }
		public string Message { get; }
		public string Accept { get; }
		public string Cancel { get; }
		public string Destruction { get; }
		public string Placeholder { get; }
		public string InitialValue { get; }
		public IReadOnlyList<string> Buttons { get; }
		public bool IsAnswered => tcs.Task.IsCompleted;
		public object Result => tcs.Task.IsCompleted ? tcs.Task.Result : null;
		internal Task<bool> BoolTask { get; }
		internal Task<string> TextTask { get; }

		public void Answer(string text)
		{
			if (IsAnswered) throw new InvalidOperationException("The dialog was already answered.");
			switch (Kind)
			{
				case DialogKind.Alert:
					if (Accept != null && string.Equals(text, Accept, StringComparison.OrdinalIgnoreCase)) Complete(true);
					else if (string.Equals(text, Cancel, StringComparison.OrdinalIgnoreCase)) Complete(false);
					else throw new ArgumentException($"\"{text}\" is not a button of this alert ({string.Join(", ", Buttons)}).");
					break;
				case DialogKind.ActionSheet:
					var button = Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase))
						?? throw new ArgumentException($"\"{text}\" is not a button of this action sheet ({string.Join(", ", Buttons)}).");
					Complete(button);
					break;
				default:
					if (Cancel != null && string.Equals(text, Cancel, StringComparison.OrdinalIgnoreCase)) Complete(null);
					else Complete(text ?? "");
					break;
			}
		}

		public void Dismiss() => Complete(Kind == DialogKind.Alert ? (object)false : Kind == DialogKind.ActionSheet ? Cancel : null);

		void Complete(object result)
		{
			Dialogs.Remove(this);
			tcs.TrySetResult(result);
		}
	}

	public static class Dialogs
	{
		static readonly List<DialogRequest> pending = new List<DialogRequest>();

		public static IReadOnlyList<DialogRequest> Pending { get { lock (pending) return pending.ToList(); } }

		public static DialogRequest Current { get { lock (pending) return pending.LastOrDefault(); } }

		public static event EventHandler<DialogRequest> Opened;

		internal static DialogRequest Open(Page page, DialogKind kind, string title, string message, string accept, string cancel, string destruction,
			string[] buttons, string placeholder, string initialValue)
		{
			var request = new DialogRequest(page, kind, title, message, accept, cancel, destruction, buttons, placeholder, initialValue);
			lock (pending) pending.Add(request);
			Opened?.Invoke(null, request);
			return request;
		}

		internal static void Remove(DialogRequest request) { lock (pending) pending.Remove(request); }

		internal static void Clear()
		{
			foreach (var d in Pending) d.Dismiss();
		}
	}

	/// <summary>
	/// In place of the device's UI loop, one background thread runs posted callbacks in order. An
	/// exception that escapes a callback is kept in Errors and raised as UnhandledException, and
	/// the loop carries on with the next callback.
	/// </summary>
	public sealed class UiThread : SynchronizationContext, IDisposable
	{
		readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
		readonly Thread thread;
		readonly List<Exception> errors = new List<Exception>();
		int busy;

		public UiThread(bool makeMainThread = true)
		{
			thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
			thread.Start();
			if (makeMainThread) HeadlessPlatform.SetMainThread(this);
		}

		public event EventHandler<Exception> UnhandledException;

		public bool IsCurrent => Thread.CurrentThread == thread;

		public IReadOnlyList<Exception> Errors { get { lock (errors) return errors.ToList(); } }

		public bool IsIdle => queue.Count == 0 && Volatile.Read(ref busy) == 0;

		void Loop()
		{
			SetSynchronizationContext(this);
			foreach (var (callback, state) in queue.GetConsumingEnumerable())
			{
				Interlocked.Exchange(ref busy, 1);
				try { callback(state); }
				catch (Exception ex)
				{
					lock (errors) errors.Add(ex);
					UnhandledException?.Invoke(this, ex);
				}
				finally { Interlocked.Exchange(ref busy, 0); }
			}
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			if (!queue.IsAddingCompleted) queue.Add((d, state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsCurrent) { d(state); return; }
			using (var done = new ManualResetEventSlim())
			{
				Exception error = null;
				Post(s => { try { d(s); } catch (Exception ex) { error = ex; } finally { done.Set(); } }, state);
				done.Wait();
				if (error != null) throw new AggregateException(error);
			}
		}

		public override SynchronizationContext CreateCopy() => this;

		public void Invoke(Action action) => Send(_ => action(), null);

		public T Invoke<T>(Func<T> func)
		{
			T result = default(T);
			Send(_ => result = func(), null);
			return result;
		}

		public Task<T> InvokeAsync<T>(Func<Task<T>> func)
		{
			var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Post(async _ =>
			{
				try { tcs.SetResult(await func()); }
				catch (Exception ex) { tcs.SetException(ex); }
			}, null);
			return tcs.Task;
		}

		public Task InvokeAsync(Func<Task> func) => InvokeAsync(async () => { await func(); return true; });

		public T Invoke<T>(Func<Task<T>> func, TimeSpan timeout)
		{
			var task = InvokeAsync(func);
			if (!task.Wait(timeout)) throw new TimeoutException("The UI work did not complete in time.");
			return task.Result;
		}

		public bool RunUntil(Func<bool> condition, TimeSpan timeout)
		{
			var end = DateTime.UtcNow + timeout;
			while (true)
			{
				if (Invoke(condition)) return true;
				if (DateTime.UtcNow >= end) return false;
				Thread.Sleep(10);
			}
		}

		public bool WaitIdle(TimeSpan timeout, TimeSpan quiet)
		{
			var end = DateTime.UtcNow + timeout;
			var idleSince = DateTime.MaxValue;
			while (DateTime.UtcNow < end)
			{
				if (IsIdle)
				{
					if (idleSince == DateTime.MaxValue) idleSince = DateTime.UtcNow;
					if (DateTime.UtcNow - idleSince >= quiet) return true;
				}
				else idleSince = DateTime.MaxValue;
				Thread.Sleep(5);
			}
			return false;
		}

		public void Dispose()
		{
			queue.CompleteAdding();
			if (!IsCurrent) thread.Join(TimeSpan.FromSeconds(5));
			if (Device.MainContext == this) Device.MainContext = null;
		}
	}
}
