/*
 * Checks that the status manager is one shared instance holding the six synchronisation steps in
 * order, of which only the last four are to do, and that InitTaskList puts a step's changed text
 * back.
 */
using System.Linq;
using Xunit;

namespace SyviRo.Tests
{
    public class StatusManagerTests
    {
        [Fact]
        public void HoldsTheSixSynchronisationStepsAndPutsBackTheirTexts()
        {
            gllStatusManager manager = gllStatusManager.GetInstance;
            Assert.Same(manager, gllStatusManager.GetInstance);
            Assert.Equal(new[] { SynchProgress.ProcessInterrogations, SynchProgress.DeleteInterrogations, SynchProgress.BuildCfg,
                                 SynchProgress.SaveLocal, SynchProgress.Copy2MU, SynchProgress.SaveTransaction },
                manager.TaskList.Select(t => t.ProcessStep).ToArray());
            Assert.Equal(new[] { false, false, true, true, true, true }, manager.TaskList.Select(t => t.ToDo).ToArray());

            // Replacing the step's text with its finish text is the change that InitTaskList must
            // undo.
            manager.TaskList[2].ProcessStr = manager.TaskList[2].ProcessFinishStr;
            manager.InitTaskList();
            Assert.Equal("Build Config File...", manager.TaskList[2].ProcessStr);
        }
    }
}
