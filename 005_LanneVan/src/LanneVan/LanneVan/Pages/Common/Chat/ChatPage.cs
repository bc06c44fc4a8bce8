/*
 * A page titled with the employee's GoodName that hosts a chat view and awaits that view's
 * OnAppearing on each appearance.
 */
using LanneVan.Models;
using LanneVan.Pages.Common.ContentViews;
using Xamarin.Forms;

namespace LanneVan.Pages.Common.Chat
{
    public class ChatPage : ContentPage
    {
        readonly CommonView_Chat2 chat = new CommonView_Chat2();

        public ChatPage(EmployeeModel Employee)
        {
            Title = Employee.GoodName;
            Content = chat;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await chat.OnAppearing();
        }
    }
}
