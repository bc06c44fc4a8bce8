/*
 * Contract for a hosted view: an async appearing hook, a save call and three button handlers that
 * each return a bool, plus ExpectedData passed as object.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanneVan.Interfaces
{
    public interface IContentView
    {
        Task OnAppearing();
        Task<bool> DoSave();
        Task<bool> OnAcceptButton();
        Task<bool> OnMiddleButton();
        Task<bool> OnCancelButton();
        object ExpectedData { get; set;}
        
    }
}
