/*
 * Builds a sort chooser dialog. Its fields come from a given list or, through reflection, from the
 * model's properties marked with SortableAttribute. Field buttons change the chosen field and keep
 * the current direction; the ascending and descending buttons change the direction and keep the
 * field. A label shows both. The starting choice comes from SelectedSort, else a default field,
 * and Apply returns a new SortItem copying the chosen field with the chosen direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tellenex.Xam.Core.Attributes;
using Xamarin.Forms;

namespace Tellenex.Xam.Dialogs.Internals
{
    public class SortPage : DialogPage
    {
        readonly Label lblSelected = new Label();
        readonly string ascendingText;
        readonly string descendingText;
        /// <summary>
        /// These hold the working selection, changed only by Select. The public SelectedSort is
        /// written from them only when Apply is clicked.
        /// </summary>
        SortItem field;
        bool descending;

        public SortItem SelectedSort { get; private set; }

        public SortPage(Type SortableModel, SortItem SelectedSort, string Title, string CancelButtonText, string ApplyButtonText, string AscendingText, string DescendingText)
            : this(FieldsOf(SortableModel), SelectedSort, Title, CancelButtonText, ApplyButtonText, AscendingText, DescendingText)
        {
        }

        public SortPage(List<SortItem> SortableFields, SortItem SelectedSort, string Title, string CancelButtonText, string ApplyButtonText, string AscendingText, string DescendingText)
        {
            ascendingText = AscendingText;
            descendingText = DescendingText;
            var fields = SortableFields ?? new List<SortItem>();

            var layout = new StackLayout();
            if (!string.IsNullOrEmpty(Title))
                layout.Children.Add(new Label { Text = Title });
            foreach (var item in fields)
            {
                var button = new Button { Text = item.LocalizedText ?? item.Text };
                // The descending field is read when the button is clicked, not when the handler is
                // built, so picking a field keeps whichever direction is currently selected.
                button.Clicked += (s, e) => Select(item, descending);
                layout.Children.Add(button);
            }
            var btnAscending = new Button { Text = AscendingText };
            // With no field chosen, this still updates the direction, but the label stays empty
            // because Select clears it for null.
            btnAscending.Clicked += (s, e) => Select(field, false);
            var btnDescending = new Button { Text = DescendingText };
            btnDescending.Clicked += (s, e) => Select(field, true);
            layout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnAscending, btnDescending } });
            layout.Children.Add(lblSelected);

            // Matching tries FieldName and Text first, then FieldName alone. For example, a saved
            // sort with FieldName Price and a different Text still reselects the Price field,
            // taking its direction from SelectedSort.
            var selected = SelectedSort == null ? null
                : fields.FirstOrDefault(x => x.FieldName == SelectedSort.FieldName && x.Text == SelectedSort.Text)
                  ?? fields.FirstOrDefault(x => x.FieldName == SelectedSort.FieldName);
            if (selected != null)
                Select(selected, SelectedSort.IsDescending);
            else
            {
                // Falls back to the field flagged IsDefault, else the first field. With no fields
                // at all, Select(null, false) leaves nothing chosen.
                selected = fields.FirstOrDefault(x => x.IsDefault) ?? fields.FirstOrDefault();
                Select(selected, selected != null && selected.IsDescending);
            }

            var btnCancel = new Button { Text = CancelButtonText };
            btnCancel.Clicked += async (s, e) => await Cancel();
            var btnApply = new Button { Text = ApplyButtonText };
            btnApply.Clicked += async (s, e) =>
            {
                // A new SortItem is built, so the listed entries keep their own IsDescending. With
                // no field chosen, SelectedSort stays null even though the dialog finishes
                // uncancelled.
                if (field != null)
                    this.SelectedSort = new SortItem(field.ID, field.Text, field.LocalizedText, field.FieldName, field.IsDefault, descending);
                await Finish(false);
            };
            layout.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { btnCancel, btnApply } });
            Content = new ScrollView { Content = layout };
        }

        static List<SortItem> FieldsOf(Type SortableModel)
        {
            var fields = new List<SortItem>();
            if (SortableModel == null)
                return fields;
            // GetProperties() returns only public properties. The attribute's Text fills both Text
            // and LocalizedText.
            foreach (var property in SortableModel.GetProperties())
            {
                var sortable = property.GetCustomAttribute<SortableAttribute>();
                if (sortable != null)
                    fields.Add(new SortItem(sortable.ID, sortable.Text, sortable.Text, property.Name, sortable.IsDefault));
            }
            return fields;
        }

        void Select(SortItem item, bool isDescending)
        {
            field = item;
            descending = isDescending;
            lblSelected.Text = item == null ? "" : "✓ " + (item.LocalizedText ?? item.Text) + ", " + (descending ? descendingText : ascendingText);
        }
    }
}
