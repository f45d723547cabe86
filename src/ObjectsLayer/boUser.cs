/*
 * Holds one user's names and the eight permission flags that the user list fills and the example
 * prints by name when set.
 */
namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// A user with the permissions of the NORRAVIO M-Unit
    /// </summary>
    public class boUser
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// The key of the user in the list's DataSource, so user 7 is read as DataSource[7].
        /// </summary>
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public bool PermAdministrator { get; set; }
        public bool PermLockLedDiag { get; set; }
        public bool PermProgramLockClock { get; set; }
        public bool PermProgramLock { get; set; }
        public bool PermInterrogateLock { get; set; }
        public bool PermProgramDevice { get; set; }
        public bool PermInterrogateDevice { get; set; }
        public bool PermOverrideLockProblem { get; set; }
        #endregion
    }
}
