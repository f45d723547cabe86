namespace SyviRo
{
    /// <summary>
    /// The state of a list's load and its error, handed to the dllListLoadedEvent
    /// </summary>
    public class gllLoadListArgs
    {
        #region ||    getters / setters   ||
        /// <summary>
        /// On LOAD_FAIL it holds the error; the tests expect it not empty.
        /// </summary>
        public string ErrorMsg { get; set; }
        public gllListStatus Status { get; set; }
        #endregion
    }
}
