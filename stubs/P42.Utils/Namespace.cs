// Stand-in for P42.Utils: the collection extension the app calls (AddRange on an ObservableCollection) (headless).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace P42.Utils
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }
    }
}
