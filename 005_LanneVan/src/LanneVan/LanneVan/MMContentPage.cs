/*
 * A content page whose back button can be redirected. When EnableBackButtonOverride is true and
 * CustomBackButtonAction is set, OnBackButtonPressed runs the action and returns true to consume
 * the press; otherwise the base handling decides.
 */
using System;
using Xamarin.Forms;

namespace LanneVan
{
    public class MMContentPage : ContentPage
    {
        public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(MMContentPage), false);

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        public Action CustomBackButtonAction { get; set; }

        protected override bool OnBackButtonPressed()
        {
            if (EnableBackButtonOverride && CustomBackButtonAction != null)
            {
                CustomBackButtonAction.Invoke();
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
