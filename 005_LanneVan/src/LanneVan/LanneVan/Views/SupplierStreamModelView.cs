/*
 * Merges a supplier's tender invites, tenders, tender orders and samples into one list of items,
 * each stored as JSON and tagged with its kind. Four list views are built for SupplierAccountID
 * and refreshed together, and their items are appended in that fixed order. With load set, the
 * first refresh waits until SupplierAccountID is assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using Newtonsoft.Json;

namespace LanneVan.Views
{
    public class SupplierStreamModelView
    {
        public SupplierStreamModelView(bool load)
        {
            if (load)
                _loadPending = true;
        }

        bool _loadPending;
        int _supplierAccountID;

        public int SupplierAccountID
        {
            get => _supplierAccountID;
            // Only the first assignment after construction with load true starts a refresh: new
            // SupplierStreamModelView(true) { SupplierAccountID = 7 } loads supplier 7 once, and
            // later assignments load nothing.
            set
            {
                _supplierAccountID = value;
                if (_loadPending)
                {
                    _loadPending = false;
                    _ = RefreshData();
                }
            }
        }

        public bool IsRefreshing { get; private set; }

        public ObservableCollection<SupplierStreamModel> Items { get; } = new ObservableCollection<SupplierStreamModel>();

        public async Task RefreshData()
        {
            IsRefreshing = true;
            try
            {
                var invites = new SupplierTenderInviteListModelView(false) { SupplierID = SupplierAccountID };
                var tenders = new SupplierTenderListModelView(false) { SupplierID = SupplierAccountID };
                var orders = new SupplierTenderOrderListModelView(false) { SupplierID = SupplierAccountID };
                var samples = new SupplierSamplesListModelView(false) { SupplierID = SupplierAccountID };
                // Items is cleared only after all four refreshes finish, so the old list stays in
                // place meanwhile; if one throws, Items is left unchanged.
                await Task.WhenAll(invites.RefreshData(), tenders.RefreshData(), orders.RefreshData(), samples.RefreshData());
                Items.Clear();
                Add(StreamItemType.Invite, invites.Items);
                Add(StreamItemType.Tender, tenders.Items);
                Add(StreamItemType.Order, orders.Items);
                Add(StreamItemType.Sample, samples.Items);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        void Add<T>(StreamItemType type, IEnumerable<T> items)
        {
            foreach (T item in items)
                Items.Add(new SupplierStreamModel { ItemType = type, actualObjectJson = JsonConvert.SerializeObject(item) });
        }
    }
}
