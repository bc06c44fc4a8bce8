/*
 * Sets test-style IDs on the page's controls once the page gets a parent, and builds the group row
 * templates. The selected template and the unselected template differ only in their background
 * color.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.HomeStream
{
    public partial class NewStreamPage
    {
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Each StyleId is set to the control's field name, so UI lookups can find the controls
            // by name.
            cmbTypes.StyleId = nameof(cmbTypes);
            txtContent.StyleId = nameof(txtContent);
            txtDefaultComment.StyleId = nameof(txtDefaultComment);
            btnStep1.StyleId = nameof(btnStep1);
            lstGroups.StyleId = nameof(lstGroups);
            btnStep2.StyleId = nameof(btnStep2);
        }

        private static object LoadGroupItemTemplate() => CreateGroupRow(Color.Default);

        /// <summary>
        /// The selected row uses a fixed highlight color. The unselected row uses Color.Default.
        /// </summary>
        private static object LoadSelectedGroupItemTemplate() => CreateGroupRow(Color.FromHex("#B3E5FC"));

        private static object CreateGroupRow(Color background)
        {
            var label = new Tellenex.Xam.Controls.Label { FontSize = 18, VerticalTextAlignment = TextAlignment.Center };
            // Both templates bind the label to the group's Name.
            label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            return new Frame { Padding = new Thickness(10, 5), HasShadow = false, BackgroundColor = background, Content = label };
        }
    }
}
