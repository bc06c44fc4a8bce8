/*
 * Drives a step-by-step wizard on the tvProducts control. Next moves the selected index up one
 * step and Back moves it down one. On each step the Next and Save buttons are set from the
 * selection counts kept elsewhere in the class. The device back button and Cancel step back
 * through the wizard, and a confirmation dialog appears only at step 0 before the page is popped.
 */
using System;
using System.Threading.Tasks;
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Pages.Common;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MessagingCenter = Xamarin.Forms.MessagingCenter;

namespace LanneVan.Pages.Management.Supplier
{
	public partial class SupplierProductAdd : MMContentPage
	{
		/// <summary>
		/// Moves forward one step and sets the buttons for the new index. Next is enabled only when
		/// the count for that step is above zero; for example, at step 3 with
		/// iSelectedPartTypeCount of 0, Next stays disabled. Step 1 leaves the buttons as they
		/// were.
		/// </summary>
		public async Task goNext()
		{
			tvProducts.SelectedIndex = tvProducts.SelectedIndex + 1;
			switch (tvProducts.SelectedIndex)
			{ 
				case 1:
					break;
				case 2:
					btnNext.IsEnabled = iSelectedSubModelCount > 0 ? true : false;
					btnNext.IsVisible = true;
					btnSave.IsVisible = false;
					break;
				case 3:
					btnNext.IsEnabled = iSelectedPartTypeCount > 0 ? true : false; ;
					btnNext.IsVisible = true;
					btnSave.IsVisible = false;
					break;
				case 4:
					btnNext.IsEnabled = iSelectedProductTypeCount > 0 ? true : false; ;
					btnNext.IsVisible = true;
					btnSave.IsVisible = false;
					break;
				case 5:
					btnNext.IsEnabled = iSelectedColorCount > 0 ? true : false; ;
					btnNext.IsVisible = true;
					btnSave.IsVisible = false;
					break;
				// Step 6 is the final step: Save replaces Next, and LoadProductsOverView is
				// awaited, so goNext finishes only after it.
				case 6:
					btnNext.IsVisible = false;
					btnSave.IsVisible = true;
					btnSave.IsEnabled = true;
					await LoadProductsOverView();
					break;
			}

		}
		public void goBack()
		{
			// Does nothing at step 0. Otherwise it applies the same button rules as goNext to the
			// step it lands on.
			if (tvProducts.SelectedIndex > 0)
			{
				tvProducts.SelectedIndex = tvProducts.SelectedIndex - 1;
				switch (tvProducts.SelectedIndex)
				{
					case 1:
						break;
					case 2:
						btnNext.IsEnabled = iSelectedSubModelCount > 0 ? true : false;
						btnNext.IsVisible = true;
						btnSave.IsVisible = false;
						break;
					case 3:
						btnNext.IsEnabled = iSelectedPartTypeCount > 0 ? true : false; ;
						btnNext.IsVisible = true;
						btnSave.IsVisible = false;
						break;
					case 4:
						btnNext.IsEnabled = iSelectedProductTypeCount > 0 ? true : false; ;
						btnNext.IsVisible = true;
						btnSave.IsVisible = false;
						break;
					case 5:
						btnNext.IsEnabled = iSelectedColorCount > 0 ? true : false; ;
						btnNext.IsVisible = true;
						btnSave.IsVisible = false;
						break;
				}
			}
		}
		public async void btnNextClicked(Object sender, EventArgs e)
		{
			await goNext();
		}

		public async void btnCancelClicked(Object sender, EventArgs e)
		{
			// Resetting to step 0 makes OnBackButtonPressed show the confirmation dialog instead
			// of stepping back.
			tvProducts.SelectedIndex = 0;
			OnBackButtonPressed();
		}

		public void btnBackClicked(Object sender, EventArgs e)
		{
			goBack();
		}

		/// <summary>
		/// Returning true marks the back press as handled, so the page leaves only through PopAsync
		/// after a confirmed dialog. The work is queued on the main thread because the dialog is
		/// awaited.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				// Stays false when stepping back, so only "Yes, Go Back" at step 0 pops the page.
				bool confirm = false;
				if (tvProducts.SelectedIndex > 0)
				{
					goBack();
				}
				else
				{
					confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, "Are you sure want to cancel and go back to previous screen?", "Yes, Go Back", "No, Stay");
				}
				if (confirm)
				{
					await Navigation.PopAsync();
				}
			});

			return true;
		}

		void OnBackConfirm()
		{
		}
	}
}
