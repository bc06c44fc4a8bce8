// Stand-in for the LanneVan server: the administrator's activity log the stream post types and targets, products' dimensions and visible groups.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<AdminLogsModel> AdminLogs { get; set; } = new List<AdminLogsModel>();
        public List<StreamTypeModel> StreamTypes { get; set; } = new List<StreamTypeModel>();
        public List<StreamTargetsGroupModel> StreamTargets { get; set; } = new List<StreamTargetsGroupModel>();
        public Dictionary<int, ProductDimensionsModel> ProductDimensions { get; set; } = new Dictionary<int, ProductDimensionsModel>();
        public Dictionary<int, List<int>> ProductGroups { get; set; } = new Dictionary<int, List<int>>();
    }

    public partial class Store
    {
        public void Log(string itemType, string text) =>
            AdminLogs.Add(new AdminLogsModel { ID = NextIdFrom("AdminLog", AdminLogs.Select(x => x.ID)), ItemType = itemType, LogText = text, LogDate = DateTime.UtcNow });
    }
}
