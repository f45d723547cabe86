using SyviRo;

namespace SYMELOR_NORRAVIO_M_Unit_ObjectsLayer
{
    /// <summary>
    /// A step of the synchronisation run
    /// </summary>
    public class boTask
    {
        #region ||    getters / setters   ||
        public SynchProgress ProcessStep { get; set; }
        public string ProcessStr { get; set; }
        /// <summary>
        /// ProcessStr may be set to this text when the step ends; InitTaskList puts the start text
        /// back.
        /// </summary>
        public string ProcessFinishStr { get; set; }
        public bool ToDo { get; set; }
        #endregion
    }
}
