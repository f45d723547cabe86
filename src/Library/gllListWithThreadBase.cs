using System;
using EVVETIA.GEN.Server.Tools;

using System.Windows.Forms;
using System.ComponentModel;

using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;

namespace SyviRo
{
    /// <summary>
    /// Loads a list on a BackgroundWorker and reports it once through dllListLoadedEvent. That
    /// happens either when the work completes or after dbLoadTimeOut of waiting (25000 ms = 25 s).
    /// </summary>
    public class gllListWithThreadBase
    {
        protected const int dbLoadTimeOut = 25000; //milliseconds

        public event dllListLoadedDelegate dllListLoadedEvent;

        protected Timer dbLoadTimer = null;
        protected BackgroundWorker dbLoaderThread = null;

        protected gllLoadListArgs _listStatus = null;
        public gllLoadListArgs ListStatus
        {
            get
            {
                return (_listStatus);
            }
        }

        public gllListWithThreadBase()
        {
            _listStatus = new gllLoadListArgs();
        }

        /// <summary>
        /// Threaded loading is used only when a listener is subscribed; otherwise callers load
        /// synchronously.
        /// </summary>
        protected bool SupportThread { get { return (dllListLoadedEvent != null); } }

        protected void StartLoading(DoWorkEventHandler doWorkThreadProc)
        {
            _listStatus.ErrorMsg = string.Empty;
            _listStatus.Status = gllListStatus.LOADING;
            dbLoaderThread = new BackgroundWorker();
            dbLoaderThread.WorkerSupportsCancellation = true;
            dbLoaderThread.DoWork += new DoWorkEventHandler(doWorkThreadProc);
            dbLoaderThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dbLoaderThread_RunWorkerCompleted);

            // Drops any earlier timer so a previous load's timeout cannot fire against this one.
            StopTimeOutTimer();
            dbLoadTimer = new Timer();
            dbLoadTimer.Tick += new EventHandler(timer_Elapsed);
            dbLoadTimer.Interval = dbLoadTimeOut;
            dbLoadTimer.Start();
            dbLoaderThread.RunWorkerAsync();
        }

        protected void dbLoaderThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run was ended by the timeout, which has already reported LOAD_TIMEOUT.
            // Calls with null args skip this check on purpose.
            if (e != null && e.Cancelled) return;
            StopTimeOutTimer();

            dbLoaderThread = null;

            if (SupportThread) dllListLoadedEvent(_listStatus);
        }

        protected void timer_Elapsed(object sender, EventArgs e)
        {
            StopTimeOutTimer();

            // CancelAsync only sets CancellationPending; the work method has to poll it and set
            // Cancel itself.
            if (dbLoaderThread.IsBusy) dbLoaderThread.CancelAsync();

            _listStatus.ErrorMsg = string.Empty;
            _listStatus.Status = gllListStatus.LOAD_TIMEOUT;

            if (SupportThread)
            {
                dbLoaderThread_RunWorkerCompleted(null, null);
            }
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
    }
}
