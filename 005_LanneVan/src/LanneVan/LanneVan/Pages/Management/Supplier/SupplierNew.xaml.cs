/*
 * Builds a form for creating a supplier. Each time the page appears it shows a loader, fetches
 * bazaars and supplier types from the REST bridge into two button grids, then re-highlights the
 * buttons matching the stored IDs. Tapping a button in either grid makes it the only selected one
 * there and stores its ID in a field. In the bazaar grid, the extra entry with ID -1 opens a popup
 * instead, and the popup's event reloads the bazaars. Save packs the text fields and both stored
 * IDs into a request and, on success, pushes a confirmation page. Leaving the name box asks the
 * server for suppliers with that name and lists any matches.
 */
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.PopUp;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierNew : ContentPage
    {
        /// <summary>
        /// Starts at 0, which OnAppearing treats as no selection. It takes a real ID only when a
        /// bazaar other than the -1 entry is tapped, and Save sends whatever value it holds.
        /// </summary>
        int iBazarId;
        /// <summary>
        /// Starts at 1, so on first appearance the type button with ID 1 is highlighted, and Save
        /// sends 1 unless another type is chosen.
        /// </summary>
        int iSupplierTypeID = 1;
        
        public SupplierNew(bool IsAdmin = false)
        {
            InitializeComponent();
            OnBackConfirm();

            if (IsAdmin)
            {
                pnlInitialAmount.IsVisible = true;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            txtSupplierName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtSupplierAddress.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);


            // The two loads run one after the other, and the loader closes only after both have
            // set their grids' ItemsSource, so the selection loops below see the loaded buttons.
            var activity = await Loader.Show("Loading...");
            await loadBazaars();
            await loadTypes();
            await activity.Cancel();

            if (iBazarId > 0)
            {

                // Each button's CommandParameter holds its item ID as text, parsed with int.Parse.
                // The matching button is marked selected so the earlier choice stays visible when
                // the page reappears.
                var children = grdBazaar.Children.Where(x => x.GetType() == typeof(StateButton)).ToList();
                foreach (var btn in children)
                {
                    StateButton button = (StateButton)btn;
                    int BazarID = int.Parse(button.CommandParameter.ToString());
                    if (iBazarId == BazarID)
                    {
                        button.IsSelected = true;
                    }
                }
            }

            if (iSupplierTypeID > 0)
            {
                var children = grdSupplierTypes.Children.Where(x => x.GetType() == typeof(StateButton)).ToList();
                foreach (var btn in children)
                {
                    StateButton button = (StateButton)btn;
                    int SupplierTypeId = int.Parse(button.CommandParameter.ToString());
                    if (iSupplierTypeID == SupplierTypeId)
                    {
                        button.IsSelected = true;
                    }

                }
            }
        }

        async Task loadBazaars()
        {
            var resBazaars =await App.RestBridge.GetBazaars();
            if (resBazaars.Success)
            {
                // The sentinel with ID -1 is appended after the real bazaars so the grid ends with
                // an add button, which btnBazaarClicked recognises by that ID. If the call fails,
                // the grid keeps its previous source.
                List<BazaarModel> baz = (List<BazaarModel>)resBazaars.ExpectedObject;
                BazaarModel newBaz = new BazaarModel
                {
                    ID = -1,
                    Name = "Add New Bazaar"
                };
                baz.Add(newBaz);
                this.grdBazaar.ItemsSource = baz;
            }
        }
        
        async Task loadTypes()
        {
            var resTypes = await App.RestBridge.GetSupplierTypes();
            if (resTypes.Success)
            {
                List<SupplierTypeModel> types = (List<SupplierTypeModel>)resTypes.ExpectedObject;
                this.grdSupplierTypes.ItemsSource = types;
            }
        }

        async void btnSaveClick(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            NewSupplierRequest ns = new NewSupplierRequest();
            ns.SupplierData = new AccountModel()
            {
                BazaarID = iBazarId,
                Name = this.txtSupplierName.Text,
                Address = this.txtSupplierAddress.Text,
                PhoneLand = this.txtSupplierMobile.Text,
                WeChat = this.txtSupplierWeChat.Text,
                Email = this.txtSupplerEmail.Text
            };

            // iSupplierTypeID is still 1 unless the user picked another type.
            ns.SupplierTypeID = iSupplierTypeID;
            var res =await App.RestBridge.AddSupplier(ns);
            await activity.Cancel();
            // On failure the loader is already closed and the page stays as it is. A null
            // ExpectedObject opens the confirmation page without an account.
            if (res.Success)
            {
                if (res.ExpectedObject == null)
                {
                    await Navigation.PushAsync(new SupplierCreated());
                }
                else
                {
                    await Navigation.PushAsync(new SupplierCreated((AccountModel)res.ExpectedObject));
                }
            }
        }

        public async void btnBazaarClicked(object sender,EventArgs e)
        {
            StateButton button =(StateButton)sender;
            var children = grdBazaar.Children.Where(x => x.GetType() == typeof(StateButton)).ToList();
            int BazarID = int.Parse(button.CommandParameter.ToString());

            // Deselecting every other button keeps exactly one selected, like radio buttons. The
            // tapped button is marked even when it is the -1 add entry.
            foreach (var btn in children)
            {
                StateButton bt = (StateButton)btn;
                if (bt != button)
                {
                    bt.IsSelected = false;
                }
                else
                {
                    bt.IsSelected = true;
                }
            }

            if (BazarID == -1)
            {
                await OpeNewBazarTab();
            }
            else
            {
                
                // Save is enabled on the first real bazaar choice. Tapping the -1 entry leaves
                // iBazarId and Save unchanged.
                if (iBazarId != BazarID)
                {
                    iBazarId = BazarID;
                    this.btnSave.IsEnabled = true;
                }
            }
        }

        public async void btnSupplierType_Clicked(object sender,EventArgs e)
        {
            StateButton button = (StateButton)sender;
            var children = grdSupplierTypes.Children.Where(x => x.GetType() == typeof(StateButton)).ToList();
            int SupplierTypeID = int.Parse(button.CommandParameter.ToString());
          

            foreach (var btn in children)
            {
                StateButton bt = (StateButton)btn;
                if (bt != button)
                {
                    bt.IsSelected = false;
                }
                else
                {
                    bt.IsSelected = true;
                }
            }

        

            // The type grid has no sentinel, so every tapped ID is stored directly.
            if (iSupplierTypeID != SupplierTypeID)
            {
                iSupplierTypeID = SupplierTypeID;

            }
        }


        void OnBackConfirm()
        {
         
        }

        async Task OpeNewBazarTab()
        {
            NewBazarPopUpPage newBazarPop = new NewBazarPopUpPage();
            // The handler ignores the event's bool and always reloads the bazaar list from the
            // server.
            newBazarPop.OnFilterChanged += NewBazarPop_OnFilterChanged;
            await PopupNavigation.Instance.PushAsync(newBazarPop);
        }

        private async void NewBazarPop_OnFilterChanged(bool ShouldFresresh)
        {
            await loadBazaars();
        }


        private async void TxtSupplierName_Unfocused(object sender, FocusEventArgs e)
        {
            // A name that is blank after trimming clears the warning without calling the server.
            if (txtSupplierName.Text.Trim().Length > 0)
            {
                // The warning is cleared before the request, so matches for an earlier name don't
                // linger while the check runs.
                pnlExits.IsVisible = false;
                lblExists.Text = "";
                var res = await App.RestBridge.CheckIfSupplierExists(new CheckSupplierExistsRequestArgs
                {
                    SupplierName = txtSupplierName.Text
                });

                if (res.Success)
                {
                    bool ShowPn = false;
                    string DisplayName = "";
                    List<AccountModel> Sups = (List<AccountModel>)res.ExpectedObject;
                    if (Sups.Count > 0)
                    {
                        ShowPn = true;

                        // Each match goes on its own line ending in CRLF. For example, matches A
                        // and B give "A\r\nB\r\n".
                        foreach (AccountModel s in Sups)
                        {
                            DisplayName += s.Name + "\r\n";
                        }


                        if (ShowPn)
                        {
                            pnlExits.IsVisible = true;
                            lblExists.Text = DisplayName;
                        }
                    }
                }
            }
            else
            {
                pnlExits.IsVisible = false;
                lblExists.Text = "";
            }
        }
    }
}
