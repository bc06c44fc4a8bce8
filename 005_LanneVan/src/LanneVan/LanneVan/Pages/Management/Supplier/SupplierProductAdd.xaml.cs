/*
 * A page for adding products to a supplier, built as a step-by-step picker. The user picks one
 * brand, then one model, then one or more sub-models, part types, qualities and colors from grids
 * of buttons. Each list is filled from App.RestBridge, and each pick feeds the next step. Every
 * click rebuilds a breadcrumb label and a concatenated product code held in shared string fields.
 * LoadProductsOverView crosses the selected IDs into candidate products and checks them with the
 * server; btnSaveClicked then sends the remaining list to AddProductsToSupplier. The brand click
 * must come before the model click, and the model click before the multi-select grids, because
 * each click loads the next grid's ItemsSource.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierProductAdd : MMContentPage
    {
        #region Init

        /// <summary>
        /// IDs of the current single-choice selections; 0 means nothing picked at that level. Brand
        /// and model IDs are copied into every product built in LoadProductsOverView.
        /// </summary>
        private int iSelectedBrandID = 0;
        private int iSelectedModelID = 0;
        private int iSelectedSubModelID = 0;
        private int iSelectedPartTypeID = 0;
        private int iSelectedQualityTypeId = 0;
        private int iSelectedColorTypeID = 0;
        /// <summary>
        /// Supplier the products are added to; its ID goes into both the check request and the save
        /// request.
        /// </summary>
        private AccountModel SupplierData;
        /// <summary>
        /// Number of selected buttons in each multi-select grid, recounted from scratch on every
        /// click in that grid.
        /// </summary>
        private int iSelectedSubModelCount = 0;
        private int iSelectedPartTypeCount = 0;
        private int iSelectedProductTypeCount = 0;
        private int iSelectedColorCount = 0;

        /// <summary>
        /// Backs the product list view; its Items collection is what gets saved, and its
        /// NotFoundCount drives the confirmation before saving.
        /// </summary>
        private AdminSupplierNewProductsModelView prodView = new AdminSupplierNewProductsModelView(true);
        
        /// <summary>
        /// Name and code of the current pick at each level. For multi-select levels the name
        /// becomes "MU" when more than one button is selected. strProdName and strProdCode are
        /// rebuilt from these by updateBreadCrumb and updateProdCode.
        /// </summary>
        string strBrand = "";
        string strBrandCode = "";
        string strModel = "";
        string strModelCode = "";
        string strSubModel = "";
        string strSubModelCode = "";
        string strPartType = "";
        string strPartTypeCode = "";
        string strProductType = "";
        string strProductTypeCode = "";
        string strColor = "";
        string strColorCode = "";
        string strProdCode = "";
        string strProdName = "";


        /// <summary>
        /// SupplierData stays null here, and lstProductsList gets no binding context. The check and
        /// save paths read SupplierData.ID, so they need the other constructor.
        /// </summary>
        public SupplierProductAdd()
        {            
            InitializeComponent();
           
        }

        public SupplierProductAdd(AccountModel supplierData) 
        {
            SupplierData = supplierData;
            InitializeComponent();
            // The product list binds to prodView, so the later RefreshData and Items removals show
            // up through RefreshView.
            this.lstProductsList.BindingContext = prodView;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back to this page reloads the brand grid.
            await loadBrands();


        }

        private async Task loadBrands()
        {
            // On a failed response the grid keeps its previous ItemsSource, but the loader is
            // still cancelled.
            var activity = await Loader.Show("Loading...");
            var objRes = await App.RestBridge.GetBrands();
            if (objRes.Success)
            {
                
                // ExpectedObject arrives as a JSON array here and is converted to typed models.
                // The button click handlers later cast ItemsSource back to List<BrandModel> to
                // look up the clicked ID.
                grdBrands.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<BrandModel>>();
                
            }
            await activity.Cancel();
        }

        private async Task loadModels(int iSelectedID)
        {
            var activity = await Loader.Show("Loading...");

            // All models are fetched, then filtered on the client to the chosen brand.
            var objRes = await App.RestBridge.GetModels();
            if (objRes.Success)
            {
               
                grdModels.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<ModelModel>>().Where(x => x.BrandID == iSelectedID).ToList();
                

            }
            await activity.Cancel();

        }

        /// <summary>
        /// Shows no loader of its own; btnModelsClick wraps this and the next three loads in a
        /// single loader.
        /// </summary>
        private async Task loadSubModels(int iSelectedID)
        {
            var objRes = await App.RestBridge.GetSubModels();
            if (objRes.Success)
            {

                grdSubModels.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<SubModelModel>>().Where(x => x.ModelID == iSelectedID).ToList();

            }
        }

        private async Task loadPartTypes()
        {
            var objRes = await App.RestBridge.GetPartTypes();
            if (objRes.Success)
            {
              
                grdPartTypes.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<PartTypeModel>>();

            }
        }
        
        private async Task loadProductQualities()
        {
            var objRes = await App.RestBridge.GetProductQualities();
            if (objRes.Success)
            {
                
                grdProductType.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<QualityTypeModel>>();

            }
        }

        private async Task loadColors()
        {
            var objRes = await App.RestBridge.GetColors();
            if (objRes.Success)
            {
                grdColors.ItemsSource = ((JArray)objRes.ExpectedObject).ToObject<List<ColorModel>>();
            }
        }

        public async void btnBrandsClick(object sender, EventArgs e)
        {          
            // Brands are single-select. The loop marks only the clicked button as selected and
            // clears every other StateButton in the grid. The filter compares exact types, so
            // subclasses of StateButton are skipped.
            var btn = ((Forms9Patch.StateButton)sender);
            foreach ( var item in grdBrands.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {      
                var bt = ((Forms9Patch.Button)item);
                if (bt != btn)
                {
                    bt.IsSelected = false;
                }
                else
                {
                    bt.IsSelected = true;
                }
            }

            // CommandParameter carries the brand ID as text. Int32.Parse throws if it is not a
            // number, and First below throws if no loaded brand has that ID.
            var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));


            var brandModel = ((List<BrandModel>)grdBrands.ItemsSource).Where(x => x.ID == iSelectedID).First();
            strBrand = brandModel.Name;
            strBrandCode = brandModel.Code;
            // Picking a brand cuts the breadcrumb back to the brand alone. The product code keeps
            // whatever part type code was picked before, followed by the brand code.
            updateBreadCrumb(strBrand, "", "", "", "", "");
            updateProdCode(strPartTypeCode, strBrandCode, "", "", "", "");

            iSelectedBrandID = iSelectedID;
            // Changing the brand invalidates the earlier model and sub-model picks.
            iSelectedModelID = 0;
            iSelectedSubModelID = 0;
           
            // Models are loaded before goNext so the next tab already has its buttons.
            await loadModels(iSelectedID);
            goNext();
        }

        public  async void btnModelsClick(object sender, EventArgs e)
        {
           
            // Models are single-select, using the same deselect loop as brands.
            var btn = ((Forms9Patch.StateButton)sender);
            foreach (var item in grdModels.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                var bt = ((Forms9Patch.Button)item);
                if (bt != btn)
                {
                    bt.IsSelected = false;
                }
                else
                {
                    bt.IsSelected = true;
                }
            }


            var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));


            var modelModel = ((List<ModelModel>)grdModels.ItemsSource).Where(x => x.ID == iSelectedID).First();
            strModel = modelModel.Name;
            strModelCode = modelModel.Code;
            updateBreadCrumb(strBrand, strModel, "", "", "", "");
            // With part code "P1", brand code "B2" and model code "M3", strProdCode becomes
            // "P1B2M3".
            updateProdCode(strPartTypeCode, strBrandCode, strModelCode, "", "", "");

            iSelectedModelID = iSelectedID;
            iSelectedSubModelID = 0;



            // The sub-model list depends on the model ID, while part types, qualities and colors
            // are reloaded unfiltered. They run one after another under one loader.
            var activity = await Loader.Show("Loading...");
            await loadSubModels(iSelectedID);
            await loadPartTypes();
            await loadProductQualities();
            await loadColors();
            await activity.Cancel();

            goNext();

        }

        public async void btnSubModelsClick(object sender, EventArgs e)
        {
            // Sub-models are multi-select. The toggle state is already set on the buttons, so only
            // the selected ones are counted; the sender itself is not consulted.
            iSelectedSubModelCount = 0;
            var btn = ((Forms9Patch.StateButton)sender);

            foreach (var item in grdSubModels.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {

                if (((Forms9Patch.Button)item).IsSelected)
                {
                    iSelectedSubModelCount++;
                }               
            }

            // Moving to the next step needs at least one sub-model selected.
            btnNext.IsEnabled = (iSelectedSubModelCount > 0);

            if (iSelectedSubModelCount == 1)
            {
                // With exactly one selection, that button may differ from the sender, for example
                // when the click deselected the second of two.
                btn = (Forms9Patch.StateButton)grdSubModels.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).First(x => ((Forms9Patch.Button)x).IsSelected);
                
                var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));

                var subModelModel = ((List<SubModelModel>)grdSubModels.ItemsSource).Where(x => x.ID == iSelectedID).First();
                strSubModel = subModelModel.Name;
                strSubModelCode = subModelModel.Code;
                updateBreadCrumb(strBrand, strModel, strSubModel, "", "", "");
                // Only the single-selection case extends the product code with the sub-model code.
                updateProdCode(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, "", "");

            }
            else if (iSelectedSubModelCount > 1)
            {
                // With several sub-models selected, only the breadcrumb shows "MU".
                // strSubModelCode keeps its last single value.
                strSubModel = "MU";
                updateBreadCrumb(strBrand, strModel, strSubModel, "", "", "");
            }
            else
            {
                // With none selected, only the label is shortened. strSubModel keeps its previous
                // value, and later handlers pass that value on.
                updateBreadCrumb(strBrand, strModel, "", "", "", "");
            }

        }
        
        /// <summary>
        /// Part types use the same count-then-branch pattern as sub-models. Here the zero case also
        /// clears strPartType, and the product code is not updated.
        /// </summary>
        public async void btnPartTypeClick(object sender, EventArgs e)
        {
            iSelectedPartTypeCount = 0;
            var btn = ((Forms9Patch.StateButton)sender);
            foreach (var item in grdPartTypes.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                if (((Forms9Patch.Button)item).IsSelected)
                {
                    iSelectedPartTypeCount++;
                }
            }

            btnNext.IsEnabled = (iSelectedPartTypeCount > 0);

            
            if (iSelectedPartTypeCount == 1)
            {
                btn = (Forms9Patch.StateButton)grdPartTypes.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).First(x => ((Forms9Patch.Button)x).IsSelected);
                var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));

                var partTypeModel = ((List<PartTypeModel>)grdPartTypes.ItemsSource).Where(x => x.ID == iSelectedID).First();
                strPartType = partTypeModel.Name;
                strPartTypeCode = partTypeModel.Code;
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, "", "");
                
            }
            else if (iSelectedPartTypeCount > 1)
            {
                strPartType = "MU";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, "", "");
            }
            else
            {
                strPartType = "";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, "", "");
            }


        }

        /// <summary>
        /// Qualities use the same pattern; the name and code come from QualityTypeModel.
        /// </summary>
        public async void btnProductTypeClick(object sender, EventArgs e)
        {
            iSelectedProductTypeCount = 0;
            var btn = ((Forms9Patch.StateButton)sender);
            foreach (var item in grdProductType.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {

                if (((Forms9Patch.Button)item).IsSelected)
                {
                    iSelectedProductTypeCount++;
                }
            }

            btnNext.IsEnabled = (iSelectedProductTypeCount > 0);

            if (iSelectedProductTypeCount == 1)
            {
                btn = (Forms9Patch.StateButton)grdProductType.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).First(x => ((Forms9Patch.Button)x).IsSelected);
                var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));

                var productQualityModel = ((List<QualityTypeModel>)grdProductType.ItemsSource).Where(x => x.ID == iSelectedID).First();
                strProductType = productQualityModel.Name;
                strProductTypeCode = productQualityModel.Code;
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, "");

            }
            else if (iSelectedProductTypeCount > 1)
            {
                strProductType = "MU";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, "");
            }
            else
            {
                strProductType = "";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, "");
            }

        }

        /// <summary>
        /// Colors use the same pattern, but the breadcrumb's last segment is the color code rather
        /// than the name, and "MU" is written into strColorCode.
        /// </summary>
        public async void btnColorClicked(object sender, EventArgs e)
        {
            iSelectedColorCount = 0;
            var btn = ((Forms9Patch.StateButton)sender);
            foreach (var item in grdColors.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                if (((Forms9Patch.Button)item).IsSelected)
                {
                    iSelectedColorCount++;
                }
            }

            btnNext.IsEnabled = (iSelectedColorCount > 0);

            if (iSelectedColorCount == 1)
            {
                btn = (Forms9Patch.StateButton)grdColors.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).First(x => ((Forms9Patch.Button)x).IsSelected);
                var iSelectedID = ((int)Int32.Parse(((Forms9Patch.Button)btn).CommandParameter.ToString()));

                var colorModel = ((List<ColorModel>)grdColors.ItemsSource).Where(x => x.ID == iSelectedID).First();
                strColor = colorModel.Name;
                strColorCode = colorModel.Code;
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, strColorCode);

            }
            else if (iSelectedColorCount > 1)
            {
                strColorCode = "MU";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, strColorCode);
            }
            else
            {
                strColorCode = "";
                updateBreadCrumb(strBrand, strModel, strSubModel, strPartType, strProductType, strColorCode);
            }

        }


        /// <summary>
        /// Each non-empty level overwrites the whole label with a longer string, so the last
        /// non-empty argument decides the shape. Levels in between stay in as empty text between
        /// separators.
        /// </summary>
        public void updateBreadCrumb(string Brand = "", string Model = "", string SubModel = "", string PartType = "", string ProductType = "", string Color = "")
        {
            string strSeperator = "  > ";
            lblBreadCrumb.Text = "Start Selecting";
            if (Brand != "")
            {
                lblBreadCrumb.Text = Brand;
            }
            if (Model != "")
            {
                lblBreadCrumb.Text = Brand + strSeperator + Model;
            }
            if (SubModel != "")
            {
                lblBreadCrumb.Text = Brand + strSeperator + Model + strSeperator + SubModel ;
            }
            if (PartType != "")
            {
                // From the part type onward the label wraps onto a second line. For example, Brand
                // "A", Model "B", SubModel "S", PartType "P" gives "A  > B  > S >\r\nP".
                lblBreadCrumb.Text = Brand + strSeperator + Model + strSeperator + SubModel + " >\r\n"+ PartType;
            }
            if (ProductType != "")
            {
                lblBreadCrumb.Text = Brand + strSeperator + Model + strSeperator + SubModel + " >\r\n" + PartType + strSeperator + ProductType ;
            }
            if (Color != "")
            {
                lblBreadCrumb.Text = Brand + strSeperator + Model + strSeperator + SubModel + " >\r\n" + PartType + strSeperator + ProductType + strSeperator + Color;
            }

            // Both separators become single spaces, so the example above yields the product name
            // "A B S P".
            strProdName = lblBreadCrumb.Text.Replace(strSeperator,  " ").Replace(" >\r\n", " ");


        }

        /// <summary>
        /// strSep is empty, so the codes are joined with nothing between them. Empty codes add
        /// nothing but do not stop later codes from being appended.
        /// </summary>
        public void updateProdCode(string PartCode = "", string BrandCode = "", string ModelCode = "", string SubModelCode = "", string PartType = "", string ColorCode = "")
        {
            var strSep = "";
            strProdCode = "";
            if (PartCode != "")
            {
                strProdCode = PartCode;
            }
            if (BrandCode != "")
            {
                strProdCode = PartCode + strSep + BrandCode;

            }
            if (ModelCode != "")
            {
                strProdCode = PartCode + strSep+ BrandCode + strSep + ModelCode ;
            }
            if (SubModelCode != "")
            {
                strProdCode = PartCode +strSep + BrandCode + strSep + ModelCode + strSep + SubModelCode ;
            }
            if (PartType != "")
            {
                strProdCode = PartCode +strSep + BrandCode + strSep + ModelCode + strSep + SubModelCode  + strSep + PartType;
            }
            if (ColorCode != "")
            {
                strProdCode = PartCode + strSep + BrandCode + strSep + ModelCode + strSep + SubModelCode  + strSep + PartType  +  strSep + ColorCode;
            }
        }
        #endregion

        /// <summary>
        /// notFoundcount is not read in the code shown; the save check uses prodView.NotFoundCount
        /// instead.
        /// </summary>
        int notFoundcount { get; set; }
        List<NewProductBaseModel> prodListResponse { get; set; }

        /// <summary>
        /// Collects the IDs of the selected buttons in the four multi-select grids, then builds
        /// every combination of them. For example, 2 sub-models × 3 part types × 1 quality × 2
        /// colors gives 12 products. If any grid has nothing selected, the list is empty.
        /// </summary>
        private async Task LoadProductsOverView()
        {
            List<int> SubModelIDs = new List<int>();
            List<int> PartTypeIDs = new List<int>();
            List<int> QualityIDs = new List<int>();
            List<int> ColorIDs = new List<int>();
            foreach (var item in grdSubModels.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                var btn = ((Forms9Patch.Button)item);
                if (btn.IsSelected)
                {
                    // Every CommandParameter is parsed as an int, so a non-numeric parameter
                    // throws here.
                    SubModelIDs.Add(int.Parse(btn.CommandParameter.ToString()));
                }
            }
            foreach (var item in grdPartTypes.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                var btn = ((Forms9Patch.Button)item);
                if (btn.IsSelected)
                {
                    PartTypeIDs.Add(int.Parse(btn.CommandParameter.ToString()));
                }
            }
            foreach (var item in grdProductType.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                var btn = ((Forms9Patch.Button)item);
                if (btn.IsSelected)
                {
                    QualityIDs.Add(int.Parse(btn.CommandParameter.ToString()));
                }
            }

            foreach (var item in grdColors.Children.Where(x => x.GetType() == typeof(Forms9Patch.StateButton)).ToList())
            {
                var btn = ((Forms9Patch.Button)item);
                if (btn.IsSelected)
                {
                    ColorIDs.Add(int.Parse(btn.CommandParameter.ToString()));
                }
            }

            NewSupplierProductRequest reqArgs = new NewSupplierProductRequest();
            reqArgs.SupplierAccountID = SupplierData.ID;
            reqArgs.ProductList = new List<NewProductBaseModel>();
            foreach (int SubModelID in SubModelIDs)
            {
                foreach (int PartTypeID in PartTypeIDs)
                {
                    // This loop variable shadows the iSelectedQualityTypeId field, so the field is
                    // not changed by the loop.
                    foreach (int iSelectedQualityTypeId in QualityIDs)
                    {
                         foreach (int iSelectedColorID in ColorIDs)
                        {

                            NewProductBaseModel np = new NewProductBaseModel();
                            // Brand and model come from the single-choice fields, so every
                            // combination shares them.
                            np.BrandID = iSelectedBrandID;
                            np.ModelID = iSelectedModelID;
                            np.SubModelID = SubModelID;
                            np.PartTypeID = PartTypeID;
                            np.QualityID = iSelectedQualityTypeId;
                            np.ColorID = iSelectedColorID;
                            reqArgs.ProductList.Add(np);
                        }
                    }
                }
            }


            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.CheckProductsForSupplier(reqArgs);
            await activity.Cancel();

            if (res.Success == true)
            {
                // Unlike the grid loaders, this response is cast directly to a typed list instead
                // of being converted from a JArray.
                prodListResponse = (List<NewProductBaseModel>)res.ExpectedObject;                
                // Refreshing prodView replaces the list the user sees and saves. RefreshView then
                // redraws the Syncfusion list.
                await prodView.RefreshData(prodListResponse);
                this.lstProductsList.RefreshView();
            }
            else
            {
                await Toast.Show("Internal Error #SPA598", false);
            }

        }
        /// <summary>
        /// Each row's delete button carries its product as its BindingContext. That product must be
        /// an item of prodView.Items for IndexOf to find it.
        /// </summary>
        async void btnDeleteItemFromList(System.Object sender, System.EventArgs e)
        {
            var btn = (sender as Forms9Patch.Button);
            var prod = (btn.BindingContext as NewProductBaseModel);
            var index = prodView.Items.IndexOf(prod);
            prodView.Items.RemoveAt(index);
            this.lstProductsList.RefreshView();
            await Toast.Show(prod.ProductName + " removed from list! ", false);
        }


        public async void btnSaveClicked(object sender, EventArgs e)
        {
            

            // When any checked product was not found, the user confirms before saving. "Cancel and
            // Edit" returns false and leaves the page untouched.
            if (prodView.NotFoundCount > 0)
            {
                var confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Attention", "One or more products you selected not found in our system.\r\n\r\nWould you like to suggest this items to LanneVan for future applications?", "Yes", "Cancel and Edit");
                if (confirm == false)
                {
                    return;
                }
            }

            var activity = await Loader.Show("Loading...");
            // Copies prodView.Items into a new list, so the request holds a separate list from the
            // view's collection.
            List<NewProductBaseModel> products = new List<NewProductBaseModel>(prodView.Items); ;
            NewSupplierProductRequest reqArgs = new NewSupplierProductRequest();
            // CreatedBy comes from the logged-in account, so App.LoggedUser must be set before
            // saving.
            reqArgs.CreatedBy = App.LoggedUser.Account.ID;
            reqArgs.SupplierAccountID = SupplierData.ID;
            reqArgs.ProductList = products;
            var res = await App.RestBridge.AddProductsToSupplier(reqArgs);

            await activity.Cancel();

            if (res.Success == true)
            {
                // "Back To Supplier" is the sheet's cancel button. Choosing it, or closing the
                // sheet any other way, reaches a branch that pushes SupplierDetails.
                string strAction = await this.DisplayActionSheet("Product Saved. What is Next?", "Back To Supplier", null, new string[] { "Back to Brand List", "Back to Model List" });
                switch (strAction)
                {
                    case "Back To Supplier":
                        await Navigation.PushAsync(new SupplierDetails(SupplierData));
                        break;
                    case "Back to Brand List":
                        // Returning to the brand list clears every selection ID, reloads brands
                        // and switches the tab view to its first tab. The count fields and name
                        // strings are left as they are.
                        iSelectedBrandID = 0;
                        iSelectedModelID = 0;
                        iSelectedSubModelID = 0;
                        iSelectedPartTypeID = 0;
                        iSelectedQualityTypeId = 0;
                       
                        await loadBrands();
                        tvProducts.SelectedIndex = 0;
                        updateBreadCrumb("", "", "", "", "", "");
                        break;
                    case "Back to Model List":
                        // Returning to the model list keeps the brand, reloads that brand's models
                        // and selects the second tab.
                        iSelectedModelID = 0;
                        iSelectedSubModelID = 0;
                        iSelectedPartTypeID = 0;
                        iSelectedQualityTypeId = 0;
                        
                        await loadModels(iSelectedBrandID);
                        tvProducts.SelectedIndex = 1;
                        updateBreadCrumb(strBrand, "", "", "", "", "");
                        break;
                    default:
                        await Navigation.PushAsync(new SupplierDetails(SupplierData));
                        break;
                }
                // Runs after every branch of the switch, including the ones that navigate away, so
                // a second save from this page needs the button to be enabled again.
                btnSave.IsEnabled = false;
            }
            else
            {
                // A failed save leaves the list and the selections in place, so the user can
                // retry.
                await Toast.Show("Internal Error #SPA706", false);
            }
          
        }

       
    }

   

}
