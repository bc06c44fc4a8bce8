/*
 * Creates a new product category or edits an existing one inside a dialog content view. The edit
 * constructor copies the given category and records its index in the shared category list.
 * OnAppearing then loads the multi-language data and fills the parent-category combo. DoSave sends
 * an add-or-edit request and writes the result back into that shared list. Multi-language text
 * arrives through the "variant_textchange" message and replaces MLData, and OnAcceptButton runs
 * DoSave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Client.Result;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminView_CategoryEdit : ContentView, IContentView
	{
		public event OnDialogCloseDelegate OnDialogCloseRequest;
		private CategoriesModel _ItemData { get; set; }

		private bool blnIsEditMode { get; set; }

		private string Path { get; set; }

		private int updateIndex { get; set; }

		private MultiLanguageVariantDataModel MLData = new MultiLanguageVariantDataModel();

		#pragma warning disable
		public AdminView_CategoryEdit()
		{
			InitializeComponent();

			// Unsubscribing before subscribing leaves at most one handler for this instance on
			// that message.
			MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
			MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
			{
				MLData = values;
			});
		}

		public AdminView_CategoryEdit(CategoriesModel ItemData)
		{

			// IndexOf returns -1 when the item is not found in the shared list; DoSave later
			// replaces the element at this index.
			updateIndex = Statics.VariablesList.Var_Categories.IndexOf(ItemData);

			// Edits go to a copy, so the object held in the shared list stays unchanged until a
			// save succeeds and replaces it.
			_ItemData = new CategoriesModel();


			Statics.CopyProperties(ItemData, _ItemData);

			InitializeComponent();
			BindingContext = _ItemData;

			blnIsEditMode = true;



			MessagingCenter.Unsubscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange");
			MessagingCenter.Subscribe<Page, MultiLanguageVariantDataModel>(this, "variant_textchange", (sender, values) =>
			{
				MLData = values;
			});
		}

		public object ExpectedData { get; set; }

		public async Task<bool> DoSave()
		{
			if (!PageValidator.IsValid)
			{
				await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
				return false;
			}

			// Page is the loader dialog, dismissed after the request returns, whatever the
			// outcome.
			Tellenex.Xam.Dialogs.Pages.LoadingDialogPage Page = await Loader.Show(MultiLanguage.Translate("Loading"));

			// The "No Parent" entry added in OnAppearing has ID 0, so choosing it gives the
			// category ParentID 0.
			CategoriesModel ParentCategory = (CategoriesModel)cmbParent.SelectedItem;

			AddOrEditProductCategoryRequestArgs args = new AddOrEditProductCategoryRequestArgs();
			args.MLData = this.MLData;
			// OldPath holds the name captured in OnAppearing before any edits, while MLData.Path
			// takes the current text; in add mode Path is never set and stays null.
			args.OldPath = this.Path;
			args.MLData.Path = txtName.Text;

			if (!blnIsEditMode)
			{
				args.Category = new CategoriesModel
				{
					Name = txtName.Text,
					MenuOrder = Convert.ToInt32(txtOrder.Value.ToString()),
					IsHidden = chkIsHidden.IsChecked.Value,
					ParentID = ParentCategory.ID,
					IsDeleted = false,
					CategoryIcon = "LanneVan.Resources.Images.Variants.Category.c-icon"
				};

				args.IsEdit = false;
			}
			else
			{
				args.IsEdit = true;
				args.Category = _ItemData;
			    args.Category.Name = txtName.Text;
				args.Category.MenuOrder = Convert.ToInt32(txtOrder.Value.ToString());
				args.Category.IsHidden = chkIsHidden.IsChecked.Value;
				args.Category.ParentID = ParentCategory.ID;
				args.Category.IsDeleted = false;
			}

			RestResponseModel res = await App.RestBridge.AddOrEditProductCategory(args);
			await Page.Cancel();
			if (res.Success && res.ExpectedObject != null)
			{
				if (blnIsEditMode)
				{
					// In edit mode the edited copy replaces the original at the index found in the
					// constructor, and ExpectedData exposes it to the caller.
					Statics.VariablesList.Var_Categories[ updateIndex] = args.Category;
					ExpectedData = this._ItemData;

					await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
					return true;
				}

				// In add mode the object returned by the server, not the locally built
				// args.Category, is appended to the shared list.
				CategoriesModel c = ((JToken)res.ExpectedObject).ToObject<CategoriesModel>();

				Statics.VariablesList.Var_Categories.Add(c);
				await Toast.Show(MultiLanguage.Translate("Dialog.ItemsAdded"));
				return true;

			}

			await Toast.Show("Internal Error #AVCE94");
			return false;
			
		}

		public async Task<bool> OnAcceptButton()
		{
			return await DoSave();
		}

		public async Task OnAppearing()
		{
			// Keyboard Layout
			txtName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
			if (Device.RuntimePlatform == "iOS")
			{
				// Sayfayı yukarı yapıştırır. ContentView'ın BottomTab'ı engellemesi için yapılır.
				tvCat.Margin = new Thickness(0, 0, 0, 0);
			}
			// Fill Languages Section
			if (_ItemData != null)
			{
				GetMultiLangVariantDataRequest a = new GetMultiLangVariantDataRequest();
				a.CategoryID = _ItemData.ID;
				RestResponseModel res = await App.RestBridge.GetMLVariantData(a);
				if (res.Success && res.ExpectedObject != null)
				{
					MLData = ((JToken) res.ExpectedObject).ToObject<MultiLanguageVariantDataModel>();
					MLCustomCell.BindingContext = MLData;
				}
				else
				{
					await Toast.Show("Internal Error #AVCE116");
				}

				// Snapshot of the name as first shown, used later as OldPath when saving.
				Path = txtName.Text;

			}
			else
			{
				MLData = new MultiLanguageVariantDataModel();
			}


			// Fill Combo Box
			
			await Loader.Show(MultiLanguage.Translate("Loading"));
			RestResponseModel res2 = await App.RestBridge.AdminGetCategories();
			await Loader.Cancel();
			if (res2.Success && res2.ExpectedObject != null)
			{
				List<CategoriesModel> list = ((JToken)res2.ExpectedObject).ToObject<List<CategoriesModel>>();


				// The entry inserted at index 0 is a "No Parent" choice with ID 0.
				list.Insert(0, new CategoriesModel()
				{
					ID = 0,
					Name = MultiLanguage.Translate("No Parent")
				});

				// Only categories with ParentID 0 are offered as parents.
				cmbParent.DataSource = list.Where(x => x.ParentID == 0).ToList();
				cmbParent.DisplayMemberPath = "Name";


				if (!blnIsEditMode)
				{
					// New categories default to the "No Parent" entry and order 0.
					cmbParent.SelectedItem = list[0];
					txtOrder.Value = 0;
				}
				else
				{

					// Remove item(XE)
					list.Remove(list.Single(x => x.ID == _ItemData.ID));
					// Once the edited category is removed from list, the parent choices are
					// rebuilt so it cannot pick itself as parent.
					cmbParent.DataSource = list.Where(x => x.ParentID == 0).ToList();
					// Single throws unless exactly one entry matches; a top-level category's
					// ParentID 0 matches the "No Parent" entry.
					cmbParent.SelectedItem = list.Single(x => x.ID == _ItemData.ParentID);
				}

			}
			else
			{
				await Toast.Show("Internal Error #AVCE146");
			}
		}

		public async Task<bool> OnCancelButton()
		{
			return true;
		}

		public async Task<bool> OnMiddleButton()
		{
			return true;
		}

		private void btnMultiLanguage_Clicked(object sender, EventArgs e)
		{
			// Tab 1 holds the multi-language fields; the label shows the name currently typed.
			tvCat.SelectedIndex = 1;
			lblItemName.Text = txtName.Text;

		}

		private void btnBack_Clicked(object sender, EventArgs e)
		{
			// Returns to the main edit tab at index 0.
			tvCat.SelectedIndex = 0;

		}
	}
}
