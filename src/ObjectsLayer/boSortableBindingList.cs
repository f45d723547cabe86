/*
 * Lets a bound grid sort the list by any property and clear that sort. ApplySortCore reorders the
 * items in place and records the property and direction, which the overridden Core properties
 * report back, and RemoveSortCore forgets the property. Both raise a single Reset change so the
 * grid rereads the whole list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// A BindingList that a grid sorts on a property (IBindingList.ApplySort), in both directions
    /// </summary>
    public class boSortableBindingList<T> : BindingList<T>
    {
        #region ||    getters / setters   ||
        private PropertyDescriptor SortProperty { get; set; }
        private ListSortDirection SortDirection { get; set; }
        #endregion

        #region ||    c-tors   ||
        public boSortableBindingList()
            : base()
        {
        }

        public boSortableBindingList(List<T> list)
            : base(list)
        {
        }
        #endregion

        #region ||    sorting   ||
        protected override bool SupportsSortingCore { get { return true; } }
        /// <summary>
        /// A sort counts as applied exactly while a property is recorded.
        /// </summary>
        protected override bool IsSortedCore { get { return SortProperty != null; } }
        protected override PropertyDescriptor SortPropertyCore { get { return SortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return SortDirection; } }

        /// <summary>
        /// Orders the items by the property's value, as a column-header click asks
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // OrderBy is stable, so items with equal values keep their current relative order; the
            // values are compared as objects with the default comparer.
            List<T> sorted = direction == ListSortDirection.Ascending
                ? Items.OrderBy(item => prop.GetValue(item)).ToList()
                : Items.OrderByDescending(item => prop.GetValue(item)).ToList();
            // Writing through Items replaces the elements without a change event per item; the
            // single Reset below stands for all of them.
            for (int i = 0; i < sorted.Count; i++)
                Items[i] = sorted[i];

            SortProperty = prop;
            SortDirection = direction;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Only the property is cleared, so IsSorted turns false while the items stay in their last
        /// sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            SortProperty = null;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion
    }
}
