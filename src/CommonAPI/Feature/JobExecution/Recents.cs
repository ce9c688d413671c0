/*
 * Keeps a short list of the most recently run jobs in the shared RJ.xml file from
 * PathHelper.GetRecentJobsFilePath. UpdateJobData inserts or refreshes an entry keyed by job name,
 * moves it to the top and trims the list to three, and ListJobs reads the entries back in that
 * newest-first order. Both methods hold a named system mutex around the file access so instances,
 * even in other processes, never read and write the file at once. Both also swallow errors: a
 * failed update is lost, and a failed read returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.IO;

namespace CommonAPI
{
    public class RecentJobData
    {
        public string JobName { get; set; }
        public string jobGuid { get; set; }
        public string Status { get; set; }
        public string LastRun { get; set; }
    }
    public class RecentJobsOperations
    {
        /// <summary>
        /// A named mutex is OS-wide, so every instance in any process that opens this name shares
        /// one lock; it is created without being initially owned.
        /// </summary>
        private Mutex m_objMutex = new Mutex(false, "MTXRJ");
        public void UpdateJobData(RecentJobData job)
        {
            try
            {
                // Waits with no timeout, so a holder that never releases blocks this call
                // indefinitely.
                m_objMutex.WaitOne();
                XDocument doc;
                string FilePath = PathHelper.GetRecentJobsFilePath();
                if (File.Exists(FilePath))
                {
                    doc = XDocument.Load(FilePath);
                }
                else
                {
                    doc = new XDocument(new XElement("Jobs"));
                }

                // Entries match on JobName, not jobGuid, so two jobs with the same name share one
                // entry.
                var existing = doc.Root
                    .Elements("Job")
                    .FirstOrDefault(x => (string)x.Element("JobName") == job.JobName);

                if (existing != null)
                {
                    existing.SetElementValue("JobName", job.JobName);
                    existing.SetElementValue("jobGuid", job.jobGuid);
                    existing.SetElementValue("Status", job.Status);
                    existing.SetElementValue("LastRun", job.LastRun);
                    // Removing and re-adding at the front keeps the file newest first: with A, B,
                    // C stored, updating C gives C, A, B.
                    existing.Remove();
                    doc.Root.AddFirst(existing);
                }
                else
                {
                    var newElement = new XElement("Job",
                        new XElement("JobName", job.JobName),
                        new XElement("jobGuid", job.jobGuid),
                        new XElement("Status", job.Status),
                        new XElement("LastRun", job.LastRun)
                    );
                    doc.Root.AddFirst(newElement);
                }

                // Keeps only the first three: adding D to C, A, B gives D, C, A and drops B.
                var extraJobs = doc.Root.Elements("Job")
                           .Skip(3)
                           .ToList();
                foreach (var extra in extraJobs)
                {
                    extra.Remove();
                }
                doc.Save(FilePath);
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // ReleaseMutex throws when this thread does not own the mutex, for example when
                // WaitOne failed, and the inner catch keeps that from escaping finally.
                try
                {
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception ex)
                {
                }
            }
            return;
        }
        public List<RecentJobData> ListJobs()
        {
            List<RecentJobData> Jobs = new List<RecentJobData>();
            try
            {
                m_objMutex.WaitOne();
                string FilePath = PathHelper.GetRecentJobsFilePath();
                if (!File.Exists(FilePath))
                {
                    // The early return still runs finally, so the mutex is released.
                    return Jobs;
                }
                // A missing child element casts to a null string rather than throwing, so partial
                // entries load with null fields.
                Jobs = XDocument.Load(FilePath).Root
                                .Elements("Job")
                                .Select(x => new RecentJobData
                                {
                                    JobName = ((string)x.Element("JobName")),
                                    jobGuid = ((string)x.Element("jobGuid")),
                                    Status = ((string)x.Element("Status")),
                                    LastRun = ((string)x.Element("LastRun"))
                                })
                                .ToList();
                return Jobs;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                try
                {
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception ex)
                {

                }
            }
            return Jobs;
        }
    }
}
