/*
 * Holds one list change for handlers: its kind, the added and removed items, and the indices.
 */
using System;
using System.Collections.Generic;


namespace TalroDor.Internal.Spline
{
    public class ListChangedEventArgs<T> : EventArgs
    {
        public ListChangeType type;
        public List<T> newItems;
        public List<T> removedItems;
        public int insertIndex;
        public int removeIndex;
    }
}
