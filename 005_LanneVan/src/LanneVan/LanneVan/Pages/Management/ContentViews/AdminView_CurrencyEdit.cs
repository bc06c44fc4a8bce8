using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.ContentViews
{
    public class AdminView_CurrencyEdit : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        public AdminView_CurrencyEdit() : this(null)
        {
        }

        public AdminView_CurrencyEdit(CurrencyModel ItemData)
        {
            ExpectedData = ItemData;
            Content = new StackLayout
            {
                Children =
                {
                    new Label { StyleId = "lblName", Text = ItemData?.Name },
                    new Label { StyleId = "lblCode", Text = ItemData?.Code },
                    new Label { StyleId = "lblRate", Text = ItemData?.Rate.ToString() }
                }
            };
        }

        public object ExpectedData { get; set; }

        public Task OnAppearing() => Task.CompletedTask;

        public Task<bool> DoSave() => Task.FromResult(ExpectedData != null);

        public Task<bool> OnAcceptButton() => DoSave();

        public Task<bool> OnMiddleButton() => Task.FromResult(true);

        public Task<bool> OnCancelButton() => Task.FromResult(true);
    }
}
