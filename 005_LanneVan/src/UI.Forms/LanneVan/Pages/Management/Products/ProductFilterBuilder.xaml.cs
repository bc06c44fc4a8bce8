/*
 * Sets up a Xamarin.Forms page from an existing product filter list and a product list view model,
 * creating its own brand, provider, authentication and product services when constructed. Its one
 * method checks selected attributes against the attribute list in AppSettings and stops at the
 * first unknown one, showing it in the message label and an alert.
 */
using LanneVan.Authentication.Abstractions;
using LanneVan.BindingModels.Filter;
using LanneVan.BusinessLayer.Services.Product;
using LanneVan.BusinessLayer.Services.Provider;
using LanneVan.DalcInterfaces.ReferenceEntitities;
using LanneVan.Models.ReferenceEntitities;
using LanneVan.ViewModels.ViewModels.Product;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        #region Fields

        private readonly IEntityService<IBrand> brandServ;
        private readonly IProductServices productServices;
        private readonly IAuthenticationService authService;
        private readonly IModEntityService<IProvider> providerServ;
        private List<IModelFilter<IProduct>> prodFilterList;
        private ProductListViewModel viewModel;
        private ProductFilterBinding filterList;
        #endregion

        #region Constructors

        public ProductFilterBuilder(List<IModelFilter<IProduct>> prodFilterList, ProductListViewModel viewModel)
        {
            InitializeComponent();
            this.brandServ = new BrandService();
            this.providerServ = new ProviderService();
            this.authService = new Authentication.AuthenticationService();
            this.productServices = new ProductService();

            // A null filter list becomes an empty one, so later code can add to it without a null
            // check.
            this.prodFilterList = prodFilterList ?? new List<IModelFilter<IProduct>>();
            this.viewModel = viewModel;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true for an empty array; with allowed {A, B} and selected {B, C, D}, it reports
        /// only C and returns false.
        /// </summary>
        private bool ValidateAttributes(SelectedAttr[] attributes)
        {
            var atts = AppSettings.Attributes;

            foreach (var att in attributes)
            {
                if (!atts.Any(p => p == att.Attribute))
                {
                    messageLabel.Text = $"atributo incorrecto {att.Attribute} ";
                    // The alert's task is not awaited, so the label below is shown straight away.
                    DisplayAlert("Filtros", messageLabel.Text, "Aceptar");
                    messageLabel.IsVisible = true;
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
