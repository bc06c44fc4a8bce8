/*
 * Shows a searchable list of employees. The filter box cannot be used until the first OnAppearing
 * loads employees from DBManager. After that, each text change filters all employees and rebinds
 * the list. The sort button asks for confirmation, saves the displayed employees in title order,
 * refreshes the cache and rebinds. _source holds whatever is currently bound and also marks
 * whether the first load has happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tellenex.Xam.Controls;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Syncfusion.Data.Extensions;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Employees
{
	public partial class EmployeeListPage : ContentPage
    {
        /// <summary>
        /// Null until the first appearance, which is how OnAppearing loads only once. In the filter
        /// handler it is a lazy query, so Count() and the list each run the filter again.
        /// </summary>
        private IEnumerable<Employee> _source;

        public EmployeeListPage ()
		{
			InitializeComponent ();
            this.Init();
            lblEmpty.Text = "Load Employees";
		}

        private void Init()
        {
            this.BackgroundColor = Xamarin.Forms.Color.White;

            filterText.SearchBarBackgroundColor = Color.Transparent;
            filterText.RoundBackgroundColor = Color.Transparent;
            filterText.StrokeColor = Color.Transparent;
            // Input stays blocked until OnAppearing has loaded employees, so filtering cannot run
            // before the first load.
            filterText.InputTransparent = true;
        }

        public void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null text becomes empty. Contains("") is true, so an empty box keeps every employee
            // with at least one non-null Name, Surname, Email, Phone or Title.
            var f = string.IsNullOrEmpty(e.NewTextValue) ? string.Empty : e.NewTextValue;

            // The comparison already ignores case, so lowering f changes nothing. Null fields are
            // skipped instead of throwing.
            this._source = (from item in DBManager.Instance.Employees()
                            where (item.Name != null && item.Name.Contains(f.ToLower(), StringComparison.CurrentCultureIgnoreCase)) ||
                            (item.Surname != null && item.Surname.Contains(f.ToLower(), StringComparison.CurrentCultureIgnoreCase)) ||
                                      (item.Email != null && item.Email.Contains(f.ToLower(), StringComparison.CurrentCultureIgnoreCase)) ||
                                      (item.Phone != null && item.Phone.Contains(f.ToLower(), StringComparison.CurrentCultureIgnoreCase)) ||
                            (fieldIsProperty(item.Title, f))

                            select item);

            this.lblEmpty.IsVisible = this._source.Count() <= 0;
            this.lstEmployees.ItemsSource = this._source;
        }

        /// <summary>
        /// Matches against the enum member's name, so typing part of a title's name finds it. A
        /// null title never matches.
        /// </summary>
        private bool fieldIsProperty (EmployeeTitle? title, string filter)
        {
            if (title != null)
            {
                return title.ToString().Contains(filter.ToLower(), StringComparison.CurrentCultureIgnoreCase);
            } else
            {
                return false;
            }
        }


        public async void btnSort_Clicked(object sender, EventArgs e)
        {
            await Tellenex.Xam.Dialogs.Dialog.ShowConfirm("The employees of the company will be sorted by title. Do you want to continue?", "Warning", "Apply", "Cancel", async (PressedOK) => {
                if (PressedOK)
                {
                    // let's sort the emplyees
                    this.lstEmployees.IsBusy = true;
                    try
                    {
                        var emps = this.lstEmployees.DataSource.DisplayItems.ToList();
                        // Employees with null titles come first, and the rest follow the numeric
                        // order of the EmployeeTitle values.
                        emps.Sort(delegate (object x, object y)
                        {
                            if (((Employee)x).Title == null && ((Employee)y).Title == null) return 0;
                            else if (((Employee)x).Title == null) return -1;
                            else if (((Employee)y).Title == null) return 1;
                            else return ((Employee)x).Title.Value.CompareTo(((Employee)y).Title.Value);
                        });

                        // Each displayed employee is written back through Context.Update in sorted
                        // order before the cache is refreshed.
                        foreach(var emp in emps)
                        {
                            await DBManager.Instance.Context.Update(emp);
                        }
                        await DBManager.Instance.RefreshCache();

                        // The list is rebuilt from a fresh Employees() call ordered by Title,
                        // where nulls also sort first, not from emps. This drops any active
                        // filter.
                        this._source = DBManager.Instance.Employees().OrderBy(emp => emp.Title).ToList();
                        this.lstEmployees.ItemsSource = this._source;
                        this.lstEmployees.IsBusy = false;
                    } catch (Exception ex)
                    {
                        // The busy indicator is cleared on failure too, so the list does not stay
                        // locked.
                        this.lstEmployees.IsBusy = false;
                        await Tellenex.Xam.Dialogs.Dialog.ShowError(ex);
                    }
                }

            });
          
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (this._source == null) // first call
            {
                this.lblEmpty.IsBusy = true;
                this._source = DBManager.Instance.Employees();
                this.lstEmployees.ItemsSource = null;
                this.lstEmployees.ItemsSource = this._source;

                this.lstEmployees.IsVisible = true;
                // The empty label appears only when no employees were loaded.
                this.lblEmpty.IsVisible = this._source.Count() <= 0;
                this.lblEmpty.IsBusy = false;

                this.filterText.InputTransparent = false;
            }

        }
    }
}
