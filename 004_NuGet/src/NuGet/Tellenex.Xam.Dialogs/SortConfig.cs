/*
 * Pairs a sort dialog title with its items, builds numbered SortItems from plain texts, and shows
 * a configuration through Sort.Show with fixed English button labels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Tellenex.Xam.Dialogs
{
    public class SortConfig
    {
        public SortConfig(string Title, List<SortItem> Items)
        {
            this.Title = Title;
            this.Items = Items;
        }

        public string Title { get; }
        public List<SortItem> Items { get; }
    }

    public partial class SortItem
    {
        public static List<SortItem> List(List<string> Texts)
        {
            // IDs start at 1 and only the first item is the default. For example, ["Name","Date"]
            // gives ID 1 Name as the default and ID 2 Date, both with a null field name.
            return Texts.Select((text, i) => new SortItem(i + 1, text, text, null, i == 0)).ToList();
        }
    }

    public static partial class Toast
    {
        public static Task<SortItem> GetSort(SortConfig Config, SortItem SelectedSort)
        {
            return Sort.Show(Config.Items, SelectedSort, Config.Title, "Cancel", "Apply", "Ascending", "Descending");
        }
    }
}
