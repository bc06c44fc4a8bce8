/*
 * Shows a product filter panel where the user picks a part type, brand, model, sub-model, colour
 * and quality from lists, and turns those picks into a list of field/value filters held in
 * ExpectedData. The constructor creates six model views and wires label taps so that each one
 * switches tvFilters to the tab holding its list. OnAppearing loads the views once, puts an "Any"
 * row with ID -1 at the top of each list, selects it and attaches the selection handlers. Each
 * handler updates its label, records the choice through BuildFilters and returns to tab 0. The
 * dialog's middle button resets every list to "Any" and empties the filters.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductsFilterContentView : ContentView, IContentView
	{
		public event OnDialogCloseDelegate OnDialogCloseRequest;
		/// <summary>
		/// Null until the first BuildFilters call; after that it refers to the same instance as
		/// lstFilters, so later edits and the Clear in ResetFilter show through it.
		/// </summary>
		public object ExpectedData { get; set; }

		PartTypesModelView partsView;
		BrandsModelView brandsView;
		ModelsModelView modelsView;
		Products_SubModelsView subModelsView;
		ProductQualityModelsView qualityView;
		ColorModelsView colorView;

		/// <summary>
		/// "Any" rows kept as fields so that ResetFilter can select the very instances that were
		/// inserted into the lists.
		/// </summary>
		PartTypeModel onPartAny;
		BrandModel onBrandAny;
		ModelModel onModelAny;
		SubModelModel onSubModelAny;
		ColorModel onColorAny;
		QualityTypeModel onQualityAny;
		PublishStatusModel onPublishAny;
		/// <summary>
		/// Holds at most one entry per field name, because BuildFilters updates an existing entry
		/// and adds one only when none matches.
		/// </summary>
		List<LanneVan.Models.Request.CustomerProductsFilter> lstFilters = new List<LanneVan.Models.Request.CustomerProductsFilter>();

		/// <summary>
		/// Stops LoadData from fetching again, inserting a second "Any" row and subscribing the
		/// handlers twice when OnAppearing runs more than once.
		/// </summary>
		bool itemsLoaded;

		public ProductsFilterContentView()
		{
			InitializeComponent();

			partsView = new PartTypesModelView(false);
			brandsView = new BrandsModelView(false);
			modelsView = new ModelsModelView(false);
			subModelsView = new Products_SubModelsView(false);
			qualityView = new ProductQualityModelsView(false);
			colorView = new ColorModelsView(false);

			HookHandles();
		}

		public async Task OnAppearing()
		{
			await LoadData();
		}

		private async Task LoadData()
		{
			if (!itemsLoaded)
			{
				// The six refreshes run one after another behind a single loader, which is
				// cancelled only after every list is filled.
				var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
				await partsView.RefreshData();
				await brandsView.RefreshData();
				await modelsView.RefreshData();
				await subModelsView.RefreshData();
				await qualityView.RefreshData();
				await colorView.RefreshData();
				
				#region partTypes
				// Inserting at index 0 makes "Any" the first row. Its ID of -1 is the value that
				// BuildFilters treats as removing the filter.
				onPartAny	= new PartTypeModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				partsView.Items.Insert(0, onPartAny);
				lstPartTypes.ItemsSource= partsView.Items;
				lstPartTypes.SelectionChanged += LstPartTypes_OnSelectionChanged;
				lstPartTypes.SelectedItem = onPartAny;
				#endregion

				#region brands
				onBrandAny = new BrandModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				brandsView.Items.Insert(0, onBrandAny);
				lstBrands.ItemsSource= brandsView.Items;
				lstBrands.SelectedItem = onBrandAny;
				lstBrands.SelectionChanged += LstBrands_OnSelectionChanged;
				#endregion

				#region Models
				onModelAny = new ModelModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				modelsView.Items.Insert(0, onModelAny);
				lstModels.ItemsSource = modelsView.Items;
				lstModels.SelectedItem = onModelAny;
				lstModels.SelectionChanged += LstModels_SelectionChanged;
				#endregion

				#region SubModels
				onSubModelAny	= new SubModelModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				subModelsView.Items.Insert(0, onSubModelAny);
				lstSubmodels.ItemsSource = subModelsView.Items;
				lstSubmodels.SelectedItem = onSubModelAny;
				lstSubmodels.SelectionChanged += LstSubmodels_SelectionChanged;
				#endregion

				#region Colors
				onColorAny = new ColorModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				colorView.Items.Insert(0, onColorAny);
				lstColor.ItemsSource= colorView.Items;
				lstColor.SelectedItem= onColorAny;
				lstColor.SelectionChanged += LstColor_SelectionChanged;
				#endregion

				#region Quality
				onQualityAny = new QualityTypeModel { ID = -1, Name = MultiLanguage.Translate("Any") };
				qualityView.Items.Insert(0, onQualityAny);
				lstQuality.ItemsSource = qualityView.Items;
				lstQuality.SelectedItem = onQualityAny;
				lstQuality.SelectionChanged += LstQuality_SelectionChanged;
				#endregion

				itemsLoaded = true;
				await activity.Cancel();
			}
		}

		private void HookHandles()
		{
			// Tab indexes 1 to 6 hold the six lists. Index 0 is the tab that every selection
			// handler and the back button return to.
			lbtnPartTypes.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 1;
				})
			});

			lbtnBrands.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 2;
				})
			});

			lbtnModels.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 3;
				})
			});

			lbtnSubModels.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 4;
				})
			});

			lbtnColors.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 5;
				})
			});

			lbtnQuality.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(() =>
				{
					tvFilters.SelectedIndex = 6;
				})
			});

			// The checkbox starts from the stored setting, and every state change writes the
			// setting back.
			chkInstant.IsChecked = Settings.CustomerProductsPageInstantFilters;
			chkInstant.StateChanged += (object sender, StateChangedEventArgs e) =>
			{
				Settings.CustomerProductsPageInstantFilters = chkInstant.IsChecked.Value;
			};

		}

		private async void LstPartTypes_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;

			// The first added item is located in the list's data source. Picking "Any" gives index
			// 0 and ID -1, which removes the PartTypeID filter; picking a listed type with ID 4
			// stores "4".
			var index = lstPartTypes.DataSource.Items.IndexOf(lstAdded[0]);

			if (index >= 0)
			{
				var itm = (PartTypeModel)lstPartTypes.DataSource.Items[index];

				lbtnPartTypes.Text = itm.Name;

				await BuildFilters("PartTypeID", itm.ID);

			}

			// The view returns to tab 0 whether or not the item was found.
			tvFilters.SelectedIndex = 0;
		}

		private async void LstBrands_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;

			var index = lstBrands.DataSource.Items.IndexOf(lstAdded[0]);

			if (index >= 0)
			{
				var itm = (BrandModel)lstBrands.DataSource.Items[index];

				lbtnBrands.Text = itm.Name;

				// Brand choices are stored under "BrandID", following the same add, update or
				// remove rules as the other lists.
				await BuildFilters("BrandID", itm.ID);
			}

			tvFilters.SelectedIndex = 0;
			
		}

		private async void LstModels_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;

			var index = lstModels.DataSource.Items.IndexOf(lstAdded[0]);

			if (index >= 0)
			{
				var itm = (ModelModel)lstModels.DataSource.Items[index];

				lbtnModels.Text = itm.Name;

				// Model choices are stored under "ModelID".
				await BuildFilters("ModelID", itm.ID);
			}

			tvFilters.SelectedIndex = 0;
		}

		private async void LstSubmodels_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;

			var index = lstSubmodels.DataSource.Items.IndexOf(lstAdded[0]);

			if (index >= 0)
			{
				var itm = (SubModelModel)lstSubmodels.DataSource.Items[index];
				lbtnSubModels.Text = itm.Name;
				// Sub-model choices are stored under "SubModelID".
				await BuildFilters("SubModelID", itm.ID);
			}

			tvFilters.SelectedIndex = 0;
		}

		private async void LstColor_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;
			var index = lstColor.DataSource.Items.IndexOf(lstAdded[0]);
			if (index >= 0)
			{
				var itm = (ColorModel)lstColor.DataSource.Items[index];
				lbtnColors.Text = itm.Name;
				// Colour choices are stored under "ColorID".
				await BuildFilters("ColorID", itm.ID);
			}
			tvFilters.SelectedIndex = 0;
		}

		private async void LstQuality_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
		{
			var lstAdded = e.AddedItems;

			var index = lstQuality.DataSource.Items.IndexOf(lstAdded[0]);

			if (index >= 0)
			{
				var itm = (QualityTypeModel)lstQuality.DataSource.Items[index];

				lbtnQuality.Text = itm.Name;

				// Quality choices are stored under "QualityID".
				await BuildFilters("QualityID", itm.ID);
			}

			tvFilters.SelectedIndex = 0;
		}

		/// <summary>
		/// Converts the ID to a string, so the "Any" ID of -1 arrives as "-1" and is compared as
		/// text in the overload below.
		/// </summary>
		private async Task BuildFilters(string FieldName, int Value)
		{
			await BuildFilters(FieldName, Value.ToString());
		}

		private async Task BuildFilters(string FieldName, string Value)
		{
			// If no entry matches, Find returns null and IndexOf gives -1, because no null is ever
			// added to the list.
			var index = lstFilters.IndexOf(lstFilters.Find(x => x.FieldName == FieldName));

			if (index > -1)
			{
				// For example, with BrandID = "5" stored, choosing "Any" removes that entry, while
				// choosing brand 7 overwrites it with "7". When no entry exists and "Any" is
				// chosen, nothing is added.
				if (Value == "-1")
				{
					lstFilters.RemoveAt(index);
				}
				else
				{
					lstFilters[index].Value = Value.ToString();
				}
			}
			else
			{
				if (Value != "-1")
				{
					var filter = new LanneVan.Models.Request.CustomerProductsFilter();
					filter.FieldName = FieldName;
					filter.Value = Value.ToString();
					lstFilters.Add(filter);
				}
			}

			// Re-assigning after every change keeps the dialog's result pointing at the current
			// filter list.
			ExpectedData = lstFilters;
		}

		private async Task ResetFilter()
		{
			tvFilters.SelectedIndex = 0;

			// The instant-filter setting is saved first, because clearing the checkbox fires
			// StateChanged, which overwrites the stored setting with false until the checkbox is
			// restored.
			bool instantFilters = Settings.CustomerProductsPageInstantFilters;

			chkInstant.IsChecked = false;
			// Selecting each "Any" row here matches what LoadData set up at the start.
			lstPartTypes.SelectedItem = onPartAny;
			lstBrands.SelectedItem = onBrandAny;
			lstModels.SelectedItem = onModelAny;
			lstSubmodels.SelectedItem = onSubModelAny;
			lstColor.SelectedItem = onColorAny;
			lstQuality.SelectedItem = onQualityAny;

			// Every label is set back to "Any" directly, whether or not the selection handlers run
			// for these assignments.
			lbtnPartTypes.Text = lbtnBrands.Text = lbtnModels.Text = lbtnSubModels.Text = lbtnColors.Text = lbtnQuality.Text = MultiLanguage.Translate("Any");

			// Restoring the checkbox fires StateChanged again, which writes the saved value back
			// to the setting.
			chkInstant.IsChecked = instantFilters;

			// The list is cleared last, after all selections are reset, so the filters end up
			// empty. If ExpectedData has been assigned, it shares this list and is emptied too.
			lstFilters.Clear();
		}

		private void btnBackOnFilterClicked(object sender, EventArgs e)
		{
			tvFilters.SelectedIndex = 0;
		}
		#region Interface IContentView
		/// <summary>
		/// Returns true without doing anything else; the filters already live in ExpectedData.
		/// </summary>
		public async Task<bool> DoSave()
		{
			return true;
		}

		public async Task<bool> OnAcceptButton()
		{
			return true;
		}

		public async Task<bool> OnCancelButton()
		{
			return true;
		}

		public async Task<bool> OnMiddleButton()
		{
			// The middle button resets the panel to "Any" everywhere before reporting success.
			await ResetFilter();
			return true;
		}
		#endregion
	}
}
