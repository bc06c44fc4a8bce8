/*
 * Lets a user attach an invoice photo to an existing transaction and upload it. The constructor
 * hands the passed model and a fresh TransactionsModel to Statics.CopyProperties, and OnAppearing
 * binds that private instance. The gallery and camera handlers store the picked bytes in
 * imageBytes and show a preview. OnAcceptButton runs DoSave, which sends those bytes with the
 * transaction ID and, on success, puts the server's returned transaction in ExpectedData.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_AddInvoice : ContentView, IContentView
    {
        private TransactionsModel ItemData
        {
            get;
            set;
        }

        public object ExpectedData
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the most recently picked image. It stays null until a picker returns data, and
        /// DoSave refuses to upload while it is null.
        /// </summary>
        private byte[] imageBytes
        {
            get;
            set;
        }
        #region Events
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        #endregion Events

        public AdminView_AddInvoice(TransactionsModel ItemData)
        {
            InitializeComponent();

            this.ItemData = new TransactionsModel();
            Statics.CopyProperties(ItemData, this.ItemData);
        }

        async void btnFromGallery_Clicked(object sender, EventArgs e)
        {
            // A null picker result keeps the earlier image: pick photo A, then back out of the
            // gallery, and imageBytes is still A.
            imageBytes = await GalleryPicker.Show() ?? imageBytes;
            if (imageBytes != null)
            {
                // The factory builds a new MemoryStream each time it is called, so the preview can
                // read the same bytes again.
                imgPhoto.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
            }
        }

        async void btnFromCamera_Clicked(object sender, EventArgs e)
        {
            imageBytes = await CameraPicker.Show() ?? imageBytes;
            if (imageBytes != null)
            {
                imgPhoto.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(imageBytes));
            }
        }

        public async Task OnAppearing()
        {
            BindingContext = ItemData;
        }
        public async Task<bool> DoSave()
        {
            if (imageBytes != null)
            {
                EditTransactionRequestArgs table = new EditTransactionRequestArgs()
                {
                    InvoiceData   = imageBytes,
                    TransactionID = this.ItemData.ID
                };

                RestResponseModel response = await App.RestBridge.EditTransaction(table);
                if (response.Success == true && response.ExpectedObject != null)
                {
                    // The cast assumes ExpectedObject arrives as a Json.NET JToken before it is
                    // converted into a TransactionsModel.
                    TransactionsModel serv = ((Newtonsoft.Json.Linq.JToken)response.ExpectedObject).ToObject<TransactionsModel>();
                    this.ExpectedData = serv;
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);

                    return true;
                }
                else
                {
                    await Toast.Show("Internal Error #AVAI72", false);
                    return false;
                }
            }
            else
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.SelectPhoto"), false);
                return false;
            }
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        /// <summary>
        /// The middle and cancel buttons return true without calling DoSave, so nothing is
        /// uploaded.
        /// </summary>
        public async Task<bool> OnMiddleButton()
        {
            return true;
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }
    }
}
