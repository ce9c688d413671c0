/*
 * Checks that LogGenerator writes the lines of one job, in call order, to a single file in that
 * job's log folder.
 */
using System;
using System.IO;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class LogGeneratorTests
    {
        [Fact]
        public void LinesAreAppendedInOrderToOneFile()
        {
            // A new job id gives an empty log folder, so Assert.Single sees only this logger's
            // file.
            string jobId = Guid.NewGuid().ToString();
            LogGenerator objLogger = new LogGenerator("LogTest", jobId);
            objLogger.WriteLog("first line");
            objLogger.WriteLog("second line");

            // Only the folder part of the returned log path is used; the file name passed has no
            // effect on it.
            string[] files = Directory.GetFiles(Path.GetDirectoryName(PathHelper.GetLogFilePath(jobId, "x.txt")));
            string text = File.ReadAllText(Assert.Single(files));
            Assert.True(text.IndexOf("first line") >= 0 && text.IndexOf("first line") < text.IndexOf("second line"));
        }
    }
}
