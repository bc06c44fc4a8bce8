/*
 * Collects a rating, a comment and a name-hiding choice for each product of an order inside a
 * dialog, then submits them in one request. Each star control, comment editor and checkbox carries
 * its product's ID in AutomationId. Their change handlers find or create the matching
 * ProductReviewsModel in RatingList, so the list holds at most one entry per product the user has
 * touched. OnAppearing binds the products to the list, and the accept button runs DoSave, which
 * checks every entry for a rating before sending the whole list through
 * App.RestBridge.AddProductRating.
 */
using Tellenex.Xam;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Syncfusion.SfRating.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductRatingProductListCV : ContentView, Tellenex.Xam.Dialogs.Interfaces.IContentView
    {
        /// <summary>
        /// Every new review entry copies OrderID from the first product here, so this collection
        /// must hold at least one item before any handler fires.
        /// </summary>
        ObservableCollection<CartProductModel> Items { get; set; }
        /// <summary>
        /// Pending reviews, one per touched product. Only these are submitted; products the user
        /// never touched are left out of the request.
        /// </summary>
        List<ProductReviewsModel> RatingList = new List<ProductReviewsModel>();
		public ProductRatingProductListCV (ObservableCollection<CartProductModel> Items)
		{
			InitializeComponent ();

            this.Items = Items;
		}

        #region Propriet√† dell'Interfaccia
	    public object ExpectedData { get; set; }
		public event OnDialogCloseDelegate OnDialogCloseRequest;
		#endregion
        /// <summary>
        /// Returns true when there is nothing to save or the server accepts the list, and false
        /// when a rating is missing or the request fails. Example: entries for products 5 and 8,
        /// where 8 only has a comment, show the required-field warning and send nothing.
        /// </summary>
        public async Task<bool> DoSave()
	    {
            if(RatingList.Count > 0)
            {
                // Becomes true when some entry has no rating, such as one created only by a
                // comment or checkbox change.
                bool IsComplete = false;
                foreach(var item in RatingList)
                {
                    if(!item.Rating1.HasValue)
                    {
                        IsComplete = true;
                        break;
                    }
                }
                if(IsComplete)
                {
                    await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Form.FillRequiredField"), MultiLanguage.Translate("Button.OK"));
                    return false;
                }
                ProductRatingRequestArgs args = new ProductRatingRequestArgs()
                {
                    ProductRating = RatingList
                };
                // The loader covers only the network call and is cancelled before either result
                // dialog is shown.
                await Loader.Show(MultiLanguage.Translate("Loading"));
                var res = await App.RestBridge.AddProductRating(args);//CHIAMATA RICHIESTA
                await Loader.Cancel();
                if(res.Success)
                {
                    await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.SuccessRating"), MultiLanguage.Translate("Button.OK"));
                    return true;
                }
                else
                {
                    await Toast.Show("Internal Error #PRPLCV50", false);
                    return false;
                }
            }
            else
            {
                // No product was touched, so nothing is sent and accepting with no input counts as
                // success.
                return true;
            }
	    }

		public async Task<bool> OnAcceptButton()
		{
            return await DoSave();
		}

		/// <summary>
		/// Binds the products to the list each time the view appears.
		/// </summary>
		public async Task OnAppearing()
		{
            lstItems.ItemsSource = Items;
		}

		/// <summary>
		/// Returns true without touching RatingList, so any pending reviews are not sent.
		/// </summary>
		public async Task<bool> OnCancelButton()
		{
            return true;
		}

		public async Task<bool> OnMiddleButton()
		{
            return true;
		}

        /// <summary>
        /// Stores the star value as an integer on the entry for the product named in the control's
        /// AutomationId, creating the entry if none exists. Convert.ToInt32 rounds half to even, so
        /// 3.5 becomes 4 and 2.5 becomes 2.
        /// </summary>
        private void SfRating_ValueChanged(object sender, ValueEventArgs e)
        {
            if(RatingList.Count > 0)
            {
                // AutomationId holds the product ID as text, and Convert.ToInt32 throws if that
                // text is not numeric.
                var item = RatingList.FirstOrDefault(x => x.ProductID == Convert.ToInt32(e.Rating.AutomationId));
                if (item != null)
                    item.Rating1 = Convert.ToInt32(e.Rating.Value);
                else
                {
                    var NewItem = new ProductReviewsModel()
                    {
                        AccountID = App.LoggedUser.AccountID,
                        ProductID = Convert.ToInt32(e.Rating.AutomationId),
                        OrderID = Items[0].OrderID,
                        Rating1 = Convert.ToInt32(e.Rating.Value)
                    };
                    RatingList.Add(NewItem);
                }
            }
            else
            {
                var NewItem = new ProductReviewsModel()
                {
                    AccountID = App.LoggedUser.AccountID,
                    ProductID = Convert.ToInt32(e.Rating.AutomationId),
                    Rating1 = Convert.ToInt32(e.Rating.Value),
                    OrderID = Items[0].OrderID
                };
                RatingList.Add(NewItem);
            }

        }

        /// <summary>
        /// Clearing the editor removes the product's entry only when it has no rating, so a rated
        /// product still keeps its entry after its comment is erased.
        /// </summary>
        private void txtComment_TextChanged(object sender, TextChangedEventArgs e)
        {
            ExtendedEditor entrycomment = (ExtendedEditor)sender;
            if (string.IsNullOrEmpty(entrycomment.Text))
            {
                foreach (var item in RatingList)
                {
                    if (item.ProductID == Convert.ToInt32(entrycomment.AutomationId))
                    {
                        if (!item.Rating1.HasValue)
                        {
                            RatingList.Remove(item);
                            // Leaving the loop right after Remove is required, because continuing
                            // a foreach over a list that has just changed throws.
                            break;
                        }
                        
                    }
                }
            }
            else if(RatingList.Count > 0)
            {
                var item = RatingList.FirstOrDefault(x => x.ProductID == Convert.ToInt32(entrycomment.AutomationId));
                if (item != null)
                    item.Comment = entrycomment.Text;
                else
                {
                    var NewItem = new ProductReviewsModel()
                    {
                        AccountID = App.LoggedUser.AccountID,
                        ProductID = Convert.ToInt32(entrycomment.AutomationId),
                        Comment = entrycomment.Text,
                        OrderID = Items[0].OrderID
                    };
                    RatingList.Add(NewItem);
                }
            }
            else
            {
                var NewItem = new ProductReviewsModel()
                {
                    AccountID = App.LoggedUser.AccountID,
                    ProductID = Convert.ToInt32(entrycomment.AutomationId),
                    Comment = entrycomment.Text,
                    OrderID = Items[0].OrderID
                };
                RatingList.Add(NewItem);
            }
        }

        /// <summary>
        /// Records the checkbox state on the product's entry, creating the entry if needed. An
        /// entry created here has no rating, so DoSave rejects it until the product is rated.
        /// </summary>
        private void chkNameHidden_StateChanged(object sender, StateChangedEventArgs e)
        {
            SfCheckBox chk = (SfCheckBox)sender;
            if(RatingList.Count > 0)
            {
                var item = RatingList.FirstOrDefault(x => x.ProductID == Convert.ToInt32(chk.AutomationId));
                if (item != null)
                    item.IsNameHidden = chk.IsChecked.Value;
                else
                {
                    var NewItem = new ProductReviewsModel()
                    {
                        AccountID = App.LoggedUser.AccountID,
                        ProductID = Convert.ToInt32(chk.AutomationId),
                        IsNameHidden = chk.IsChecked.Value,
                        OrderID = Items[0].OrderID
                    };
                    RatingList.Add(NewItem);
                }
            }
            else
            {
                var NewItem = new ProductReviewsModel()
                {
                    AccountID = App.LoggedUser.AccountID,
                    ProductID = Convert.ToInt32(chk.AutomationId),
                    IsNameHidden = chk.IsChecked.Value,
                    OrderID = Items[0].OrderID
                };
                RatingList.Add(NewItem);
            }
            
        }
    }
}
