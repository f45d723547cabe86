using System.Collections.Generic;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The doors keyed by their index, and the doors left by the last filter
    /// </summary>
    public class boDoorList
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// Created empty rather than null, so it can be read before any load.
        /// </summary>
        public Dictionary<int, boDoor> DoorList { get; set; } = new Dictionary<int, boDoor>();

        //null until a filter has run
        public Dictionary<int, boDoor> FilteredDoorList { get; set; }
        #endregion
    }
}
