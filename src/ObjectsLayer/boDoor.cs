namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// A door (lock) of the door list
    /// </summary>
    public class boDoor
    {
        #region ||    getters / setters   ||
        public int DoorIdx { get; set; }
        public string Group { get; set; }
        public string Building { get; set; }
        public string Floor { get; set; }
        public string Door { get; set; }
        /// <summary>
        /// Read from LOCKPROGRAMMED; a NULL there loads as 0, as door 3 in the tests shows.
        /// </summary>
        public int Programmed { get; set; }
        #endregion
    }
}
