/*
 * An ObservableCollection exposed under the project's observable list interfaces, with no members
 * of its own.
 */
using System.Collections.ObjectModel;

namespace Brilemex
{
    public class TrackedList<T> : ObservableCollection<T>, IObservableCollection<T>, IReadOnlyObservableList<T>
    {
    }
}
