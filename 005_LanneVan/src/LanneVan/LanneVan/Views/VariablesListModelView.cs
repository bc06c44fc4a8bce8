/*
 * Serves one list from the shared cached variables through a selector passed in by each subclass.
 * Items is filled at construction from whatever is cached. RefreshData re-caches the variables and
 * then copies the selected list again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public abstract class VariablesListModelView<T>
    {
        readonly Func<VariablesModel, List<T>> select;

        protected VariablesListModelView(Func<VariablesModel, List<T>> select)
        {
            this.select = select;
            // Fills immediately, so Items may start empty when nothing is cached yet.
            Fill();
        }

        public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

        public async Task RefreshData()
        {
            await Utils.CacheVariables(false);
            Fill();
        }

        void Fill()
        {
            Items.Clear();
            // A missing cache or a null selected list leaves Items empty.
            if (Statics.VariablesList != null)
                foreach (T item in select(Statics.VariablesList) ?? new List<T>())
                    Items.Add(item);
        }
    }
}
