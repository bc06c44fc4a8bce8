/*
 * Marks an SfComboBoxCustom valid once an item is selected. OnAttachedTo keeps the control for the
 * SelectionChanged handler, which writes the outcome to this behavior's IsValid and the control's
 * IsValid. OnDetachingFrom removes the handler.
 */
using LanneVan.CustomControls;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace LanneVan.Behaviors
{
    public class SfComboValidationBehavior : Behavior<SfComboBoxCustom>
    {
        private SfComboBoxCustom control;

        /// <summary>
        /// Registering through a read-only key leaves only the private setter able to change
        /// IsValid. Bindings can read it, and it starts false.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(SfComboValidationBehavior), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(SfComboBoxCustom bindable)
        {
            control = bindable;

            bindable.SelectionChanged += HandleSelectionChanged;
            
            base.OnAttachedTo(bindable);
          
        }

        protected override void OnDetachingFrom(SfComboBoxCustom bindable)
        {
            bindable.SelectionChanged -= HandleSelectionChanged;
            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// The handler reads the control saved at attach time rather than the sender argument.
        /// </summary>
        private void HandleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With a starting value of false, only SelectedIndex >= 0 turns both flags true. For
            // example, index 2 sets both true and -1 leaves both false.
            IsValid = false;
            control.IsValid = false;
            
            if (control.SelectedIndex >= 0)
            {
                IsValid = true;
                control.IsValid = true;
            }
                
       }
    }

  
}
