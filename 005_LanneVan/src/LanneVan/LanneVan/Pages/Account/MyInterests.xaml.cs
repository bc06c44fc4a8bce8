using System;
using System.Threading.Tasks;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyInterests : ContentPage
    {
        #region Private Members
        private AccountInterestModelView modelView;
        bool isLoaded { get; set; } = false;
        #endregion

        public MyInterests()
        {
            InitializeComponent();                     

            modelView = new AccountInterestModelView(false);

            // rimuove e registra il listener per l'aggiornamento degli interessi
            MessagingCenter.Unsubscribe<Page>(this, "myinterests_update");
            // Unsubscribing first keeps a single handler per page instance, so each
            // "myinterests_update" message triggers one reload.
            MessagingCenter.Subscribe<Page>(this, "myinterests_update", async (sender) => { await LoadData(); });
        }

        /// <summary>
        /// carica i dati la prima volta che la pagina viene mostrata
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Later appearances skip the reload. After the first load, new data arrives only
            // through the "myinterests_update" message.
            if (isLoaded == false) {
                await LoadData();
                isLoaded = true;

            }
        }

        /// <summary>
        /// Questo metodo carica i dati e verifica lo stato della pagina 
        /// </summary>
        async Task LoadData()
        {
            await modelView.RefreshData();
            // BindingContext is assigned after the refresh, so the bindings read the items that
            // were just loaded.
            BindingContext = modelView;
            RefreshStates();
        }

        /// <summary>
        /// aggiorna lo stato della pagina mostrando la label vuota in caso di lista vuota
        /// </summary>
        private void RefreshStates()
        {
            // Any item hides the empty label. Zero items shows it.
            if (modelView.Items.Count > 0)
            {
                lblEmpty.IsVisible = false;
            }
            else
            {
                lblEmpty.IsVisible = true;
            }
        }

        /// <summary>
        /// gestisce il clck su edit
        /// </summary>
        async void btnEditClicked(object sender, EventArgs e)
        {          
            await Navigation.PushAsync(new StreamInterestBuilder());          
        }
        
    }
}
