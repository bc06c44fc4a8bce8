/*
 * Declares part of a XAML-compiled Xamarin.Forms page that exposes a callback other code can
 * assign.
 */
using Tellenex.Xam.Controls;
using LanneVan.Helpers;
using LanneVan.Resources;
using LanneVan.ViewModels;
using LanneVan.ViewModels.Tenders;
using P42.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        /// <summary>
        /// Null until a caller assigns a handler, so it must be set before being invoked.
        /// </summary>
        public Action OnResponseAction;
    }
}
