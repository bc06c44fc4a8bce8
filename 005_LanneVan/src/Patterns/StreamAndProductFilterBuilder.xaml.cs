using LanneVan.Models;
using LanneVan.Pages.Resources;
using LanneVan.Pages.Resources.Builders;
using Tellenex.Xam.Core.Extensions;
using Tellenex.Xam.Core.Interfaces;
using Xamarin.Forms;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
    }
}
