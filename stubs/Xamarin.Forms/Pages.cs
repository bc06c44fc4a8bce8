// Stand-in for Xamarin.Forms: Page, ContentPage, NavigationPage, INavigation and Shell back button (headless).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Platform.Headless;

namespace Xamarin.Forms
{
	public interface INavigation
	{
		IReadOnlyList<Page> ModalStack { get; }
		IReadOnlyList<Page> NavigationStack { get; }
		void InsertPageBefore(Page page, Page before);
		Task<Page> PopAsync();
		Task<Page> PopAsync(bool animated);
		Task<Page> PopModalAsync();
		Task<Page> PopModalAsync(bool animated);
		Task PopToRootAsync();
		Task PopToRootAsync(bool animated);
		Task PushAsync(Page page);
		Task PushAsync(Page page, bool animated);
		Task PushModalAsync(Page page);
		Task PushModalAsync(Page page, bool animated);
		void RemovePage(Page page);
	}

	public interface IPageContainer<out T> where T : Page
	{
		T CurrentPage { get; }
	}

	public class NavigationEventArgs : EventArgs
	{
		public NavigationEventArgs(Page page) { Page = page ?? throw new ArgumentNullException(nameof(page)); }
		public Page Page { get; }
	}

	public class ModalEventArgs : EventArgs
	{
		public ModalEventArgs(Page modal) { Modal = modal; }
		public Page Modal { get; }
	}

	public class ModalPushedEventArgs : ModalEventArgs { public ModalPushedEventArgs(Page modal) : base(modal) { } }
	public class ModalPoppedEventArgs : ModalEventArgs { public ModalPoppedEventArgs(Page modal) : base(modal) { } }

	internal sealed class NavigationProxy : INavigation
	{
		static readonly IReadOnlyList<Page> Empty = new Page[0];
		readonly Element owner;
		public NavigationProxy(Element owner) { this.owner = owner; }

		NavigationPage FindNavigationPage()
		{
			for (var e = owner; e != null; e = e.Parent)
				if (e is NavigationPage np) return np;
			return null;
		}

		NavigationPage Required(string what) => FindNavigationPage()
			?? throw new InvalidOperationException($"{what} is not supported globally on Android, please use a NavigationPage.");

		static Application App => Application.Current ?? throw new InvalidOperationException("No Application is running.");

		public IReadOnlyList<Page> ModalStack => Application.Current?.ModalPages ?? Empty;
		public IReadOnlyList<Page> NavigationStack => FindNavigationPage()?.Stack ?? Empty;
		public void InsertPageBefore(Page page, Page before) => Required("InsertPageBefore").InsertPageBeforeCore(page, before);
		public Task<Page> PopAsync() => PopAsync(true);
		public Task<Page> PopAsync(bool animated) => Required("PopAsync").PopAsync(animated);
		public Task<Page> PopModalAsync() => PopModalAsync(true);
		/// <summary>
		/// Modal push and pop ignore the animated flag here and act at once on the running
		/// Application's modal list, with no transition as in Xamarin.Forms.
		/// </summary>
		public Task<Page> PopModalAsync(bool animated) => App.PopModal();
		public Task PopToRootAsync() => PopToRootAsync(true);
		public Task PopToRootAsync(bool animated) => Required("PopToRootAsync").PopToRootAsync(animated);
		public Task PushAsync(Page page) => PushAsync(page, true);
		public Task PushAsync(Page page, bool animated) => Required("PushAsync").PushAsync(page, animated);
		public Task PushModalAsync(Page page) => PushModalAsync(page, true);
		public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);
		public void RemovePage(Page page) => Required("RemovePage").RemovePageCore(page);
	}

	public class Page : VisualElement, IElementConfiguration<Page>
	{
		public static readonly BindableProperty BackgroundImageSourceProperty = BindableProperty.Create(nameof(BackgroundImageSource), typeof(ImageSource), typeof(Page), default(ImageSource));
		/// <summary>
		/// No property-changed handler is attached, so setting IsBusy has no effect here. In
		/// Xamarin.Forms a change sends a busy signal through MessagingCenter.
		/// </summary>
		public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
		public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), default(ImageSource));

		readonly ObservableCollection<ToolbarItem> toolbarItems = new ObservableCollection<ToolbarItem>();
		readonly Dictionary<Type, object> platformConfigs = new Dictionary<Type, object>();
		bool hasAppeared;

		public Page()
		{
			toolbarItems.CollectionChanged += (s, e) =>
			{
				if (e.OldItems != null) foreach (ToolbarItem t in e.OldItems) if (t.Parent == this) t.Parent = null;
				if (e.NewItems != null) foreach (ToolbarItem t in e.NewItems) t.Parent = this;
			};
		}

		public ImageSource BackgroundImageSource { get => (ImageSource)GetValue(BackgroundImageSourceProperty); set => SetValue(BackgroundImageSourceProperty, value); }
		public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
		public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
		public IList<ToolbarItem> ToolbarItems => toolbarItems;
		internal bool HasAppeared => hasAppeared;

		public event EventHandler Appearing;
		public event EventHandler Disappearing;

		public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
		{
			if (string.IsNullOrEmpty(cancel)) throw new ArgumentNullException(nameof(cancel));
			return Dialogs.Open(this, DialogKind.Alert, title, message, accept, cancel, null, null, null, null).BoolTask;
		}

		public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

		public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
			=> Dialogs.Open(this, DialogKind.ActionSheet, title, null, null, cancel, destruction, buttons, null, null).TextTask;

		/// <summary>
		/// maxLength and keyboard are accepted but never passed on, so the prompt here enforces no
		/// length limit or keyboard type, unlike Xamarin.Forms.
		/// </summary>
		public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
			int maxLength = -1, Keyboard keyboard = default(Keyboard), string initialValue = "")
			=> Dialogs.Open(this, DialogKind.Prompt, title, message, accept, cancel, null, null, placeholder, initialValue).TextTask;

		protected virtual void OnAppearing() { }
		protected virtual void OnDisappearing() { }

		protected virtual bool OnBackButtonPressed()
		{
			var app = Application.Current;
			if (app != null && app.ModalPages.Count > 0 && app.ModalPages[app.ModalPages.Count - 1] == this)
			{
				app.PopModal();
				return true;
			}
			return false;
		}

		public bool SendBackButtonPressed() => OnBackButtonPressed();

		public void SendAppearing()
		{
			if (hasAppeared) return;
			hasAppeared = true;
			OnAppearing();
			Appearing?.Invoke(this, EventArgs.Empty);
			Application.Current?.OnPageAppearing(this);
			(this as IPageContainer<Page>)?.CurrentPage?.SendAppearing();
		}

		public void SendDisappearing()
		{
			if (!hasAppeared) return;
			(this as IPageContainer<Page>)?.CurrentPage?.SendDisappearing();
			hasAppeared = false;
			OnDisappearing();
			Disappearing?.Invoke(this, EventArgs.Empty);
			Application.Current?.OnPageDisappearing(this);
		}

		protected override void OnBindingContextChanged()
		{
			foreach (var t in toolbarItems) SetInheritedBindingContext(t, BindingContext);
			base.OnBindingContextChanged();
		}

		public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform
		{
			if (!platformConfigs.TryGetValue(typeof(T), out var c))
				platformConfigs[typeof(T)] = c = new PlatformConfigurationRegistry<T, Page>(this);
			return (IPlatformElementConfiguration<T, Page>)c;
		}
	}

	public class TemplatedPage : Page
	{
		public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
			propertyChanged: (b, o, n) => ((TemplatedPage)b).OnControlTemplateChanged((ControlTemplate)n));

		public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

		internal virtual void OnControlTemplateChanged(ControlTemplate newValue)
		{
			ClearLogicalChildren();
			if (newValue?.CreateContent() is View root)
			{
				root.TemplateOwner = this;
				AddLogicalChild(root);
			}
		}
	}

	[ContentProperty(nameof(Content))]
	public class ContentPage : TemplatedPage
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
			propertyChanged: (b, o, n) => ((ContentPage)b).OnContentChanged((View)o, (View)n));

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

		void OnContentChanged(View oldValue, View newValue)
		{
			if (ControlTemplate != null) return;
			if (oldValue != null) RemoveLogicalChild(oldValue);
			if (newValue != null) AddLogicalChild(newValue);
		}

		internal override void OnControlTemplateChanged(ControlTemplate newValue)
		{
			base.OnControlTemplateChanged(newValue);
			if (newValue == null && Content != null) AddLogicalChild(Content);
		}
	}

	public class NavigationPage : Page, IPageContainer<Page>
	{
		public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(Page), null);
		public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(Page), true);
		public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
		public static readonly BindableProperty TitleIconImageSourceProperty = BindableProperty.CreateAttached("TitleIconImageSource", typeof(ImageSource), typeof(NavigationPage), default(ImageSource));
		public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null);
		public static readonly BindableProperty IconColorProperty = BindableProperty.CreateAttached("IconColor", typeof(Color), typeof(NavigationPage), Color.Default);
		public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
		public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);
		static readonly BindablePropertyKey CurrentPagePropertyKey = BindableProperty.CreateReadOnly(nameof(CurrentPage), typeof(Page), typeof(NavigationPage), null);
		public static readonly BindableProperty CurrentPageProperty = CurrentPagePropertyKey.BindableProperty;
		static readonly BindablePropertyKey RootPagePropertyKey = BindableProperty.CreateReadOnly(nameof(RootPage), typeof(Page), typeof(NavigationPage), null);
		public static readonly BindableProperty RootPageProperty = RootPagePropertyKey.BindableProperty;

		readonly List<Page> stack = new List<Page>();

		public NavigationPage() { }

		public NavigationPage(Page root) { PushCore(root); }

		internal IReadOnlyList<Page> Stack => stack.ToList();

		public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
		public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
		public Page CurrentPage => (Page)GetValue(CurrentPageProperty);
		public Page RootPage => (Page)GetValue(RootPageProperty);

		public event EventHandler<NavigationEventArgs> Popped;
		public event EventHandler<NavigationEventArgs> PoppedToRoot;
		public event EventHandler<NavigationEventArgs> Pushed;

		public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
		public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);
		public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
		public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
		public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
		public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
		public static ImageSource GetTitleIconImageSource(BindableObject bindable) => (ImageSource)bindable.GetValue(TitleIconImageSourceProperty);
		public static void SetTitleIconImageSource(BindableObject bindable, ImageSource value) => bindable.SetValue(TitleIconImageSourceProperty, value);
		public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
		public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
		public static Color GetIconColor(BindableObject bindable) => (Color)bindable.GetValue(IconColorProperty);
		public static void SetIconColor(BindableObject bindable, Color value) => bindable.SetValue(IconColorProperty, value);

		public Task PushAsync(Page page) => PushAsync(page, true);

		/// <summary>
		/// The animated flag is ignored, and the returned task has already completed by the time
		/// the stack has changed. In Xamarin.Forms the task completes only after the platform
		/// finishes the navigation, animated when asked.
		/// </summary>
		public Task PushAsync(Page page, bool animated)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			// Only this navigation stack is checked. Xamarin.Forms throws this error for any page
			// that already has a parent, so a page owned elsewhere is accepted here but rejected
			// there.
			if (stack.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
			var previous = CurrentPage;
			PushCore(page);
			if (HasAppeared)
			{
				previous?.SendDisappearing();
				page.SendAppearing();
			}
			Pushed?.Invoke(this, new NavigationEventArgs(page));
			return Task.CompletedTask;
		}

		void PushCore(Page page)
		{
			stack.Add(page);
			AddLogicalChild(page);
			SetValue(CurrentPagePropertyKey, page);
			if (stack.Count == 1) SetValue(RootPagePropertyKey, page);
		}

		public Task<Page> PopAsync() => PopAsync(true);

		public Task<Page> PopAsync(bool animated)
		{
			if (stack.Count <= 1) return Task.FromResult<Page>(null);
			var page = stack[stack.Count - 1];
			if (HasAppeared) page.SendDisappearing();
			stack.RemoveAt(stack.Count - 1);
			RemoveLogicalChild(page);
			SetValue(CurrentPagePropertyKey, stack[stack.Count - 1]);
			if (HasAppeared) CurrentPage.SendAppearing();
			Popped?.Invoke(this, new NavigationEventArgs(page));
			return Task.FromResult(page);
		}

		public Task PopToRootAsync() => PopToRootAsync(true);

		public Task PopToRootAsync(bool animated)
		{
			if (stack.Count <= 1) return Task.CompletedTask;
			if (HasAppeared) CurrentPage.SendDisappearing();
			var removed = stack.Skip(1).ToList();
			stack.RemoveRange(1, stack.Count - 1);
			foreach (var p in removed) RemoveLogicalChild(p);
			SetValue(CurrentPagePropertyKey, stack[0]);
			if (HasAppeared) stack[0].SendAppearing();
			PoppedToRoot?.Invoke(this, new NavigationEventArgs(stack[0]));
			return Task.CompletedTask;
		}

		internal void InsertPageBeforeCore(Page page, Page before)
		{
			if (page == null) throw new ArgumentNullException(nameof(page));
			int index = stack.IndexOf(before);
			if (index < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
			if (stack.Contains(page)) throw new ArgumentException("Cannot insert page which is already in the navigation stack");
			stack.Insert(index, page);
			InsertLogicalChild(index, page);
			if (index == 0) SetValue(RootPagePropertyKey, page);
		}

		internal void RemovePageCore(Page page)
		{
			if (page == CurrentPage && stack.Count > 1) { PopAsync(false); return; }
			if (page == CurrentPage) throw new InvalidOperationException("Cannot remove root page when it is also the currently displayed page.");
			if (!stack.Remove(page)) throw new ArgumentException("Page to remove must be contained on this Navigation Page");
			RemoveLogicalChild(page);
			SetValue(RootPagePropertyKey, stack[0]);
		}

		protected override bool OnBackButtonPressed()
		{
			if (CurrentPage?.SendBackButtonPressed() == true) return true;
			if (stack.Count > 1) { PopAsync(); return true; }
			return base.OnBackButtonPressed();
		}
	}

	public class BackButtonBehavior : BindableObject
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BackButtonBehavior), null);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BackButtonBehavior), null);
		public static readonly BindableProperty IconOverrideProperty = BindableProperty.Create(nameof(IconOverride), typeof(ImageSource), typeof(BackButtonBehavior), null);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BackButtonBehavior), true);
		public static readonly BindableProperty TextOverrideProperty = BindableProperty.Create(nameof(TextOverride), typeof(string), typeof(BackButtonBehavior), null);
		public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BackButtonBehavior), true);

		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public ImageSource IconOverride { get => (ImageSource)GetValue(IconOverrideProperty); set => SetValue(IconOverrideProperty, value); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		public string TextOverride { get => (string)GetValue(TextOverrideProperty); set => SetValue(TextOverrideProperty, value); }
		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
	}

	/// <summary>
	/// This Shell has only the attached BackButtonBehavior property. The Xamarin.Forms Shell also
	/// holds items and routes and navigates between them.
	/// </summary>
	public class Shell : Page
	{
		public static readonly BindableProperty BackButtonBehaviorProperty = BindableProperty.CreateAttached("BackButtonBehavior", typeof(BackButtonBehavior), typeof(Shell), null,
			propertyChanged: (b, o, n) => { if (n is BackButtonBehavior bb) SetInheritedBindingContext(bb, b.BindingContext); });

		public static BackButtonBehavior GetBackButtonBehavior(BindableObject obj) => (BackButtonBehavior)obj.GetValue(BackButtonBehaviorProperty);
		public static void SetBackButtonBehavior(BindableObject obj, BackButtonBehavior behavior) => obj.SetValue(BackButtonBehaviorProperty, behavior);
	}
}
