// Stand-in for the LanneVan server: the administrator's activity log the stream post types and targets, products' dimensions and visible groups, the groups an account belongs to.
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
        public Dictionary<int, List<int>> TypeAccountGroups { get; set; } = new Dictionary<int, List<int>>();
    }

    public partial class Store
    {
        public void Log(string itemType, string text) =>
            AdminLogs.Add(new AdminLogsModel { ID = NextIdFrom("AdminLog", AdminLogs.Select(x => x.ID)), ItemType = itemType, LogText = text, LogDate = DateTime.UtcNow });

        // The account groups of an account: its own, or the system group of its kind when it has none.
        public List<int> GroupsOf(int accountId)
        {
            var account = FindAccount(accountId)?.Account;
            if (account?.AccountGroups?.Count > 0)
                return account.AccountGroups.Select(x => x.ID).ToList();
            return account != null && TypeAccountGroups.TryGetValue(account.TypeID, out var ids) ? ids : new List<int>();
        }

        // A post, product or payment type with target groups reaches the accounts of those groups only.
        public bool Reaches(IEnumerable<int> targets, int accountId) => targets == null || !targets.Any() || targets.Intersect(GroupsOf(accountId)).Any();
    }
}
