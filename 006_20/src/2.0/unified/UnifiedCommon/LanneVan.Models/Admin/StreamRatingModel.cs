/*
 * Records one rating value that a user gives to a stream.
 */
namespace LanneVan.Models
{
    public class StreamRatingModel
    {
        public int ID { get; set; }
        public int StreamID { get; set; }
        public decimal Rating { get; set; }
        public int UserID { get; set; }
    }
}
