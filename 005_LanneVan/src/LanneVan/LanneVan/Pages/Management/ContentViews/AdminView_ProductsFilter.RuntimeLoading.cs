/*
 * Loads this filter view's XAML at runtime, assigns each named control to its field, and builds
 * the row templates for the filter lists. __InitComponentRuntime must run before any of those
 * fields is read. The plain and selected-item templates share CreateNameLabel, so both show the
 * same bound name in column zero. The selected variant adds a check image in a wider second
 * column.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using Syncfusion.ListView.XForms;
using System.Reflection;
using LanneVan.Models.Request;
using LanneVan.Models;

namespace LanneVan.Pages.Management.ContentViews
{
    public partial class AdminView_ProductsFilter : ContentView, Tellenex.Xam.Dialogs.Interfaces.IContentView
    {

        private void __InitComponentRuntime()
        {
            // LoadFromXaml builds this instance's child tree from its XAML, so the FindByName
            // lookups below only find elements after this call.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(AdminView_ProductsFilter));
            // Each lookup casts to the stated control type, and a name absent from the XAML leaves
            // its field null.
            tvFilters = this.FindByName<Syncfusion.XForms.TabView.SfTabView>("tvFilters");
            lbtnCategories = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnCategories");
            lbtnPartTypes = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnPartTypes");
            lbtnBrands = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnBrands");
            lbtnModels = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnModels");
            lbtnSubModels = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnSubModels");
            lbtnColors = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnColors");
            lbtnQuality = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnQuality");
            lbtnPublish = this.FindByName<Tellenex.Xam.Controls.Label>("lbtnPublish");
            chkHunts = this.FindByName<Syncfusion.XForms.Buttons.SfCheckBox>("chkHunts");
            chkSSOPs = this.FindByName<Syncfusion.XForms.Buttons.SfCheckBox>("chkSSOPs");
            chkInstant = this.FindByName<Syncfusion.XForms.Buttons.SfCheckBox>("chkInstant");
            lstCategories = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstCategories");
            lstPartTypes = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstPartTypes");
            lstBrands = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstBrands");
            lstModels = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstModels");
            lstSubmodels = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstSubmodels");
            lstColor = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstColor");
            lstQuality = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstQuality");
            lstPublish = this.FindByName<Syncfusion.ListView.XForms.SfListView>("lstPublish");
        }

        static DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs for each row the list creates, so every row gets its own
            // Grid and label rather than sharing instances.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The first column has default star sizing and fills the remaining width, while
                // the fixed 20-unit second column stays empty as a small right gutter.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.Children.Add(CreateNameLabel());
                return grid;
            });
        }

        static DataTemplate CreateSelectedItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // The second column widens to 40 units to hold the 40-unit-square check image
                // added below.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.Children.Add(CreateNameLabel());

                // FromMultiResource looks up the embedded check image by resource name prefix in
                // this assembly.
                var image = new Forms9Patch.Image
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Fill = Forms9Patch.Fill.Fill,
                    HeightRequest = 40,
                    Source = Forms9Patch.ImageSource.FromMultiResource("LanneVan.Resources.Images.check", typeof(AdminView_ProductsFilter).GetTypeInfo().Assembly),
                    WidthRequest = 40
                };
                // Column 1 places the image to the right of the name label, which sits in column
                // 0.
                Grid.SetColumn(image, 1);
                grid.Children.Add(image);
                return grid;
            });
        }

        static Xamarin.Forms.Label CreateNameLabel()
        {
            var label = new Xamarin.Forms.Label
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, 0);
            // The binding path "Name" means each item shown in a row needs a Name property, or the
            // label stays blank.
            label.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
            return label;
        }
    }
}
