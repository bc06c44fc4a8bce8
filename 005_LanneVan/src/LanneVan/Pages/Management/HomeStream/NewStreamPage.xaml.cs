/*
 * Builds in code the view for one group item: a frame around a two-row grid whose labels and image
 * get their values by binding to Name, ParentName and IsSystem on the binding context the returned
 * view receives.
 */
using System.Runtime.CompilerServices;
using Tellenex.Xam.Dialogs.Popups;
using LanneVan.Models;
using LanneVan.Pages.Dashboard.PartnershipPages;
using LanneVan.Pages.Dashboard.ProductPages;
using LanneVan.ViewModels.Dashboard.PartnershipViewModels;
using LanneVan.ViewModels.Enum;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.HomeStream
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewStreamPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new view tree. Nothing shows data until a binding context is set on
        /// the frame, and the grid and its children inherit that context.
        /// </summary>
        private static object LoadGroupTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(10, 5, 10, 5),
                CornerRadius = 5f,
                HasShadow = false
            };

            // Column 0 takes the remaining width and column 1 is fixed at 50 units. Both rows size
            // to their content.
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var lblName = new Tellenex.Xam.Controls.Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "SemiBold",
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.CharacterWrap,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(lblName, 0);
            Grid.SetColumn(lblName, 0);
            // Spanning both columns lets a long name wrap across the full width.
            Grid.SetColumnSpan(lblName, 2);
            lblName.SetBinding(Label.TextProperty, new Binding("Name"));
            grid.Children.Add(lblName);

            var lblParent = new LanneVan.CustomControls.MultiLabel
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(lblParent, 1);
            Grid.SetColumn(lblParent, 0);
            Grid.SetColumnSpan(lblParent, 2);
            // Value1 is resolved once through the markup extension, so this prefix is fixed text.
            // Value2 follows the bound ParentName, so "Sales" becomes " : Sales".
            lblParent.Value1 = (string)((IMarkupExtension)new MLExtension { Text = "Parent Group" }).ProvideValue(null);
            lblParent.SetBinding(LanneVan.CustomControls.MultiLabel.Value2Property, new Binding("ParentName", stringFormat: " : {0}"));
            grid.Children.Add(lblParent);

            var imgSystem = new Forms9Patch.Image
            {
                Fill = Forms9Patch.Fill.None,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Start
            };
            // This cell, row 1 column 1, is also covered by the parent label's span, so the image
            // and the label overlap there.
            Grid.SetRow(imgSystem, 1);
            Grid.SetColumn(imgSystem, 1);
            // The image shows only for items whose bound IsSystem value is true.
            imgSystem.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSystem"));
            imgSystem.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.color.admin_section" }).ProvideValue(null);
            imgSystem.WidthRequest = 25;
            grid.Children.Add(imgSystem);

            frame.Content = grid;
            return frame;
        }
    }
}
