/*
 * Declares the controls of the page for adding products to a supplier. These are a breadcrumb
 * label, six grids for brands, models, submodels, part types, product types and colours, a product
 * list inside a tab view, and navigation buttons. Each nested template class holds a reference
 * back to the page. It builds one item view by getting a DataTemplate from the page and calling
 * CreateContent on it.
 */
using LanneVan.CustomControls;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;

namespace LanneVan.Pages.Management.Supplier
{
    public partial class SupplierProductAdd
    {
        private Tellenex.Xam.Controls.Label lblBreadCrumb;
        private GridView grdBrands;
        private GridView grdModels;
        private GridView grdSubModels;
        private GridView grdPartTypes;
        private GridView grdProductType;
        private GridView grdColors;
        private SfListView lstProductsList;
        private SfTabView tvProducts;
        private Forms9Patch.StateButton btnPrev;
        private Forms9Patch.StateButton Cancel;
        private Forms9Patch.StateButton btnNext;
        private Forms9Patch.StateButton btnSave;

        private sealed class BrandsItemTemplate
        {
            /// <summary>
            /// Must be assigned before LoadDataTemplate is called, because the item content comes
            /// entirely from the page.
            /// </summary>
            internal SupplierProductAdd root;
            /// <summary>
            /// Brands, models and submodels call a page method on every item. Part types, product
            /// types and colours read their template from a page property instead.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateBrandsItemTemplate().CreateContent();
        }

        private sealed class ModelsItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.CreateModelsItemTemplate().CreateContent();
        }

        private sealed class SubModelsItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.CreateSubModelsItemTemplate().CreateContent();
        }

        private sealed class PartTypesItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.PartTypeItemTemplate.CreateContent();
        }

        private sealed class ProductTypesItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.ProductTypeItemTemplate.CreateContent();
        }

        private sealed class ColorsItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.ColorItemTemplate.CreateContent();
        }

        private sealed class ProductsListItemTemplate
        {
            internal SupplierProductAdd root;
            internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
        }
    }
}
