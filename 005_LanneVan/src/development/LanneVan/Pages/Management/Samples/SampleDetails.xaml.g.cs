#pragma warning disable CS1591

namespace LanneVan.Pages.Management.Samples {
    public partial class SampleDetails : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SampleDetails));
            tvSampleDetals = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.XForms.TabView.SfTabView>(this, "tvSampleDetals");
            lblRequestCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblRequestCode");
            lblOfferCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblOfferCode");
            lblRequestdate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblRequestdate");
            lblRequestStatus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblRequestStatus");
            lblSupplierName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblSupplierName");
            lstSampleProducts = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "lstSampleProducts");
            lblNoShipments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblNoShipments");
            pnlShipmentList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "pnlShipmentList");
            lstShipments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "lstShipments");
            lblNoShipmentSelected = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblNoShipmentSelected");
            pnlShipmentDetails = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "pnlShipmentDetails");
            lblShipmentCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblShipmentCode");
            lblShipmentDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblShipmentDate");
            lblShipmentStatus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblShipmentStatus");
            pnlShipmenNote = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "pnlShipmenNote");
            lblShipmentNote = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblShipmentNote");
            lstShipmentProducts = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView>(this, "lstShipmentProducts");
            btnSetAsReceived = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Forms9Patch.StateButton>(this, "btnSetAsReceived");
        }
        
        private static global::Xamarin.Forms.DataTemplate CreateProductItemTemplate() {
            return new global::Xamarin.Forms.DataTemplate(() => {
                var frame = new global::Xamarin.Forms.Frame {
                    Padding = new global::Xamarin.Forms.Thickness(5, 2, 5, 2),
                    BackgroundColor = global::Xamarin.Forms.Color.FromRgb(240, 240, 240),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                
                var grid = new global::Xamarin.Forms.Grid {
                    ColumnSpacing = 5
                };
                grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
                grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
                
                var lblProductName = new global::Tellenex.Xam.Controls.Label {
                    FontFamily = "Medium",
                    FontSize = 16,
                    LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation,
                    VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
                };
                lblProductName.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ProductName");
                global::Xamarin.Forms.Grid.SetRow(lblProductName, 0);
                global::Xamarin.Forms.Grid.SetColumn(lblProductName, 0);
                grid.Children.Add(lblProductName);
                
                var lblOrderName = new global::Xamarin.Forms.Label {
                    FontSize = 16,
                    HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Start,
                    LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap,
                    VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center
                };
                lblOrderName.SetBinding(global::Xamarin.Forms.Label.TextProperty, "OrderName");
                global::Xamarin.Forms.Grid.SetRow(lblOrderName, 1);
                global::Xamarin.Forms.Grid.SetColumn(lblOrderName, 0);
                grid.Children.Add(lblOrderName);
                
                frame.Content = grid;
                return frame;
            });
        }
    }
}
