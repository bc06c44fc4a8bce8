/*
 * Builds a Xamarin.Forms label whose Text is the concatenation of ten bindable string slots,
 * Value1 through Value10, in that order. Each slot is a BindableProperty wrapped by a CLR
 * property, so bindings and direct assignments both reach the same store. All ten properties share
 * one static change handler, which rebuilds Text from every slot. Text assigned directly stays
 * only until a slot next changes, because the handler then overwrites it.
 */
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    /// <summary>
    /// Use it like a Label, but feed it pieces through the Value properties rather than through
    /// Text.
    /// </summary>
    public class MultiLabel : Label
    {
        #region Properties...

        /// <summary>
        /// Each Value property reads and writes only through GetValue and SetValue, so setting it
        /// in code raises the same change callback as a binding update.
        /// </summary>
        public string Value1
        {
            get { return (string)GetValue(Value1Property); }
            set { SetValue(Value1Property, value); }
        }

        public string Value2
        {
            get { return (string)GetValue(Value2Property); }
            set { SetValue(Value2Property, value); }
        }

        public string Value3
        {
            get { return (string)GetValue(Value3Property); }
            set { SetValue(Value3Property, value); }
        }

        public string Value4
        {
            get { return (string)GetValue(Value4Property); }
            set { SetValue(Value4Property, value); }
        }

        public string Value5
        {
            get { return (string)GetValue(Value5Property); }
            set { SetValue(Value5Property, value); }
        }

        public string Value6
        {
            get { return (string)GetValue(Value6Property); }
            set { SetValue(Value6Property, value); }
        }

        public string Value7
        {
            get { return (string)GetValue(Value7Property); }
            set { SetValue(Value7Property, value); }
        }

        public string Value8
        {
            get { return (string)GetValue(Value8Property); }
            set { SetValue(Value8Property, value); }
        }

        public string Value9
        {
            get { return (string)GetValue(Value9Property); }
            set { SetValue(Value9Property, value); }
        }

        /// <summary>
        /// Value10 is the last slot, and its text always goes at the end of the combined Text.
        /// </summary>
        public string Value10
        {
            get { return (string)GetValue(Value10Property); }
            set { SetValue(Value10Property, value); }
        }

        #endregion


        #region Functions...

        /// <summary>
        /// Every slot defaults to string.Empty and binds OneWay from source to label, so the label
        /// never pushes edits back into the source. The callback runs when a slot's value changes,
        /// so an untouched label keeps whatever Text it was given until a slot is first set.
        /// </summary>
        public static readonly BindableProperty Value1Property = BindableProperty.Create(propertyName: nameof(Value1), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value2Property = BindableProperty.Create(propertyName: nameof(Value2), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value3Property = BindableProperty.Create(propertyName: nameof(Value3), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        /// <summary>
        /// The settings match the other slots, and only the name differs, so the slots behave the
        /// same way.
        /// </summary>
        public static readonly BindableProperty Value4Property = BindableProperty.Create(propertyName: nameof(Value4), returnType: typeof(string),
                                                               declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                               defaultBindingMode: BindingMode.OneWay,
                                                               propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value5Property = BindableProperty.Create(propertyName: nameof(Value5), returnType: typeof(string),
                                                                       declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                       defaultBindingMode: BindingMode.OneWay,
                                                                       propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value6Property = BindableProperty.Create(propertyName: nameof(Value6), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value7Property = BindableProperty.Create(propertyName: nameof(Value7), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value8Property = BindableProperty.Create(propertyName: nameof(Value8), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        public static readonly BindableProperty Value9Property = BindableProperty.Create(propertyName: nameof(Value9), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);
        /// <summary>
        /// Adding an eleventh slot takes a new property, a new field registered with
        /// OnValueChanged, and a new term in the concatenation, or that slot never appears in Text.
        /// </summary>
        public static readonly BindableProperty Value10Property = BindableProperty.Create(propertyName: nameof(Value10), returnType: typeof(string),
                                                                        declaringType: typeof(MultiLabel), defaultValue: string.Empty,
                                                                        defaultBindingMode: BindingMode.OneWay,
                                                                        propertyChanged: OnValueChanged);

        /// <summary>
        /// The handler ignores oldValue and newValue and reads all ten current values, so the
        /// result does not depend on which slot fired or in what order the slots were set.
        /// </summary>
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast cannot fail for these properties, since each is registered with
            // declaringType MultiLabel and the handler is attached only to them.
            var label = (MultiLabel)bindable;
            // C# string concatenation treats a null slot as empty, so clearing a binding to null
            // drops that piece without throwing. For example, Value1 "Total: ", Value2 "42" and
            // Value3 " km", with the other slots at their default, give the Text "Total: 42 km".
            // There is no separator, so any spacing must be part of the values themselves.
            label.Text = label.Value1 + label.Value2 + label.Value3 + label.Value4 + label.Value5 + label.Value6 + label.Value7 + label.Value8 + label.Value9 + label.Value10;
        }


        #endregion
    }
}
