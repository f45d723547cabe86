/*
 * Defines the data passed to and returned from a progress callback. A ProgressBarArgs object
 * carries a total size, an increment, a percentage, a ProgressCallbackAction state and optional
 * message text. The ProgressBarHandler delegate takes such an object and returns one. Both
 * constructors go through InitProgressBarArgs, so a new object starts in the Stop state with empty
 * messages and zero counters.
 */
using System;

namespace SyviRo
{
    public class gllProgressBarHandler   
    {
        public gllProgressBarHandler()
        {
        }

        /// <summary>
        /// Each member has an explicit number from 0 to 6, so its int value stays the same if
        /// members are reordered or cast to and from int.
        /// </summary>
        public enum ProgressCallbackAction
        {
            Continue = 0,
            Cancel = 1,
            Stop = 2,
            Finish = 3,
            Quiet = 4,
            Error = 5,
            ProgramLock = 6
        };

        /// <summary>
        /// The handler returns a ProgressBarArgs, so the callee can hand back the object with its
        /// State changed, for example to Cancel, and the caller can read that value after the call.
        /// </summary>
        public delegate ProgressBarArgs ProgressBarHandler(ProgressBarArgs args);

        public class ProgressBarArgs : System.EventArgs
        {
            private long _TotalSize = 0;
            private long _Increment = 0;
            private int _Precent = 0;
            /// <summary>
            /// The default is Stop rather than Continue, so an args object that nobody has updated
            /// reports Stop.
            /// </summary>
            private ProgressCallbackAction _State = ProgressCallbackAction.Stop;
            private string _Message = string.Empty;
            private bool _ShowMessage = false;
            private string _StateMessage = string.Empty;
            private bool _SetStateMessage = false;
            #region Properties

            public long TotalSize 
            { 
                get { return _TotalSize; } 
                set { _TotalSize = value; } 
            }

            public long Increment 
            { 
                get { return _Increment; } 
                set { _Increment = value; } 
            }

            public int Precent 
            { 
                get { return _Precent; } 
                set { _Precent = value; } 
            }

            public ProgressCallbackAction State 
            { 
                get { return _State; } 
                set { _State = value; } 
            }

            public string Message 
            { 
                get { return _Message; } 
                set { _Message = value; }
            }

            public bool ShowMessage 
            { 
                get { return _ShowMessage; } 
                set { _ShowMessage = value; } 
            }

            public string StateMessage 
            { 
                get { return _StateMessage; } 
                set { _StateMessage = value; }
            }

            public bool SetStateMessage 
            { 
                get { return _SetStateMessage; } 
                set { _SetStateMessage = value; } 
            }
            #endregion

            public ProgressBarArgs(long _totalSize)
            {
                InitProgressBarArgs(_totalSize);
            }

            /// <summary>
            /// Gives the same result as calling the other constructor with a total size of 0.
            /// </summary>
            public ProgressBarArgs()
            {
                InitProgressBarArgs(0);
            }
            /// <summary>
            /// Sets every property to the same value its field initializer already holds, so both
            /// constructors produce identical objects. No range check is made, so a negative size
            /// or a Precent above 100 is stored as given.
            /// </summary>
            private void InitProgressBarArgs(long _totalSize)
            {
                TotalSize = _totalSize;
                Increment = 0;
                Precent = 0;
                State = ProgressCallbackAction.Stop;
                Message = string.Empty;
                ShowMessage = false;
                StateMessage = string.Empty;
                SetStateMessage = false;
            }

        }
    }
    
}
