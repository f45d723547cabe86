using EVVETIA.GEN.Server.Tools;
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
            Assert.Equal("No Key", keys.DataSource[0].KeyName);
            Assert.Equal("Master", keys.DataSource[1].KeyName);
            Assert.Equal(string.Empty, keys.DataSource[2].KeyName);

            keys.AddNoSelection("-- none --");
            Assert.Equal("-- none --", keys.DataSource[-1].KeyName);
            Assert.Equal(4, keys.BindableDataSource.Count);

            gllSecurityKeyList threaded = new gllSecurityKeyList();
            gllLoadListArgs args = LoadWithListener(h => threaded.dllListLoadedEvent += h, threaded.LoadSecurityKeyList);
            Assert.True(args.Status == gllListStatus.LOAD_OK, args.ErrorMsg);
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
            Assert.Equal(string.Empty, user.LastName);
            Assert.Equal(new[] { true, true, false, true, false, true, false, true },
                new[] { user.PermAdministrator, user.PermLockLedDiag, user.PermProgramLockClock, user.PermProgramLock,
                        user.PermInterrogateLock, user.PermProgramDevice, user.PermInterrogateDevice, user.PermOverrideLockProblem });

            gllUserPermissionList threaded = new gllUserPermissionList();
            Assert.Equal(gllListStatus.LOAD_OK, LoadWithListener(h => threaded.dllListLoadedEvent += h, threaded.LoadUserPermissionList).Status);
            Assert.Single(threaded.BindableDataSource);
        }

        [Fact]
        public void EachListFailsWithTheErrorWhenTheDatabaseIsMissing()
        {
            string connectionString = CFirebirdDbServices.ConnectionString;
            CFirebirdDbServices.ConnectionString = connectionString.Replace("norravio.fdb", "missing.fdb");
            try
            {
                gllLockList lockList = new gllLockList();
                lockList.LoadLockList();
                Assert.Equal(gllListStatus.LOAD_FAIL, lockList.ListStatus.Status);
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
    }
}
