namespace LanneVan.Pages.Management.Tests {
    
    public partial class TestDetails : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::LanneVan.Pages.Management.Tests.TestDetails));
            this.lblQRCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblQRCode");
            this.lblProductName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblProductName");
            this.lblProductCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblProductCode");
            this.lblSampleCode = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblSampleCode");
            this.lblSupplierName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblSupplierName");
            this.lblTester = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblTester");
            this.lblTestDate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblTestDate");
            this.lblTestStatus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblTestStatus");
            this.lblComments = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Tellenex.Xam.Controls.Label>(this, "lblComments");
            this.btnContinueTest = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Forms9Patch.StateButton>(this, "btnContinueTest");
        }
    }
}
