/*
 * First step of creating a tender. The user enters a name and a note, and Continue passes them to
 * step two as a new InvestingModel.
 */
using System;
using LanneVan.Models;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep1 : ContentPage
    {
        public AddTenderStep1()
        {
            InitializeComponent();
        }

        async void btnContinue_Clicked(object sender, EventArgs e)
        {
            // Only the name is required. A blank or whitespace-only name stops here. A valid name
            // is trimmed before it is passed on, and the note is passed unchanged.
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Enter the tender name"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            await Navigation.PushAsync(new AddTenderStep2(new InvestingModel { Name = txtName.Text.Trim(), Note = txtNote.Text }), true);
        }
    }
}
