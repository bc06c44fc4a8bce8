/*
 * Keeps a numeric text box's validity in step with its value: a value above zero is valid, while
 * zero, a negative number or null is invalid. Each check writes the same result to the behavior's
 * read-only IsValid, to the control's own IsValid, and to the control's error border, which shows
 * when invalid. The result is recomputed from the ValueChanged event and from PropertyChanged for
 * the Value property. Both are subscribed in OnAttachedTo and removed in OnDetachingFrom, and the
 * control field holds the attached box between those calls.
 */
using System.ComponentModel;
using LanneVan.CustomControls;
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;

namespace LanneVan.Behaviors
{
    public class ExtendedSfNumericTextBoxValidator : Behavior<ExtendedSfNumericTextBox>
    {
        /// <summary>
        /// Set on attach so the handlers can update the control's own IsValid as well as this
        /// behavior's.
        /// </summary>
        private ExtendedSfNumericTextBox control;

        /// <summary>
        /// Read-only bindable property: only the private setter, through this key, can change it.
        /// It starts false, so the behavior reports invalid until a value has been checked.
        /// </summary>
        private static readonly BindablePropertyKey IsValidPropertyKey = BindableProperty.CreateReadOnly(nameof(IsValid), typeof(bool), typeof(ExtendedSfNumericTextBoxValidator), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(ExtendedSfNumericTextBox bindable)
        {
            control = bindable;

            bindable.ValueChanged += Bindable_ValueChanged;

            bindable.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// The value is turned into text and parsed back as a double. Example: 3.5 gives valid with
        /// the border hidden; 0 or -2 gives invalid with the border shown; null is invalid without
        /// parsing.
        /// </summary>
        private void Bindable_ValueChanged(object sender, ValueEventArgs e)
        {
            if (e.Value != null)
            {
                if (double.Parse(e.Value.ToString()) > 0)
                {
                    IsValid = true;
                    control.IsValid = true;
                  (sender as  ExtendedSfNumericTextBox).IsBorderErrorVisible = false;

                }
                else
                {
                    IsValid = false;
                    control.IsValid = false;
                    (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = true;
                }
                
            }
            else
            {
                IsValid = false;
                control.IsValid = false;
                (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = true;
            }
        }

        /// <summary>
        /// Judges only whether the new text is non-empty, not whether it is a positive number, so
        /// "0" counts as valid here.
        /// </summary>
        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                IsValid = true;
                control.IsValid = true;
                (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = false;
            }
            else
            {
                IsValid = false;
                control.IsValid = false;
                (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = true;

            }
		}

        /// <summary>
        /// Removes both handlers added in OnAttachedTo, so value changes on the detached control no
        /// longer update this behavior.
        /// </summary>
        protected override void OnDetachingFrom(ExtendedSfNumericTextBox bindable)
        {
		    bindable.ValueChanged -= Bindable_ValueChanged;

           (bindable as ExtendedSfNumericTextBox).PropertyChanged -= OnPropertyChanged;
        }

        /// <summary>
        /// Runs on every property change; the name test limits the work to Value changes, and the
        /// null test skips it before a control is attached. It applies the same rule as
        /// Bindable_ValueChanged but reads the value from the control instead of the event
        /// arguments.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ExtendedSfNumericTextBox.ValueProperty.PropertyName && control!=null)
            {
                if (control.Value != null)
                {
                    if (double.Parse(control.Value.ToString()) > 0)
                    {
                        IsValid = true;
                        control.IsValid = true;
                        (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = false;

                    }
                    else
                    {
                        IsValid = false;
                        control.IsValid = false;
                        (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = true;
                    }

                }
                else
                {
                    IsValid = false;
                    control.IsValid = false;
                    (sender as ExtendedSfNumericTextBox).IsBorderErrorVisible = true;
                }

            }
            
        }
    }
}
