namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// A security key; a new one stands at -1, beside "No Key" at 0
    /// </summary>
    public class boSecurityKey
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// -1 is the index AddNoSelection uses, beside "No Key" at 0.
        /// </summary>
        public int IdxKey { get; set; } = -1;
        public string KeyName { get; set; }
        #endregion
    }
}
