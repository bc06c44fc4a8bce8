using System.IO;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using OnDialogCloseDelegate = Tellenex.Xam.Dialogs.OnDialogCloseDelegate;
using CameraPicker = Tellenex.Xam.Dialogs.CameraPicker;
using GalleryPicker = Tellenex.Xam.Dialogs.GalleryPicker;


namespace LanneVan.Pages.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Common_Avatar_ChangeCV : ContentView, IContentView {
        /// <summary>
        /// Expected Data directly from dialog.
        /// </summary>
        public object ExpectedData { get; set; }
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        /// <summary>
        /// Binded View model (ViewModel).
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public Avatars Avatar { get; set; }


        private LanneVan.Models.AvatarModel am { get; set; }


        private byte[] ImageData { get; set; }


        /// <summary>
        /// Starts as Avatar, so accepting without a pick sends the character set up in the
        /// constructor.
        /// </summary>
        private LastSelectedEnum LastSelected { get; set; } = LastSelectedEnum.Avatar; //1: avatar, 2: file

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Common_Avatar_ChangeCV() {
            InitializeComponent();

            //create a binding context for the ViewModel
            Avatar = new Avatars();
            BindingContext = Avatar;

            am = new AvatarModel();
            // am takes the current character only when the account's avatar is a character.
            // Otherwise it keeps AvatarModel's initial value.
            if (Statics.GetAvatarType == ContentType.AvatarCharacter) {
                am.Avatar = (int)Statics.GetAvatar;
            }

        }


        /// <summary>
        /// This method is called when user taps the ACCEPT button.
        /// This method will implement the real save to be done when user wants to save data.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DoSave() {
            return await SaveAvatar();
        }


        /// <summary>
        /// This method is called by the dialog page when user taps on the accept button.
        /// The return value is very important since this method may return false.
        /// If false the dialog page doesnt close. Usefull when user input data are wrong.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnAcceptButton() {
            return await DoSave();
        }


        /// <summary>
        /// This method is called when the dialog page will appear.
        /// You can implement here your needs.
        /// </summary>
        /// <returns></returns>
        public async Task OnAppearing() {
        }


        /// <summary>
        /// This method is called by the dialog page when the user taps on cancel button.
        /// Return value has no impact on dialog closing.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnCancelButton() {
            return true;
        }


        /// <summary>
        /// This method is called by dialog page when user taps on the middle button.
        /// Return value has no impact on dialog closing.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> OnMiddleButton() {
            return true;
        }


        //capture an image
        private async void btnCaptureImage_Clicked(object sender, System.EventArgs e) {
            var imgData = await CameraPicker.Show();
            if (imgData != null) {
                LastSelected = LastSelectedEnum.Photo;
                ImageData = imgData;
                // The factory builds a new stream on every call. It reads the ImageData property
                // at that moment, so a later pick changes what this source yields.
                imgAvatar.ImageSource = ImageSource.FromStream(() => {
                    return new MemoryStream(ImageData);
                });
                imgAvatar.ContentType = ContentType.Custom;
            }
        }


        //pick an image
        private async void btnGalleryPick_Clicked(object sender, System.EventArgs e) {
            var imgData = await GalleryPicker.Show();
            if (imgData != null) {
                LastSelected = LastSelectedEnum.Photo;
                ImageData = imgData;
                imgAvatar.ImageSource = ImageSource.FromStream(() => {
                    return new MemoryStream(ImageData);
                });
                imgAvatar.ContentType = ContentType.Custom;
            }
        }

        private async Task<bool> SaveAvatar() {
            imgAvatar.ImageSource = ImageSource.FromStream(() => {
                return new MemoryStream(ImageData);
            });

            // ImageData is sent whichever way the avatar was chosen. The Avatar name is added only
            // for a character choice.
            AddPhotoToAccountRequestArgs args = new AddPhotoToAccountRequestArgs() {
                ImagePrefixString = Statics.ApiUri + "/Assets/Avatars/",
                AccountID = App.LoggedUser.Account.ID,
                ImageData = ImageData,
                IsAvatar = true
            };

            if (LastSelected == LastSelectedEnum.Avatar) {
                // The name is "Avatar" followed by the index: index 7 gives "Avatar7". The same
                // string is stored locally on success.
                args.Avatar = string.Format("Avatar{0}", am.Avatar);
            }

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AddPhotoAccount(args);
            await activity.Cancel();

            if (res.Success) {

                if (LastSelected == LastSelectedEnum.Avatar) {
                    App.LoggedUser.Account.Avatar = string.Format("Avatar{0}", am.Avatar);
                } else {
                    // For a photo, the stored avatar is the string returned in the response.
                    App.LoggedUser.Account.Avatar = (string)res.ExpectedObject;
                }
                // Subscribers watching App.Main pick up the new avatar only after the account
                // field has been updated.
                MessagingCenter.Send<Page>(App.Main, "avatar_update");
                return true;
            } else {
                // Returning false keeps the dialog open after the error toast.
                await Toast.Show("Internal Error #CACCV100", false);
                return false;
            }
        }


        //intreccio di binding: utilizzo la selectionChanged per settare lo sfavatarview, associato alla property avatar
        //che a sua volta è bindata alla model.
        private void imgAvatar_Clicked(object sender, System.EventArgs e) {
            // Every border is reset first, so only the tapped item stays red.
            Avatar.ResetBorders();
            var ec = (MMAvatar)sender;
            // The tapped item replaces am, and its index is what the save sends.
            am = (AvatarModel)ec.BindingContext;
            am.BorderColor = (System.Drawing.Color)Color.Red;

            imgAvatar.ContentType = ContentType.AvatarCharacter;
            // The cast relies on each index 0–29 having a matching AvatarCharacter value.
            imgAvatar.AvatarCharacter = (AvatarCharacter)am.Avatar;

            LastSelected = LastSelectedEnum.Avatar;
        }


        public class Avatars {
            public System.Collections.ObjectModel.ObservableCollection<AvatarModel> Items { get; set; }

            public Avatars() {
                Items = new System.Collections.ObjectModel.ObservableCollection<AvatarModel>();

                // Thirty characters with indices 0 to 29, each storing its default color so
                // ResetBorders can restore it.
                for (int i = 0; i < 30; i++) {
                    var a = new AvatarModel() {
                        Avatar = i,
                        BorderColor = (System.Drawing.Color)Color.FromHex("#607D8B"),
                        DefaultBorderColor = (System.Drawing.Color)Color.FromHex("#607D8B")
                    };
                    Items.Add(a);
                }
            }


            public void ResetBorders() {
                foreach (var i in Items) {
                    i.BorderColor = i.DefaultBorderColor;
                }
            }

        }


        /// <summary>
        /// Avatar is 1 and Photo is 2, matching the comment on LastSelected.
        /// </summary>
        private enum LastSelectedEnum {
            Avatar = 1, Photo = 2
        }

    }
}
