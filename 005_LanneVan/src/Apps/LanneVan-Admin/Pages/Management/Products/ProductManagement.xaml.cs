using LanneVan.Models.Dtos;
using LanneVan.Models.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ProductManagement : ContentPage
  {
  }
}
