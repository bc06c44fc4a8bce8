/*
 * Builds the filter page's view tree in code: a two-column grid whose star-sized top row holds
 * four hint labels and seven filter panels, all in the same cell and all created hidden, and whose
 * 40-unit bottom row holds the Cancel and Apply buttons. Each panel is a Frame wrapping a
 * three-column SfListView whose normal and selected item templates come from paired template
 * classes. CreateFilterPanel adds its panel to the main grid, while InitializeComponent adds the
 * labels and buttons itself.
 */
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        Tellenex.Xam.Controls.Label lblNoModels;
        Tellenex.Xam.Controls.Label lblNoSubModels;
        Tellenex.Xam.Controls.Label lblNoBrandSubModels;
        Tellenex.Xam.Controls.Label lblNoPartType;
        Frame pnlCategory;
        SfListView lstCategories;
        Frame pnlPartType;
        SfListView lstPartTypes;
        Frame pnlBrand;
        SfListView lstBrands;
        Frame pnlModel;
        SfListView lstModels;
        Frame pnlSubModel;
        SfListView lstSubModels;
        Frame pnlQuality;
        SfListView lstQualities;
        Frame pnlStatus;
        SfListView lstStatus;
        Tellenex.Xam.Controls.Button btnSave;
        Tellenex.Xam.Controls.Button btnCancel;

        #region Layout

        void InitializeComponent()
        {
            NavigationPage.SetHasBackButton(this, false);

            var grdMain = new Grid { Padding = new Thickness(5) };
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grdMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grdMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            lblNoModels = CreateHintLabel("lblNoModels", 16, "Label.NoSelectedBrandModel");
            grdMain.Children.Add(lblNoModels);
            lblNoSubModels = CreateHintLabel("lblNoSubModels", 18, "Label.NoSelectedModelSubModel");
            grdMain.Children.Add(lblNoSubModels);
            lblNoBrandSubModels = CreateHintLabel("lblNoBrandSubModels", 18, "Label.NoSelectedBrandSubModel");
            grdMain.Children.Add(lblNoBrandSubModels);
            lblNoPartType = CreateHintLabel("lblNoPartType", 18, "Label.NoSelectedCategoryPartType");
            grdMain.Children.Add(lblNoPartType);

            lstCategories = CreateFilterList("lstCategories", AutoFitMode.None);
            lstCategories.HeightRequest = 120;
            pnlCategory = CreateFilterPanel("pnlCategory", lstCategories, grdMain,
                p => new CategoryItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new CategorySelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstPartTypes = CreateFilterList("lstPartTypes", AutoFitMode.Height);
            pnlPartType = CreateFilterPanel("pnlPartType", lstPartTypes, grdMain,
                p => new PartTypeItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new PartTypeSelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstBrands = CreateFilterList("lstBrands", AutoFitMode.Height);
            pnlBrand = CreateFilterPanel("pnlBrand", lstBrands, grdMain,
                p => new BrandItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new BrandSelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstModels = CreateFilterList("lstModels", AutoFitMode.Height);
            pnlModel = CreateFilterPanel("pnlModel", lstModels, grdMain,
                p => new ModelItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new ModelSelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstSubModels = CreateFilterList("lstSubModels", AutoFitMode.Height);
            pnlSubModel = CreateFilterPanel("pnlSubModel", lstSubModels, grdMain,
                p => new SubModelItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new SubModelSelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstQualities = CreateFilterList("lstQualities", AutoFitMode.Height);
            lstQualities.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            pnlQuality = CreateFilterPanel("pnlQuality", lstQualities, grdMain,
                p => new QualityItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new QualitySelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            lstStatus = CreateFilterList("lstStatus", AutoFitMode.Height);
            pnlStatus = CreateFilterPanel("pnlStatus", lstStatus, grdMain,
                p => new StatusItemTemplate { parentValues = p, root = this }.LoadDataTemplate,
                p => new StatusSelectedItemTemplate { parentValues = p, root = this }.LoadDataTemplate);

            btnSave = CreateActionButton("btnSave", 1, "1", "Button.Apply", btnSave_Clicked);
            grdMain.Children.Add(btnSave);
            btnCancel = CreateActionButton("btnCancel", 0, "2", "Button.Cancel", btnCancel_Clicked);
            grdMain.Children.Add(btnCancel);

            Content = grdMain;
        }

        /// <summary>
        /// Resolves a localization key by invoking MLExtension directly; no service provider is
        /// passed, so it runs outside XAML parsing.
        /// </summary>
        static string Translate(string key)
        {
            return (string)((IMarkupExtension)new MLExtension { Text = key }).ProvideValue(null);
        }

        static Tellenex.Xam.Controls.Label CreateHintLabel(string name, double fontSize, string textKey)
        {
            var label = new Tellenex.Xam.Controls.Label
            {
                StyleId = name,
                Padding = new Thickness(5),
                FontFamily = "Regular",
                FontSize = fontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = Translate(textKey)
            };
            // Hint labels share row 0 with the filter panels and span both columns, so they
            // overlap them in one cell.
            Grid.SetRow(label, 0);
            Grid.SetColumnSpan(label, 2);
            return label;
        }

        static SfListView CreateFilterList(string name, AutoFitMode autoFitMode)
        {
            // SpanCount 3 places three items per row; ItemSize 130 fixes item height only when
            // AutoFitMode is None, as for categories.
            var list = new SfListView
            {
                StyleId = name,
                AutoFitMode = autoFitMode,
                ItemSize = 130,
                ItemSpacing = new Thickness(5),
                Orientation = Syncfusion.ListView.XForms.Orientation.Vertical,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.SingleDeselect,
                LayoutManager = new GridLayout { SpanCount = 3 }
            };
            Grid.SetRow(list, 0);
            return list;
        }

        Frame CreateFilterPanel(string name, SfListView list, Grid main,
            Func<object[], Func<object>> itemLoader, Func<object[], Func<object>> selectedItemLoader)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var panel = new Frame
            {
                StyleId = name,
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false,
                IsVisible = false
            };
            Grid.SetRow(panel, 0);
            Grid.SetColumnSpan(panel, 2);

            // Both templates get the same list, grid, panel and main grid, so either view can
            // reach the surrounding controls.
            list.ItemTemplate = CreateTemplate(itemLoader, list, grid, panel, main);
            list.SelectedItemTemplate = CreateTemplate(selectedItemLoader, list, grid, panel, main);

            grid.Children.Add(list);
            panel.Content = grid;
            main.Children.Add(panel);
            return panel;
        }

        /// <summary>
        /// The loader needs the template itself, so the factory closes over load, which is assigned
        /// right after the template exists; items are built later, once load is set. The loader
        /// receives template, list, grid, panel, main grid and page in that order.
        /// </summary>
        DataTemplate CreateTemplate(Func<object[], Func<object>> createLoader, SfListView list, Grid grid, Frame panel, Grid main)
        {
            Func<object> load = null;
            var template = new DataTemplate(() => load());
            load = createLoader(new object[] { template, list, grid, panel, main, this });
            return template;
        }

        static Tellenex.Xam.Controls.Button CreateActionButton(string name, int column, string parameter, string textKey, EventHandler clicked)
        {
            var button = new Tellenex.Xam.Controls.Button
            {
                StyleId = name,
                CommandParameter = parameter,
                FontSize = 18,
                HeightRequest = 40,
                Text = Translate(textKey)
            };
            // Cancel takes column 0 and Apply column 1 of the bottom row.
            Grid.SetRow(button, 1);
            Grid.SetColumn(button, column);
            button.Clicked += clicked;
            return button;
        }

        #endregion
    }
}
