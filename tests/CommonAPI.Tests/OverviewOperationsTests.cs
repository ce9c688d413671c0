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
            int jobsBefore = objJobs.GetIntValue();
            int usersBefore = objUsers.GetIntValue();

            objJobs.SaveIntValue(2);
            objUsers.SaveIntValue(3);

            Assert.Equal(jobsBefore + 2, objJobs.GetIntValue());
            Assert.Equal(usersBefore + 3, objUsers.GetIntValue());
        }
    }
}
