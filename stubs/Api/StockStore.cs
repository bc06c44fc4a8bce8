// Stand-in for the LanneVan server: the stock area's data (QR labels, stock kinds and statuses, transfer packs, item history).
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<BarcodesModel> Barcodes { get; set; } = new List<BarcodesModel>();
        public List<StockTypesModel> StockTypes { get; set; } = new List<StockTypesModel>();
        public List<StockItemStatusModel> StockItemStatuses { get; set; } = new List<StockItemStatusModel>();
        public List<StockPackingStatusModel> StockPackingStatuses { get; set; } = new List<StockPackingStatusModel>();
    }

    public partial class Store
    {
        public List<StockTransportPackModel> Packs { get; } = new List<StockTransportPackModel>();
        public Dictionary<int, List<int>> PackStocks { get; } = new Dictionary<int, List<int>>();
        public List<StockTransportPackModel> PackHistory { get; } = new List<StockTransportPackModel>();
        public List<StockModel> StockHistory { get; } = new List<StockModel>();

        public int NextIdFrom(string kind, IEnumerable<int> seeded)
        {
            if (!ids.ContainsKey(kind))
                ids[kind] = seeded.DefaultIfEmpty().Max();
            return NextId(kind);
        }
    }
}
