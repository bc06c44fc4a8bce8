/*
 * A list cell that shows an employee's name, job title and suspension state, plus an options
 * button. Setting EmployeeItemId redraws the labels through Show. Clicking the button walks up the
 * visual tree to the enclosing TeamList page and asks it to open options for this employee.
 */
using LanneVan.Models;
using LanneVan.Pages.Common.Team;
using Xamarin.Forms;

namespace LanneVan.Views
{
    public class EmployeeListItem : ContentView
    {
        /// <summary>
        /// The change callback passes the new value to Show, so the labels refresh on every rebind,
        /// including a reset to null.
        /// </summary>
        public static readonly BindableProperty EmployeeItemIdProperty = BindableProperty.Create(nameof(EmployeeItemId), typeof(EmployeeModel), typeof(EmployeeListItem), null,
            propertyChanged: (b, o, n) => ((EmployeeListItem)b).Show((EmployeeModel)n));

        readonly Tellenex.Xam.Controls.Label lblName = new Tellenex.Xam.Controls.Label { FontSize = 18 };
        readonly Tellenex.Xam.Controls.Label lblJobTitle = new Tellenex.Xam.Controls.Label { FontSize = 14 };
        readonly Tellenex.Xam.Controls.Label lblState = new Tellenex.Xam.Controls.Label { FontSize = 12 };

        public EmployeeListItem()
        {
            var btnOptions = new Tellenex.Xam.Controls.ToolButton { StyleId = "btnOptions", Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Menu, WidthRequest = 40, HeightRequest = 40 };
            btnOptions.Clicked += (s, e) =>
            {
                // Climbs the Parent chain to the nearest TeamList. If there is none, the click
                // does nothing.
                Element page = this;
                while (page != null && !(page is TeamList))
                    page = page.Parent;
                (page as TeamList)?.OpenOptions(EmployeeItemId);
            };
            Content = new StackLayout { Padding = 5, Children = { lblName, lblJobTitle, lblState, btnOptions } };
        }

        public EmployeeModel EmployeeItemId
        {
            get => (EmployeeModel)GetValue(EmployeeItemIdProperty);
            set => SetValue(EmployeeItemIdProperty, value);
        }

        void Show(EmployeeModel employee)
        {
            lblName.Text = employee?.GoodName;
            lblJobTitle.Text = employee?.JobTitle;
            // Stays blank unless the employee is flagged as suspended; a null employee also leaves
            // it blank.
            lblState.Text = employee?.IsSuspended == true ? MultiLanguage.Translate("Suspended") : null;
        }
    }
}
