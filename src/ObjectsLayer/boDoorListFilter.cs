namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// The filter of the door list: a Use...Filter flag on matches the text loosely,
    /// off the field must equal the text
    /// </summary>
    public class boDoorListFilter
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// The texts start empty, so a field whose loose flag is on keeps every door until a text
        /// is set.
        /// </summary>
        public string Group { get; set; } = string.Empty;
        public string Building { get; set; } = string.Empty;
        public string Floor { get; set; } = string.Empty;
        public string Door { get; set; } = string.Empty;
        /// <summary>
        /// With the flag off, case and surrounding spaces still do not count: " f2 " finds "F2",
        /// but "F" finds nothing.
        /// </summary>
        public bool UseGroupFilter { get; set; }
        public bool UseBuildingFilter { get; set; }
        public bool UseFloorFilter { get; set; }
        public bool UseDoorFilter { get; set; }
        #endregion
    }
}
