/*
 * Sets the model, sub-model and category panels to the page's current width minus 30; the size
 * override only hands the new allocation to the base page.
 */
using Newtonsoft.Json;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Plugin.LocalNotifications;
using LanneVan.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }
        private void DoAdjustment()
        {
            var vpHeigth = Height;
            var vpWidth = Width;
            // The chained assignment gives all three panels the same request, e.g. a 360-wide page
            // yields 330 each; before layout Width is still -1, giving -31.
            pnlModel.WidthRequest = pnlSubModel.WidthRequest = pnlCategory.WidthRequest = vpWidth - 30;

        }
    }
}
