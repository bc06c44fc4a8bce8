// Stand-in for the LanneVan server: the shop side's browsing data (stream, interests, reviews, searches, views).
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<StreamModel> Stream { get; set; } = new List<StreamModel>();
        public List<StreamCommentModel> StreamComments { get; set; } = new List<StreamCommentModel>();
        public Dictionary<int, VariablesModel> Interests { get; set; } = new Dictionary<int, VariablesModel>();
        public List<ProductReviewsModel> ProductReviews { get; set; } = new List<ProductReviewsModel>();
        public List<SearchDiscoveryModel> SearchDiscovery { get; set; } = new List<SearchDiscoveryModel>();
        public List<SearchHistoryModel> SearchHistory { get; set; } = new List<SearchHistoryModel>();
        public Dictionary<int, List<int>> ProductViews { get; set; } = new Dictionary<int, List<int>>();
    }
}
