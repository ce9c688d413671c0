/*
 * Adds the \\?\ prefix to paths long enough to pass the 260-character Windows path limit.
 */
using System;
using System.IO;

namespace CommonAPI
{
    public class LongPathHandler
    {
        private const string LongPathPrefix = @"\\?\";

        public void HandleLongFilePath(ref string path)
        {
            try
            {
                // Only paths over 260 characters get the prefix, so a path of exactly 260 is left
                // as it is. A null path throws inside the try and stays unchanged.
                if (path.Length > 260)
                {
                    path = LongPathPrefix + path;
                }
            }
            catch (Exception) { }
        }

        public void HandleLongFolderPath(ref string path)
        {
            try
            {
                if (path.Length > 260)
                {
                    path = LongPathPrefix + path;
                }
            }
            catch (Exception) { }
        }

        public static string EnsureLongPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return path;

            if (!Path.IsPathRooted(path))
                return path; // relative path, skip

            string full = Path.GetFullPath(path);

            // Unlike the two instance methods, this check uses 260 or more, works on the full path
            // and never adds the prefix twice. Relative paths and blank input are returned
            // unchanged.
            if (full.Length >= 260 && !full.StartsWith(LongPathPrefix))
            {
                return LongPathPrefix + full;
            }

            return full;
        }
    }

}
