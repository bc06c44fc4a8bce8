/*
 * Shows a list of categories on a Xamarin.Forms page and, when one is picked, hands the choice
 * back to the object that opened the page, then leaves the page. The constructor stores the title,
 * list and parent, resolves the shown title, builds each list cell in code and subscribes to a
 * "Product" or "Stream" message based on that title. When such a message arrives, UpdateModel
 * refills the list with the parent page's child categories. ModelChanged branches on the parent's
 * runtime type to decide where the selection is stored and whether a "ProductChange" or
 * "StreamChange" message is sent.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        /// <summary>
        /// This public field hides the page's Title property, so the navigation bar text is set
        /// separately through base.Title in the constructor.
        /// </summary>
        public string Title = null;
        public List<BaseCategoryModel> ListCategories = null;
        /// <summary>
        /// The runtime type of this object drives the behaviour of ModelChanged and UpdateModel: a
        /// Boolean, one of the two category filter pages, or the selection page.
        /// </summary>
        public object ParentObject = null;

        public StreamAndProductFilterBuilder(string title, List<BaseCategoryModel> listCategories, object parent)
        {
            Title = title;
            ListCategories = listCategories;
            ParentObject = parent;

            // The XAML-generated fields such as ListViewCategories are only usable after this
            // call, so every step that touches the list must come after it.
            this.InitializeComponent();

            // A localized value replaces the passed title when Language has one; otherwise the
            // title given by the caller is kept.
            this.Title = Language.HasValue(proj, subSection) ? Language.GetValue(proj, subSection) : this.Title;
            base.Title = this.Title;
            this.DataTemplate = new ProductAndStreamTemplateSelector();            

            // Bindings declared in XAML resolve against this page's own public members.
            this.BindingContext = this;
            this.ListViewCategories.ItemsSource = this.ListCategories;
            // Clearing the selection means no item starts out highlighted or counted as chosen.
            this.ListViewCategories.SelectedItem = null;
           
            // The title is compared with the localized product label, or with "Products" if there
            // is none; for example, a page titled "Products" with no localized value subscribes to
            // the "Product" message. A title matching neither label leads to no subscription.
            if(String.Equals(this.Title, Language.GetValue(proj, subSection) == null ? "Products" : Language.GetValue(proj, subSection)))
                MessagingCenter.Subscribe<ProductCategoryFilterPage>(this, "Product", (sender) =>
                {
                    // UpdateModel checks the parent's type and title itself, so a message from an
                    // unrelated product page leaves this list unchanged.
                    this.UpdateModel();
                });
            
            else if(String.Equals(this.Title, AppResources.lblStreams))
                MessagingCenter.Subscribe<StreamCategoryFilterPage>(this, "Stream", (sender) =>
                {
                    this.UpdateModel();
                });

            // The factory runs once per cell, so each row gets its own frame, grid, images and
            // label.
            this.ListViewCategories.ItemTemplate = new DataTemplate(this.CreateCategoryItem);
        }

        /// <summary>
        /// Builds a two-row grid, with an 80-unit row for the icons and a 40-unit row for the name,
        /// inside a frame; "CategoryIcon" and "Name" bind to the category the cell shows.
        /// </summary>
        View CreateCategoryItem()
        {
            Frame frameInList = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false
            };
            // A dynamic resource lets the background follow theme changes after the cell is
            // created.
            frameInList.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            StackLayout stIcons = new StackLayout();
            Grid.SetRow(stIcons, 0);

            Tellenex.Xam.Controls.TintedImage iconWithCheck = new Tellenex.Xam.Controls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75
            };

            // The same converter is given "False" here and "True" for the second image, so
            // CategoryIcon decides which of the two images is visible.
            iconWithCheck.SetBinding(VisualElement.IsVisibleProperty, new Binding("CategoryIcon", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "False"));
            iconWithCheck.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null);
            iconWithCheck.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
            iconWithCheck.WidthRequest = 75;

            stIcons.Children.Add(iconWithCheck);

            Tellenex.Xam.Controls.Image icon = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75
            };

            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding("CategoryIcon", converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
            // This image's source also comes from CategoryIcon, passed through the "FromResource"
            // converter.
            icon.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("CategoryIcon", converter: (IValueConverter)Application.Current.Resources["FromResource"]));
            icon.WidthRequest = 75;

            stIcons.Children.Add(icon);

            grid.Children.Add(stIcons);

            Tellenex.Xam.Controls.Label txtTitle = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.HeightAndFontWithReferenceFontSize,
                FontFamily = "Medium",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(txtTitle, 1);

            txtTitle.SetBinding(Label.TextProperty, new Binding("Name"));

            grid.Children.Add(txtTitle);

            frameInList.Content = grid;
            return frameInList;
        }

        /// <summary>
        /// The selected item is cast with "as", so an item that is not a BasicModel gives null
        /// here.
        /// </summary>
        void ModelChanged(object sender, EventArgs e) 
        {
            BasicModel model = this.ListViewCategories.SelectedItem as BasicModel;
            if(this.ParentObject is System.Boolean)
            {
                // With a Boolean parent, the choice goes into ProductsSelected or StreamsSelected,
                // depending on whether the title matches the products or the streams label.
                if(this.Title == AppResources.lblProducts)
                {
                    ((FilterPageBaseModel)BaseModel).ProductsSelected = model;
                }
                else if(this.Title == AppResources.lblStreams)
                {
                    ((FilterPageBaseModel)BaseModel).StreamsSelected = model;
                }

                // An Id of 0 resets both selections: ids are zeroed, parents emptied, and each
                // change message is sent before its selection is set to null, because calling
                // ToString on null would throw.
                if(model.Id == 0)
                {
                    ((BasicModel)((FilterPageBaseModel)BaseModel).ProductsSelected).Id = 0;
                    ((BasicModel)((FilterPageBaseModel)BaseModel).StreamsSelected).Id = 0;
                    ((BasicModel)((FilterPageBaseModel)BaseModel).ProductsSelected).Parents = new List<int>();
                    ((BasicModel)((FilterPageBaseModel)BaseModel).StreamsSelected).Parents = new List<int>();
                    MessagingCenter.Send(((FilterPageBaseModel)BaseModel).ProductsSelected.ToString(), "ProductChange");
                    ((FilterPageBaseModel)BaseModel).ProductsSelected = null;
                    MessagingCenter.Send(((FilterPageBaseModel)BaseModel).StreamsSelected.ToString(), "StreamChange");
                    ((FilterPageBaseModel)BaseModel).StreamsSelected = null;
                }
            }
            else if(this.ParentObject is ProductCategoryFilterPage)
            {       MessagingCenter.Send(((ProductCategoryFilterPage)this.ParentObject).Model.ToString(), "ProductChange");
            }
            else if(this.ParentObject is StreamCategoryFilterPage)
            {
                // For either filter page, the message carries the parent's own Model text rather
                // than the item that was picked.
                MessagingCenter.Send(((StreamCategoryFilterPage)this.ParentObject).Model.ToString(), "StreamChange");
            }
            else if(this.ParentObject is ProductsAndStreamsSelectionPage)
            {
                // The pick becomes the global product search filter, its parent list is emptied,
                // and the change is then broadcast.
                LocalConfiguration.SearchFilters.Product = model;
                LocalConfiguration.SearchFilters.Product.Parents = new List<int>();
                MessagingCenter.Send(LocalConfiguration.SearchFilters.Product.ToString(), "ProductChange");
            }
            else if(this.ParentObject is StreamCategoryFilterPage)
            {
                LocalConfiguration.SearchFilters.Stream = model;
                LocalConfiguration.SearchFilters.Stream.Parents = new List<int>();
                MessagingCenter.Send(LocalConfiguration.SearchFilters.Stream.ToString(), "StreamChange");
            }

            // Runs after every branch; the task is not awaited, so the handler returns before the
            // pop finishes.
            Navigation.PopAsync();            
        }

        /// <summary>
        /// Refills the list from the parent's Model.Childs only when the parent is a filter page
        /// whose Title equals this one; otherwise nothing changes. The selection is cleared so no
        /// item from the old list stays selected.
        /// </summary>
        public void UpdateModel()
        {
            if(this.ParentObject is ProductCategoryFilterPage && String.Equals(((ProductCategoryFilterPage)this.ParentObject).Title, this.Title))
            {
                this.ListCategories = ((ProductCategoryFilterPage)this.ParentObject).Model.Childs;
                this.ListViewCategories.ItemsSource = this.ListCategories;
                this.ListViewCategories.SelectedItem = null;
            }
            else if(this.ParentObject is StreamCategoryFilterPage && String.Equals(((StreamCategoryFilterPage)this.ParentObject).Title, this.Title))
            {
                this.ListCategories = ((StreamCategoryFilterPage)this.ParentObject).Model.Childs;
                this.ListViewCategories.ItemsSource = this.ListCategories;
                this.ListViewCategories.SelectedItem = null;
            }
        }
    }
}
