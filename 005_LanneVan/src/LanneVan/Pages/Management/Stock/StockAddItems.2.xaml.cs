/*
 * Builds three list item templates for the stock-adding page, each creating a toggleable
 * Forms9Patch button for one bound item. Every button takes its caption from the item's Name and
 * carries the item's ID as its command parameter. The three templates share identical layout and
 * colors and differ only in which page click handler they subscribe, so a visual change made to
 * one must be repeated in the other two to keep the lists looking alike.
 */
using LanneVan.Models;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItems : ContentPage
    {
        /// <summary>
        /// The factory lambda runs for each item view the list creates, so every item gets its own
        /// button instance and its own click subscription; the button reads its data from whatever
        /// BindingContext the list assigns to it.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // ToggleBehavior lets the button switch between DefaultState and SelectedState
                // when tapped; the two states share font, spacing and vertical orientation and
                // differ only in colors, blue text when idle and near-white text on a dark blue
                // background when selected, each color given as red, green, blue and alpha
                // fractions from 0 to 1.
                Forms9Patch.StateButton stateButton = new Forms9Patch.StateButton()
                {
                    HeightRequest = 60,
                    Alignment = TextAlignment.Start,
                    AutoFit = Forms9Patch.AutoFit.Width,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Orientation = StackOrientation.Horizontal,
                    ToggleBehavior = true,
                    TrailingImage = false,
                    DefaultState = new Forms9Patch.ButtonState()
                    {
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.2D, 0.4000000059604645D, 0.6000000238418579D, 1.0D),
                    },
                    SelectedState = new Forms9Patch.ButtonState()
                    {
                        BackgroundColor = new Color(0.05098039284348488D, 0.27843138575553894D, 0.6313725709915161D, 1.0D),
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.9803921580314636D, 0.9803921580314636D, 0.9803921580314636D, 1.0D),
                    },
                };
                // Binding paths are plain strings resolved at runtime against the item, so
                // renaming ID or Name on the model silently leaves these properties at their
                // defaults instead of failing at compile time; the ID lands on the button itself,
                // where a handler receiving the button as sender can read it.
                stateButton.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                stateButton.SetBinding(Forms9Patch.StateButton.TextProperty, "Name");

                // This subscription is the only difference from the other two templates; it is
                // attached once per created button, so the page handler receives the specific
                // button that was tapped as its sender.
                stateButton.Clicked += btnSubModelsClick;
                return stateButton;
            });
        }

        /// <summary>
        /// Produces the same button as LoadDataTemplate, but taps are routed to
        /// btnQualityTypeClick, so this template suits a list whose items are quality types.
        /// </summary>
        DataTemplate LoadDataTemplate1()
        {
            return new DataTemplate(() =>
            {
                Forms9Patch.StateButton stateButton = new Forms9Patch.StateButton()
                {
                    HeightRequest = 60,
                    Alignment = TextAlignment.Start,
                    AutoFit = Forms9Patch.AutoFit.Width,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Orientation = StackOrientation.Horizontal,
                    ToggleBehavior = true,
                    TrailingImage = false,
                    DefaultState = new Forms9Patch.ButtonState()
                    {
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.2D, 0.4000000059604645D, 0.6000000238418579D, 1.0D),
                    },
                    SelectedState = new Forms9Patch.ButtonState()
                    {
                        BackgroundColor = new Color(0.05098039284348488D, 0.27843138575553894D, 0.6313725709915161D, 1.0D),
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.9803921580314636D, 0.9803921580314636D, 0.9803921580314636D, 1.0D),
                    },
                };
                // Same ID and Name binding as the first template, so items shown in this list must
                // expose both properties.
                stateButton.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                stateButton.SetBinding(Forms9Patch.StateButton.TextProperty, "Name");

                // Routes taps to the quality-type handler; each button created by this template
                // raises it independently.
                stateButton.Clicked+= btnQualityTypeClick;
                return stateButton;
            });
        }

        /// <summary>
        /// Produces the same button again, with taps routed to btnColorClicked, so this template
        /// suits a list whose items are colors.
        /// </summary>
        DataTemplate LoadDataTemplate2()
        {
            return new DataTemplate(() =>
            {
                Forms9Patch.StateButton stateButton = new Forms9Patch.StateButton()
                {
                    HeightRequest = 60,
                    Alignment = TextAlignment.Start,
                    AutoFit = Forms9Patch.AutoFit.Width,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Orientation = StackOrientation.Horizontal,
                    ToggleBehavior = true,
                    TrailingImage = false,
                    DefaultState = new Forms9Patch.ButtonState()
                    {
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.2D, 0.4000000059604645D, 0.6000000238418579D, 1.0D),
                    },
                    SelectedState = new Forms9Patch.ButtonState()
                    {
                        BackgroundColor = new Color(0.05098039284348488D, 0.27843138575553894D, 0.6313725709915161D, 1.0D),
                        FontFamily = "Regular",
                        HasTightSpacing = true,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Orientation = StackOrientation.Vertical,
                        Spacing = 15,
                        TextColor = new Color(0.9803921580314636D, 0.9803921580314636D, 0.9803921580314636D, 1.0D),
                    },
                };
                // Items in this list are likewise expected to expose ID and Name, otherwise the
                // caption and parameter stay empty.
                stateButton.SetBinding(Forms9Patch.Button.CommandParameterProperty, "ID");
                stateButton.SetBinding(Forms9Patch.StateButton.TextProperty, "Name");

                // Wires the color handler, the sole distinction between this template and the two
                // above.
                stateButton.Clicked+= btnColorClicked;
                return stateButton;
            });
        }
    }
}
