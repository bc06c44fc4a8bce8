/*
 * A dialog content view that shows one FAQ entry, bound to it and also exposed as the expected
 * data. Every dialog hook completes immediately and returns true.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;

namespace LanneVan.Pages.ContentViews
{
    public partial class Common_FaqDetailsCV : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        public object ExpectedData { get; set; }

        public Common_FaqDetailsCV(FaqModel Faq)
        {
            InitializeComponent();
            ExpectedData = Faq;
            BindingContext = Faq;
        }

        public Task OnAppearing() => Task.CompletedTask;
        public Task<bool> DoSave() => Task.FromResult(true);
        public Task<bool> OnAcceptButton() => Task.FromResult(true);
        public Task<bool> OnMiddleButton() => Task.FromResult(true);
        public Task<bool> OnCancelButton() => Task.FromResult(true);
    }
}
