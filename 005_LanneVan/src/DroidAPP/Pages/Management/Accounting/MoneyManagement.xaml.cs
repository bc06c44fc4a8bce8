/*
 * Manages accounts on a page whose binding context must be an Accounts object. Each row's option
 * button opens a vertical popup of choices. Picking "Remove" for a nonzero ID deletes that
 * account, drops it from the full list and reloads the query. An ID of 0 opens a new AccountForm
 * whatever option is chosen. CreateAccountTemplate builds the row layout in code: it binds name,
 * debit, type flags and location to an account and feeds the row's ID to the option button as its
 * command parameter.
 */
using Tellenex.Xam.Dialogs.Model;
using Tellenex.Xam.Dialogs.ViewModel;
using LanneVan.Models;
using LanneVan.Models.Account;
using LanneVan.Models.Invoice;
using LanneVan.Models.Settings;
using LanneVan.Models.Utils;
using LanneVan.Pages.Management.Forms;
using LanneVan.Pages.Managements.Forms;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Accounting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyManagement : ContentPage
    {
        public MoneyManagement()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because that call is what assigns the XAML-named
            // Dialog element; before it, Dialog would still be null.
            Dialog.ViewModel = new DialogViewModel();
        }

        public void btnListOption_Clicked(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            // The parameter must hold a boxed int, such as the ID bound in CreateAccountTemplate;
            // 0 stands for "no account yet" and is handled below by opening a new form.
            int item = (int)button.CommandParameter;
            var accounts = (Accounts)BindingContext;
            // With no Accounts context the tap is ignored and no popup appears.
            if (accounts == null)
            {

            }
            else
            {
                PopupList modal = null;
                // The callback captures item and accounts, so the chosen option always acts on the
                // row that was tapped. For example, item 7 with "Remove" looks up account 7, while
                // item 0 pushes AccountForm.
                modal = new PopupList(accounts.ListOptions, PopupList.Orientation.Vertical, (option) =>
                {
                    if (item != 0)
                    {
                        var account = accounts.GetByID(item);
                        // Options other than "Remove" on an existing account do nothing except
                        // close the popup below.
                        if (option.Value == "Remove")
                        {

                            // The local list is changed only when Remove reports success, so a
                            // failed removal leaves the displayed data as it was.
                            bool ok = account.Remove();
                            if (ok)
                            {
                                try
                                {
                                    // FullList is changed first, then LoadQuery rebuilds the shown
                                    // results from it. Reversing the order would reload a list
                                    // that still holds the removed account.
                                    accounts.FullList.Remove(account);
                                    accounts.LoadQuery();
                                }
                                catch (Exception ex)
                                {
                                    CatchError(ex);
                                    // Returning here skips both the success alert and the popup
                                    // close below, so after an error the popup stays open.
                                    return;
                                }
                                _ = this.DisplayAlert("Manage Account", "Removed!", "OK");
                            }
                            else
                            {
                                _ = this.DisplayAlert("Manage Account", "Removing failed!", "OK");

                            }

                        }
                    }
                    else
                    {
                        Navigation.PushAsync(new AccountForm());
                    }
                    // Closes the popup for every path that reaches this point, including the
                    // new-form case.
                    _ = Navigation.PopPopupAsync();

                });
                Navigation.PushPopupAsync(modal);
            }
        }

        /// <summary>
        /// Works the same way as btnListOption_Clicked but offers accounts.GroupListOptions. Its
        /// "Remove" path also resolves the ID through accounts.GetByID and edits the same FullList.
        /// </summary>
        public void btnGroupOption_Clicked(object sender, EventArgs e)
        {
            var button = sender as ImageButton;
            int item = (int)button.CommandParameter;
            var accounts = (Accounts)BindingContext;
            if (accounts == null)
            {

            }
            else
            {
                PopupList modal = null;
                modal = new PopupList(accounts.GroupListOptions, PopupList.Orientation.Vertical, (option) =>
                {
                    if (item != 0)
                    {
                        var account = accounts.GetByID(item);
                        if (option.Value == "Remove")
                        {

                            bool ok = account.Remove();
                            if (ok)
                            {
                                try
                                {
                                    accounts.FullList.Remove(account);
                                    accounts.LoadQuery();
                                }
                                catch (Exception ex)
                                {
                                    CatchError(ex);
                                    return;
                                }
                                _ = this.DisplayAlert("Manage Account", "Removed!", "OK");
                            }
                            else
                            {
                                _ = this.DisplayAlert("Manage Account", "Removing failed!", "OK");

                            }

                        }
                    }
                    else
                    {
                        Navigation.PushAsync(new AccountForm());
                    }
                    _ = Navigation.PopPopupAsync();

                });
                Navigation.PushPopupAsync(modal);
            }
        }

        /// <summary>
        /// Builds a row card on a 3×3 grid: a flexible first column, a fixed 100-unit second column
        /// and a 40-unit column for the option button. The three rows hold name and debit, type
        /// labels, and location.
        /// </summary>
        private Frame CreateAccountTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5, 2, 5, 2),
                CornerRadius = 5f,
                HasShadow = false
            };

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(nameLabel);

            object currency;
            // The converter is looked up in page resources first, then in application resources.
            // If neither has "Currency", currency stays null, the as cast gives no converter, and
            // Debit is shown with only the "{0}" format.
            if (!Resources.TryGetValue("Currency", out currency))
            {
                Application.Current.Resources.TryGetValue("Currency", out currency);
            }

            var debitLabel = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(debitLabel, 0);
            // Debit shares row 0 with the name but spans columns 0–1 and is end-aligned, so the
            // amount sits at the right edge across the name's area.
            Grid.SetColumn(debitLabel, 0);
            Grid.SetColumnSpan(debitLabel, 2);
            debitLabel.SetBinding(Label.TextProperty, new Binding("Debit", converter: currency as IValueConverter, stringFormat: "{0}"));
            grid.Children.Add(debitLabel);

            var btnListOption = new Tellenex.Xam.Controls.ToolButton
            {
                StyleId = "btnListOption",
                Padding = new Thickness(5),
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(btnListOption, 0);
            // Spanning all three rows in the last column keeps the 40×40 button vertically centred
            // beside the whole card.
            Grid.SetRowSpan(btnListOption, 3);
            Grid.SetColumn(btnListOption, 2);
            btnListOption.SetValue(Tellenex.Xam.Controls.ToolButton.AspectProperty, Aspect.AspectFit);
            btnListOption.Clicked += btnListOption_Clicked;
            // This ID is the value btnListOption_Clicked casts to int to pick the account.
            btnListOption.SetBinding(ImageButton.CommandParameterProperty, "ID");
            // The image is resolved from an embedded resource by calling the markup extension
            // directly, since no XAML parser supplies a service provider here.
            btnListOption.Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "LanneVan.Resources.Images.color.options_icon_short" }).ProvideValue(null);
            grid.Children.Add(btnListOption);

            // All three type labels occupy row 1, column 0, and each is shown only while its
            // boolean flag is true. If more than one flag is true, the labels overlap in the same
            // cell.
            grid.Children.Add(CreateTypeLabel("IsSupplier", "Supplier"));
            grid.Children.Add(CreateTypeLabel("IsShop", "Shop"));
            grid.Children.Add(CreateTypeLabel("IsReseller", "Reseller"));

            var locationLayout = new StackLayout
            {
                Padding = new Thickness(0, 3, 10, 3),
                HeightRequest = 60,
                Orientation = StackOrientation.Vertical
            };
            // Location takes the bottom row across the first two columns, leaving column 2 to the
            // option button.
            Grid.SetRow(locationLayout, 2);
            Grid.SetColumnSpan(locationLayout, 2);

            var locationRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var provinceLabel = new Label { FontSize = 16, VerticalTextAlignment = TextAlignment.Center };
            provinceLabel.SetBinding(Label.TextProperty, "Provience");
            locationRow.Children.Add(provinceLabel);

            // The fixed single-space label keeps province and bazaar apart, because the row uses
            // zero spacing.
            var separatorLabel = new Label { FontSize = 16, Text = " ", VerticalTextAlignment = TextAlignment.Center };
            locationRow.Children.Add(separatorLabel);

            var bazaarLabel = new Label { FontSize = 16, VerticalTextAlignment = TextAlignment.Center };
            bazaarLabel.SetBinding(Label.TextProperty, "Bazaar");
            locationRow.Children.Add(bazaarLabel);

            locationLayout.Children.Add(locationRow);
            grid.Children.Add(locationLayout);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Returns a label for row 1, column 0 whose visibility is bound to the given boolean path.
        /// </summary>
        private Label CreateTypeLabel(string visibilityPath, string text)
        {
            var label = new Label
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, 0);
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            // The text is produced by MLExtension from the given text rather than used directly,
            // again by calling ProvideValue without a service provider.
            label.Text = (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
            return label;
        }
    }
}
