/*
 * Resource dictionary holding one keyed Button style with a blue background and white text.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Styles
{
    public class SyleBlue : ResourceDictionary
    {
        public SyleBlue()
        {
            // The style is keyed rather than implicit, so a button gets it only by referencing the
            // key.
            Add("LuhButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#1E88E5") },
                    new Setter { Property = Button.TextColorProperty, Value = Color.White }
                }
            });
        }
    }
}
