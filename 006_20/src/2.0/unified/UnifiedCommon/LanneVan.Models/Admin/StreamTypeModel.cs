/*
 * Describes a kind of stream: its name, description, icon, and a tag with its color. Four flags
 * mark the content as video, picture, product or text.
 */
namespace LanneVan.Models
{
    public class StreamTypeModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsVideo { get; set; }
        public bool IsPicture { get; set; }
        public bool IsProduct { get; set; }
        public bool IsText { get; set; }
        public string Icon { get; set; }
        public string Tag { get; set; }
        public string TagColor { get; set; }

    }
}
