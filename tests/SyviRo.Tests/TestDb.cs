/*
 * Gives each test class a database holding the same few rows. The constructor, which xUnit runs
 * before every test, empties the three tables and inserts the rows. LoadWithListener runs a load
 * and waits for its event, and OnMessageLoop starts loads on a thread with a Windows Forms message
 * loop. Test parallelization is turned off for the assembly, since all tests share these tables
 * and the static connection string, which some tests swap.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using EVVETIA.GEN.Server.Tools;
using FirebirdSql.Data.FirebirdClient;
using SyviRo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyviRo.Tests
{
    /// <summary>
    /// Puts the tests' few rows into the database that db/setup.sh makes
    /// </summary>
    public abstract class TestDb
    {
        protected TestDb()
        {
            using (FbConnection connection = new FbConnection(CFirebirdDbServices.ConnectionString))
            {
                connection.Open();
                // The rows hold the NULLs the tests read back: door 3's programmed flag, door 4's
                // group, key 2's name, user 7's last name and one right, plus a right stored as 2.
                foreach (string sql in new[] {
                    "DELETE FROM LOCKS", "DELETE FROM EMERGENCYKEYS", "DELETE FROM NORRAVIOUSERS",
                    "INSERT INTO LOCKS VALUES (1, 'Main', 'North', 'F1', 'Office 101', 1)",
                    "INSERT INTO LOCKS VALUES (2, 'Main', 'South', 'F2', 'Lab', 0)",
                    "INSERT INTO LOCKS VALUES (3, 'Annex', 'North', 'F3', 'Store', NULL)",
                    "INSERT INTO LOCKS VALUES (4, NULL, 'West', 'F3', 'office 301', 1)",
                    "INSERT INTO LOCKS VALUES (5, 'Annex', 'South', 'F2', 'Lab', 0)",
                    "INSERT INTO EMERGENCYKEYS VALUES (1, 'Master')",
                    "INSERT INTO EMERGENCYKEYS VALUES (2, NULL)",
                    "INSERT INTO NORRAVIOUSERS VALUES (7, 'Ann', NULL, 'alee', 1, 0, 1, NULL, 2, 0, 1)" })
                    using (FbCommand command = new FbCommand(sql, connection))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs a load with a dllListLoadedEvent listener and waits for the event
        /// </summary>
        protected static gllLoadListArgs LoadWithListener(Action<dllListLoadedDelegate> subscribe, Action load)
        {
            gllLoadListArgs loaded = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The handler keeps the arguments before setting the event, and it is attached
                // before the load so the event cannot come first.
                subscribe(args => { loaded = args; done.Set(); });
                load();
                // Waits at most 30000 ms and fails the test with the message when the event never
                // arrives.
                Assert.True(done.Wait(30000), "the dllListLoadedEvent did not come");
            }
            return loaded;
        }

        /// <summary>
        /// Starts the loads on a thread that then runs a Windows Forms message loop, as the GUI's thread does
        /// </summary>
        protected static Thread OnMessageLoop(Action start)
        {
            // A background thread, so its never-ending message loop does not keep the test process
            // alive.
            Thread gui = new Thread(() =>
            {
                // The context is set before start runs, so code in start that captures
                // SynchronizationContext.Current posts back to this thread, where Application.Run
                // then pumps those messages.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                start();
                Application.Run();
            }) { IsBackground = true };
            gui.Start();
            return gui;
        }
    }
}
