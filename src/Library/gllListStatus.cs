namespace SyviRo
{
    /// <summary>
    /// The state of a list's load; the door list names the same states InProcess, Success and Fail
    /// </summary>
    public enum gllListStatus
    {
        LOADING,
        LOAD_OK,
        LOAD_FAIL,
        LOAD_TIMEOUT,
        /// <summary>
        /// The aliases share values, so Success equals LOAD_OK in any comparison.
        /// </summary>
        InProcess = LOADING,
        Success = LOAD_OK,
        Fail = LOAD_FAIL
    }
}
