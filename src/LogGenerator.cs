/*
 * Appends timestamped lines to a job's log file and starts a new file once the current one passes
 * the size limit. Each WriteLog call holds a named mutex tied to the file-name prefix, so
 * instances that share a prefix write one at a time. All failures are swallowed, so logging never
 * throws to the caller.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.CompilerServices;

namespace CommonAPI
{
    public class LogGenerator
    {
        Mutex m_objMutex;
        string m_FilePath = "";

        string m_FileName = "";
        string CurrentFilePath = "";
        /// <summary>
        /// 10485760 bytes is 10 MiB, the size past which WriteLog switches to a new file.
        /// </summary>
        int m_MaxFileSize = 10485760;
        string m_JobId = "";
        public LogGenerator(string FileNamePrefix, string JobId)
        {
            m_FileName = FileNamePrefix;
            m_objMutex = new Mutex(false, "MTXF" + FileNamePrefix);
            m_JobId = JobId;
        }

        public void WriteLog(string text,
                              [CallerLineNumber] int lineNumber = 0,
                              [CallerMemberName] string FunName = "")
        {
            try
            {
                m_objMutex.WaitOne();
                int threadID = Thread.CurrentThread.ManagedThreadId;
                // The line holds the timestamp, the calling member, the thread ID, the caller's
                // source line and the text, joined with " : ".
                var arrLogs = new object[] { DateTime.Now.ToString("dd MM yy HH:mm:ss"), FunName, threadID, lineNumber.ToString(), text };
                string log = string.Join(" : ", arrLogs);

                // Ensure CurrentFilePath is always valid
                if (string.IsNullOrEmpty(CurrentFilePath))
                {
                    // string.Join uses the prefix as the separator, so the file name is the
                    // yyyyMMdd_HHmmss stamp, then the prefix, then .txt.
                    CurrentFilePath = PathHelper.GetLogFilePath(m_JobId, string.Join(m_FileName, DateTime.Now.ToString("yyyyMMdd_HHmmss"), ".txt"));
                }

                FileInfo currFileInfo = new FileInfo(CurrentFilePath);

                // Ensure file exists before checking length
                if (!File.Exists(CurrentFilePath))
                {
                    // Close releases the handle that File.Create opens, so the append below can
                    // open the file.
                    File.Create(CurrentFilePath).Close();
                }

                // Only the name changes here. The append below creates the new file, and this same
                // line is written into it.
                if (currFileInfo.Length > m_MaxFileSize)
                {
                    CurrentFilePath = PathHelper.GetLogFilePath(m_JobId, string.Join(m_FileName, DateTime.Now.ToString("yyyyMMdd_HHmmss"), ".txt"));
                }

                // Append log
                File.AppendAllText(CurrentFilePath, Environment.NewLine + log);
            }
            catch (Exception) { }
            finally
            {
                try
                {
                    m_objMutex.ReleaseMutex();
                }
                catch (Exception) { }
            }
        }
    }

}
