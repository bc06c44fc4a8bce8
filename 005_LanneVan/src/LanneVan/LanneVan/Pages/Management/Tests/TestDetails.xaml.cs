/*
 * Shows one sample product test, binding the page to the model passed in and rechecking on each
 * appearance whether the continue button should be shown.
 */
using Tellenex.Xam.Core;
using LanneVan.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestDetails : ContentPage
    {
        private InvestingSampleProductTestModel ItemData { get; set; }

        public TestDetails(InvestingSampleProductTestModel itemData)
        {
            ItemData = itemData;
            // Set before InitializeComponent, so XAML bindings resolve against the model as the
            // page is built.
            BindingContext = itemData;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        private async Task LoadData()
        {
            // A status ID of 2 shows the button; any other value hides it.
            btnContinueTest.IsVisible = ItemData.TestStatusID == 2;
        }

        private async void btnContinueTest_Clicked(object sender, EventArgs e)
        {
        }
    }
}
