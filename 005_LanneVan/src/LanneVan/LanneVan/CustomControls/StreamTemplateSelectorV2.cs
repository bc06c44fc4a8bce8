/*
 * Picks a text, image or video template for each stream item by looking up its stream type in a
 * dictionary shared by every instance. That dictionary loads from the server in the background
 * when the first selector is built, and until the load finishes every item gets TextTemplate.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class StreamTemplateSelectorV2 : DataTemplateSelector
    {
        /// <summary>
        /// Keyed by stream type ID; it stays null until a load succeeds.
        /// </summary>
        static Dictionary<int, StreamTypeModel> streamTypes;

        public DataTemplate TextTemplate { get; set; }
        public DataTemplate ImageTemplate { get; set; }
        public DataTemplate VideoTemplate { get; set; }

        public StreamTemplateSelectorV2()
        {
            // The load is not awaited, so the constructor returns at once and earlier selections
            // fall back to the text template.
            if (streamTypes == null)
                _ = LoadStreamTypes();
        }

        static async Task LoadStreamTypes()
        {
            var res = await App.RestBridge.GetStreamTypes();
            if (res.Success && res.ExpectedObject != null)
                streamTypes = ((JToken)res.ExpectedObject).ToObject<List<StreamTypeModel>>().ToDictionary(x => x.ID);
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var stream = item as StreamModel;
            StreamTypeModel type = null;
            if (stream != null && streamTypes != null)
                streamTypes.TryGetValue(stream.StreamTypeID, out type);
            // Video wins over picture when a type has both flags. A type whose template is not set
            // also falls through to TextTemplate.
            if (type != null && type.IsVideo && VideoTemplate != null)
                return VideoTemplate;
            if (type != null && type.IsPicture && ImageTemplate != null)
                return ImageTemplate;
            return TextTemplate;
        }
    }
}
