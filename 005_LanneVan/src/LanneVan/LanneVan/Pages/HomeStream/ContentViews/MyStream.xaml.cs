/*
 * Shows a stream of items held by a MyStreamView model, switching between the list and an
 * empty-state label by item count. Data reloads on pull-to-refresh, on the "myinterests_update"
 * message and in OnAppearing, each followed by ChangeItemStates. OnAppearing also assigns the
 * binding context. A tap on the customize panel slides it down for three seconds, and a second tap
 * while it is down opens the interest builder.
 */
using System;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows;
using LanneVan.CustomControls;
using LanneVan.Models;
using System.Threading;

namespace LanneVan.Pages.HomeStream.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyStream : ContentView
    {

        /// <summary>
        /// True while the customize panel is slid down, so a tap in that window navigates instead
        /// of animating again.
        /// </summary>
        private bool isExpanded = false;
        private CancellationToken expandCancel;

        private MyStreamView modelView { get; set; }

        public MyStream()
        {
            InitializeComponent();
            modelView = new MyStreamView();
            // With no logged user, AccountID and ViewerID keep their model defaults. A company
            // user also gets the company as AccountID, and in both cases the viewer is
            // App.AccountID.
            if (App.LoggedUser != null)
            {
                if (App.LoggedUser.CompanyID > 0)
                {
                    modelView.AccountID = App.LoggedUser.CompanyID;
                    modelView.ViewerID = App.AccountID;
                }
                else
                {
                    modelView.ViewerID = App.AccountID;
                }
            }

            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
            MessagingCenter.Unsubscribe<Page>(this, "myinterests_update");
            MessagingCenter.Subscribe<Page>(this, "myinterests_update", async sender =>
            {
                await modelView.RefreshData();
                await ChangeItemStates();
            });
			var tap = new TapGestureRecognizer();
			tap.Tapped += async (s, e) =>
			{
                await ExpandCustomizer();
			};
			pnlCustomizeStream.GestureRecognizers.Add(tap);
        }

        public async Task ExpandCustomizer()
		{
			if (!isExpanded)
			{
				isExpanded = true;
				await pnlCustomizeStream.TranslateTo(0, 20, 500, Easing.SinOut);
				// The panel stays down for three seconds, and isExpanded resets only after the
				// return slide ends.
				await Task.Delay(3000, expandCancel);
				await pnlCustomizeStream.TranslateTo(0, 0, 400, Easing.SinIn);
				isExpanded = false;
			}
			else
			{
				isExpanded = false;
				await Navigation.PushAsync(new LanneVan.Pages.Account.StreamInterestBuilder());
			}
		}

        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            await modelView.RefreshData();
            await ChangeItemStates();
        }

        public async Task OnAppearing()
        {
            await modelView.RefreshData();
            await ChangeItemStates();
            // The binding context is set after the first refresh, so bindings first see loaded
            // data.
            this.BindingContext = modelView;
        }

        async Task ChangeItemStates()
        {
            // Zero items shows lblEmpty and hides lstStream, and any item reverses that.
            if (modelView.Items.Count > 0)
            {
                lblEmpty.IsVisible = false;
                lstStream.IsVisible = true;
            }
            else
            {
                lblEmpty.IsVisible = true;
                lstStream.IsVisible = false;
            }
        }

        private async void btnInterests_Clicked(object sender, EventArgs e)
        {
            await App.Main.Navigation.PushAsync(new LanneVan.Pages.Account.MyInterests());
        }

		public void ScrollToTop()
		{
            // The cast expects ItemsSource to be an InfiniteScrollCollection of StreamModel, and
            // FirstOrDefault yields null when it is empty.
            var items = (Xamarin.Forms.Extended.InfiniteScrollCollection<StreamModel>)lstStream.ItemsSource;
            lstStream.ScrollTo(items.FirstOrDefault(), ScrollToPosition.Start, true);
		}
	}
}
