/*
 * Checks that the recent jobs list keeps the three newest jobs, newest first. A re-run job moves
 * to the front with its new data.
 */
using System.Linq;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class RecentJobsOperationsTests
    {
        [Fact]
        public void KeepsThreeNewestWithReRunFirst()
        {
            RecentJobsOperations objRecentJobs = new RecentJobsOperations();
            foreach (string name in new[] { "J1", "J2", "J3", "J4" })
            {
                // J4 is added last, so J1 is the oldest.
                objRecentJobs.UpdateJobData(new RecentJobData { JobName = name, jobGuid = name, Status = "Completed", LastRun = "1" });
            }
            objRecentJobs.UpdateJobData(new RecentJobData { JobName = "J2", jobGuid = "J2", Status = "Failed", LastRun = "2" });

            var jobs = objRecentJobs.ListJobs();
            // After J2's re-run the list is J2, J4, J3. J1 drops out and J2 moves up from third
            // place.
            Assert.Equal(new[] { "J2", "J4", "J3" }, jobs.Select(j => j.JobName));
            Assert.Equal("Failed", jobs[0].Status);
        }
    }
}
