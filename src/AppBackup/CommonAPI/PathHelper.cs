/*
 * Builds absolute paths for job configuration, progress, log, credential and database files,
 * mostly rooted at the folder that holds the executing assembly. Each per-job helper combines
 * Config\Jobs\<job id>, creates that folder if needed and passes the file path through
 * LongPathHandler.EnsureLongPath. Most helpers catch any exception and return an empty string,
 * some after printing the message to the console, so callers must treat "" as failure. Three
 * helpers instead use the system folder, a fixed Windows folder or the app domain base directory,
 * and they return null on failure. GetAllXmlFiles and GetNextSequenceFilePath work together to
 * roll numbered XML files: a caller writes to the returned file until it reaches a size limit,
 * then gets the next number.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace CommonAPI
{
    public static class PathHelper
    {
        private const int MaxPath = 260;
        private const string LongPathPrefix = @"\\?\";

        /// <summary>
        /// Returns &lt;assembly folder&gt;\Config\Jobs\&lt;jobGUID&gt;\executionStatus.xml and
        /// creates the job folder first, so the caller can write at once; any failure, including a
        /// null jobGUID rejected by Path.Combine, prints the message and yields "".
        /// </summary>
        public static string GetExecutionStatusFilePath(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "executionStatus.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }

        /// <summary>
        /// Same job folder as GetExecutionStatusFilePath but with SMD.xml; failures are swallowed
        /// without output and yield "".
        /// </summary>
        public static string GetSelectiveFilePath(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "SMD.xml"));
            }
            catch (Exception ex)
            {
            }
            return path;
        }

        /// <summary>
        /// Same job folder again with SOD.xml; errors give "" and print nothing.
        /// </summary>
        public static string GetSelectiveFilePathOne(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "SOD.xml"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }

        /// <summary>
        /// Only builds the path of MigrationEngine.exe beside the executing assembly; it creates no
        /// folder and does not check that the file exists.
        /// </summary>
        public static string GetBackendExePath()
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                path = LongPathHandler.EnsureLongPath(Path.Combine(coreDir, "MigrationEngine.exe"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return path;
        }

        /// <summary>
        /// Per-job progressStatus.xml, built the same way as the execution status path; failures
        /// print and return "".
        /// </summary>
        public static string GetUserProgressFilePath(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "progressStatus.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }

        /// <summary>
        /// Per-job fileprogressStatus.xml, next to progressStatus.xml in the same job folder.
        /// </summary>
        public static string GetFileProgressFilePath(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "fileprogressStatus.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }

        /// <summary>
        /// Log files sit one level deeper, in Config\Jobs\&lt;jobGUID&gt;\MigrationLogs, and the
        /// caller passes only the file name with extension: jobGUID "j1" and "run.log" give
        /// ...\Config\Jobs\j1\MigrationLogs\run.log.
        /// </summary>
        public static string GetLogFilePath(string jobGUID,String FileNameWithExtAndWithoutDir)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string logDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID, "MigrationLogs");
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(logDir, FileNameWithExtAndWithoutDir));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }
        /// <summary>
        /// Returns Config\Jobs\JD.XML, one file shared by all jobs rather than one per job; errors
        /// yield "" silently.
        /// </summary>
        public static string GetJobFilePath()
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));

                string RelativeDirPath = Path.Combine("Config", "Jobs");
                string AbsoluteDirPath = Path.Combine(coreDir, RelativeDirPath);

                if (!Directory.Exists(AbsoluteDirPath))
                {
                    Directory.CreateDirectory(AbsoluteDirPath);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(AbsoluteDirPath, "JD.XML"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }

        /// <summary>
        /// Credential files are kept per role: the role's ToString name becomes the folder, giving
        /// Config\OC\&lt;role name&gt;\Cred.xml.
        /// </summary>
        public static string GetO365CredFactoryPath(EnumDomainRole EnumRole)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));

                string RelativeDirPath = Path.Combine("Config", "OC", EnumRole.ToString());
                string AbsoluteDirPath = Path.Combine(coreDir, RelativeDirPath);

                if (!Directory.Exists(AbsoluteDirPath))
                {
                    Directory.CreateDirectory(AbsoluteDirPath);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(AbsoluteDirPath, "Cred.xml"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }
        /// <summary>
        /// Same role folder as GetO365CredFactoryPath, with a separate history file beside
        /// Cred.xml.
        /// </summary>
        public static string GetO365CredFactoryPathHistory(EnumDomainRole EnumRole)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));

                string RelativeDirPath = Path.Combine("Config", "OC", EnumRole.ToString());
                string AbsoluteDirPath = Path.Combine(coreDir, RelativeDirPath);

                if (!Directory.Exists(AbsoluteDirPath))
                {
                    Directory.CreateDirectory(AbsoluteDirPath);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(AbsoluteDirPath, "Cred_Histroy.xml"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }
        /// <summary>
        /// Per-job CD.XML in Config\Jobs\&lt;JobGUID&gt;; failures give "" with nothing printed.
        /// </summary>
        public static string GetCredFilePath(string JobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));

                string RelativeDirPath = Path.Combine("Config", "Jobs", JobGUID);
                string AbsoluteDirPath = Path.Combine(coreDir, RelativeDirPath);

                if (!Directory.Exists(AbsoluteDirPath))
                {
                    Directory.CreateDirectory(AbsoluteDirPath);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(AbsoluteDirPath, "CD.XML"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }
        /// <summary>
        /// Per-job UM.XML; GetUserItemDirPathForSession uses the same file name one level down, per
        /// session.
        /// </summary>
        public static string GetUserMappingFilePath(string JobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));

                string RelativeDirPath = Path.Combine("Config", "Jobs", JobGUID);
                string AbsoluteDirPath = Path.Combine(coreDir, RelativeDirPath);

                if (!Directory.Exists(AbsoluteDirPath))
                {
                    Directory.CreateDirectory(AbsoluteDirPath);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(AbsoluteDirPath, "UM.XML"));
            }
            catch (Exception ex)
            {

            }
            return path;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes with SHA-256 and writes them as lowercase hex without dashes, so
        /// the result is always 64 characters of 0-9 and a-f. Any folder id, even one with slashes
        /// or colons, therefore becomes a valid file name of fixed length. A null input makes
        /// GetBytes throw, which is why GetDatabaseFilePath substitutes "root" first.
        /// </summary>
        private static string SafeFileName(string folderId)
        {
            using (var sha256 = System.Security.Cryptography.SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(folderId);
                byte[] hash = sha256.ComputeHash(bytes);

                // Convert to lowercase hex string
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Null or empty input becomes "root"; otherwise each invalid file-name character and both
        /// separator characters become '_', and the result is cut to 200 characters, e.g. "a/b:c"
        /// becomes "a_b_c" on Windows.
        /// </summary>
        private static string MakeSafeFileName(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "root";

            // Collect all invalid characters: system-defined + special separators
            var invalid = Path.GetInvalidFileNameChars()
                              .Concat(new[] { Path.DirectorySeparatorChar,
                                      Path.AltDirectorySeparatorChar,
                                      '/', '\\' })
                              .ToArray();

            // Replace any invalid or separator char with '_'
            string cleaned = new string(input.Select(ch => invalid.Contains(ch) ? '_' : ch).ToArray());

            // Truncate if very long
            if (cleaned.Length > 200)
                cleaned = cleaned.Substring(0, 200);

            return cleaned;
        }

        /// <summary>
        /// There is no try/catch, so folder-creation errors propagate to the caller, unlike most
        /// helpers here. The layout is DB\&lt;domain or
        /// root&gt;\&lt;SrcUserId&gt;\&lt;DesUserId&gt;\&lt;type name&gt;\&lt;hash&gt;.db, where
        /// hashing folderId (or "root" when it is null) gives one database per folder without
        /// putting the raw id in the name. A null SrcUserId or DesUserId makes Path.Combine throw.
        /// </summary>
        public static string GetDatabaseFilePath(string domain, string SrcUserId, string DesUserId, TypeEnum type, string folderId)
        {
            string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
            string relative = Path.Combine("DB", domain ?? "root", SrcUserId, DesUserId, type.ToString());
            string folderInUserPath = Path.Combine(coreDir, relative);
            // CreateDirectory returns without error when the folder exists, so every call can
            // create the tree unconditionally.
            Directory.CreateDirectory(folderInUserPath);

            // use hash instead of raw id
            string safeFile = SafeFileName(folderId ?? "root") + ".db";
            string dbFile = Path.Combine(folderInUserPath, safeFile);

            // ensure folder exists
            Directory.CreateDirectory(Path.GetDirectoryName(dbFile));
            return LongPathHandler.EnsureLongPath(dbFile);
        }

        /// <summary>
        /// Per-job sessions.xml; the lowercase "config\jobs" reaches the same folder as Config\Jobs
        /// on a case-insensitive file system such as the Windows default.
        /// </summary>
        public static string GetSessionsListFilePath(string jobId)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string relativeDir = Path.Combine("config", "jobs", jobId);
                string folder = Path.Combine(coreDir, relativeDir);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(folder, "sessions.xml"));
            }
            catch (Exception ex)
            {

            }
            return path;

        }
        /// <summary>
        /// Returns a directory, not a file:
        /// Config\Jobs\&lt;jobId&gt;\sessions\&lt;sessionId&gt;\&lt;type name&gt;\&lt;userId&gt;,
        /// created on every call; any failure returns string.Empty.
        /// </summary>
        public static string GetMigrationDetailsDirectoryPath(string jobId, string sessionId, TypeEnum type, string userId)
        {
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string fullPath = Path.Combine(coreDir, "Config", "Jobs", jobId, "sessions", sessionId, type.ToString(), userId);
                Directory.CreateDirectory(fullPath);
                return LongPathHandler.EnsureLongPath(fullPath);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// UM.XML inside the session folder Config\Jobs\&lt;jobId&gt;\sessions\&lt;sessionId&gt;;
        /// failures return string.Empty.
        /// </summary>
        public static string GetUserItemDirPathForSession(string jobId, string sessionId)
        {
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string fullPath = Path.Combine(coreDir, "Config", "Jobs", jobId, "sessions", sessionId);
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
                return LongPathHandler.EnsureLongPath(Path.Combine(fullPath, "UM.XML"));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Orders *.xml files by their numeric name, so "0.xml", "10.xml" and "2.xml" come out as
        /// 0, 2, 10, while a name that is not an integer, such as "summary.xml", sorts last as
        /// int.MaxValue. The directory is created first, and errors propagate because there is no
        /// try. With no XML files it returns a one-item list holding the path of "0.xml", which
        /// does not exist yet, so the result is never empty.
        /// </summary>
        public static List<string> GetAllXmlFiles(string directory)
        {
            directory = LongPathHandler.EnsureLongPath(directory);
            Directory.CreateDirectory(directory);
            List<string> files = Directory.GetFiles(directory, "*.xml")
                                 .OrderBy(f => int.TryParse(Path.GetFileNameWithoutExtension(f), out int n) ? n : int.MaxValue)
                                 .ToList();
            if (files.Count == 0)
            {
                string initialFile = Path.Combine(directory, "0.xml");
                files.Add(initialFile);
            }
            return files;
        }

        public static string GetNextSequenceFilePath(string directory, long maxFileSize)
        {
            directory = LongPathHandler.EnsureLongPath(directory);
            // Last() cannot hit an empty list, because GetAllXmlFiles always returns at least the
            // 0.xml entry.
            string latestFile = GetAllXmlFiles(directory).Last();
            string lastFile = LongPathHandler.EnsureLongPath(latestFile);
            // A missing last file is the fresh 0.xml placeholder, returned for the first write.
            if (!File.Exists(lastFile))
            {
                return lastFile;
            }
            FileInfo fileInfo = new FileInfo(lastFile);
            // Rolls over once the file reaches the limit: with maxFileSize 1048576 and 3.xml at
            // 1048576 bytes the result is 4.xml, while at 1048575 bytes 3.xml is returned again.
            // Only the name is produced; the new file is not created here.
            if (fileInfo.Length >= maxFileSize)
            {
                // A last name that does not parse counts as 0, so the next name becomes 1.xml.
                int lastNumber = int.TryParse(Path.GetFileNameWithoutExtension(latestFile), out int num) ? num : 0;
                int nextNumber = lastNumber + 1;
                return LongPathHandler.EnsureLongPath(Path.Combine(directory, $"{nextNumber}.xml"));
            }
            return lastFile;
        }

        /// <summary>
        /// Per-job resendFailedItems.xml; failures print and return "".
        /// </summary>
        public static string GetResendFailedItemsFilePath(string jobGUID)
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs", jobGUID);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "resendFailedItems.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }

        /// <summary>
        /// Shared RJ.xml in Config\Jobs, the file RecentJobsOperations reads and rewrites under its
        /// mutex.
        /// </summary>
        public static string GetRecentJobsFilePath()
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs");
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "RJ.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }
        /// <summary>
        /// Shared TU.xml in Config\Jobs, one file for all jobs.
        /// </summary>
        public static string GetTotalUsersInAllJobsFilePath()
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs");
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "TU.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }
        /// <summary>
        /// Shared TJ.xml in Config\Jobs, one file for all jobs.
        /// </summary>
        public static string GetAllJobsCountFilePath()
        {
            string path = "";
            try
            {
                string coreDir = Path.GetDirectoryName(Path.GetFullPath(Assembly.GetExecutingAssembly().Location));
                string jobDir = Path.Combine(coreDir, "Config", "Jobs");
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                path = LongPathHandler.EnsureLongPath(Path.Combine(jobDir, "TJ.xml"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return path;
        }

        /// <summary>
        /// Roots the path in the Windows system folder (Environment.SpecialFolder.System) instead
        /// of the assembly folder. Creating a subfolder there normally needs administrator rights,
        /// and failure returns null rather than "".
        /// </summary>
        public static string GetSOPath(string folderName, string fileName)
        {
            try
            {
                string sysDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
                string folderPath = Path.Combine(sysDir, folderName);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                return Path.Combine(folderPath, fileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Builds c.txt in a fixed folder under the Windows directory, creating the folder but not
        /// the file; it returns null on failure.
        /// </summary>
        public static string GetDemoFileCount()
        {
            try
            {
                string SomdLocation = @"C:\Windows\SOMD\D";
                if (!Directory.Exists(SomdLocation))
                {
                    Directory.CreateDirectory(SomdLocation);
                }
                return Path.Combine(SomdLocation, "c.txt");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Uses AppDomain.CurrentDomain.BaseDirectory rather than the assembly location and returns
        /// a JSON path without EnsureLongPath; failure returns null.
        /// </summary>
        public static string GetEntireUsersMappingPath(string JobId)
        {
            try
            {
                string jobDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "Jobs", JobId);
                if (!Directory.Exists(jobDir))
                {
                    Directory.CreateDirectory(jobDir);
                }
                return Path.Combine(jobDir, "entireUsersMapping.json");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }
    }
}
