/*
 * Checks the door list against the five seeded doors: loading with and without a listener, loose
 * and exact filtering, the distinct choices per column, moving doors to the program list and back,
 * and sorting through IBindingList. Each test loads a fresh list through Loaded, and the TestDb
 * base reseeds the tables before each test, so no test sees another test's moves.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SYMELOR_NORRAVIO_M_Unit_ObjectsLayer;
using Xunit;

namespace SyviRo.Tests
{
    public class DoorListTests : TestDb
    {
        private static gllLockList Loaded()
        {
            gllLockList lockList = new gllLockList { DBnullValueStr = "NO NAME" };
            lockList.LoadLockList();
            // No listener is attached, so the status is read right after the call and must already
            // be LOAD_OK.
            Assert.Equal(gllListStatus.LOAD_OK, lockList.ListStatus.Status);
            return lockList;
        }

        private static int[] Ids(IEnumerable<boDoor> doors)
        {
            // Keeps the list's order, so the filter tests also check the order of the doors.
            return doors.Select(d => d.DoorIdx).ToArray();
        }

        [Fact]
        public void LoadsTheDoorsWithAndWithoutListener()
        {
            gllLockList lockList = Loaded();
            // The keys are sorted first because the dictionary's order is not what is checked.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, lockList.DataSource.Keys.OrderBy(k => k).ToArray());
            Assert.Equal("Office 101", lockList.DataSource[1].Door);
            Assert.Equal("NO NAME", lockList.DataSource[4].Group);
            // Door 3 was seeded with a NULL LOCKPROGRAMMED and reads as 0.
            Assert.Equal(0, lockList.DataSource[3].Programmed);
            Assert.Equal(1, lockList.DataSource[4].Programmed);

            gllLockList threaded = new gllLockList();
            gllLoadListArgs args = LoadWithListener(h => threaded.dllListLoadedEvent += h, threaded.LoadLockList);
            // Success is the alias of LOAD_OK; the error text is shown if the check fails.
            Assert.True(args.Status == gllListStatus.Success, args.ErrorMsg);
            Assert.Equal(5, threaded.BindableDataSource.Count);
        }

        [Fact]
        public void FiltersLooselyWithTheFlagOnAndExactlyWithItOff()
        {
            gllLockList lockList = Loaded();
            boDoorListFilter filter = new boDoorListFilter { UseGroupFilter = true, UseBuildingFilter = true, UseFloorFilter = true, UseDoorFilter = true };
            // Empty texts with the flags on keep all five doors, in an order that matches the rows
            // sorted by group and then building: Annex North, Annex South, Main North, Main South,
            // NO NAME West.
            Assert.Equal(new[] { 3, 5, 1, 2, 4 }, Ids(lockList.GetDoorDataViewFiltered(filter)));

            filter.Group = " ma ";
            filter.Door = "OFF";
            // The padded lower-case group and the upper-case door still match door 1, while door
            // 4, with group NO NAME and door office 301, is left out.
            Assert.Equal(new[] { 1 }, Ids(lockList.GetDoorDataViewFiltered(filter)));

            filter.Group = "ain";
            filter.Door = string.Empty;
            // Though Main contains ain, this group text matches no door.
            Assert.Empty(lockList.GetDoorDataViewFiltered(filter));

            filter.Group = string.Empty;
            filter.Building = "orth";
            Assert.Equal(new[] { 3, 1 }, Ids(lockList.GetDoorDataViewFiltered(filter)));
            // The bindable filtered list holds the result of the last filter run.
            Assert.Equal(new[] { 3, 1 }, Ids(lockList.BindableFilteredDataSource));

            filter.Building = string.Empty;
            filter.UseFloorFilter = false;
            filter.Floor = " f2 ";
            // With the flag off the floor must be equal, but the padding and case of the text are
            // still ignored, so F2 keeps doors 5 and 2 while F keeps none.
            Assert.Equal(new[] { 5, 2 }, Ids(lockList.GetDoorDataViewFiltered(filter)));
            filter.Floor = "F";
            Assert.Empty(lockList.GetDoorDataViewFiltered(filter));

            // A null filter gives back every door.
            Assert.Equal(5, lockList.GetDoorDataViewFiltered(null).Count);
        }

        [Fact]
        public void GivesOneChoiceForEachDistinctValue()
        {
            gllLockList lockList = Loaded();
            Assert.Equal(new[] { "Annex", "Main", "NO NAME" }, lockList.GetGroupSubList().Select(d => d.Group).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "North", "South", "West" }, lockList.GetBuildingSubList().Select(d => d.Building).OrderBy(s => s).ToArray());
            Assert.Equal(new[] { "F1", "F2", "F3" }, lockList.GetFloorSubList().Select(d => d.Floor).OrderBy(s => s).ToArray());
            // Lab, on doors 2 and 5, is offered once, while Office 101 and office 301 stay apart.
            Assert.Equal(new[] { "Lab", "Office 101", "office 301", "Store" }, lockList.GetDoorSubList().Select(d => d.Door).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void MovesDoorsToTheProgramListAndBack()
        {
            gllLockList lockList = Loaded();
            gllLockToProgram toProgram = new gllLockToProgram();

            toProgram.MoveLockToProgramList(new List<int> { 1, 3 }, lockList);
            Assert.Equal(new[] { 1, 3 }, Ids(toProgram.BindableDataSource));
            // The moved doors leave the door list; its order is not what is checked, so it is
            // sorted.
            Assert.Equal(new[] { 2, 4, 5 }, Ids(lockList.BindableDataSource).OrderBy(i => i));

            lockList.MoveProgramListToLock(new List<int> { 3 }, toProgram);
            Assert.Equal(new[] { 1 }, Ids(toProgram.BindableDataSource));
            Assert.Equal(new[] { 2, 3, 4, 5 }, Ids(lockList.BindableDataSource).OrderBy(i => i));
        }

        [Fact]
        public void SortsOnAPropertyAsAColumnHeaderDoes()
        {
            // The list is used through IBindingList, as a grid does when its column header is
            // clicked.
            IBindingList grid = Loaded().BindableDataSource;
            PropertyDescriptor byIdx = TypeDescriptor.GetProperties(typeof(boDoor))["DoorIdx"];

            grid.ApplySort(byIdx, ListSortDirection.Descending);
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, Ids(grid.Cast<boDoor>()));
            Assert.True(grid.IsSorted);

            grid.ApplySort(byIdx, ListSortDirection.Ascending);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Ids(grid.Cast<boDoor>()));

            grid.RemoveSort();
            // After RemoveSort the list no longer reports a sort.
            Assert.False(grid.IsSorted);
        }
    }
}
