/*
 * Holds one shared log file path that callers may replace, and empties the file at that path on
 * request.
 */
namespace FenmeFen.Logger
{
    class BIT_Logger
    {
        public static string filePath
        {
            get
            {
                return __log_file_path;
            }
            set
            {
                // Empty strings are ignored and the previous path is kept.
                if (value.Length > 0)
                {
                    __log_file_path = value;
                }
            }
        }
        private static string __log_file_path = @"c:\MileStoneLog\2016_logs.txt";
        /// <summary>
        /// Creates the file at filePath or overwrites it with no content.
        /// </summary>
        static public void flush()
        {
            System.IO.File.WriteAllText(BIT_Logger.filePath, string.Empty);
        }
        static public void Log(string msg)
        {

        }
    }
}
