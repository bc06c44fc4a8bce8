/*
 * Adds a single AdminStatsModel, Stats, to BaseApiResponse's status fields.
 */
namespace LanneVan.Models.Response
{
    public class AdminStatsResponseArgs : BaseApiResponse
    {
        public AdminStatsModel Stats { get; set; }
    }
}
