/*
 * Checks the security key and user permission lists against the seeded rows, then how every list
 * reports trouble. With the database missing, each load ends in LOAD_FAIL with an error. Over a
 * link that answers late, each list reports LOAD_TIMEOUT once and keeps it. Loading a list twice
 * leaves no timeout event behind. The failure tests swap the shared static connection string and
 * put it back in a finally block so later tests reach the real database again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using EVVETIA.GEN.Server.Tools;
using FirebirdSql.Data.FirebirdClient;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using Xunit;

namespace SyviRo.Tests
{
    public class UserBaseInfoTests : TestDb
    {
        [Fact]
        public void LoadsTheKeysBehindNoKeyWithAndWithoutListener()
        {
            gllSecurityKeyList keys = new gllSecurityKeyList();
            keys.LoadSecurityKeyList();
            Assert.Equal(gllListStatus.LOAD_OK, keys.ListStatus.Status);
            // Key 0 is No Key, in front of the two seeded keys.
            Assert.Equal("No Key", keys.DataSource[0].KeyName);
            Assert.Equal("Master", keys.DataSource[1].KeyName);
            // Key 2 was seeded with a NULL name and reads as empty.
            Assert.Equal(string.Empty, keys.DataSource[2].KeyName);

            keys.AddNoSelection("-- none --");
            Assert.Equal("-- none --", keys.DataSource[-1].KeyName);
            // Four entries: the none choice at -1, No Key and the two seeded keys.
            Assert.Equal(4, keys.BindableDataSource.Count);

            gllSecurityKeyList threaded = new gllSecurityKeyList();
            gllLoadListArgs args = LoadWithListener(h => threaded.dllListLoadedEvent += h, threaded.LoadSecurityKeyList);
            Assert.True(args.Status == gllListStatus.LOAD_OK, args.ErrorMsg);
            // Three here, as no none choice was added to this list.
            Assert.Equal(3, threaded.DataSource.Count);
        }

        [Fact]
        public void MapsEachRightsColumnToItsPermission()
        {
            gllUserPermissionList users = new gllUserPermissionList();
            users.LoadUserPermissionList();
            Assert.Equal(gllListStatus.LOAD_OK, users.ListStatus.Status);

            boUser user = users.DataSource[7];
            Assert.Equal("alee", user.UserName);
            // The NULL last name reads as empty.
            Assert.Equal(string.Empty, user.LastName);
            // The expected flags take the seeded 2 as true and the NULL as false.
            Assert.Equal(new[] { true, true, false, true, false, true, false, true },
                new[] { user.PermAdministrator, user.PermLockLedDiag, user.PermProgramLockClock, user.PermProgramLock,
                        user.PermInterrogateLock, user.PermProgramDevice, user.PermInterrogateDevice, user.PermOverrideLockProblem });

            gllUserPermissionList threaded = new gllUserPermissionList();
            Assert.Equal(gllListStatus.LOAD_OK, LoadWithListener(h => threaded.dllListLoadedEvent += h, threaded.LoadUserPermissionList).Status);
            // Only user 7 was seeded.
            Assert.Single(threaded.BindableDataSource);
        }

        [Fact]
        public void EachListFailsWithTheErrorWhenTheDatabaseIsMissing()
        {
            string connectionString = CFirebirdDbServices.ConnectionString;
            // Points the loads at a database file that does not exist.
            CFirebirdDbServices.ConnectionString = connectionString.Replace("norravio.fdb", "missing.fdb");
            try
            {
                gllLockList lockList = new gllLockList();
                lockList.LoadLockList();
                Assert.Equal(gllListStatus.LOAD_FAIL, lockList.ListStatus.Status);
                // Without a listener the failure is in ListStatus right after the call; with one,
                // it comes in the event's arguments.
                Assert.NotEmpty(lockList.ListStatus.ErrorMsg);

                gllUserPermissionList users = new gllUserPermissionList();
                gllLoadListArgs args = LoadWithListener(h => users.dllListLoadedEvent += h, users.LoadUserPermissionList);
                Assert.Equal(gllListStatus.LOAD_FAIL, args.Status);
                Assert.NotEmpty(args.ErrorMsg);

                gllSecurityKeyList keys = new gllSecurityKeyList();
                args = LoadWithListener(h => keys.dllListLoadedEvent += h, keys.LoadSecurityKeyList);
                Assert.Equal(gllListStatus.LOAD_FAIL, args.Status);
                Assert.NotEmpty(args.ErrorMsg);
            }
            finally
            {
                CFirebirdDbServices.ConnectionString = connectionString;
            }
        }

        [Fact]
        public void EachListReportsATimeoutOnceAndKeepsItWhenTheLoadEndsLater()
        {
            // the database answers only after the timeouts, as over a slow link
            TcpListener slowLink = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the system choose a free port, read back below for the connection
            // string.
            slowLink.Start();
            ManualResetEventSlim timedOut = new ManualResetEventSlim();
            Task.Run(() =>
            {
                while (true)
                {
                    // Each client is held until the timeouts have come, then joined to the
                    // database on port 3050 with its data copied both ways.
                    TcpClient client = slowLink.AcceptTcpClient();
                    Task.Run(() =>
                    {
                        timedOut.Wait();
                        TcpClient server = new TcpClient("localhost", 3050);
                        client.GetStream().CopyToAsync(server.GetStream());
                        server.GetStream().CopyTo(client.GetStream());
                    });
                }
            });
            string connectionString = CFirebirdDbServices.ConnectionString;
            CFirebirdDbServices.ConnectionString = new FbConnectionStringBuilder(connectionString)
                { Port = ((IPEndPoint)slowLink.LocalEndpoint).Port, Pooling = false }.ToString();
            List<gllListStatus> events = new List<gllListStatus>();
            dllListLoadedDelegate listener = args =>
            {
                // The lock guards the list, as events may come from more than one thread; the
                // third event, one per list, lets the slow link through.
                lock (events) events.Add(args.Status);
                if (events.Count == 3) timedOut.Set();
            };
            gllLockList doors = new gllLockList();
            gllUserPermissionList users = new gllUserPermissionList();
            gllSecurityKeyList keys = new gllSecurityKeyList();
            try
            {
                // The three loads start on the message-loop thread, as from the GUI.
                OnMessageLoop(() =>
                {
                    doors.dllListLoadedEvent += listener;
                    doors.LoadLockList();
                    users.dllListLoadedEvent += listener;
                    users.LoadUserPermissionList();
                    keys.dllListLoadedEvent += listener;
                    keys.LoadSecurityKeyList();
                });
                Assert.True(timedOut.Wait(60000), "the timeouts did not come");
                // Waiting on after the link opens gives the late loads time to end, and still
                // exactly three LOAD_TIMEOUT events and statuses are expected.
                Thread.Sleep(3000);
                lock (events) Assert.Equal(Enumerable.Repeat(gllListStatus.LOAD_TIMEOUT, 3), events);
                Assert.Equal(gllListStatus.LOAD_TIMEOUT, doors.ListStatus.Status);
                Assert.Equal(gllListStatus.LOAD_TIMEOUT, users.ListStatus.Status);
                Assert.Equal(gllListStatus.LOAD_TIMEOUT, keys.ListStatus.Status);
            }
            finally
            {
                CFirebirdDbServices.ConnectionString = connectionString;
                // Stopping the listener frees its port.
                slowLink.Stop();
            }
        }

        [Fact]
        public void ALoadStartedAgainLeavesNoTimerBehindToFireLater()
        {
            gllLockList doors = new gllLockList();
            gllSecurityKeyList keys = new gllSecurityKeyList();
            int loaded = 0;
            Thread gui = OnMessageLoop(() =>
            {
                doors.dllListLoadedEvent += args => Interlocked.Increment(ref loaded);
                keys.dllListLoadedEvent += args => Interlocked.Increment(ref loaded);
                doors.LoadLockList();
                // Each list is loaded twice in a row, the case where an earlier load's timer must
                // not be left running.
                doors.LoadLockList();
                keys.LoadSecurityKeyList();
                keys.LoadSecurityKeyList();
            });
            Thread.Sleep(27000);
            Assert.True(gui.IsAlive, "a timeout timer left behind stopped the GUI's loop");
            // Four events: two lists, two loads each, and no extra event from a timer.
            Assert.Equal(4, loaded);
        }
    }
}
