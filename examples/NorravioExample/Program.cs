/*
 * Drives the logic layer from a console the way the GUI would. It loads the door, user and key
 * lists and prints each list that loaded. It then filters the doors by the first command-line
 * argument, moves the doors that are left to the program list, and prints the synchronisation
 * steps. The door list is loaded with a listener and the thread blocks until its event arrives,
 * while the user and key lists are loaded without one and their status is read right after the
 * call. The filtered door indexes are what passes from the door list to the program list.
 */
using System;
using System.Linq;
using System.Threading;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using SyviRo;

namespace NorravioExample
{
    /// <summary>
    /// Plays the GUI's part with the logic layer: loads and prints the lists, filters the doors
    /// by the text on the command line and moves what is left to the list to program
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            #region ||    load the lists   ||
            // DBnullValueStr is the text a NULL column reads as, so a door with no group prints NO
            // NAME, as DoorListTests checks for door 4.
            gllLockList lockList = new gllLockList { DBnullValueStr = "NO NAME" };
            using (ManualResetEventSlim loaded = new ManualResetEventSlim())
            {
                // The listener is attached before LoadLockList so the event cannot be missed; it
                // only sets the event, and Wait blocks until it has been set.
                lockList.dllListLoadedEvent += status => loaded.Set();
                lockList.LoadLockList();
                loaded.Wait();
            }
            gllUserPermissionList users = new gllUserPermissionList();
            users.LoadUserPermissionList();
            gllSecurityKeyList keys = new gllSecurityKeyList();
            keys.LoadSecurityKeyList();
            #endregion

            #region ||    print them   ||
            // Each list is printed only when Loaded reports LOAD_OK; otherwise its status and
            // error are printed instead and the loop is skipped.
            if (Loaded("Doors", lockList.ListStatus))
                foreach (boDoor door in lockList.BindableDataSource)
                    PrintDoor(door);

            // Each permission maps to its name or to null, the nulls are dropped and the rest
            // joined by commas, so a user with only PermAdministrator and PermProgramLock prints
            // Administrator, ProgramLock, and a user with none ends at the colon.
            if (Loaded("Users", users.ListStatus))
                foreach (boUser user in users.BindableDataSource)
                    Console.WriteLine("  {0} {1} {2} ({3}): {4}", user.UserId, user.FirstName, user.LastName, user.UserName, string.Join(", ", new[] {
                        user.PermAdministrator ? "Administrator" : null, user.PermLockLedDiag ? "LockLedDiag" : null,
                        user.PermProgramLockClock ? "ProgramLockClock" : null, user.PermProgramLock ? "ProgramLock" : null,
                        user.PermInterrogateLock ? "InterrogateLock" : null, user.PermProgramDevice ? "ProgramDevice" : null,
                        user.PermInterrogateDevice ? "InterrogateDevice" : null, user.PermOverrideLockProblem ? "OverrideLockProblem" : null }
                        .Where(p => p != null)));

            if (Loaded("Keys", keys.ListStatus))
                foreach (boSecurityKey key in keys.BindableDataSource)
                    Console.WriteLine("  {0} {1}", key.IdxKey, key.KeyName);
            #endregion

            #region ||    filter and move to the program list   ||
            // With no argument Door is empty, and with every Use flag on an empty filter keeps all
            // the doors, so all of them move on.
            boDoorListFilter filter = new boDoorListFilter { Door = args.Length > 0 ? args[0] : string.Empty,
                UseGroupFilter = true, UseBuildingFilter = true, UseFloorFilter = true, UseDoorFilter = true };
            boSortableBindingList<boDoor> filtered = lockList.GetDoorDataViewFiltered(filter);
            Console.WriteLine("Doors whose name contains '{0}': {1}", filter.Door, filtered.Count);
            foreach (boDoor door in filtered)
                PrintDoor(door);

            gllLockToProgram toProgram = new gllLockToProgram();
            // Only the indexes are passed, together with the door list the doors are taken out of,
            // so the two counts printed next split the loaded doors, as the tests show when doors
            // 1 and 3 of five move and 2, 4 and 5 stay.
            toProgram.MoveLockToProgramList(filtered.Select(door => door.DoorIdx).ToList(), lockList);
            Console.WriteLine("Door list: {0}, to program: {1}", lockList.DataSource.Count, toProgram.DataSource.Count);
            #endregion

            Console.WriteLine("Synchronisation steps:");
            foreach (boTask task in gllStatusManager.GetInstance.TaskList)
                Console.WriteLine("  {0} {1}{2}", (int)task.ProcessStep, task.ProcessStr, task.ToDo ? " (to do)" : string.Empty);
        }

        /// <summary>
        /// Prints the list's heading, or its status and error when the load failed
        /// </summary>
        private static bool Loaded(string name, gllLoadListArgs status)
        {
            // Success is an alias of LOAD_OK, so either name passes; LOADING, LOAD_FAIL and
            // LOAD_TIMEOUT all count as not loaded.
            if (status.Status == gllListStatus.LOAD_OK)
            {
                Console.WriteLine(name + ":");
                return true;
            }
            Console.WriteLine("{0}: load failed, {1}: {2}", name, status.Status, status.ErrorMsg);
            return false;
        }

        private static void PrintDoor(boDoor door)
        {
            // Fixed widths keep the columns aligned: the index right-aligned in 4, the text fields
            // left-aligned in 12, 12, 8 and 16.
            Console.WriteLine("  {0,4} {1,-12} {2,-12} {3,-8} {4,-16} {5}", door.DoorIdx, door.Group, door.Building, door.Floor, door.Door, door.Programmed);
        }
    }
}
