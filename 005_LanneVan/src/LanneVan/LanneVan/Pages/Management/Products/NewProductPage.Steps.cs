/*
 * Drives the color, save and tab-navigation steps of a multi-step product creation page, sharing
 * the page's selection fields (selected IDs, display names and codes) with the rest of the partial
 * class. Toggling a color button updates strColor and strColorCode and rebuilds the breadcrumb and
 * article code. LoadProductsOverView then asks the server which of the resulting combinations
 * already exist and disables Next when any do. Saving sends one product record per selected color
 * button, together with the chosen publish groups, then lets the user jump back to an earlier tab
 * with the deeper selections cleared. updateBreadCrumb must run before updateProdName, because the
 * latter copies strProdName, which the former derives.
 */
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.ContentViews;
using Newtonsoft.Json;
using P42.Utils;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls;

namespace LanneVan.Pages.Management.Products
{
    public partial class NewProductPage : ContentPage
    {
        #region Products Part

        /// <summary>
        /// Handles a tap on any color button in grdColors; the button's CommandParameter holds the
        /// color ID and picks one of three behaviours: -1 opens a new-color dialog, 1 is exclusive,
        /// and any other ID joins a multi-selection.
        /// </summary>
        public async void btnColorClicked(System.Object sender, System.EventArgs e)
        {
            ExtendedButton extButton = (ExtendedButton)sender;
            // The toggle happens first, so the counting and lookups below already see the new
            // state of the tapped button.
            extButton.IsSelected = !extButton.IsSelected;
            int iCountSelected = 0;
            // Only ExtendedButton children are color buttons; other grid children are ignored here
            // and in every later scan.
            List<View> lstSender = grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList();

            int iButtonDataID = int.Parse(extButton.CommandParameter.ToString());

            // A -1 button never stays selected; it only opens the editor and, when the dialog
            // reports success, reloads the color buttons so the new color appears.
            if (iButtonDataID == -1)
            {
                extButton.IsSelected = false;
                var result = await ContentViewDialog.Show(new AdminView_ColorVariantEdit(0), MultiLanguage.Translate("New Color"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false);
                if (result.Success)
                    await loadColors();

                return;
            }

            // ID 1 cannot be combined with others: every other selected button is cleared, leaving
            // at most this one selected.
            if (iButtonDataID == 1)
            {
                foreach (ExtendedButton btn in lstSender)
                {
                    if (btn != extButton)
                    {
                        if (btn.IsSelected == true)
                        {
                            btn.IsSelected = false;
                        }
                    }
                }

                // Looks up the ColorModel whose ID matches in the grid's ItemsSource; First throws
                // if no entry with that ID is present.
                var sender_btn = ((IList<ColorModel>)grdColors.ItemsSource).Where(x => x.ID == iButtonDataID).First();

                strColor = sender_btn.Name; // toggled button content
                strColorCode = sender_btn.Code;

                updateBreadCrumb(strCategory, strPartType, strBrand, strModel, strSubModel, strQualityType, strColor);
                updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode, strColorCode);

                await LoadProductsOverView();
            }
            else
            {

                // Choosing any other color drops a selected ID 1 button, which keeps ID 1 and
                // ordinary colors mutually exclusive.
                foreach (ExtendedButton btn in lstSender)
                {
                    if (int.Parse(btn.CommandParameter.ToString()) == 1)
                    {
                        btn.IsSelected = false;
                    }
                }

                // Counts the selected buttons after the clearing above; for example, tapping a
                // second color while one is already on gives 2.
                foreach (var Col in grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
                {

                    if (((ExtendedButton)Col).IsSelected)
                        iCountSelected++;
                }

                // With several colors the breadcrumb ends with the translated "Multiple Colors"
                // text and the color code slot gets the literal "$COL" token. With zero selected,
                // neither branch runs and the previous breadcrumb and codes stay as they were.
                if (iCountSelected > 1)
                {
                    updateBreadCrumb(strPartType, strBrand, strModel, strSubModel, strQualityType, MultiLanguage.Translate("Multiple Colors"));
                    updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode, "$COL");
                    lblMultipeColorWarning.IsVisible = true;
                }
                else if (iCountSelected == 1)
                {

                    // Exactly one button is selected here, so the loop below ends with that
                    // button's ID.
                    List<View> grdSender = grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList();

                    int selectedButtonDataID = 0;

                    foreach (ExtendedButton btn in grdSender)
                    {
                        if (btn.IsSelected)
                        {
                            selectedButtonDataID = int.Parse(btn.CommandParameter.ToString());
                        }
                    }

                    var sender_col = ((IList<ColorModel>)grdColors.ItemsSource).Where(x => x.ID == selectedButtonDataID).First();

                    strColor = sender_col.Name; // toggled button content
                    strColorCode = sender_col.Code;

                    updateBreadCrumb(strPartType, strBrand, strModel, strSubModel, strQualityType, strColor);
                    updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode, strColorCode);

                    lblMultipeColorWarning.IsVisible = false;
                }

                // Save is only enabled while the tab view sits on index 8; Next is set again by
                // LoadProductsOverView below, so its duplicate check decides Next's final state.
                if (tvProducts.SelectedTabIndex == 8)
                {
                    btnNext.IsEnabled = false;
                    btnSave.IsEnabled = true;
                }
                else
                {
                    btnSave.IsEnabled = false;
                }

                await LoadProductsOverView();
            }
        }

        /// <summary>
        /// Arguments fill the slots positionally, so callers starting with part type shift every
        /// value one slot left; the text is the same " / " join either way. Each non-empty slot
        /// rewrites the whole label from the first slot, so with Category "A", PartType "B" and the
        /// rest empty the result is "A / B".
        /// </summary>
        public void updateBreadCrumb(string Category = "", string PartType = "", string Brand = "", string Model = "", string SubModel = "", string Quality = "", string Color = "")
        {
            string seperator = " / ";

            // With every argument empty, the label shows the translated prompt instead of a path.
            lblBreadCrumb.Text = MultiLanguage.Translate("Select Part Type");

            if (Category != "")
                lblBreadCrumb.Text = Category;

            if (PartType != "")
                lblBreadCrumb.Text = Category + seperator + PartType;

            if (Brand != "")
                lblBreadCrumb.Text = Category + seperator + PartType + seperator + Brand;

            if (Model != "")
                lblBreadCrumb.Text = Category + seperator + PartType + seperator + Brand + seperator + Model;

            if (SubModel != "")
                lblBreadCrumb.Text = Category + seperator + PartType + seperator + Brand + seperator + Model + seperator + SubModel;

            if (Quality != "")
                lblBreadCrumb.Text = Category + seperator + PartType + seperator + Brand + seperator + Model + seperator + SubModel + seperator + Quality;

            if (Color != "")
                lblBreadCrumb.Text = Category + seperator + PartType + seperator + Brand + seperator + Model + seperator + SubModel + seperator + Quality + seperator + Color;

            strProdName = PartType + seperator + Brand + seperator + Model + seperator + SubModel + seperator + Quality + seperator + Color;
            // The final strProdName comes from the label text: separators become single spaces,
            // and the translated "Multiple Colors" becomes "$COL", matching the token
            // updateProdName puts in the code.
            strProdName = lblBreadCrumb.Text.Replace(seperator, " ").Replace(" >\r\n", " ").Replace(MultiLanguage.Translate("Multiple Colors"), "$COL");
        }

        /// <summary>
        /// Builds the article code by plain concatenation, since the separator is empty. Once a
        /// quality code is given it moves to the front, for example part "LCD", brand "AP", model
        /// "IP", sub model "11", quality "OR", color "BK" gives "ORLCDAPIP11BK", then
        /// "ORLCDAPIP11BK$ID" after the last step.
        /// </summary>
        public void updateProdName(string PartCode = "", string BrandCode = "", string ModelCode = "", string SubModelCode = "", string QualityCode = "", string ColorCode = "")
        {
            string seperator = "";

            txtRefName.Text = "";

            // When PartCode is empty and no later code is set, txtArticleCode keeps its previous
            // text, which the last step then upper-cases and extends.
            if (PartCode != "")
                txtArticleCode.Text = PartCode;

            if (BrandCode != "")
                txtArticleCode.Text = PartCode + seperator + BrandCode;

            if (ModelCode != "")
                txtArticleCode.Text = PartCode + seperator + BrandCode + seperator + ModelCode;

            if (SubModelCode != "")
                txtArticleCode.Text = PartCode + seperator + BrandCode + seperator + ModelCode + seperator + SubModelCode;

            if (QualityCode != "")
                txtArticleCode.Text = QualityCode + seperator + PartCode + seperator + BrandCode + seperator + ModelCode + seperator + SubModelCode + seperator;

            if (ColorCode != "")
                txtArticleCode.Text = QualityCode + seperator + PartCode + seperator + BrandCode + seperator + ModelCode + seperator + SubModelCode + seperator + ColorCode;

            // Relies on strProdName already being set by updateBreadCrumb; calling this first
            // would copy a stale name.
            txtRefName.Text = strProdName;
            // The upper-cased code plus the literal "$ID" token goes into the article, order and
            // shipping name fields at once, so manual edits to those fields are overwritten on
            // every call.
            txtShippingName.Text = txtOrderName.Text = txtArticleCode.Text = txtArticleCode.Text.ToUpper() + "$ID";
        }

        #endregion



        /// <summary>
        /// After the user confirms, sends one new product per selected color and then offers to
        /// jump back to an earlier tab. The loader is shown before the request and cancelled as
        /// soon as the server answers, on success and failure alike.
        /// </summary>
        public async void btnSaveClicked(System.Object sender, System.EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.SaveCurrentConfiguration"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {

                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                AddOrEditProductReferanceRequest rqProduct = new AddOrEditProductReferanceRequest()
                {
                    IsEdit = false,
                    SendToStream = (bool)chkStream.IsChecked
                };

                rqProduct.NewProductReferances = new List<NewProductRefData>();

                int iCountSelected = 0;

                foreach (var Col in grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
                {
                    if (((ExtendedButton)Col).IsSelected)
                        iCountSelected++;
                }

                // With no color selected, the request is still sent, with an empty product list.
                if (iCountSelected > 0)
                {
                    List<View> grdSender = grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList();

                    foreach (ExtendedButton btn in grdSender)
                    {
                        if (btn.IsSelected)
                        {

                            // MinOrder defaults to 1 and Price to 0 when the numeric fields' text
                            // is empty; otherwise the text is parsed.
                            int iMinOrder = 1;
                            if (!string.IsNullOrEmpty(txtMinOrder.Value.ToString()))
                            {
                                iMinOrder = int.Parse(txtMinOrder.Value.ToString());
                            }

                            decimal dPrice = 0;
                            if (!string.IsNullOrEmpty(txtPrice.Value.ToString()))
                            {
                                dPrice = decimal.Parse(txtPrice.Value.ToString());
                            }

                            // Name and text fields are read once per color but are the same for
                            // every record, so multiple colors share one name and one article code
                            // (containing "$COL"), differing only in ColorID.
                            ProductReferenceModel productRef = new ProductReferenceModel
                            {
                                Name = strProdName,
                                ArticleCode = txtArticleCode.Text,
                                OrderName = txtOrderName.Text,
                                ShippingName = txtShippingName.Text,
                                OemCode = txtOemCode.Text,
                                Note = txtNote.Text
                            };

                            ProductModel newProduct = new ProductModel
                            {
                                PartTypeID = iSelectedPartTypeID,
                                BrandID = iSelectedBrandID,
                                ModelID = iSelectedModelID,
                                SubModelID = iSelectedSubModelID,
                                QualityID = iSelectedQualityTypeId,
                                ColorID = int.Parse(btn.CommandParameter.ToString()),
                                IsPublished = chkPublish.IsChecked,
                                IsDeleted = false,
                                MinOrder = iMinOrder,
                                Price = dPrice,
                                DiscountPrice = 0
                            };

                            NewProductRefData productdata = new NewProductRefData
                            {
                                ProductReferanceData = productRef,
                                ProductData = newProduct
                            };

                            rqProduct.NewProductReferances.Add(productdata);
                        }
                    }
                }
                // Every item selected in lstPublishGroups is cast to AccountGroupModel and sent as
                // a target group.
                rqProduct.TargetGroups = new List<AccountGroupModel>();

                for (int i = 0; i < lstPublishGroups.SelectedItems.Count; i++)
                {
                    rqProduct.TargetGroups.Add((AccountGroupModel)lstPublishGroups.SelectedItems[i]);
                }

                var res = await App.RestBridge.AddOrEditProductReference(rqProduct);

                await activity.Cancel();

                if (res.Success)
                {

                    // Broadcasts "admin_new_prod_update" with this page as sender so subscribers
                    // can refresh.
                    MessagingCenter.Send<Page>(this, "admin_new_prod_update");

                    // Offers six jump targets; each ID matches the tab index the switch below
                    // moves to.
                    var selectedActionItem = await Tellenex.Xam.Dialogs.Action.Show(
          new List<ActionItem>
          {
            new ActionItem()
            {
              ID = 1,
              Text = MultiLanguage.Translate("Back to Part Type List"),
            },
            new ActionItem()
            {
              ID = 2,
              Text = MultiLanguage.Translate("Back to Brand List"),
            },
            new ActionItem()
            {
              ID = 3,
              Text = MultiLanguage.Translate("Back to Model List"),
            },
            new ActionItem()
            {
              ID = 4,
              Text = MultiLanguage.Translate("Back to Sub Model List"),
            },
            new ActionItem()
            {
              ID = 5,
              Text = MultiLanguage.Translate("Back to Quality List"),
            },
            new ActionItem()
            {
              ID = 6,
              Text = MultiLanguage.Translate("Back to Color List"),
            },
          }, 0, MultiLanguage.Translate("Dialog.ProductReferenceSaved"), MultiLanguage.Translate("Back to List"));

                    // A null result means the action dialog was dismissed, which closes the page
                    // just like the default case.
                    if (selectedActionItem != null)
                    {
                        switch (selectedActionItem.ID)
                        {
                            // Each case clears the selected IDs at and below its level, moves to
                            // that tab, reloads its list and rebuilds the breadcrumb and code from
                            // the levels above. Case 1 clears everything and reloads part types
                            // for the stored category.
                            case 1:

                                iSelectedPartTypeID = 0;
                                iSelectedBrandID = 0;
                                iSelectedModelID = 0;
                                iSelectedSubModelID = 0;
                                iSelectedQualityTypeId = 0;

                                tvProducts.SelectedTabIndex = 1;

                                await loadPartTypes((int)iSelectedCategoryID);

                                updateBreadCrumb("");
                                updateProdName("");

                                break;
                            case 2:

                                iSelectedBrandID = 0;
                                iSelectedModelID = 0;
                                iSelectedSubModelID = 0;
                                iSelectedQualityTypeId = 0;

                                tvProducts.SelectedTabIndex = 2;

                                await loadBrands();

                                updateBreadCrumb(strPartType);
                                updateProdName(strPartTypeCode);

                                break;
                            case 3:

                                iSelectedModelID = 0;
                                iSelectedSubModelID = 0;
                                iSelectedQualityTypeId = 0;

                                tvProducts.SelectedTabIndex = 3;

                                await loadModels((int)iSelectedBrandID);

                                updateBreadCrumb(strPartType, strBrand);
                                updateProdName(strPartTypeCode, strBrandCode);

                                break;
                            case 4:

                                iSelectedSubModelID = 0;
                                iSelectedQualityTypeId = 0;

                                tvProducts.SelectedTabIndex = 4;

                                await loadSubModels((int)iSelectedModelID);

                                updateBreadCrumb(strPartType, strBrand, strModel);
                                updateProdName(strPartTypeCode, strBrandCode, strModelCode);
                                break;
                            case 5:

                                iSelectedQualityTypeId = 0;

                                tvProducts.SelectedTabIndex = 5;

                                await loadQualityTypes();

                                updateBreadCrumb(strPartType, strBrand, strModel, strSubModel);
                                updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode);

                                break;
                            // Returning to colors keeps every earlier ID; only the color buttons
                            // are reloaded.
                            case 6:

                                tvProducts.SelectedTabIndex = 6;

                                await loadColors();

                                updateBreadCrumb(strPartType, strBrand, strModel, strSubModel, strQualityType);
                                updateProdName(strPartTypeCode, strBrandCode, strModelCode, strSubModelCode, strQuatliyTypeCode);

                                break;
                            default:

                                await Navigation.PopAsync();

                                break;
                        }
                    }
                    else
                        await Navigation.PopAsync();

                    // Disabled after any jump, so a second save needs the user to reach tab index
                    // 8 again.
                    btnSave.IsEnabled = false;
                }
                else
                {
                    await Toast.Show("Internal Error #NPR721");
                }
            }

        }

        #region New Section Handling

        /// <summary>
        /// Advances one tab, stopping at the last index of ItemSource, then sets Next and Save for
        /// tab index 8 the same way btnColorClicked does.
        /// </summary>
        public void goNext()
        {

            if (tvProducts.SelectedTabIndex < (tvProducts.ItemSource.Count - 1))
            {
                tvProducts.SelectedTabIndex += 1;
            }

            if (tvProducts.SelectedTabIndex == 8)
            {
                btnNext.IsEnabled = false;
                btnSave.IsEnabled = true;
            }
            else
            {
                btnSave.IsEnabled = false;
            }

        }

        /// <summary>
        /// Steps back one tab and stops at index 0; the button states are left unchanged.
        /// </summary>
        public void goBack()
        {
            if (tvProducts.SelectedTabIndex > 0)
            {
                tvProducts.SelectedTabIndex -= 1;
            }
        }

        public async void btnNextClicked(System.Object sender, System.EventArgs e)
        {
            goNext();
        }
        /// <summary>
        /// Setting tab 0 first makes OnBackButtonPressed skip stepping back and go straight to the
        /// cancel confirmation.
        /// </summary>
        public async void btnCancelClicked(System.Object sender, System.EventArgs e)
        {
            tvProducts.SelectedTabIndex = 0;
            OnBackButtonPressed();
        }
        /// <summary>
        /// Returning true always suppresses the platform's default back navigation; the page closes
        /// only through the confirmation below.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Queued on the main thread so the async dialog and tab change happen outside this
            // synchronous override.
            Device.BeginInvokeOnMainThread(async () =>
            {

                bool blnCancel = false;

                // On any tab after the first, back just moves one tab left; only on tab 0 is the
                // user asked whether to leave.
                if (tvProducts.SelectedTabIndex > 0)
                {
                    tvProducts.SelectedTabIndex -= 1;
                }
                else
                    blnCancel = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null,MultiLanguage.Translate("Dialog.AreYouSyreWantToCancel"), MultiLanguage.Translate("Button.GoBack"), MultiLanguage.Translate("Button.Stay"));

                if (blnCancel)
                    await Navigation.PopAsync(true);
            });

            return true;
        }

        public void btnBackClicked(System.Object sender, System.EventArgs e)
        {
            goBack();
        }
        #endregion

        /// <summary>
        /// Holds how many checked combinations the server reported as already existing;
        /// LoadProductsOverView resets and recounts it.
        /// </summary>
        public int FoundCount
        {
            get
            {
                return _iFoundCount;
            }
            set
            {
                _iFoundCount = value;
            }
        }

        /// <summary>
        /// Checks each selected color combined with the current part type, brand, model, sub model
        /// and quality IDs against the server. It shows a colored line per result and allows Next
        /// only when none exist.
        /// </summary>
        async Task LoadProductsOverView()
        {
            FoundCount = 0;

            List<int> colIDs = new List<int>();

            foreach (var Col in grdColors.Children.Where(x => x.GetType() == typeof(ExtendedButton)).ToList())
            {
                if (((ExtendedButton)Col).IsSelected)
                    colIDs.Add(int.Parse(((ExtendedButton)Col).CommandParameter.ToString()));
            }


            NewProductCheckRequestArgs prºcheckReq = new NewProductCheckRequestArgs();

            prºcheckReq.ProductList = new List<NewProductBaseModel>();

            // One request entry per selected color; for example, three selected colors send three
            // entries that differ only in ColorID.
            foreach (int colID in colIDs)
            {
                NewProductBaseModel prodBase = new NewProductBaseModel()
                {
                    BrandID = (int)iSelectedBrandID,
                    ModelID = (int)iSelectedModelID,
                    SubModelID = (int)iSelectedSubModelID,
                    PartTypeID = (int)iSelectedPartTypeID,
                    QualityID = (int)iSelectedQualityTypeId,
                    ColorID = colID
                };
                prºcheckReq.ProductList.Add(prodBase);
            }

            // If the call fails, the overview label keeps its old text and FoundCount stays 0, so
            // Next ends up enabled.
            var res = await App.RestBridge.CheckProductsForNew(prºcheckReq);

            if (res.Success)
            {
                // ExpectedObject is cast straight to a list of NewProductBaseModel, each carrying
                // IsExistsInDb and ProductName.
                List<NewProductBaseModel> lstProdChecked = ((List<NewProductBaseModel>)res.ExpectedObject);

                string strMessage = "";

                foreach (NewProductBaseModel baseModel in lstProdChecked)
                {

                    if (baseModel.IsExistsInDb)
                    {
                        // Existing products show in red and new ones in green; each line ends with
                        // the character reference for a line feed.
                        strMessage += "<font color=\"#c62828\">" + baseModel.ProductName + " " + "EXISTS!" + "</font>&#10;";
                        FoundCount++;
                    }
                    else
                    {
                        strMessage += "<font color=\"#2E7D32\">" + baseModel.ProductName + " " + "OK" + "</font>&#10;";
                    }
                }

                lblProductsOverview.Text = strMessage;

            }

            // For example, three colors with one existing product give FoundCount 1, so Next is
            // disabled.
            if (FoundCount > 0)
            {
                btnNext.IsEnabled = false;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
        }


        /// <summary>
        /// Puts both action buttons back to disabled and shows the prompt to pick a color.
        /// </summary>
        void ResetNextAndSave()
        {
            btnSave.IsEnabled = false;
            btnNext.IsEnabled = false;
            lblProductsOverview.Text = MultiLanguage.Translate("Label.SelectColorToContinue");
        }
    }
}
