/*
 * Builds the view for one list item: a rounded, shadowless Frame around a four-column, three-row
 * Grid. Its labels bind to the item's Name, OrderName, OrderCount and StockCount, a numeric box
 * binds to ItemCount, and a delete button fills the last column. Edits and taps call back into the
 * page through txtCount_ValueChanged and btnDeleteItemFromList. Each call creates fresh controls
 * and a fresh name scope, so no two cards share a control.
 */
using System;
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2
    {
        private object LoadDataTemplate()
        {
            // The three star columns split the width left after the fixed 50 column equally; in a
            // 350-wide grid with three 5-unit gaps, each gets (350-50-15)/3 = 95. The rows add up
            // to 25+25+40 = 90 high.
            var grid = new Grid
            {
                ColumnDefinitions = { 
                    new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                    new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50") } },
                RowDefinitions = { 
                    new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25")},
                    new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25")},
                    new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")}},
                ColumnSpacing = 5,
            };

            Label lblName = new Label() {
                FontAttributes = FontAttributes.Bold,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"),
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center };
            lblName.SetBinding(Label.TextProperty, new Binding("Name"));
            // Right and bottom are exclusive ends, so the name covers columns 0–1 and rows 0–1 and
            // wraps within that 50-high block.
            grid.Children.Add(lblName, 0, 2, 0, 2);
                      
            var lblUnit = new Label() {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("16"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblUnit.SetBinding(Label.TextProperty, new Binding("OrderName"));
            // Column 0, row 2 puts the unit label under the name, in the left third of the bottom
            // row.
            grid.Children.Add(lblUnit, 0, 2);

            var lblOfferCount = new Label()
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The custom format "0" drops decimals by rounding, so an OrderCount of 3.6 shows as
            // "Orders: 4" and 12 as "Orders: 12"; it sits in column 2, row 0.
            lblOfferCount.SetBinding(Label.TextProperty, new Binding("OrderCount", stringFormat: "Orders: {0:0}"));
            grid.Children.Add(lblOfferCount, 2, 0);
            var lblStockCount = new Label()
            {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Same rounding format as the orders label, placed directly below it in column 2, row
            // 1.
            lblStockCount.SetBinding(Label.TextProperty, new Binding("StockCount", stringFormat: "Stock: {0:0}"));
            grid.Children.Add(lblStockCount, 2, 1);

            var ctrl_pc = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End                
            };
            // Starts hidden, so the bottom row normally shows only the numeric box, pushed to the
            // right edge by the End-aligned stack.
            var lbl_pc = new Label() {
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                LineBreakMode = LineBreakMode.NoWrap, VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                IsVisible=false,              
                Text = "Item Count:"
            };
            ctrl_pc.Children.Add(lbl_pc);          
            // MaximumNumberDecimalDigits 0 keeps the value to whole numbers.
            var txtCount = new LanneVan.CustomControls.ExtendedSfNumericTextBox()
            {
                CornerRadius = 10,                              
                FormatString = "pieces",
                MaximumNumberDecimalDigits = 0,
                ParserMode = Parsers.Decimal,
                TextAlignment = TextAlignment.End,
                WidthRequest = 110
            };
            // Registering the box in a scope owned by this card lets name lookups inside the card
            // find this card's box; one scope per card keeps the shared name from clashing across
            // rows.
            var nameScope = new NameScope();
            ((INameScope)nameScope).RegisterName("txtCount", txtCount);
            // StyleId is filled only when nothing set it, so an existing value is kept.
            if (txtCount.StyleId == null)
                txtCount.StyleId = "txtCount";
            txtCount.ValueChanged += txtCount_ValueChanged;
            txtCount.SetBinding(SfNumericTextBox.ValueProperty, new Binding("ItemCount"));          
            ctrl_pc.Children.Add(txtCount);
            // Spans columns 1–2 of row 2, to the right of the unit label.
            grid.Children.Add(ctrl_pc, 1, 3, 2, 3);

            var btnDelete = new Forms9Patch.StateButton()
            {
                Alignment = TextAlignment.Start,
                BackgroundColor = Xamarin.Forms.Color.Accent,
                CommandParameter = "cart",
                DefaultState = new Forms9Patch.ButtonState()
                {
                    FontFamily= "Medium",
                    HasTightSpacing = true,
                    HorizontalTextAlignment = TextAlignment.Start,
                    IconImage = new Forms9Patch.Image()
                    {
                        HeightRequest = 30,
                        Source = (Xamarin.Forms.ImageSource)((IMarkupExtension)new ImageMultiResourceExtension()
                            { Source = "LanneVan.Resources.Images.trash" }).ProvideValue(null),
                        TintColor = Color.FromHex("#e8edf2")
                    },
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                    TextColor = Color.FromHex("#90a4ae")
                },
                HorizontalTextAlignment = TextAlignment.Start,
                Orientation = Xamarin.Forms.StackOrientation.Vertical,
                ToggleBehavior = false,                
                HeightRequest = 40, WidthRequest = 40,
                TrailingImage = true
            };
            // Spanning all three rows of the fixed 50-wide column keeps the 40x40 button beside
            // the whole card.
            Grid.SetRowSpan(btnDelete, 3);
            Grid.SetColumn(btnDelete, 3);
            // The handler gets this button as sender, with CommandParameter "cart" on it.
            btnDelete.Clicked+=btnDeleteItemFromList;
            grid.Children.Add(btnDelete);

            var result = new Frame()
            {                
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5,
                HasShadow = false,
                Content = grid
            };
            // Attaching the scope to the returned Frame is what makes the registration above apply
            // to this card.
            NameScope.SetNameScope(result, nameScope);
            return (object)result;
        }

    }
}
