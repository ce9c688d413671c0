/*
 * Checks where PathHelper puts job files, credential files and log files, all under Config beside
 * the assembly. Also checks how numbered XML sequence files roll over at a size limit and come
 * back in numeric order.
 */
using System;
using System.IO;
using System.Linq;
using CommonAPI;
using Xunit;

namespace CommonAPI.Tests
{
    public class PathHelperTests
    {
        /// <summary>
        /// The base is the folder of the CommonAPI assembly, not the working directory.
        /// </summary>
        private static readonly string BaseDir = Path.GetDirectoryName(typeof(PathHelper).Assembly.Location);

        [Fact]
        public void JobFilesLieInTheJobFolderBesideTheAssembly()
        {
            string jobId = Guid.NewGuid().ToString();
            string jobDir = Path.Combine(BaseDir, "Config", "Jobs", jobId);

            Assert.Equal(Path.Combine(jobDir, "executionStatus.xml"), PathHelper.GetExecutionStatusFilePath(jobId));
            Assert.Equal(Path.Combine(jobDir, "CD.XML"), PathHelper.GetCredFilePath(jobId));
            // Asking for the job's paths creates the job folder.
            Assert.True(Directory.Exists(jobDir));
            Assert.Equal(Path.Combine(jobDir, "MigrationLogs", "a.txt"), PathHelper.GetLogFilePath(jobId, "a.txt"));
            Assert.NotEqual(PathHelper.GetO365CredFactoryPath(EnumDomainRole.Source), PathHelper.GetO365CredFactoryPath(EnumDomainRole.Destination));
            Assert.Equal(Path.Combine(BaseDir, "Config", "OC", "Source", "Cred.xml"), PathHelper.GetO365CredFactoryPath(EnumDomainRole.Source));
        }

        [Fact]
        public void SequenceFilesAreNumberedAndRollOverAtMaxSize()
        {
            // This folder does not exist yet. The WriteAllText call below succeeds, so
            // GetNextSequenceFilePath must create it.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string first = PathHelper.GetNextSequenceFilePath(dir, 10);
            // With no files present, numbering starts at 0.xml.
            Assert.Equal(Path.Combine(dir, "0.xml"), first);

            File.WriteAllText(first, "12345");
            // 5 bytes is below the 10-byte limit, so the same file is reused.
            Assert.Equal(first, PathHelper.GetNextSequenceFilePath(dir, 10));

            File.WriteAllText(first, "1234567890");
            // 10 bytes reaches the limit, so the next number, 1.xml, is returned.
            Assert.Equal(Path.Combine(dir, "1.xml"), PathHelper.GetNextSequenceFilePath(dir, 10));

            File.WriteAllText(Path.Combine(dir, "10.xml"), "");
            File.WriteAllText(Path.Combine(dir, "2.xml"), "");
            // The order is numeric: 0, 2, 10. A string sort would give 0, 10, 2.
            Assert.Equal(new[] { "0.xml", "2.xml", "10.xml" }, PathHelper.GetAllXmlFiles(dir).Select(Path.GetFileName));
            Directory.Delete(dir, true);
        }
    }
}
