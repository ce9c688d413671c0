/*
 * Takes a job name and item ids from the command line and stores each id in that job's ItemsDb,
 * logging and printing whether it was new. It then marks the job completed in the recent jobs list
 * and adds one to the jobs total. Finally it reads everything back: the item count, the recent
 * jobs, the total and the log folder.
 */
using System;
using System.IO;
using CommonAPI;

namespace Example
{
    // Records item ids for one job as the back end does: ItemsDb, its log, the recent jobs and the jobs total.
    public class Program
    {
        public static int Main(string[] args)
        {
            // At least a job name and one item id are needed; otherwise it prints usage and
            // returns exit code 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <job name> <item id>...");
                return 1;
            }

            string jobName = args[0];
            LogGenerator objLogger = new LogGenerator("Example", jobName);
            ItemsDb objItemsDb = new ItemsDb("example.com", "source-user", "destination-user", TypeEnum.Mailbox, jobName, objLogger);
            for (int i = 1; i < args.Length; i++)
            {
                // The status has to be read before InsertItems. Afterwards ItemExists would report
                // every id as already recorded.
                string status = objItemsDb.ItemExists(args[i]) ? "already recorded" : "recorded now";
                objItemsDb.InsertItems(args[i]);
                objLogger.WriteLog(args[i] + ": " + status);
                Console.WriteLine(args[i] + ": " + status);
            }

            RecentJobsOperations objRecentJobs = new RecentJobsOperations();
            // The job name serves as both name and guid. LastRun uses the sortable "s" date
            // format.
            objRecentJobs.UpdateJobData(new RecentJobData { JobName = jobName, jobGuid = jobName, Status = StatusEnum.Completed.ToString(), LastRun = DateTime.Now.ToString("s") });
            JobsOverviewOperations objJobsOverview = new JobsOverviewOperations();
            // Adds one per run, however many item ids were given.
            objJobsOverview.SaveIntValue(1);

            Console.WriteLine("items recorded: " + objItemsDb.GetItemCount());
            foreach (RecentJobData job in objRecentJobs.ListJobs())
            {
                Console.WriteLine("recent job: " + job.JobName + " " + job.Status + " " + job.LastRun);
            }
            Console.WriteLine("jobs total: " + objJobsOverview.GetIntValue());
            // PathHelper returns a log file path, so only its directory is printed.
            Console.WriteLine("log folder: " + Path.GetDirectoryName(PathHelper.GetLogFilePath(jobName, "log.txt")));
            return 0;
        }
    }
}
