/*
 * Drives a step-by-step product builder in which the user picks a category, part type, brand,
 * model, sub-model and quality in turn, and each pick loads the next step's choices from
 * App.RestBridge. Every pick handler marks only the tapped button as selected and stores the
 * pick's name and code in shared fields. It clears the IDs of later steps, rebuilds the breadcrumb
 * and product name, calls goNext, loads the next list and then calls ResetNextAndSave. Each list
 * after categories gets an extra entry with ID -1. Tapping that entry opens an admin edit dialog
 * instead of advancing, and reloads the list if the dialog succeeds. OnAppearing loads the
 * categories that start the chain.
 */
using System;

using Tellenex.Xam.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.CustomControls;
using Forms9Patch;
using P42.Utils;
using LanneVan.Models;
using Tellenex.Xam.Controls;
using LanneVan.Pages.Management.ContentViews;
using ZXing;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class NewProductPage : ContentPage
  {
    #region Attributes

    /// <summary>
    /// One ID per builder step, where null means that step has no pick yet. A handler nulls the IDs
    /// of the steps after its own, so a deeper pick does not outlive a change made higher up.
    /// </summary>
    int? iSelectedCategoryID = null;
    int? iSelectedPartTypeID = null;
    int? iSelectedBrandID = null;
    int? iSelectedModelID = null;
    int? iSelectedSubModelID = null;
    int? iSelectedQualityTypeId = null;
    int? iSelectedColorTypeID = null;

    /// <summary>
    /// Names feed updateBreadCrumb and codes feed updateProdName. They start as "" and are
    /// overwritten when a step is re-picked, not cleared. Earlier steps instead pass "" for later
    /// slots when they rebuild.
    /// </summary>
    string strCategory = "";
    string strPartType = "";
    string strPartTypeCode = "";
    string strBrand = "";
    string strBrandCode = "";
    string strModel = "";
    string strModelCode = "";
    string strSubModel = "";
    string strSubModelCode = "";
    string strQualityType = "";
    string strQuatliyTypeCode = "";
    string strColor = "";
    string strColorCode = "";
    string strProdName = "";

    int _iFoundCount = 0;

    #endregion

    public NewProductPage()
    {
      // The switch can only be wired after InitializeComponent, because the XAML controls do not
      // exist before it runs.
      InitializeComponent();
      switchCustomize.StateChanged += CheckBox_StateChanged;
    }

    protected override async void OnAppearing()
    {
      // The keyboards are set on every appearance, so each text field capitalizes words as the
      // user types.
      txtRefName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
      txtOrderName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
      txtShippingName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
      txtNote.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
      base.OnAppearing();
      // The loader covers only the category load. The account-group request runs after the loader
      // is cancelled.
      var loadingUI = await Loader.Show(MultiLanguage.Translate("Loading"));
      await loadCategories();
      await loadingUI.Cancel();
      // The minimum order and price are reset to 0 each time the page appears.
      txtMinOrder.Value = 0;
      txtPrice.Value = 0;
      // The panel for editing the article code is shown only to admin accounts.
      if (App.LoggedUser.Account.IsAdmin.Value)
      {
        pnlEditArticleCode.IsVisible = true;
      }
      await loadGroupsData();

    }

    private async Task loadGroupsData()
    {
      // Fills the publish-group list from the account groups returned by the REST bridge.
      var res = await App.RestBridge.GetAccountGroups();
      if (res.Success && res.ExpectedObject != null)
      {
        // ExpectedObject arrives as a Json.NET JToken and is converted to a typed list here.
        List<AccountGroupModel> groups = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<AccountGroupModel>>();
        lstPublishGroups.ItemsSource = groups;
        // RefreshView is called after the ItemsSource swap, so the Syncfusion list redraws with
        // the new groups.
        lstPublishGroups.RefreshView();
      }
      else
      {
        // On failure or a null payload, the list keeps its previous items and a tagged error toast
        // is shown.
        await Toast.Show("Internal Error #AGSP44", false);
      }
    }

    private void CheckBox_StateChanged(object sender, StateChangedEventArgs e)
    {
      pnlCustomNames.IsVisible = switchCustomize.IsChecked.Value;
    }


    private void TvProducts_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
    {
      // The Prev button is disabled on the first tab, since there is no earlier step to go back
      // to.
      if (tvProducts.SelectedTabIndex == 0)
      {
        btnPrev.IsEnabled = false;
        return;
      }
      else
      {
        btnPrev.IsEnabled = true;
      }
    }

    #region Data Load Functions
    private async Task loadCategories()
    {
      var res = await App.RestBridge.GetCategories();
      // On failure the category grid keeps its old items. Categories get no "Add New" entry.
      if (res.Success)
      {
        var categories = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<CategoriesModel>>();
        grdCategories.ItemsSource = categories;
      }
    }

    private async Task loadPartTypes(int iSelectedID)
    {
      var res = await App.RestBridge.GetPartTypes();
      if (res.Success)
      {
        List<PartTypeModel> parts;

        // An ID above 0 keeps only the part types whose CategoryID matches. For example, category
        // 3 shows only part types with CategoryID 3. An ID of 0 or below shows every part type.
        if (iSelectedID > 0)
        {
          parts = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<PartTypeModel>>()
            .Where(x => x.CategoryID == iSelectedID).ToList();
        }
        else
        {
          parts = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<PartTypeModel>>();
        }
        
        // The sentinel with ID -1 is appended after the real items, so it appears last. The click
        // handlers treat -1 as "open the create dialog" rather than as a pick.
        parts.Add(new PartTypeModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });
        grdPartTypes.ItemsSource = parts;
      }
    }

    private async Task loadBrands()
    {
      var res = await App.RestBridge.GetBrands();
      if (res.Success)
      {
        var carBrands = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<BrandModel>>();
        carBrands.Add(new BrandModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });
        grdBrands.ItemsSource = carBrands;
      }
    }
    
    private async Task loadModels(int iSelectedID)
    {
      var res = await App.RestBridge.GetModels();
      if (res.Success)
      {
        // Models are always filtered by the chosen brand, because this method has no unfiltered
        // branch.
        var models = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<ModelModel>>()
          .Where(x=>x.BrandID == iSelectedID).ToList();

        models.Add(new ModelModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });

        grdModels.ItemsSource = models;
      }
    }

    private async Task loadSubModels(int iSelectedID)
    {
      var res = await App.RestBridge.GetSubModels();
      if (res.Success)
      {
        // Sub-models are filtered by the chosen model's ID.
        var subModels = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<SubModelModel>>()
          .Where(x=>x.ModelID == iSelectedID).ToList();

        subModels.Add(new SubModelModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });

        grdSubModels.ItemsSource = subModels;
      }
    }

    private async Task loadQualityTypes()
    {
      var res = await App.RestBridge.GetProductQualities();
      if (res.Success)
      {
        // Qualities are not filtered by any earlier pick, so the same list appears for every
        // sub-model.
        var qualityTypes = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<QualityTypeModel>>();
        qualityTypes.Add(new QualityTypeModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });
        grdQualityType.ItemsSource = qualityTypes;
      }
    }

    private async Task loadColors()
    {
      var res = await App.RestBridge.GetColors();
      if (res.Success)
      {
        // Colors are likewise unfiltered, with the -1 sentinel appended.
        var colors = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<ColorModel>>();
        colors.Add(new ColorModel()
        {
          ID = -1,
          Name = MultiLanguage.Translate("Add New")
        });
        grdColors.ItemsSource = colors;
      }
    }

    #endregion
    #region Builder Functions

    public async void btnCategoriesClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      // Only children whose exact runtime type is ExtendedButton are visited. Of those, only the
      // sender ends up selected.
      foreach (var v in grdCategories.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }
      // CommandParameter carries the item ID as text. int.Parse throws if the text is not numeric.
      int iSelectedID = int.Parse(btn.CommandParameter.ToString());
      // Here goNext runs before the category is read and before the part types load. The later
      // handlers advance only after updating their state.
      goNext();
      // First throws if no item in the grid's source has this ID.
      var myCategory = grdCategories.ItemsSource.Cast<CategoriesModel>().Where(x => x.ID == iSelectedID).First();

      strCategory = myCategory.Name;
      iSelectedCategoryID = iSelectedID;

      // The breadcrumb is rebuilt with only the category, which blanks every later slot.
      updateBreadCrumb(strCategory,"", "", "", "", "", "");
      iSelectedPartTypeID = null;
      iSelectedBrandID = null;
      iSelectedModelID = null;
      iSelectedSubModelID = null;
      iSelectedQualityTypeId = null;
      await loadPartTypes(iSelectedID);
      // ResetNextAndSave runs after the awaited load, so it sees the new part-type list.
      ResetNextAndSave();
    }

    public async void btnPartTypeClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      foreach (var v in grdPartTypes.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }
      int iSelectedID = int.Parse(btn.CommandParameter.ToString());

      // Choosing "Add New" needs a category already picked, because iSelectedCategoryID.Value is
      // passed to the dialog. The new part type is then shown only after the reload, and the step
      // stays where it is.
      if(iSelectedID == -1)
      {
        var res = await ContentViewDialog.Show(new AdminView_PartTypeVariantEdit(iSelectedCategoryID.Value), MultiLanguage.Translate("New Part Type"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "");
        if (res.Success)
        {
          await loadPartTypes(iSelectedCategoryID.Value);
        }
        return;
      }
      // The part's name goes to the breadcrumb and its code goes to the product name. The code
      // occupies the first product-name slot.
      var myPart = grdPartTypes.ItemsSource.Cast<PartTypeModel>().Where(x => x.ID == iSelectedID).First();
      strPartType = myPart.Name;
      strPartTypeCode = myPart.Code;
    
       updateBreadCrumb(strCategory, strPartType, "", "", "", "", "");
       updateProdName(strPartTypeCode, "", "", "", "", "");
      
     
      // The new pick is stored and the deeper IDs are nulled before the brand list loads.
      iSelectedPartTypeID = iSelectedID;
      iSelectedBrandID = null;
      iSelectedModelID = null;
      iSelectedSubModelID = null;
      iSelectedQualityTypeId = null;
      goNext();
      await loadBrands();
      ResetNextAndSave();

    }
    public async void btnBrandsClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      foreach (var v in grdBrands.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }
      int iSelectedID = int.Parse(btn.CommandParameter.ToString());

      if (iSelectedID == -1)
      {
        // The brand dialog gets no parent ID, since brands are not filtered by part type.
        var res = await ContentViewDialog.Show(new AdminView_BrandVariantEdit(), MultiLanguage.Translate("New Brand"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "");
        if (res.Success)
        {
          await loadBrands();
        }
        return;
      }

      // First throws if the brand ID is missing from the grid's current source.
      var myBrand = grdBrands.ItemsSource.Cast<BrandModel>().Where(x => x.ID == iSelectedID).First();
      strBrand = myBrand.Name;
      strBrandCode = myBrand.Code;

       updateBreadCrumb(strCategory, strPartType, strBrand, "", "", "", "");
      // The brand code fills the second product-name slot, after the part-type code.
      updateProdName(strPartTypeCode, strBrandCode, "", "", "", "");
       
      
      iSelectedBrandID = iSelectedID;
      iSelectedModelID = null;
      iSelectedSubModelID = null;
      iSelectedQualityTypeId = null;
      goNext();
      await loadModels(iSelectedID);
      ResetNextAndSave();
    }

    public async void btnModelsClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      foreach (var v in grdModels.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }
      int iSelectedID = int.Parse(btn.CommandParameter.ToString());

      if (iSelectedID == -1)
      {
        // The new model is created under the currently selected brand, so iSelectedBrandID must be
        // set.
        var res = await ContentViewDialog.Show(new AdminView_ModelVariantEdit(iSelectedBrandID.Value), MultiLanguage.Translate("New Model"), "Cancel", "Save", "");
        if (res.Success)
        {
          await loadModels(iSelectedBrandID.Value);
        }
        return;
      }
      // Name and code are taken from the model list that the brand pick loaded.
      var myModel = grdModels.ItemsSource.Cast<ModelModel>().Where(x => x.ID == iSelectedID).First();
      strModel = myModel.Name;
      strModelCode = myModel.Code;

       updateBreadCrumb(strCategory, strPartType, strBrand, strModel, "", "", "");
      updateProdName(strPartTypeCode, strBrandCode, strModelCode, "", "", "");
     
      iSelectedModelID = iSelectedID;
      iSelectedSubModelID = null;
      iSelectedQualityTypeId = null;
      goNext();
      // Sub-models are requested for the model just picked.
      await loadSubModels(iSelectedID);
      ResetNextAndSave();
    }

    public async void btnSubModelsClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      foreach (var v in grdSubModels.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }

      int iSelectedID = int.Parse(btn.CommandParameter.ToString());
      if (iSelectedID == -1)
      {
        // The new sub-model is tied to the selected model, so iSelectedModelID must be set.
        var res = await ContentViewDialog.Show(new AdminView_SubModelVariantsEdit(iSelectedModelID.Value), MultiLanguage.Translate("New Sub Model"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "");
        if (res.Success)
        {
          await loadSubModels(iSelectedModelID.Value);
        }
        return;
      }
      var mySubModel = grdSubModels.ItemsSource.Cast<SubModelModel>().Where(x => x.ID == iSelectedID).First();
      strSubModel = mySubModel.Name;
      strSubModelCode = mySubModel.Code;

       updateBreadCrumb(strCategory, strPartType, strBrand, strModel, strSubModel, "", "");
      // The sub-model code takes the fourth product-name slot, leaving the quality and color slots
      // empty.
      updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, "", "");
      
      iSelectedSubModelID = iSelectedID;
      iSelectedQualityTypeId = null;
      goNext();
      await loadQualityTypes();
      ResetNextAndSave();
    }

    public async void btnQualityTypeClick(object sender, EventArgs e)
    {
      var btn = (ExtendedButton)sender;
      foreach (var v in grdQualityType.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
      {
        if (v != btn)
        {
          ((ExtendedButton)v).IsSelected = false;
        }
        else
        {
          ((ExtendedButton)v).IsSelected = true;
        }
      }
      int iSelectedID = int.Parse(btn.CommandParameter.ToString());

      if (iSelectedID == -1)
      {
        // The quality dialog is constructed with 0, which gives it no parent ID, matching the
        // unfiltered quality list.
        var res = await ContentViewDialog.Show(new AdminView_ProductQualityVariantsEdit(0), MultiLanguage.Translate("New Quality"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "");
        if (res.Success)
        {
          await loadQualityTypes();
        }
        return;
      }
      // First throws if the quality ID is missing from the grid's current source.
      var myQuality = grdQualityType.ItemsSource.Cast<QualityTypeModel>().Where(x => x.ID == iSelectedID).First();
      strQualityType = myQuality.Name;
      strQuatliyTypeCode = myQuality.Code;

       updateBreadCrumb(strCategory, strPartType, strBrand, strModel, strSubModel, strQualityType, "");
      // Quality fills the fifth product-name slot and the sixth breadcrumb slot. The last slot of
      // each stays "".
      updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode, "");
      
      iSelectedQualityTypeId = iSelectedID;
      goNext();
      // Loading colors supplies the choices for the step that follows quality.
      await loadColors();
      ResetNextAndSave();
    }
    #endregion
  }
}
