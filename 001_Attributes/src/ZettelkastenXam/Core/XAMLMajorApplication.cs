/*
 * Base application class that queues its abstract OnInitialize onto the main thread instead of
 * calling it inside the base constructor. It also exposes the main page's navigation for going
 * back and showing a simple alert. Current casts the running Application, so it is null when the
 * app is not a subclass.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Tellenex.Xam.Core
{
    public abstract class XAMLMajorApplication : Application
    {
        protected XAMLMajorApplication()
        {
            Device.BeginInvokeOnMainThread(OnInitialize);
        }

        public static new XAMLMajorApplication Current
        {
            get { return Application.Current as XAMLMajorApplication; }
        }

        public INavigation AppNav
        {
            get { return MainPage?.Navigation; }
        }

        public Action BackOut
        {
            get { return GoBack; }
        }

        public abstract void OnInitialize();

        public Task DisplayInfo(string message)
        {
            if (MainPage == null)
                return Task.CompletedTask;
            return MainPage.DisplayAlert(null, message, "OK");
        }

        async void GoBack()
        {
            var navigation = AppNav;
            if (navigation == null)
                return;
            // Modal pages are popped first. The regular stack is popped only above its root page,
            // so with a single page nothing happens.
            if (navigation.ModalStack.Count > 0)
                await navigation.PopModalAsync();
            else if (navigation.NavigationStack.Count > 1)
                await navigation.PopAsync();
        }
    }
}
