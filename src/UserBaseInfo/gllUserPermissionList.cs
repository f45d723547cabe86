/*
 * Loads user records with their permission flags from the Firebird database into a dictionary
 * keyed by user id, and records the result in _listStatus. When SupportThread is set, the work
 * method is passed to StartLoading as a DoWork handler and checks the worker's
 * CancellationPending. Otherwise it runs on the caller's thread with null arguments, which skips
 * those checks. DataSource and BindableDataSource expose the loaded dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.GEN.Server.Tools;
using System.Data;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyviRo
{
    public class gllUserPermissionList: gllListWithThreadBase
    {
        private boUserPermissionList UPListDataSource { get; set; }

        public gllUserPermissionList()
        {
            UPListDataSource = new boUserPermissionList();
            _listStatus = new gllLoadListArgs();
        }

        public void LoadUserPermissionList()
        {
            if (SupportThread)
            {
                try
                {
                    StartLoading(new DoWorkEventHandler(LoadUserPermissionListWork));
                }
                catch (Exception e)
                {
                    _listStatus.Status = gllListStatus.LOAD_FAIL;
                    _listStatus.ErrorMsg = e.Message;
                    // Reports the failure through the base class's completion handler with null
                    // arguments, because no worker ran that could raise it.
                    dbLoaderThread_RunWorkerCompleted(null, null);
                }
            }
            else
            {
                _listStatus.ErrorMsg = string.Empty;
                _listStatus.Status = gllListStatus.LOADING;

                try
                {
                    // A null sender and null args tell the work method that it is not running on a
                    // BackgroundWorker.
                    LoadUserPermissionListWork(null, null);
                }
                catch (Exception e)
                {
                    _listStatus.Status = gllListStatus.LOAD_FAIL;
                    _listStatus.ErrorMsg = e.Message;
                }
            }
        }


        private void LoadUserPermissionListWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CFirebirdDbServices dbServices = new CFirebirdDbServices();

                DataTable userPermissionInfo = dbServices.GetNorravioUserRights();
                // Checked after the query and before the dictionary is built, so a cancelled load
                // keeps the previous list and leaves the status unchanged.
                if (e != null && ((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }

                UPListDataSource.UserPermissionList = (from up in userPermissionInfo.AsEnumerable()
                                                       select new boUser
                                                       {
                                                           // ToDictionary throws on a repeated IDXUSERID, which
                                                           // ends in LOAD_FAIL. Integer permission columns map
                                                           // to true only when greater than zero: ADMINISTRATOR
                                                           // 2 gives true, while 0, -1 or NULL give false.
                                                           // PermLockLedDiag is set to true for every user,
                                                           // whatever the row holds.
                                                           UserId = up.Field<int>("IDXUSERID"),
                                                           FirstName = Convert.IsDBNull(up["STRFIRSTNAME"]) ? string.Empty : up.Field<string>("STRFIRSTNAME"),
                                                           LastName = Convert.IsDBNull(up["STRLASTNAME"]) ? string.Empty : up.Field<string>("STRLASTNAME"),
                                                           UserName = Convert.IsDBNull(up["STRUSERID"]) ? string.Empty : up.Field<string>("STRUSERID"),
                                                           PermAdministrator = Convert.IsDBNull(up["ADMINISTRATOR"]) ? false : up.Field<int>("ADMINISTRATOR") > 0 ? true : false,
                                                           PermLockLedDiag = true,
                                                           PermProgramLockClock = Convert.IsDBNull(up["PROGRAM_LOCK_CLOCK"]) ? false : up.Field<int>("PROGRAM_LOCK_CLOCK") > 0 ? true : false,
                                                           PermProgramLock = Convert.IsDBNull(up["PROGRAM_LOCK"]) ? false : up.Field<int>("PROGRAM_LOCK") > 0 ? true : false,
                                                           PermInterrogateLock = Convert.IsDBNull(up["INTERROGATE_LOCK"]) ? false : up.Field<int>("INTERROGATE_LOCK") > 0 ? true : false,
                                                           PermProgramDevice = Convert.IsDBNull(up["PROGRAM_DEVICE"]) ? false : up.Field<int>("PROGRAM_DEVICE") > 0 ? true : false,
                                                           PermInterrogateDevice = Convert.IsDBNull(up["INTERROGATE_DEVICE"]) ? false : up.Field<int>("INTERROGATE_DEVICE") > 0 ? true : false,
                                                           PermOverrideLockProblem = Convert.IsDBNull(up["OVERRIDE_LOCK_PROBLEM"]) ? false : up.Field<int>("OVERRIDE_LOCK_PROBLEM") > 0 ? true : false
                                                       }).ToDictionary(k => k.UserId, v => v);

                _listStatus.ErrorMsg = string.Empty;
                _listStatus.Status = gllListStatus.LOAD_OK;
            }
            catch (Exception ex)
            {
                // An exception raised while a cancel is pending counts as a cancel, not a failure,
                // so no error message or LOAD_FAIL is recorded.
                if (e != null && ((BackgroundWorker)sender).CancellationPending) { e.Cancel = true; return; }
                _listStatus.ErrorMsg = ex.Message;
                _listStatus.Status = gllListStatus.LOAD_FAIL;
            }
        }


        /// <summary>
        /// Returns the live dictionary, so edits through it change the list; when there is no list
        /// yet, it returns a new empty dictionary that is not kept.
        /// </summary>
        public Dictionary<int, boUser> DataSource
        {
            get
            {
                if (UPListDataSource.UserPermissionList != null)
                    return UPListDataSource.UserPermissionList;
                else return new Dictionary<int, boUser>();
            }
        }

        /// <summary>
        /// Builds a new sortable list from the current users on every read, so users added to or
        /// removed from the dictionary later do not show in a list already handed out.
        /// </summary>
        public boSortableBindingList<boUser> BindableDataSource
        {
            get
            {
                if (UPListDataSource.UserPermissionList != null)
                    return new boSortableBindingList<boUser>(UPListDataSource.UserPermissionList.Values.ToList());
                else return new boSortableBindingList<boUser>();
            }
        }
    }
}
