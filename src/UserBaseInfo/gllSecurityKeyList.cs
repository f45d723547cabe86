/*
 * Loads the security keys from the Firebird database into a dictionary keyed by key id, with a "No
 * Key" entry of id 0 placed first, and reports the outcome through one shared status object. When
 * a listener is subscribed to dllListLoadedEvent, LoadSecurityKeyList runs the query on its own
 * thread and starts a WinForms timer. The loader stops the timer when it finishes, or the timer
 * aborts the loader. Either way the listener gets LOAD_OK, LOAD_FAIL or LOAD_TIMEOUT. Without a
 * listener the load runs on the caller's thread, and the caller reads ListStatus afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVETIA.GEN.Server.Tools;
using System.Data;
using System.Windows.Forms;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;

namespace SyviRo
{
    public class gllSecurityKeyList
    {
        /// <summary>
        /// Timeout in milliseconds for the threaded load, so 25000 gives 25 seconds before
        /// timer_Elapsed aborts the loader.
        /// </summary>
        private const int dbLoadTimeOut = 25000;

        public event dllListLoadedDelegate dllListLoadedEvent;

        /// <summary>
        /// Returns the same instance every time; loads change it in place and pass it to the event,
        /// so anyone holding it sees later status changes.
        /// </summary>
        public gllLoadListArgs ListStatus
        {
            get
            {
                return (_listStatus);
            }
        }


        private Timer dbLoadTimer = null;
        private System.Threading.Thread dbLoaderThread = null;
        /// <summary>
        /// Captured when a load starts, so the loader thread can stop the timer on the context that
        /// created it.
        /// </summary>
        private System.Threading.SynchronizationContext uiContext = null;

        private boSecurityKeyList SKListDataSource { get; set; }
        private gllLoadListArgs _listStatus = null;

        public gllSecurityKeyList()
        {
            SKListDataSource = new boSecurityKeyList();
            _listStatus = new gllLoadListArgs();
        }

        public void LoadSecurityKeyList()
        {
            // Falls back to a plain SynchronizationContext when none is current; its Send runs the
            // callback inline on the calling thread.
            uiContext = System.Threading.SynchronizationContext.Current ?? new System.Threading.SynchronizationContext();
            if (dllListLoadedEvent != null)
            {
                try
                {
                    _listStatus.ErrorMsg = string.Empty;
                    _listStatus.Status = gllListStatus.LOADING;

                    // Disposes any timer left from an earlier load before a new one is created.
                    StopTimeOutTimer();
                    dbLoadTimer = new Timer();
                    dbLoadTimer.Tick += new EventHandler(timer_Elapsed);
                    dbLoadTimer.Interval = dbLoadTimeOut;
                    dbLoadTimer.Start();
                    dbLoaderThread = new System.Threading.Thread(new System.Threading.ThreadStart(LoadSecurityKeyListProc));
                    dbLoaderThread.Start();
                }
                catch (Exception e)
                {
                    _listStatus.Status = gllListStatus.LOAD_FAIL;
                    _listStatus.ErrorMsg = e.Message;
                    if (dllListLoadedEvent != null) dllListLoadedEvent(_listStatus);
                }
            }
            else
            {
                _listStatus.ErrorMsg = string.Empty;
                _listStatus.Status = gllListStatus.LOADING;

                try
                {
                    LoadSecurityKeyListProc();
                }
                catch (Exception e)
                {
                    _listStatus.Status = gllListStatus.LOAD_FAIL;
                    _listStatus.ErrorMsg = e.Message;
                }
            }
        }


        private void LoadSecurityKeyListProc()
        {
            try
            {
                CFirebirdDbServices dbServices = new CFirebirdDbServices();

                DataTable keyInfo = dbServices.GetEmergencyKeyInfo();
                // The placeholder goes in at index 0 with id 0, so it becomes the first entry in
                // the dictionary under key 0.
                DataRow newRow = keyInfo.NewRow();
                newRow["IDXKEYID"] = 0;
                newRow["STRKEYNAME"] = "No Key";
                keyInfo.Rows.InsertAt(newRow, 0);

                // ToDictionary throws on a repeated IDXKEYID, which the generic catch turns into
                // LOAD_FAIL; a null STRKEYNAME becomes an empty name.
                SKListDataSource.SecurityKeyList = (from sk in keyInfo.AsEnumerable()
                                                    select new boSecurityKey
                                                    {
                                                        IdxKey = sk.Field<int>("IDXKEYID"),
                                                        KeyName = Convert.IsDBNull(sk["STRKEYNAME"]) ? string.Empty : sk.Field<string>("STRKEYNAME")
                                                    }).ToDictionary(k => k.IdxKey, v => v);

                _listStatus.ErrorMsg = string.Empty;
                _listStatus.Status = gllListStatus.LOAD_OK;
            }
            catch (Exception) when ((System.Threading.Thread.CurrentThread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
            {
                return; // the timeout has aborted the load, set its status and told the listener
            }
            catch (Exception e)
            {
                _listStatus.ErrorMsg = e.Message;
                _listStatus.Status = gllListStatus.LOAD_FAIL;
            }

            // Send waits until the captured context has cleared the thread reference and stopped
            // the timer, so the timer is stopped on its own thread before the result is reported.
            uiContext.Send(delegate
            {
                dbLoaderThread = null;

                StopTimeOutTimer();
            }, null);

            // In the threaded path this is raised on the loader thread, not the UI thread, so a
            // listener that touches controls has to marshal the call itself.
            if (dllListLoadedEvent != null)
                dllListLoadedEvent(_listStatus);            
        }

        /// <summary>
        /// Runs on the UI thread when the interval passes. It stops the timer, aborts the loader
        /// and reports LOAD_TIMEOUT with an empty error message. The aborted loader then leaves
        /// through its AbortRequested filter without raising the event again.
        /// </summary>
        private void timer_Elapsed(object sender, EventArgs e)
        {
            StopTimeOutTimer();

            dbLoaderThread.Abort();
            dbLoaderThread = null;

            _listStatus.ErrorMsg = string.Empty;
            _listStatus.Status = gllListStatus.LOAD_TIMEOUT;

            if (dllListLoadedEvent != null)
                dllListLoadedEvent(_listStatus);            
        }

        private void StopTimeOutTimer()
        {
            if (dbLoadTimer != null)
            {
                dbLoadTimer.Stop();
                dbLoadTimer.Enabled = false;
                dbLoadTimer.Dispose();
                dbLoadTimer = null;
            }
        }

        /// <summary>
        /// Adds a key with a default-constructed id and the given name; Dictionary.Add throws if
        /// that id is already in the list.
        /// </summary>
        public void AddNoSelection(String selStr)
        {
            boSecurityKey skey = new boSecurityKey();
            skey.KeyName = selStr;
            SKListDataSource.SecurityKeyList.Add(skey.IdxKey, skey);
        }

        /// <summary>
        /// Returns the live dictionary, so edits through it change the list; when there is no list
        /// yet, it returns a new empty dictionary that is not kept.
        /// </summary>
        public Dictionary<int, boSecurityKey> DataSource
        {
            get
            {
                if (SKListDataSource.SecurityKeyList != null)
                    return SKListDataSource.SecurityKeyList;
                else return new Dictionary<int, boSecurityKey>();
            }
        }

        /// <summary>
        /// Builds a new sortable list from the current values on every read, so keys added to or
        /// removed from the dictionary later do not show in a list already handed out.
        /// </summary>
        public boSortableBindingList<boSecurityKey> BindableDataSource
        {
            get
            {
                if (SKListDataSource.SecurityKeyList != null)
                    return new boSortableBindingList<boSecurityKey>(SKListDataSource.SecurityKeyList.Values.ToList());
                else return new boSortableBindingList<boSecurityKey>();
            }
        }
    }
}
