using System.Collections.Generic;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The users keyed by their id
    /// </summary>
    public class boUserPermissionList
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// Not set here, so null until something assigns it.
        /// </summary>
        public Dictionary<int, boUser> UserPermissionList { get; set; }
        #endregion
    }
}
