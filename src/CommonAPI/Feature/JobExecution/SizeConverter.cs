/*
 * Turns a byte count into text using 1024-based units.
 */
namespace CommonAPI
{
    public static class SizeConverter
    {
        public static string FormatBytes(long bytes)
        {
            string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB" };
            double num = bytes;
            int i = 0;

            // 1536 gives "1.5 KB", units stop at PB, and negative counts stay in B.
            while (num >= 1024 && i < suffix.Length - 1)
            {
                num /= 1024;
                i++;
            }

            return $"{num:0.##} {suffix[i]}";
        }
    }
}
