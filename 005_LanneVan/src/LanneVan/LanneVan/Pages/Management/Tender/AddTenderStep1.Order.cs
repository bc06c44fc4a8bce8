/*
 * Opens the first tender step prefilled from an order. The order's transaction code becomes the
 * tender name and its notes become the tender note.
 */
using LanneVan.Models;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep1
    {
        public AddTenderStep1(OrderModel order) : this()
        {
            txtName.Text = order.TransactionCode;
            txtNote.Text = order.Notes;
        }
    }
}
