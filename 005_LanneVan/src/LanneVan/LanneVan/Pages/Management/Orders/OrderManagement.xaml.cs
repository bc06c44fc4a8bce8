using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// Learn more about making custom code visible in the Xamarin.Forms previewer
// by visiting https://aka.ms/xamarinforms-previewer
namespace LanneVan.Pages.Management.Orders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderManagement : ContentPage
    {
        #region Singleton

        /// <summary>
        /// Bu sayfanın model sınıfıdır.
        /// </summary>
        private AdminOrderListModelView orderView;

        /// <summary>
        /// Alt butonlardan sıralama seçeneğine tıklandığı zaman açılan popup pane için veri listesini
        /// kontrol etmeye yarayan veri.
        /// </summary>
        private SortItem sortData { get; set; }

        /// <summary>
        /// Alt butonlardan filtreleme seçeneğine tıklandığı zaman açılan popup pane için veri listesini
        /// kontrol etmeye yarayan veri.
        /// </summary>
        private FilterItem resFilter { get; set; }

        /// <summary>
        /// Siparişlere filtreleme uygulamak için kullanılan filter sınıfı
        /// </summary>
        private OrderFilterModel Filter { get; set; }

        /// <summary>
        /// Siparişlere sıralama uygulamak için kullanılan sort sınıfı
        /// </summary>
        private SortRequest sortModel = new SortRequest();

        /// <summary>
        /// Sipariş listesi için uygulanabilecek sıralama seçenekleri listesi
        /// </summary>
        private List<SortItem> sortList = new List<SortItem>();

        /// <summary>
        /// Sentinel bayrağı
        /// </summary>
        private bool IsLoaded = false;

        #endregion

        #region Controls

        /// <summary> Sipariş filtreleme seçeneği </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ToolButton btnFilter;

        /// <summary> Boş bir liste halinde filtrelenmiş siparişler için görünecek olan label </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Tellenex.Xam.Controls.Label lblEmptyOrderFilter;

        /// <summary> Sipariş sıralama seçeneği </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ToolButton btnSort;

        /// <summary> Tüm siparişler label'ı </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Tellenex.Xam.Controls.Label lblEmpty;

        /// <summary> Sipariş listesi </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private SfListView lstOrders;

        /// <summary> Filtreleme seçeneklerinin bulunduğu alt bar </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Grid pnlSearchFrame;

        /// <summary> Arama kutusu </summary>
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Tellenex.Xam.Controls.ExtendedSearchBar filterText;
        private SearchBar searchBar;

        #endregion

        #region UI Events

        public OrderManagement()
        {
            InitializeComponent();
            orderView = new AdminOrderListModelView(false);
            this.BindingContext = orderView;
            this.lstOrders.SelectionChanged += LstOrders_SelectionChanged;
        }

        /// <summary>
        /// Listede siparişlerden birine tıklandığı zaman çalışır.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        private async void LstOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var item = (OrderModel)lstOrders.SelectedItem;

            await Navigation.PushAsync(new OrderDetails(item.ID));
            lstOrders.SelectedItems.Clear();
        }

        /// <summary>
        /// Sayfa ekrana geldikten sonra çalışır.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();


            if (IsLoaded == false)
            {
                await LoadData();
                IsLoaded = false;
            }
        }

        #endregion

        #region Data Loading*

        /// <summary>
        /// Listedeki siparişleri günceller. Aynı zamanda dropdown listedeki değerleri yükler.
        /// </summary>
        /// <returns>Task</returns>
        private async Task LoadData()
        {
            sortList = Utils.GetSortableFields(typeof(OrderModel));
            if (sortData != null)
            {
                sortModel = new SortRequest
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };

                orderView.SortData = sortModel;
            }
            else
            {
                foreach (var item in sortList)
                {
                    if (item.IsDefault == true)
                    {
                        sortModel = new SortRequest
                        {
                            ID = item.ID,
                            FieldName = item.FieldName,
                            IsDescending = item.IsDescending
                        };

                        orderView.SortData = sortModel;
                        sortData = item;
                        break;
                    }
                }
            }

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            orderView.OrderStatus = OrderStatus.All;
            await orderView.RefreshData(false);

            if (orderView.Items.Count() == 0)
            {
                this.lblEmpty.IsVisible = true;
                this.lstOrders.IsVisible = false;
            }
            else
            {
                this.lblEmpty.IsVisible = false;
                this.lstOrders.IsVisible = true;
            }
            await activity.Cancel();

        }

        #endregion

        #region Arama İşlemleri*

        #region btnFilter_Clicked

        /// <summary>
        /// Filtreleme butonuna tıklandığı zaman çalışır.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            await btnOpenFilterClickedAsync(new object(), new EventArgs());
        }

        /// <summary>
        /// Filtreleme butonuna tıklandığı zaman çalışır. Kontrolün içerisine databind'lı verileri alıp yükler.
        /// Kullanıcın seçim yapması için gerekli şartları sağlar.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        /// <returns>Task</returns>
        private async Task btnOpenFilterClickedAsync(Object sender, EventArgs e)
        {

            List<FilterItem> filterList = new List<FilterItem>
            {
                new FilterItem()
                {
                    ID = (int) OrderStatus.PaymentWaiting,
                    Text = MultiLanguage.Translate("Payment Waiting")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Processing,
                    Text = MultiLanguage.Translate("Processing")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.RequestedCredit,
                    Text = MultiLanguage.Translate("Requested Credit")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.PaymentFailure,
                    Text = MultiLanguage.Translate("Payment Failure")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Fraud,
                    Text = MultiLanguage.Translate("Fraud")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.ProductsPreparing,
                    Text = MultiLanguage.Translate("Products Preparing")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Shipped,
                    Text = MultiLanguage.Translate("Shipped")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Returned,
                    Text = MultiLanguage.Translate("Returned")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Delivered,
                    Text = MultiLanguage.Translate("Delivered")
                },
                new FilterItem()
                {
                    ID = (int) OrderStatus.Complete,
                    Text = MultiLanguage.Translate("Complete")
                },

            };
            if (resFilter != null)
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(
                filterList, resFilter.ID,
                MultiLanguage.Translate("Filter"),
                true,
                MultiLanguage.Translate("None"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(
                filterList, 0,
                MultiLanguage.Translate("Filter"),
                true,
                MultiLanguage.Translate("None"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"));
            }

            if (resFilter != null)
            {
                Filter = new OrderFilterModel();
                if (resFilter.ID > 0)
                {

                    Filter.StatusID = resFilter.ID;
                    await ApplyOrderFilters();

                    if (orderView.Items.Count == 0)
                    {
                        this.lblEmpty.IsVisible = false;
                        this.lblEmptyOrderFilter.IsVisible = true;
                        this.lstOrders.IsVisible = false;
                    }
                    else
                    {
                        this.lblEmpty.IsVisible = false;
                        this.lblEmptyOrderFilter.IsVisible = false;
                        this.lstOrders.IsVisible = true;
                    }
                }
                else
                {
                    Filter = null;
                    await ApplyOrderFilters();

                    if (orderView.Items.Count == 0)
                    {
                        this.lblEmptyOrderFilter.IsVisible = false;
                        this.lblEmpty.IsVisible = true;
                        this.lstOrders.IsVisible = false;
                    }
                    else
                    {
                        this.lblEmptyOrderFilter.IsVisible = false;
                        this.lblEmpty.IsVisible = false;
                        this.lstOrders.IsVisible = true;
                    }
                }
            }
        }

        #endregion
        #region btnSort_Clicked

        /// <summary>
        /// Sıralama butonuna tıklandığı zaman çalışır.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        /// <summary>
        /// Sıralama butonuna tıklandığı zaman çalışır. Kontrolün içerisine databind'lı verileri alıp yükler.
        /// Kullanıcın seçim yapması için gerekli şartları sağlar.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        private async void DoSort(Object sender, EventArgs e)
        {
            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"),
                MultiLanguage.Translate("Button.Ascending"),
                MultiLanguage.Translate("Button.Descending")
                );

            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = resPopUpEdit;
                sortModel = new SortRequest
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };
                await ApplyOrderFilters();

                if (sortData.Text == "Order Status" && sortData.IsDescending == false)
                {
                    this.btnSort.Icon = ToolIcon.SortDate;
                }
                else if (sortData.Text == "Order Status" && sortData.IsDescending == true)
                {
                    this.btnSort.Icon = ToolIcon.SortDateDesc;
                }
                else if (sortData.Text == "Total Amount" && sortData.IsDescending == false)
                {
                    this.btnSort.Icon = ToolIcon.SortAmount;
                }
                else if (sortData.Text == "Total Amount" && sortData.IsDescending == true)
                {
                    this.btnSort.Icon = ToolIcon.SortAmountDesc;
                }
                else
                {
                    this.btnSort.Icon = ToolIcon.Sort;
                }
                await Loader.Cancel();
            }
        }

        #endregion

        /// <summary>
        /// Filtreleme uygulamaya yardımcı metotlar.
        /// </summary>
        /// <returns>Task</returns>
        private async Task ApplyOrderFilters()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            orderView.SortData = sortModel;

            if (Filter != null)
            {
                orderView.Filter = Filter;
            }
            else
            {
                orderView.Filter = null;
            }
            await orderView.RefreshData(false);
            await activity.Cancel();
        }

        /// <summary>
        /// Search Bar üzerindeki metin her değiştiğinde çalışır.
        /// </summary>
        /// <param name="sender">Event tetiklenen nesne</param>
        /// <param name="e">Event argümanları</param>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstOrders.DataSource != null)
            {
                lstOrders.DataSource.Filter = SearchItems;
                lstOrders.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Öğelerin aranıp aranmadığının denetlendiği metot.
        /// </summary>
        /// <param name="obj">Arama uygulanacak obje</param>
        /// <returns>Search Bar boşsa veya öğe aranan metni içeriyorsa true, aksi halde false</returns>
        private bool SearchItems(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }
            var item = obj as OrderModel;

            if (MultiLanguage.Translate(item.OrderStatus).ToLower().Contains(searchBar.Text.ToLower())
                || item.TransactionCode.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            if (((!string.IsNullOrEmpty(item.CustomerName) && ((item.CustomerName.ToLower()).Contains(searchBar.Text.ToLower())))))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
