using System.Collections.Generic;
using System.Linq;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;

namespace SyviRo
{
    /// <summary>
    /// Holds the doors selected for programming. Doors move here from a gllLockList under the same
    /// keys.
    /// </summary>
    public class gllLockToProgram
    {
        #region ||    getters / setters   ||
        private boDoorList LockListDataSource { get; set; }
        #endregion

        #region ||    c-tors   ||
        /// <summary>
        /// default c-tor for the class
        /// </summary>
        public gllLockToProgram()
        {
            LockListDataSource = new boDoorList();
        }
        #endregion

        #region ||    IList getter/setters   ||
        /// <summary>
        /// the dic that is the source for the BindableDataSource
        /// </summary>
        public Dictionary<int, boDoor> DataSource
        {
            get
            {
                // Returns the live dictionary; gllLockList.MoveProgramListToLock removes from it
                // through this property.
                if (LockListDataSource.DoorList != null)
                    return LockListDataSource.DoorList;

                return new Dictionary<int, boDoor>();
            }
        }

        /// <summary>
        /// Gets the Bindable data source.
        /// </summary>
        /// <value>The Bindable data source.</value>
        public boSortableBindingList<boDoor> BindableDataSource
        {
            get
            {
                if (LockListDataSource.DoorList != null)
                    return new boSortableBindingList<boDoor>(LockListDataSource.DoorList.Values.ToList());

                return new boSortableBindingList<boDoor>();
            }
        }
        #endregion

        /// <summary>
        /// move series selected from the doors list to program list
        /// </summary>
        /// <param name="selRow"></param> the row from the door list datagrid
        /// <param name="sourceDt"></param> the source list
        /// <returns></returns>
        public int MoveLockToProgramList(List<int> selRow, gllLockList sourceDt)
        {
            boDoor tmpRow;
            // Keys must exist in the source and be absent here, or the loop throws partway through
            // with earlier doors already moved.
            foreach (int iRow in selRow)
            {
                tmpRow = sourceDt.DataSource[iRow];
                LockListDataSource.DoorList.Add(iRow, tmpRow);
                sourceDt.DataSource.Remove(iRow);
            }
            // Always returns 0.
            return 0;
        }
    }
}
