/*
 * Checks that the jobs and users overview totals add the saved amount to what is stored. Totals
 * must persist across instances and lose no increment under concurrent calls.
 */
using System.Threading.Tasks;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class OverviewOperationsTests
    {
        [Fact]
        public void SaveIntValueAddsToTheTotals()
        {
            JobsOverviewOperations objJobs = new JobsOverviewOperations();
            UserOverviewOperations objUsers = new UserOverviewOperations();
            // Totals persist between runs, so the test compares against the earlier value rather
            // than zero.
            int jobsBefore = objJobs.GetIntValue();
            int usersBefore = objUsers.GetIntValue();

            objJobs.SaveIntValue(2);
            objUsers.SaveIntValue(3);

            Assert.Equal(jobsBefore + 2, objJobs.GetIntValue());
            Assert.Equal(usersBefore + 3, objUsers.GetIntValue());
        }

        [Fact]
        public void SaveIntValueLosesNoIncrementWhenCalledAtOnce()
        {
            int jobsBefore = new JobsOverviewOperations().GetIntValue();
            int usersBefore = new UserOverviewOperations().GetIntValue();

            ParallelOptions objOptions = new ParallelOptions { MaxDegreeOfParallelism = 8 };
            // Runs 400 single increments, up to 8 at once, each on a new instance. The total must
            // rise by exactly 400, so a read and write that overlap must not lose an update.
            Parallel.For(0, 400, objOptions, i => new JobsOverviewOperations().SaveIntValue(1));
            Parallel.For(0, 400, objOptions, i => new UserOverviewOperations().SaveIntValue(1));

            Assert.Equal(jobsBefore + 400, new JobsOverviewOperations().GetIntValue());
            Assert.Equal(usersBefore + 400, new UserOverviewOperations().GetIntValue());
        }
    }
}
