using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Data
{
    /// <summary>
    /// Error codes for log lines, and the program's static logger under this name.
    /// </summary>
    public class ErrorLogger
    {
        /// <summary>
        /// The code as it stands in front of a log message, e.g. "[E7001 TEMPLATE_MIGRATION_NO_ITEMTEMPLATES]".
        /// </summary>
        public static string ErrorCode(ErrorCodes aCode)
        {
            return "[E" + (int)aCode + " " + aCode + "]";
        }

        /// <summary>
        /// The same logger as <see cref="Gartetix.GartetixX.Log.ErrorLogger.StaticLogger"/>.
        /// </summary>
        public class StaticLogger : Gartetix.GartetixX.Log.ErrorLogger.StaticLogger
        {
        }
    }
}
