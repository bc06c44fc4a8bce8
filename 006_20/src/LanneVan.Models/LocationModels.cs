/*
 * Four identical ID-and-name pairs for country, province, city and town. None holds a parent ID,
 * so nothing here links one level to the next.
 */
namespace LanneVan.Models
{
    public class CountryModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class ProvinceModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class CityModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class TownModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
