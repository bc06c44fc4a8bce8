/*
 * Builds, in code, the visual tree for one list item as a card. A frame holds a two-column grid:
 * the bound name sits in bold at the top left and a blank label sits at the top right. A second
 * row spans both columns and lines up the bound province and bazaar values side by side, split by
 * a space label. LoadDataTemplate makes a new tree on each call and takes data only through
 * bindings.
 */
using LanneVan.Common.Api;
using Tellenex.Xam.Dialogs.Pages.View.Taskbar;
using LanneVan.Common;
using LanneVan.CustomControls;
using LanneVan.Models;
using Newtonsoft.Json;
using P42.Utils;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBadgeView.XForms;
using Syncfusion.XForms.ComboBox;
using System.Runtime.Serialization.Json;
using Syncfusion.ListView.XForms.Control.Helper;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfRating.XForms;
using Tellenex.Xam.Dialogs.Pages.View;
using Tellenex.Xam.Dialogs.Pages.ViewModel;
using Tellenex.Xam.Dialogs.Pages.View.Content.DatePicker;
using Tellenex.Xam.Dialogs.Pages.View.Content;
using FlowDirection = Tellenex.Xam.Dialogs.Core.FlowDirection;
using LanneVan.Pages.Management.Calender;


namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep3 : global::Xamarin.Forms.ContentPage {

        private sealed partial class afh {
            internal object[] parentValues;

            /// <summary>
            /// Returns a new Frame typed as object, so every call gives a separate tree. The
            /// bindings set no Source, so they resolve against the BindingContext of whatever item
            /// the returned frame is attached to.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Frame __Frame1 = new global::Xamarin.Forms.Frame();
                // Thickness takes left, top, right, bottom, so the card gets 5 units of padding at
                // the sides and 2 at the top and bottom.
                __Frame1.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(5d, 2d, 5d, 2d));
                __Frame1.SetValue(global::Xamarin.Forms.Frame.CornerRadiusProperty, 5f);
                __Frame1.SetValue(global::Xamarin.Forms.Frame.HasShadowProperty, false);

                global::Xamarin.Forms.Grid __Grid1 = new global::Xamarin.Forms.Grid();
                // Both columns are star-sized, so they split the width equally; for example, 300
                // units of content width gives 150 to the name and 150 to the space label.
                __Grid1.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                __Grid1.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                __Grid1.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });
                __Grid1.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Star });

                global::Xamarin.Forms.Label __Label1 = new global::Xamarin.Forms.Label();
                __Label1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __Label1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                __Label1.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, global::Xamarin.Forms.FontAttributes.Bold);
                __Label1.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 20d);
                // Tail truncation keeps a long name on one line, ending in an ellipsis, so it
                // stays inside column 0 instead of growing the row.
                __Label1.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                // The path "Name" must match a property on the bound item; if it does not, the
                // binding leaves the label empty and throws nothing.
                __Label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Name"));
                __Label1.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                __Grid1.Children.Add(__Label1);

                global::Xamarin.Forms.Label __Label2 = new global::Xamarin.Forms.Label();
                __Label2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                __Label2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                __Label2.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 18d);
                __Label2.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.End);
                __Label2.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.NoWrap);
                // This text is fixed at a single space and not bound, so the top-right cell always
                // shows no visible content.
                __Label2.SetValue(global::Xamarin.Forms.Label.TextProperty, " ");
                __Label2.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                __Grid1.Children.Add(__Label2);

                global::Xamarin.Forms.StackLayout __StackLayout2 = new global::Xamarin.Forms.StackLayout();
                __StackLayout2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                // Spanning both columns lets the province and bazaar line use the full card width
                // under the two top labels.
                __StackLayout2.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                // Only the right side gets 10 units, so this line starts flush with the name label
                // but stops short of the card's right edge.
                __StackLayout2.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0d, 3d, 10d, 3d));
                // The fixed height request of 60 gives the second row a set size whatever the text
                // length.
                __StackLayout2.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 60d);
                __StackLayout2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                __StackLayout2.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);

                global::Xamarin.Forms.StackLayout __StackLayout1 = new global::Xamarin.Forms.StackLayout();
                __StackLayout1.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);

                global::Xamarin.Forms.Label __Label3 = new global::Xamarin.Forms.Label();
                __Label3.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16d);
                // The binding path is spelled "Provience", so the bound item must expose a
                // property with exactly that spelling for this label to show anything.
                __Label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Provience"));
                __Label3.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                __StackLayout1.Children.Add(__Label3);

                global::Xamarin.Forms.Label __Label4 = new global::Xamarin.Forms.Label();
                __Label4.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16d);
                // This static space label sits between the province and bazaar labels so the two
                // values never run into each other.
                __Label4.SetValue(global::Xamarin.Forms.Label.TextProperty, " ");
                __Label4.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                __StackLayout1.Children.Add(__Label4);

                global::Xamarin.Forms.Label __Label5 = new global::Xamarin.Forms.Label();
                __Label5.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 16d);
                __Label5.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Bazaar"));
                __Label5.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                __StackLayout1.Children.Add(__Label5);

                // The inner horizontal row goes into the vertical stack, and that stack goes into
                // grid row 1, so the nesting must be done before the grid becomes the frame's
                // content.
                __StackLayout2.Children.Add(__StackLayout1);
                __Grid1.Children.Add(__StackLayout2);
                // The grid is set as the frame's content last, after all its children are added,
                // and the frame is then returned as the root of the tree.
                __Frame1.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, __Grid1);
                return __Frame1;
            }
        }
    }
}
