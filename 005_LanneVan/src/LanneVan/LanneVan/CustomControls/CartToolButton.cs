/*
 * Gives a ToolButton the same cart-state icon logic as the image button version. A new ProductID
 * triggers a scan of App.Cart.Items that picks the in-cart or add icon. Page messages named
 * "cart_add", "cart_delete" and "cart_clear" then adjust the icon when the cart changes. All
 * Source updates go through Device.BeginInvokeOnMainThread. Positive product IDs take part in
 * matching and the lookup, while "cart_clear" resets every instance.
 */
using System;
using System.Linq;
using Tellenex.Xam.Controls;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class MMCartToolButton : ToolButton
    {
        /// <summary>
        /// A default of 0 means no lookup happens until a positive ID is bound. The propertyChanged
        /// callback runs on each later change.
        /// </summary>
        public static readonly BindableProperty ProductIDProperty = BindableProperty.Create(
            propertyName: "ProductID", returnType: typeof(Int32), declaringType: typeof(MMCartToolButton), defaultValue: 0,
            defaultBindingMode: BindingMode.OneWay, propertyChanged: OnCommandParameterChanged);

        private static void OnCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (MMCartToolButton)bindable;
            obj.CheckIfIAdded();
        }

        public int ProductID
        {
            get { return (int)GetValue(ProductIDProperty); }
            set { SetValue(ProductIDProperty, value); }
        }

        public MMCartToolButton()
        {
            // Each Unsubscribe removes any earlier registration of this instance for that message,
            // so a message is handled once. The <Page, int> types limit delivery to Page senders
            // with an int payload.
            MessagingCenter.Unsubscribe<Page, int>(this, "cart_add");
            MessagingCenter.Subscribe<Page, int>(this, "cart_add", (sender, ProdID) =>
            {
                CheckIfIAdded(ProdID);
            });

            MessagingCenter.Unsubscribe<Page, int>(this, "cart_delete");
            MessagingCenter.Subscribe<Page, int>(this, "cart_delete", (sender, ProdId) =>
            {
                CheckIDeleted(ProdId);
            });

            MessagingCenter.Unsubscribe<Page, int>(this, "cart_clear");
            // Resets unconditionally and ignores the payload, so every instance shows the add icon
            // afterwards.
            MessagingCenter.Subscribe<Page, int>(this, "cart_clear", (sender, ProdId) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.add_shopping_cart_128px");
                });
            });
        }

        /// <summary>
        /// The in-cart icon is set only when the added ID equals ProductID. Other IDs leave Source
        /// untouched, including when it already shows in-cart.
        /// </summary>
        void CheckIfIAdded(int AddedProductId)
        {
            if (ProductID > 0)
            {
                try
                {
                    if (ProductID == AddedProductId)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.in_cart_128px");
                        });
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Reverses the add case for the same ID only. Example: deleting 15 resets a button bound
        /// to 15 and leaves one bound to 16 unchanged.
        /// </summary>
        void CheckIDeleted(int DeletedItemID)
        {
            if (this.ProductID > 0)
            {
                try
                {
                    if (ProductID == DeletedItemID)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.add_shopping_cart_128px");
                        });
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Unlike the message handlers, this re-derives the icon from the cart contents, so it
        /// covers both outcomes. A ProductID of 0 or below skips it entirely.
        /// </summary>
        void CheckIfIAdded()
        {
            if (this.ProductID > 0)
            {
                try
                {
                    // Any matching item yields the in-cart icon, whether the cart holds one or
                    // several with this ID.
                    if ((from x in App.Cart.Items where x.ID == this.ProductID select x).ToList().Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.in_cart_128px");
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.add_shopping_cart_128px");
                        });
                    }
                }
                catch (Exception e)
                {
                }
            }
        }
    }
}
