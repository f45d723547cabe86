using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using EVVETIA.GEN.Server.Tools;

namespace SyviRo
{
    /// <summary>
    /// The class that represents the logic behind Doors List Functionality
    /// </summary>
    public class gllLockList : gllListWithThreadBase
    {
        #region ||    getters / setters   ||

        //this property contains the result list with doors retrieved from DB,
        //BindingList class (an implementation of IBindingList)
        protected boDoorList LockListDataSource { get; set; }

        //in the List with the doors displayed (whuich have 'no name' status) 
        //this property contains the 'No NAME' text
        public string DBnullValueStr { get; set; }
        #endregion

        #region ||    c-tors   ||
        /// <summary>
        /// default c-tor for the class
        /// </summary>
        public gllLockList()
            : base()
        {
            // DBnullValueStr starts empty, so null names load as empty strings unless the caller
            // sets it before loading. Set it to a non-null value, because the filter calls Trim on
            // every name.
            LockListDataSource = new boDoorList();
            _listStatus = new gllLoadListArgs();
            DBnullValueStr = string.Empty;
        }
        #endregion

        #region ||    IList main loading methods   ||
        /// <summary>
        /// This function initializes a thread for the GetData work;
        /// If The thread can be initialized return and the loading is async;
        /// If not, load is sync and LoadLockListWork is called;
        /// </summary>
        public void LoadLockList()
        {
            //set support for thread operation
            if (SupportThread)
            {
                try
                {
                    // Only starting the worker runs here; the load itself runs later on the worker
                    // thread, so its errors never reach this catch.
                    StartLoading(LoadLockListWork);
                }
                catch (Exception ex)
                {
                    // If the worker cannot start, the completion handler is still called with null
                    // arguments so listeners always get a final status.
                    _listStatus.Status = gllListStatus.Fail;
                    _listStatus.ErrorMsg = ex.Message;
                    //invoke the 'complete' event
                    dbLoaderThread_RunWorkerCompleted(null, null);
                }
                return;
            }
            // Synchronous path: reset the error and mark the list InProcess before the blocking
            // load.
            _listStatus.ErrorMsg = string.Empty;
            _listStatus.Status = gllListStatus.InProcess;
            try
            {
                // Null sender and args mark a synchronous call; LoadLockListWork checks e for null
                // before it casts sender.
                LoadLockListWork(null, null);
            }
            catch (Exception ex)
            {
                _listStatus.Status = gllListStatus.Fail;
                _listStatus.ErrorMsg = ex.Message;
            }
        }

        /// <summary>
        /// The actual call to the CDal to load the Doors list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadLockListWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var dbServices = new CFirebirdDbServices();
                DataTable dataTable = dbServices.GetLockList();
                // Cancellation is checked after the query and before DoorList is replaced, so a
                // cancelled load keeps the previous list.
                if (e != null && ((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }
                // The whole dictionary is swapped in one assignment, keyed by IDXLOCKID. A
                // duplicate or null id throws and the load ends as Fail. A null LOCKPROGRAMMED
                // becomes 0.
                LockListDataSource.DoorList =
                dataTable.AsEnumerable().Select(door => new boDoor
                            {
                                DoorIdx = door.Field<int>("IDXLOCKID"),
                                Group = Convert.IsDBNull(door["LOCKGROUPNAME"]) ? DBnullValueStr : door.Field<string>("LOCKGROUPNAME"),
                                Building = Convert.IsDBNull(door["BUILDINGNAME"]) ? DBnullValueStr : door.Field<string>("BUILDINGNAME"),
                                Floor = Convert.IsDBNull(door["FLOORNAME"]) ? DBnullValueStr : door.Field<string>("FLOORNAME"),
                                Door = Convert.IsDBNull(door["DOORNAME"]) ? DBnullValueStr : door.Field<string>("DOORNAME"),
                                Programmed = Convert.IsDBNull(door["LOCKPROGRAMMED"]) ? 0 : door.Field<int>("LOCKPROGRAMMED")
                            }).ToDictionary(k => k.DoorIdx, v => v);
                _listStatus.ErrorMsg = string.Empty;
                _listStatus.Status = gllListStatus.Success;
            }
            catch (Exception ex)
            {
                // When cancelled, an exception is reported as a cancellation, not as a failure.
                if (e != null && ((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }
                _listStatus.ErrorMsg = ex.Message;
                _listStatus.Status = gllListStatus.Fail;
            }
        }
        #endregion

        #region ||    IList getters / setters   ||
        /// <summary>
        /// the dic that is the source for the BindableDataSource
        /// </summary>
        public Dictionary<int, boDoor> DataSource
        {
            get
            {
                // Returns the live dictionary, so callers' Add and Remove change this list. The
                // empty fallback is a fresh object, and edits to it are lost.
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
                // Each call builds a new snapshot list; changes to it do not reach DoorList.
                if (LockListDataSource.DoorList != null)
                    return new boSortableBindingList<boDoor>(LockListDataSource.DoorList.Values.ToList());

                return new boSortableBindingList<boDoor>();
            }
        }
        #endregion

        #region ||    IList 'work' methods   ||
        /// <summary>
        /// Gets the Bindable data source after filter 
        /// </summary>
        /// <value>The Bindable data source.</value>
        public boSortableBindingList<boDoor> BindableFilteredDataSource
        {
            get
            {
                // The last filter result wins over the full list until it is replaced.
                if (LockListDataSource.FilteredDoorList != null)
                    return new boSortableBindingList<boDoor>(LockListDataSource.FilteredDoorList.Values.ToList());

                if (LockListDataSource.DoorList != null)
                    return new boSortableBindingList<boDoor>(LockListDataSource.DoorList.Values.ToList());

                return new boSortableBindingList<boDoor>();
            }
        }

        /// <summary>
        /// Returns the filtered result according to the filter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public boSortableBindingList<boDoor> GetDoorDataViewFiltered(boDoorListFilter filter)
        {
            // A null filter leaves FilteredDoorList as it was and returns the full list.
            if (filter is null) return BindableDataSource;
          
            //using linq to filter the root source list bt the filter

            LockListDataSource.FilteredDoorList = LockListDataSource.DoorList
                .Where(door => (filter.UseGroupFilter == false && door.Value.Group.Trim().ToLower().Equals(filter.Group.Trim().ToLower())
                        || (filter.UseGroupFilter == true && (string.IsNullOrEmpty(filter.Group.Trim()) || door.Value.Group.Trim().ToLower().StartsWith(filter.Group.Trim().ToLower()))))

                    && (filter.UseBuildingFilter == false && door.Value.Building.Trim().ToLower().Equals(filter.Building.Trim().ToLower())
                        || (filter.UseBuildingFilter == true && (string.IsNullOrEmpty(filter.Building.Trim()) || door.Value.Building.Trim().ToLower().Contains(filter.Building.Trim().ToLower()))))

                    && (filter.UseFloorFilter == false && door.Value.Floor.Trim().ToLower().Equals(filter.Floor.Trim().ToLower())
                        || (filter.UseFloorFilter == true && (string.IsNullOrEmpty(filter.Floor.Trim()) || door.Value.Floor.Trim().ToLower().Contains(filter.Floor.Trim().ToLower()))))

                    && (filter.UseDoorFilter == false && door.Value.Door.Trim().ToLower().Equals(filter.Door.Trim().ToLower())
                        || (filter.UseDoorFilter == true && (string.IsNullOrEmpty(filter.Door.Trim()) || door.Value.Door.Trim().ToLower().Contains(filter.Door.Trim().ToLower())))))
                .OrderBy(door => door.Value.Group).ThenBy(door => door.Value.Building).ThenBy(door => door.Value.Floor).ThenBy(door => door.Value.Door).ToDictionary(k => k.Key, v => v.Value);

            // Reads back through BindableFilteredDataSource, which now sees the new
            // FilteredDoorList.
            return BindableFilteredDataSource;
        }

        /// <summary>
        /// Returns the avaliable groups for filtering
        /// </summary>
        /// <returns></returns>
        public boSortableBindingList<boDoor> GetGroupSubList()
        {
            List<boDoor> tmpList = null;
            if (LockListDataSource != null)
            {
                // Keeps the first door for each distinct Group. Unlike the filter, this is
                // case-sensitive and untrimmed, so "East" and "east " give two entries.
                tmpList = LockListDataSource.DoorList.GroupBy(p => p.Value.Group).Select(g => g.First().Value).ToList();
            }
            if (tmpList != null)
                return new boSortableBindingList<boDoor>(tmpList);

            return new boSortableBindingList<boDoor>();
        }

        /// <summary>
        /// Returns the avaliable buildings for filtering
        /// </summary>
        /// <returns></returns>
        public boSortableBindingList<boDoor> GetBuildingSubList()
        {
            List<boDoor> tmpList = null;
            if (LockListDataSource != null)
            {
                tmpList = LockListDataSource.DoorList.GroupBy(p => p.Value.Building).Select(g => g.First().Value).ToList();
            }
            if (tmpList != null)
                return new boSortableBindingList<boDoor>(tmpList);

            return new boSortableBindingList<boDoor>();
        }

        /// <summary>
        /// Returns the avaliable floors for filtering
        /// </summary>
        /// <returns></returns>
        public boSortableBindingList<boDoor> GetFloorSubList()
        {
            List<boDoor> tmpList = null;
            if (LockListDataSource != null)
            {
                tmpList = LockListDataSource.DoorList.GroupBy(p => p.Value.Floor).Select(g => g.First().Value).ToList();
            }
            if (tmpList != null)
                return new boSortableBindingList<boDoor>(tmpList);

            return new boSortableBindingList<boDoor>();
        }

        /// <summary>
        /// Returns the avaliable doors for filtering
        /// </summary>
        /// <returns></returns>
        public boSortableBindingList<boDoor> GetDoorSubList()
        {
            List<boDoor> tmpList = null;
            if (LockListDataSource != null)
            {
                tmpList = LockListDataSource.DoorList.GroupBy(p => p.Value.Door).Select(g => g.First().Value).ToList();
            }
            if (tmpList != null)
                return new boSortableBindingList<boDoor>(tmpList);

            return new boSortableBindingList<boDoor>();
        }

        /// <summary>
        /// Supports the Drag n drop between the program list and Door list
        /// </summary>
        /// <param name="selRow"></param> rows that was selected in the program list datagrid
        /// <param name="sourceDt"></param> the source list
        /// <returns></returns>
        public int MoveProgramListToLock(List<int> selRow, gllLockToProgram sourceDt)
        {
            boDoor tmpRow;
            // selRow holds dictionary keys (door ids), not grid positions. A missing key or a key
            // already in this list throws mid-loop, and doors moved before it stay moved.
            foreach (int iRow in selRow)
            {
                tmpRow = sourceDt.DataSource[iRow];
                // Add runs before Remove, so a failed Add leaves the door in the source list.
                this.LockListDataSource.DoorList.Add(iRow, tmpRow);
                sourceDt.DataSource.Remove(iRow);
            }
            // Always returns 0.
            return 0;
        }
        #endregion
    }
}
