/*
 * Defines a Xamarin.Forms page whose code-behind only loads the content declared in its XAML,
 * which the class attribute compiles at build time.
 */
using LanneVan.Controllers;
using LanneVan.Fillers;
using LanneVan.Views;
using LanneVan.Models.CustomerOrders;
using LanneVan.Models.Projects;
using LanneVan.Models.Search;
using LanneVan.Models.Settings;
using LanneVan.Models.Stock;
using LanneVan.Models.CustomerOrders.Request;
using LanneVan.Models.Article;
using LanneVan.Services.Dictionary;
using LanneVan.Views.Infrastructure;
using LanneVan.Models.Stock.Request;
using LanneVan.Services.Versioning;
using LanneVan.Models.Processes.KanbanOperationStep;
using LanneVan.Controllers.Search;
using LanneVan.Pages.Processes.KanbanOperationStep;
using P42.Utils;
using LanneVan.Models.WorkOperation;
using LanneVan.Models.Article.Request;
using LanneVan.Filters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockManagementProductFilterList : ContentPage
    {
        /// <summary>
        /// Takes no arguments, so the page can be created directly with new or from XAML.
        /// </summary>
        public StockManagementProductFilterList ()
        {
            // Builds the elements declared in the page's XAML; any code that uses named elements
            // must run after this call.
            InitializeComponent ();
        }
    }
}
