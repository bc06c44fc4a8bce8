/*
 * A content view that stacks an image above centred text and raises LongClicked when tapped. Text
 * and ImageData are bindable properties. Their change callbacks push each new value straight into
 * the private label and image, so bindings set from markup reach the child controls.
 */
using System;
using Xamarin.Forms;

namespace LanneVan
{
    public class ImageTextCell : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ImageTextCell), null,
            propertyChanged: (b, o, n) => ((ImageTextCell)b).label.Text = (string)n);

        /// <summary>
        /// The image stays hidden until a non-null source arrives and hides again when the source
        /// is set back to null, so a text-only cell shows just its label.
        /// </summary>
        public static readonly BindableProperty ImageDataProperty = BindableProperty.Create(nameof(ImageData), typeof(ImageSource), typeof(ImageTextCell), null,
            propertyChanged: (b, o, n) => { var cell = (ImageTextCell)b; cell.image.Source = (ImageSource)n; cell.image.IsVisible = n != null; });

        readonly Label label = new Label() { HorizontalTextAlignment = TextAlignment.Center };
        readonly Image image = new Image() { IsVisible = false, HeightRequest = 60 };

        public event EventHandler LongClicked;

        public ImageTextCell()
        {
            Content = new StackLayout() { Children = { image, label } };
            // the headless platform has no long press: a tap stands for it
            var tap = new TapGestureRecognizer();
            // The sender passed on is the cell itself, so handlers can read its BindingContext.
            tap.Tapped += (s, e) => LongClicked?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ImageSource ImageData
        {
            get { return (ImageSource)GetValue(ImageDataProperty); }
            set { SetValue(ImageDataProperty, value); }
        }
    }
}
