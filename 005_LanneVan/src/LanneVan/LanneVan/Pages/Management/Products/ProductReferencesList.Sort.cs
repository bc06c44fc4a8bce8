/*
 * The sort event handler, which ignores its arguments and calls sortSelected.
 */
using System;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductReferencesList
    {
        void DoSort(object sender, EventArgs e)
        {
            sortSelected();
        }
    }
}
