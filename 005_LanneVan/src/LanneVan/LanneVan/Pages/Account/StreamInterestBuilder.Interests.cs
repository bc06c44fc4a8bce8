/*
 * Page code that loads, edits and saves the account's interests in five lists: part types, brands,
 * models, sub-models and qualities. The interests model is fetched on first appearance and kept in
 * a field. Every edit changes its lists, and ShowInterests then rebuilds the five bound
 * collections from them. Nothing is sent to the server until Save, which posts the whole model,
 * notifies subscribers and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.ContentViews;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;

namespace LanneVan.Pages.Account
{
    /// <summary>
    /// One displayed entry: its label text, an optional image, and the underlying model object that
    /// Remove uses to find what to delete.
    /// </summary>
    public class InterestItem
    {
        public string Text { get; set; }
        public ImageSource ImageData { get; set; }
        public object Model { get; set; }
    }

    public partial class StreamInterestBuilder
    {
        /// <summary>
        /// Null until the first fetch completes; once set, later appearances skip reloading, so
        /// edits made on the page are not overwritten.
        /// </summary>
        VariablesModel interests;

        public ObservableCollection<InterestItem> PartItemData { get; } = new ObservableCollection<InterestItem>();
        public ObservableCollection<InterestItem> BrandItemData { get; } = new ObservableCollection<InterestItem>();
        public ObservableCollection<InterestItem> ModelItemData { get; } = new ObservableCollection<InterestItem>();
        public ObservableCollection<InterestItem> SubModelItemData { get; } = new ObservableCollection<InterestItem>();
        public ObservableCollection<InterestItem> QualityItemData { get; } = new ObservableCollection<InterestItem>();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (interests != null)
                return;
            var res = await App.RestBridge.GetAccountInterests(new AccountDetailsRequestArgs() { AccountID = App.LoggedUser.AccountID });
            // A failed call or an empty payload falls back to an empty model. The following lines
            // then replace any null list with an empty one, so later handlers can call list
            // methods without null checks.
            interests = res.Success && res.ExpectedObject != null ? ((JToken)res.ExpectedObject).ToObject<VariablesModel>() : new VariablesModel();
            interests.Var_Parttypes = interests.Var_Parttypes ?? new List<PartTypeModel>();
            interests.Var_Brands = interests.Var_Brands ?? new List<BrandModel>();
            interests.Var_Models = interests.Var_Models ?? new List<ModelModel>();
            interests.Var_Submodels = interests.Var_Submodels ?? new List<SubModelModel>();
            interests.Var_Qualities = interests.Var_Qualities ?? new List<QualityTypeModel>();
            BindingContext = this;
            ShowInterests();
        }

        void ShowInterests()
        {
            Fill(PartItemData, interests.Var_Parttypes, x => x.Name);
            Fill(BrandItemData, interests.Var_Brands, x => x.Name);
            Fill(ModelItemData, interests.Var_Models, x => x.Name);
            Fill(SubModelItemData, interests.Var_Submodels, x => x.Name);
            Fill(QualityItemData, interests.Var_Qualities, x => x.Name);
        }

        /// <summary>
        /// Clears and then re-adds every element, so the display order follows the model list, and
        /// each entry keeps the original object in Model.
        /// </summary>
        static void Fill<T>(ObservableCollection<InterestItem> items, List<T> list, Func<T, string> name)
        {
            items.Clear();
            foreach (var item in list)
                items.Add(new InterestItem() { Text = name(item), Model = item });
        }

        /// <summary>
        /// Returns the dialog's ExpectedObject as a List&lt;T&gt; when the dialog reports success,
        /// or null otherwise; callers treat null as no change.
        /// </summary>
        async System.Threading.Tasks.Task<List<T>> Pick<T>(IContentView picker, string title)
        {
            var result = await ContentViewDialog.Show(picker, MultiLanguage.Translate(title), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.OK"));
            return result.Success ? (List<T>)result.ExpectedObject : null;
        }

        async void btnPartsEdit_Clicked(object sender, EventArgs e)
        {
            // The picker receives a copy of the current list, so cancelling leaves the model
            // untouched.
            var list = await Pick<PartTypeModel>(new StreamInterestEditCV(new ObservableCollection<PartTypeModel>(interests.Var_Parttypes), new ObservableCollection<CategoriesModel>()), "Part Types");
            if (list != null) { interests.Var_Parttypes = list; ShowInterests(); }
        }

        async void btnBrandsEdit_Clicked(object sender, EventArgs e)
        {
            var list = await Pick<BrandModel>(new StreamInterestEditCV(new ObservableCollection<BrandModel>(interests.Var_Brands)), "Brands");
            if (list == null)
                return;
            interests.Var_Brands = list;
            // models and sub-models of brands no longer chosen go with them
            interests.Var_Models.RemoveAll(x => !list.Any(b => b.ID == x.BrandID));
            // Runs after the model pruning so sub-models of the models just removed go too. For
            // example, dropping brand 3 removes its models, and then each sub-model whose ModelID
            // pointed at one of them.
            interests.Var_Submodels.RemoveAll(x => !interests.Var_Models.Any(m => m.ID == x.ModelID));
            ShowInterests();
        }

        async void btnModelsEdit_Clicked(object sender, EventArgs e)
        {
            var list = await Pick<ModelModel>(new StreamInterestEditCV(new ObservableCollection<ModelModel>(interests.Var_Models), new ObservableCollection<BrandModel>(interests.Var_Brands)), "Models");
            if (list == null)
                return;
            interests.Var_Models = list;
            // Only sub-models are pruned here; brands stay even if none of the chosen models
            // belongs to them.
            interests.Var_Submodels.RemoveAll(x => !list.Any(m => m.ID == x.ModelID));
            ShowInterests();
        }

        async void btnSubModelsEdit_Clicked(object sender, EventArgs e)
        {
            var list = await Pick<SubModelModel>(new StreamInterestEditCV(new ObservableCollection<SubModelModel>(interests.Var_Submodels), new ObservableCollection<ModelModel>(interests.Var_Models), new ObservableCollection<BrandModel>(interests.Var_Brands)), "Sub Models");
            if (list != null) { interests.Var_Submodels = list; ShowInterests(); }
        }

        async void btnQualitiesEdit_Clicked(object sender, EventArgs e)
        {
            var list = await Pick<QualityTypeModel>(new StreamInterestEditCV(new ObservableCollection<QualityTypeModel>(interests.Var_Qualities)), "Product Qualities");
            if (list != null) { interests.Var_Qualities = list; ShowInterests(); }
        }

        void Remove(object sender)
        {
            // The sender must be a bindable whose BindingContext is an InterestItem. The as casts
            // yield null for every list except the one of the model's own type, so only that list
            // can lose the object. Unlike the edit handlers, removing a brand or model this way
            // does not prune its dependants.
            var model = ((InterestItem)((BindableObject)sender).BindingContext).Model;
            interests.Var_Parttypes.Remove(model as PartTypeModel);
            interests.Var_Brands.Remove(model as BrandModel);
            interests.Var_Models.Remove(model as ModelModel);
            interests.Var_Submodels.Remove(model as SubModelModel);
            interests.Var_Qualities.Remove(model as QualityTypeModel);
            ShowInterests();
        }

        void PartTypeCell_LongClicked(object sender, EventArgs e) => Remove(sender);
        void BrandCell_LongClicked(object sender, EventArgs e) => Remove(sender);
        void ModelCell_LongClicked(object sender, EventArgs e) => Remove(sender);
        void SubModelCell_LongClicked(object sender, EventArgs e) => Remove(sender);
        void QualityCell_LongClicked(object sender, EventArgs e) => Remove(sender);

        void btnClear_Clicked(object sender, EventArgs e)
        {
            interests.Var_Parttypes.Clear();
            interests.Var_Brands.Clear();
            interests.Var_Models.Clear();
            interests.Var_Submodels.Clear();
            interests.Var_Qualities.Clear();
            ShowInterests();
        }

        async void btnCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.SetAccountInterests(new SetAccountInterestsRequestArgs() { AccountID = App.LoggedUser.AccountID, Interests = interests });
            await activity.Cancel();
            if (!res.Success)
            {
                // The server's status description is used as a translation key, and the page stays
                // open for another attempt.
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc), false);
                return;
            }
            // Subscribers to this message with sender type Page are told the interests changed
            // before this page is popped.
            MessagingCenter.Send<Page>(this, "myinterests_update");
            await Navigation.PopAsync();
        }
    }
}
