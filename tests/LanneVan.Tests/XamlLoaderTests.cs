/*
 * Checks that failed XAML loads throw XamlParseException whose message names the bad element or
 * attribute and the line it is on.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace LanneVan.Tests
{
    /// <summary>
    /// Loads its own XAML resource in the constructor, so merely constructing it raises the parse
    /// error.
    /// </summary>
    public class BrokenPage : ContentPage
    {
        public BrokenPage() { this.LoadFromXaml(typeof(BrokenPage)); }
    }

    public class XamlLoaderTests
    {
        [Fact]
        public void UnknownElementNamesFileAndLine()
        {
            var error = Assert.Throws<XamlParseException>(() => new BrokenPage());
            // Only the file name and row 7 are fixed; the column is left open.
            Assert.Contains("BrokenPage.xaml(7,", error.Message);
            Assert.Contains("Lable", error.Message);
        }

        [Fact]
        public void UnknownAttributeNamesTheLine()
        {
            var error = Assert.Throws<XamlParseException>(() => new ContentView().LoadFromXaml(
                "<ContentView xmlns=\"http://xamarin.com/schemas/2014/forms\">\n  <Label Txt=\"x\" />\n</ContentView>"));
            Assert.Contains("(2,", error.Message);
            Assert.Contains("Txt", error.Message);
        }
    }
}
