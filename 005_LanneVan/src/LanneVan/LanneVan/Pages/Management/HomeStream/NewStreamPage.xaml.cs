/*
 * Lets an admin compose a stream post: pick a stream type, write the content and a default
 * comment, optionally attach a photo from the gallery or camera, choose target account groups,
 * then submit it. OnAppearing loads the stream types and groups once, then wires the combo and
 * list selection handlers. The step 1 button moves to the second tab. The step 2 button builds a
 * NewStreamPostRequestArgs, sends it through App.RestBridge and reports the result with a toast.
 * imageBytes is shared between the photo picker handler and the submit handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewStreamPage : ContentPage
    {
        /// <summary>
        /// Holds the last successfully picked photo; while null, no upload data is sent with the
        /// post.
        /// </summary>
        public byte[] imageBytes { get; set; }
        /// <summary>
        /// Guards OnAppearing so loading and handler wiring run only on the first appearance;
        /// otherwise each return to the page would reload and subscribe the handlers again.
        /// </summary>
        public bool isLoaded { get; set; }

        /// <summary>
        /// Source of the account groups; LoadData refreshes it and binds it to lstGroups.
        /// </summary>
        AdminAccountGroupListView accountGroupsView = new AdminAccountGroupListView(false);

        public NewStreamPage()
        {
            InitializeComponent();


        }
        private ProductModel ProductData { get; set; }

        /// <summary>
        /// Keeps the given product in ProductData.
        /// </summary>
        public NewStreamPage(ProductModel ProductData)
        {
            InitializeComponent();
            this.ProductData = ProductData;
        }

        protected async override void OnAppearing()
        {

            txtContent.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtDefaultComment.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            base.OnAppearing();

            // Handlers are attached only after LoadData, so filling cmbTypes there does not run
            // through the subscribed event.
            if (!isLoaded)
            {
                await LoadData();

                cmbTypes.SelectionChanged += CmbTypes_SelectionChanged;

                lstGroups.SelectionChanged += LstGroups_SelectionChanged;
                isLoaded = true;
            }
        }

        private void LstGroups_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Step 2 stays enabled only while at least one group is selected.
            btnStep2.IsEnabled = lstGroups.SelectedItems.Count>0;
        }

        private async Task LoadData()
        {
            var result = await App.RestBridge.GetStreamTypes();
            // If the call fails or returns no payload, the type combo stays empty but the groups
            // still load.
            if (result.Success && result.ExpectedObject != null)
            {
                // The payload arrives as a JSON token and is converted into the type list.
                var list = (result.ExpectedObject as Newtonsoft.Json.Linq.JToken).ToObject<List<StreamTypeModel>>();

                cmbTypes.DataSource = list;
                cmbTypes.DisplayMemberPath = "Name";
                cmbTypes.SelectedIndex = 0;
                CmbTypes_SelectionChanged(new object(), new Syncfusion.XForms.ComboBox.SelectionChangedEventArgs());
            }


            await accountGroupsView.RefreshData();
            lstGroups.BindingContext = accountGroupsView;
        }

        private async void StateButton_Clicked(object sender, EventArgs e)
        {

            var selection = await Tellenex.Xam.Dialogs.Action.Show(Actions: new List<Tellenex.Xam.Dialogs.ActionItem>() {
                new Tellenex.Xam.Dialogs.ActionItem() { ID = 1, Text = MultiLanguage.Translate("Gallery.Pick") },
                new Tellenex.Xam.Dialogs.ActionItem() { ID = 2, Text = MultiLanguage.Translate("Camera.CapturePhoto") }
            });
            // Kept so that cancelling a picker does not drop an earlier photo.
            var previousBytes = imageBytes;
            if (selection != null)
            {
                if (selection.ID == 1)
                {
                    imageBytes = await GalleryPicker.Show();
                }
                else if (selection.ID == 2)
                {
                    imageBytes = await CameraPicker.Show();
                }
                // A null result means the picker was dismissed. For example, with photo A
                // attached, opening the gallery and cancelling restores A and leaves the preview
                // unchanged.
                if (imageBytes != null)
                {
                    UpdateImage(imageBytes);
                }
                else
                {
                    imageBytes = previousBytes;
                }
            }
        }

        private void UpdateImage(byte[] ImageData)
        {

            // The factory creates a new MemoryStream each time the source is read, so every load
            // gets an unread stream.
            imagePreview.Source = ImageSource.FromStream(() =>
                                     {
                                         return new MemoryStream(ImageData);
                                     });
        }

        private void CmbTypes_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var stream = (StreamTypeModel)cmbTypes.SelectedItem;

        }

        private async void btnStep2_Clicked(object sender, EventArgs e)
        {
            // Without a selected stream type, nothing is submitted.
            if (!(cmbTypes.SelectedItem is StreamTypeModel streamType))
            {
                return;
            }
            var stream = new StreamModel()
            {
                StreamTypeID = streamType.ID,
                StreamContent = txtContent.Text,
                DefaultComment = new StreamCommentModel() { Comment = txtDefaultComment.Text },
                Rating = 0
            };
            var targetGroups = new List<StreamTargetsGroupModel>();
            // Each selected item is read as an AccountGroupModel, and its ID becomes one target
            // group of the post.
            for (int i = 0; i < lstGroups.SelectedItems.Count(); i++)
            {
                var target = lstGroups.SelectedItems[i] as AccountGroupModel;
                targetGroups.Add(new StreamTargetsGroupModel() { GroupID = target.ID });
            }


            // IsEdit false marks this request as creating a new post.
            var pr = new NewStreamPostRequestArgs() { Stream = stream, Groups = targetGroups, IsEdit = false };
            if (imageBytes != null)
            {
                pr.UploadData = this.imageBytes;
            }


            var rs = await App.RestBridge.NewStreamPost(pr);
            if( rs.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.StreamPosted"), false);
            } else
            {
                await Toast.Show("Internal Error #NSP141", false);
            }
        }

        private void btnStep1_Clicked(object sender, EventArgs e)
        {
            // Switches the tab view to its second tab (index 1), where the groups are chosen.
            this.tvTabs.SelectedIndex = 1;
        }

        private async Task SelectProduct()
        {

            // Shows the product picker inside a dialog with cancel and pick buttons.
            var pick = await ContentViewDialog.Show(new AdminView_ProductPicker(), MultiLanguage.Translate("Select Product"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Pick"));

        }

        private async void StateButton_Clicked_1(object sender, EventArgs e)
        {
            await SelectProduct();
        }
    }
}
