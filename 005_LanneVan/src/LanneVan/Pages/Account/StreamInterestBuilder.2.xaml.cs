/*
 * Builds an interest picker page for an account. With an account, it binds the page to it and
 * attaches a selection rule that rejects a principal item when at most one item is selected,
 * clearing the whole selection. It also builds a card template that shows either a default tinted
 * product image or the item's model icon, with its name below. Converters and resources are looked
 * up on the page first, then at application level.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamInterestBuilder : ContentPage
    {
        /// <summary>
        /// Passing null means no binding context is set and no selection handler is attached.
        /// </summary>
        public StreamInterestBuilder(): this(null)
        {

        }
        public StreamInterestBuilder(Models.Account account)
        {
            if (account != null)
            {
                Account = account;
                BindingContext = Account;
                // The handler reports its verdict through s.ExData. It sets false for a null
                // value; otherwise it sets the item's IsPrincipal flag, which the check below may
                // reset to false.
                UserInterestsContainer.ItemSelected += (o, s) =>
                {
                    if (s != null)
                    {
                        if (s.Value == null)
                        {
                            s.ExData = false;
                            return;
                        }
                        // This is a direct cast, so a value of any other type throws
                        // InvalidCastException here.
                        var dc = (LanneVanDataContainer)s.Value;
                        s.ExData = dc.IsPrincipal;

                        // Example: if a principal item is picked and SelectedItems holds one entry
                        // or is null, ExData becomes false and everything is unselected. If two
                        // entries are selected, ExData stays true.
                        if (dc.IsPrincipal &&
                        (UserInterestsContainer.SelectedItems == null || UserInterestsContainer.SelectedItems.Count <= 1))
                        {
                            s.ExData = false;
                            UserInterestsContainer.UnselectAll();
                        }
                    }
                };
            }
        }

        private DataTemplate CreateInterestItemTemplate()
        {
            // The factory runs once per realised item, so each card gets its own frame, grid and
            // images.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5,
                    HasShadow = false
                };
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                var grid = new Grid();
                // The 80-unit row holds the 75-unit-high images; the 40-unit row holds the name
                // label.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var imageLayout = new StackLayout();
                Grid.SetRow(imageLayout, 0);

                var defaultImage = new Tellenex.Xam.Controls.TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75
                };
                // Both images bind IsVisible to SubModelIcon through the same converter and differ
                // only in the "False"/"True" parameter, so the converter decides which of the two
                // is shown.
                defaultImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SubModelIcon",
                        converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                // The markup extension is invoked directly with a null service provider.
                defaultImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
                {
                    Source = "LanneVan.Resources.Images.products"
                }).ProvideValue(null);
                defaultImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                defaultImage.WidthRequest = 75;
                imageLayout.Children.Add(defaultImage);

                var modelImage = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75
                };
                modelImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("SubModelIcon",
                        converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                modelImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                    new Binding("SubModelIcon",
                        converter: (IValueConverter)FindResource("FromResource")));
                modelImage.WidthRequest = 75;
                imageLayout.Children.Add(modelImage);

                grid.Children.Add(imageLayout);

                var nameLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                frame.Content = grid;
                return frame;
            });
        }

        /// <summary>
        /// Page resources win over application resources. If the key is in neither, the application
        /// dictionary's indexer throws KeyNotFoundException.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
