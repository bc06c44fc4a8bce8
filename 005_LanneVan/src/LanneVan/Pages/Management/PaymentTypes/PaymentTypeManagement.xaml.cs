/*
 * Builds in code the item template for the payment type list. Each item is a rounded frame around
 * a grid that shows the type's name, an icon tied to its enabled state, an options button, and a
 * line listing up to three group names plus a count of further groups. Every element takes its
 * values by binding to the list item's binding context. The options button's Clicked event is
 * subscribed through root, so root must refer to an object before this method runs.
 */
using LanneVan.Models;
using LanneVan.Services;
using LanneVan.Models.Enums;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Controllers;
using LanneVan.CustomControls;
using Rg.Plugins.Popup.Extensions;

namespace LanneVan.Pages.Management.PaymentTypes {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentTypeManagement : ContentPage {

        private sealed partial class ListedScreen {

            #region Methods (1) 

            // Internal Methods (1) 

            internal object LoadDataTemplate() {
                var frame = new Xamarin.Forms.Frame {
                    CornerRadius = 5,
                    Padding = new Thickness(10),
                    HasShadow = false
                };
                // A dynamic resource is used rather than a fixed colour, so the frame follows
                // later changes to the FrameColor resource.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameColor");

                // The star column holds the text and takes the remaining width. The 20 and 40 unit
                // columns fit the icon and the button, which span both rows so they sit level with
                // the name and the group line together.
                var grid = new Xamarin.Forms.Grid {
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(20) },
                        new ColumnDefinition { Width = new GridLength(40) }
                    }
                };

                // AutoFitHeight with WordWrap lets a long name wrap onto more lines instead of
                // being cut off in the first row.
                var nameLabel = new Tellenex.Xam.Controls.Label {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.AutoFitHeight,
                    FontFamily = "Medium",
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                Xamarin.Forms.Grid.SetRow(nameLabel, 0);
                Xamarin.Forms.Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var invisibleImage = new Tellenex.Xam.Controls.TintedImage {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 20,
                    Source = (Xamarin.Forms.ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.color.invisible" }).ProvideValue(null),
                    WidthRequest = 20
                };
                Xamarin.Forms.Grid.SetRow(invisibleImage, 0);
                Xamarin.Forms.Grid.SetRowSpan(invisibleImage, 2);
                Xamarin.Forms.Grid.SetColumn(invisibleImage, 1);
                // The icon is shown only when IsEnabled is false, because the binding runs through
                // the inverseBoolConverter resource. If that key is missing from the application
                // resources, the lookup fails when the template is built.
                invisibleImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEnabled", converter: (IValueConverter)Application.Current.Resources["inverseBoolConverter"]));
                grid.Children.Add(invisibleImage);

                var btnListOption = new Tellenex.Xam.Controls.ToolButton {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(5),
                    Source = (Xamarin.Forms.ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_short" }).ProvideValue(null),
                    WidthRequest = 40
                };
                Xamarin.Forms.Grid.SetRow(btnListOption, 0);
                Xamarin.Forms.Grid.SetRowSpan(btnListOption, 2);
                Xamarin.Forms.Grid.SetColumn(btnListOption, 2);
                btnListOption.Clicked += root.btnListOption_Clicked;
                // Binding CommandParameter to ID puts the item's identifier on the button, where
                // the shared click handler can find which row was tapped.
                btnListOption.SetBinding(ImageButton.CommandParameterProperty, "ID");
                grid.Children.Add(btnListOption);

                var firstGroup = new MultiLabel { FontSize = 14 };
                // Each group label is hidden through the hideifnullconverter resource, bound to
                // that group's own value, so only groups that exist take up space.
                firstGroup.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupsCount.FirstGroup",
                    converter: (IValueConverter)Application.Current.Resources["hideifnullconverter"], converterParameter: "true"));
                firstGroup.SetBinding(MultiLabel.Value1Property, "GroupsCount.FirstGroup");

                var secondGroup = new MultiLabel { FontSize = 14 };
                secondGroup.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupsCount.SecondGroup",
                    converter: (IValueConverter)Application.Current.Resources["hideifnullconverter"], converterParameter: "true"));
                // The second and third labels start with a fixed ", " separator. With groups A, B
                // and C present, the line reads "A, B, C".
                secondGroup.SetValue(MultiLabel.Value1Property, ", ");
                secondGroup.SetBinding(MultiLabel.Value2Property, "GroupsCount.SecondGroup");

                var thirdGroup = new MultiLabel { FontSize = 14 };
                thirdGroup.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupsCount.ThirdGroup",
                    converter: (IValueConverter)Application.Current.Resources["hideifnullconverter"], converterParameter: "true"));
                thirdGroup.SetValue(MultiLabel.Value1Property, ", ");
                thirdGroup.SetBinding(MultiLabel.Value2Property, "GroupsCount.ThirdGroup");

                var moreGroups = new MultiLabel { FontSize = 14 };
                // The trailing label uses the hideifnullzeroconverter key instead and is driven by
                // GroupsCount.GroupsCount. With a count of 2 it appends " and 2 more.." after the
                // named groups.
                moreGroups.SetBinding(VisualElement.IsVisibleProperty, new Binding("GroupsCount.GroupsCount",
                    converter: (IValueConverter)Application.Current.Resources["hideifnullzeroconverter"], converterParameter: "true"));
                moreGroups.SetValue(MultiLabel.Value1Property, " ");
                moreGroups.SetValue(MultiLabel.Value2Property, "and ");
                moreGroups.SetBinding(MultiLabel.Value3Property, "GroupsCount.GroupsCount");
                moreGroups.SetValue(MultiLabel.Value4Property, " ");
                moreGroups.SetValue(MultiLabel.Value5Property, "more..");

                // Spacing is zero so the separators written into the labels' own text are the only
                // gaps between the parts.
                var groupsLayout = new Xamarin.Forms.StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Children = {
                        firstGroup,
                        secondGroup,
                        thirdGroup,
                        moreGroups
                    }
                };
                Xamarin.Forms.Grid.SetRow(groupsLayout, 1);
                Xamarin.Forms.Grid.SetColumn(groupsLayout, 0);
                grid.Children.Add(groupsLayout);

                // The frame is returned as object, so callers get the whole tree typed only as
                // object.
                frame.Content = grid;
                return frame;
            }

            #endregion Methods 
        }

    }
}
