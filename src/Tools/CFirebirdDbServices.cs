using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace EVVETIA.GEN.Server.Tools
{
    /// <summary>
    /// The program's data access to its Firebird database; errors go to the caller
    /// </summary>
    public class CFirebirdDbServices
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// The connection to the database; the default points at the one that db/setup.sh makes
        /// </summary>
        public static string ConnectionString { get; set; } =
            "DataSource=localhost;Port=3050;Database=/var/lib/firebird/3.0/data/norravio.fdb;User=NORRAVIO;Password=norravio;Charset=UTF8";
        #endregion

        #region ||    queries   ||
        public DataTable GetLockList()
        {
            // LOCKGROUPNAME and LOCKPROGRAMMED may be NULL; the test rows include such values.
            return Select("SELECT IDXLOCKID, LOCKGROUPNAME, BUILDINGNAME, FLOORNAME, DOORNAME, LOCKPROGRAMMED FROM LOCKS");
        }

        public DataTable GetEmergencyKeyInfo()
        {
            return Select("SELECT IDXKEYID, STRKEYNAME FROM EMERGENCYKEYS");
        }

        public DataTable GetNorravioUserRights()
        {
            // No column for the LED diagnosis right is among these.
            return Select("SELECT IDXUSERID, STRFIRSTNAME, STRLASTNAME, STRUSERID, ADMINISTRATOR, PROGRAM_LOCK_CLOCK, PROGRAM_LOCK, "
                + "INTERROGATE_LOCK, PROGRAM_DEVICE, INTERROGATE_DEVICE, OVERRIDE_LOCK_PROBLEM FROM NORRAVIOUSERS");
        }

        /// <summary>
        /// Fills a table from the SELECT
        /// </summary>
        private DataTable Select(string sql)
        {
            DataTable dataTable = new DataTable();
            // ConnectionString is read on every call, so changing it takes effect at the next
            // query. Errors such as a missing database are not caught here.
            using (FbConnection connection = new FbConnection(ConnectionString))
            using (FbDataAdapter adapter = new FbDataAdapter(sql, connection))
            {
                // Fill opens the closed connection and closes it again; the using blocks dispose
                // both objects.
                adapter.Fill(dataTable);
            }
            return dataTable;
        }
        #endregion
    }
}
