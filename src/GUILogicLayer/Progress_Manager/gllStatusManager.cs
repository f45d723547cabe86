/*
 * Holds one shared, lazily created list of synchronization steps, with one boTask for each
 * SynchProgress value. Each task has a step id, an in-progress caption and a finished caption. The
 * private constructor sizes TaskList from the enum's member count and fills indices 0 to 5 in enum
 * order, so each index equals its step's numeric value. Callers reach the list only through
 * GetInstance. InitTaskList restores the in-progress captions before a new run.
 */
using System;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;

namespace SyviRo
{
    public delegate void DelSingleIntVal(int val);
    public delegate void DelSyncProgress(bool done);

    public sealed class gllStatusManager
    {
        public boTask[] TaskList { get; set; }
        public int ListSize { get; set; } 
        private gllStatusManager() 
        {

            // The enum's six members give a ListSize of 6, which matches the six hand-filled slots
            // below. A member added to the enum would leave its slot null.
            ListSize = Enum.GetValues(typeof(SynchProgress)).Length;
            TaskList = new boTask[ListSize];
            TaskList[0] = new boTask();
            TaskList[0].ProcessStep = SynchProgress.ProcessInterrogations;
            TaskList[0].ProcessStr = "Retrieving Lock Interrogations...";
            TaskList[0].ProcessFinishStr = "Retrieving Lock Interrogations - Done!";

            TaskList[1] = new boTask();
            TaskList[1].ProcessStep = SynchProgress.DeleteInterrogations;
            TaskList[1].ProcessStr = "Deleting Lock Interrogations...";
            TaskList[1].ProcessFinishStr = "Deleting Lock Interrogations - Done!";

            TaskList[2] = new boTask();
            TaskList[2].ProcessStep = SynchProgress.BuildCfg;
            TaskList[2].ProcessStr = "Build Config File...";
            TaskList[2].ProcessFinishStr = "Build Config File - Done!";
            TaskList[2].ToDo = true;

            TaskList[3] = new boTask();
            TaskList[3].ProcessStep = SynchProgress.SaveLocal;
            TaskList[3].ProcessStr = "Save to Local Store...";
            TaskList[3].ProcessFinishStr = "Save to Local Store - Done!";
            TaskList[3].ToDo = true;

            TaskList[4] = new boTask();
            TaskList[4].ProcessStep = SynchProgress.Copy2MU;
            TaskList[4].ProcessStr = "Send to Norravio HH6...";
            TaskList[4].ProcessFinishStr = "Send to Norravio HH6 - Done!...";
            TaskList[4].ToDo = true;

            TaskList[5] = new boTask();
            TaskList[5].ProcessStep = SynchProgress.SaveTransaction;
            TaskList[5].ProcessStr = "Recording Transaction...";
            TaskList[5].ProcessFinishStr = "Recording Transaction - Done!";
            TaskList[5].ToDo = true;
        }


        public void InitTaskList()
        {
            TaskList[0].ProcessStr = "Retrieving Lock Interrogations...";
            TaskList[1].ProcessStr = "Deleting Lock Interrogations...";
            TaskList[2].ProcessStr = "Build Config File...";
            TaskList[3].ProcessStr = "Save to Local Store...";
            TaskList[4].ProcessStr = "Send to Norravio HH6...";
            TaskList[5].ProcessStr = "Recording Transaction...";
        }

        #region Singleton, Retrieve only instance of this class
        /// <summary>
        /// Static constructor, is called before instance creation or any access
        /// to static members.
        /// Note, Do not mark it as parameterless constructor.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            /// <summary>
            /// This field is first touched through GetInstance, so the constructor above runs only
            /// once, on the first request, and every caller shares that one instance.
            /// </summary>
            internal static readonly gllStatusManager instance = new gllStatusManager();
        }

        /// <summary>
        /// This is the only way to get instance of the class. 
        /// Instance creation is postponded until the call of this method.
        /// </summary>
        public static gllStatusManager GetInstance
        {
            get { return Nested.instance; }
        }
        #endregion Singleton
    }
    /// <summary>
    /// The numeric values also serve as TaskList indices, so they must stay 0 to 5 in this order.
    /// </summary>
    public enum SynchProgress { ProcessInterrogations = 0, DeleteInterrogations = 1, BuildCfg = 2, SaveLocal = 3, Copy2MU = 4, SaveTransaction = 5 };
}
