using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.AccountGroups
{
    public class AccountGroupEditPage : ContentPage
    {
        public AccountGroupEditPage() : this(new AccountGroupModel())
        {
        }

        public AccountGroupEditPage(AccountGroupModel item)
        {
            Title = item.Name;
            Content = new StackLayout
            {
                Children =
                {
                    new Label { StyleId = "lblName", Text = item.Name },
                    new Label { StyleId = "lblParent", Text = item.ParentName },
                    new Label { StyleId = "lblDiscount", Text = item.IsDiscountGroup ? item.DiscountPercent + "%" : null }
                }
            };
        }
    }
}
