/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML; its constructor only loads that
 * layout, and one static field holds a selection model shared across instances.
 */
using System;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.CustomControls;
using Xamarin.Essentials;
using Tellenex.Xam.Core;
using Tellenex.Xam.Core.Models;
using Forms9Patch;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep3 : ContentPage
    {
        const double ROW_HEIGHT = 60;
        const int COL_SIZE = 3;

        private DateTime? minStartDate;
        private DateTime? minEndDate;

        /// <summary>
        /// Being static, this value outlives any single page and is readable and writable by every
        /// instance and by outside code.
        /// </summary>
        public static ProviderTenderItemSelectionModel ItemSelectionGlobal;

        public AddTenderStep3 ()
		{
			InitializeComponent ();   
		}

        
    }
}
