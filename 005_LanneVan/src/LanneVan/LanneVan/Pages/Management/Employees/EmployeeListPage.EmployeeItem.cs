/*
 * Builds, in code, the view for one employee row: a framed two-row grid with a name, company and
 * job title, a strip of status icons, a strip of contact icons and an options button.
 * LoadDataTemplate assembles the controls. The helpers InCell and WithBinding each return the view
 * they change, so the whole tree can be written as nested initializers. Text and icon visibility
 * come from bindings such as GoodName, IsAdmin and Email, which resolve only once the returned
 * view has a binding context. The options button's click goes to a handler on root, and converters
 * are looked up in root's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    public partial class EmployeeListPage : ContentPage
    {
        private sealed partial class EmployeeItemTemplate
        {
            /// <summary>
            /// Each call creates a new, separate set of controls, so rows never share view
            /// instances. The return type is object, but the value is always the Frame built at the
            /// end.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Looked up once and reused by all five contact-icon bindings. A missing key or a
                // value that is not an IValueConverter makes this call fail before any control is
                // built.
                var hideIfNullConverter = FindConverter("hideifnullconverter");

                // Placed at row 0, column 1 with a row span of 2, so the button fills the fixed
                // 40-unit column beside both text rows.
                var optionsButton = InCell(new Tellenex.Xam.Controls.ToolButton
                {
                    Source = ResourceImage("LanneVan.Resources.Images.color.options_icon_short"),
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Padding = new Thickness(5),
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center
                }, 0, 1, 2);
                optionsButton.Clicked += root.btnListOption_Clicked;
                // Each row's button carries that row's ID as its parameter, so the single handler
                // on root can tell which employee was tapped.
                optionsButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("ID"));

                // Column widths parse as a star column ("*") that takes the remaining width and an
                // absolute 40-unit column, so the options button keeps its size however wide the
                // row is.
                var grid = new Grid
                {
                    RowDefinitions =
                     {
                         new RowDefinition(),
                         new RowDefinition()
                     },
                    ColumnDefinitions =
                     {
                         new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                         new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") }
                     },
                    Children =
                    {
                        WithBinding(InCell(new Tellenex.Xam.Controls.Label{FontFamily="SemiBold", FontSize=20, LineBreakMode=LineBreakMode.NoWrap,
                            VerticalTextAlignment=(TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")}, 0, 0),
                            Label.TextProperty, new Binding("GoodName")),

                        InCell(new StackLayout(){Orientation=StackOrientation.Horizontal,
                            Children=
                            {
                               WithBinding(new Label(){FontSize=16,
                                           VerticalTextAlignment=(TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                                           }, Label.TextProperty, new Binding("CompanyName")),
                               WithBinding(new Label(){FontSize=16,
                                           VerticalTextAlignment=(TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                                           }, Label.TextProperty, new Binding("JobTitle")),
                            }
                        }, 1, 0),
                        InCell(new StackLayout(){Orientation= StackOrientation.Horizontal, HorizontalOptions=LayoutOptions.End,
                            Children=
                            {
                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.invited"), Aspect=Aspect.AspectFit,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("IsMMInvited")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.company_manager"), Aspect=Aspect.AspectFit,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("IsAdmin")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.suspended"), Aspect=Aspect.AspectFit,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("IsSuspended")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.star_color"), Aspect=Aspect.AspectFit,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("IsDefault")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.custom_permissions"), Aspect=Aspect.AspectFit,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("HasCustomPermissions"))
                                }
                        }, 0, 0),
                        InCell(new StackLayout(){Orientation= StackOrientation.Horizontal, HorizontalOptions=LayoutOptions.End,
                            Children=
                            {
                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.email"), Aspect=Aspect.AspectFill, HeightRequest = 30,
                                    WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("Email", converter: hideIfNullConverter, converterParameter: "True")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.office_phone"), Aspect=Aspect.AspectFill,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("PhoneLand", converter: hideIfNullConverter, converterParameter: "True")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.whatsapp"), Aspect=Aspect.AspectFill,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("PhoneWhatsApp", converter: hideIfNullConverter, converterParameter: "True")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.mobile_phone"), Aspect=Aspect.AspectFill,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("PhoneMobile", converter: hideIfNullConverter, converterParameter: "True")),

                                WithBinding(new Tellenex.Xam.Controls.Image{Source = MultiResourceImage("LanneVan.Resources.Images.color.wechat"), Aspect=Aspect.AspectFill,
                                    HeightRequest = 30,  WidthRequest = 30}, VisualElement.IsVisibleProperty, new Binding("WeChat", converter: hideIfNullConverter, converterParameter: "True"))
                                }
                        }, 1, 0),
                        optionsButton
                    }
                };

                // The padding is 5 on the left, 2 on top, 5 on the right and 5 on the bottom.
                var frame = new Frame
                {
                    Padding = new Thickness(5, 2, 5, 5),
                    CornerRadius = 5,
                    HasShadow = false,
                    Content = grid
                };
                // Setting a dynamic resource keeps the background linked to the resource key, so
                // replacing that resource later recolours rows that already exist.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
                return frame;
            }

            /// <summary>
            /// Page-level resources win over application resources for the same key. The cast
            /// throws InvalidCastException if the stored value is not an IValueConverter.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return (IValueConverter)value;
                return (IValueConverter)Application.Current.Resources[key];
            }

            /// <summary>
            /// Grid's default row span is already 1, so the span is written only when it differs.
            /// Returning the same view lets the call sit inside a collection initializer.
            /// </summary>
            private static T InCell<T>(T view, int row, int column, int rowSpan = 1) where T : BindableObject
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                if (rowSpan != 1)
                    Grid.SetRowSpan(view, rowSpan);
                return view;
            }

            /// <summary>
            /// Attaches the binding and hands back the same view, so binding setup fits inside
            /// nested object initializers.
            /// </summary>
            private static T WithBinding<T>(T view, BindableProperty property, BindingBase binding) where T : BindableObject
            {
                view.SetBinding(property, binding);
                return view;
            }

            /// <summary>
            /// Runs the markup extension directly from code by calling ProvideValue with no service
            /// provider, and casts the result to ImageSource.
            /// </summary>
            private static ImageSource MultiResourceImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = source }).ProvideValue(null);

            /// <summary>
            /// Same pattern as MultiResourceImage, but with ImageResourceExtension. Only the
            /// options button uses it, while every other icon goes through MultiResourceImage.
            /// </summary>
            private static ImageSource ResourceImage(string source) =>
                (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }
    }
}
