namespace LanneVan.Pages.Management.Employees
{
    using LanneVan.Extensions.Controls ;
    using LanneVan.Models ;
    using Tellenex.Xam.Controls ;
    using Tellenex.Xam.Dialogs ;
    using Syncfusion.XForms.TabView ;
    using Xamarin.Forms ;
    using Xamarin.Forms.Xaml ;

    [ XamlCompilation ( XamlCompilationOptions.Compile )]
    public partial class EmployeeEdit : MMContentPage
    {
    }
}
