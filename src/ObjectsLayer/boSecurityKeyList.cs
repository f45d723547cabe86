using System.Collections.Generic;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The security keys keyed by their index
    /// </summary>
    public class boSecurityKeyList
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// Not set here, so null until something assigns it.
        /// </summary>
        public Dictionary<int, boSecurityKey> SecurityKeyList { get; set; }
        #endregion
    }
}
