/*
 * Single request carrying a city ID, which is 0 when not supplied.
 */
namespace LanneVan.Models.Request
{
    public class TownRequest
    {
        public int CityID { get; set; }
    }
}
