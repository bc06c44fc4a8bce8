/*
 * Links a stream to a group by their IDs.
 */
namespace LanneVan.Models
{
    public class StreamTargetsGroupModel
    {
        public int ID { get; set; }
        public int StreamID { get; set; }
        public int GroupID { get; set; }
    }
}
