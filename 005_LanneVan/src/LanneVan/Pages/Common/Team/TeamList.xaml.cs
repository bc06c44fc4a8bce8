using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Tellenex.Xam.Core;
using Tellenex.Xam.Core.DTO;
using Tellenex.Xam.Core.Services;
using Tellenex.Xam.Dialogs;
using Syncfusion.DataSource;
using Syncfusion.SfListView.XForms;

using LanneVan.Controls;
using LanneVan.Models;
using LanneVan.Services;
using LanneVan.ViewModels.Team;
using LanneVan.Views.Team.Team;
using LanneVan.Localizations;
using LanneVan.Controls.Button;
using Xamarin.Essentials;
using Color = Xamarin.Forms.Color;
using P42.Utils;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamList : ContentPage
    {

    }
}
